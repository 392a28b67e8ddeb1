// Stand-in for PUN's PhotonView: the network identity of a GameObject (view id, owner) and its RPC calls.
// PhotonNetwork.Instantiate gives the views their ids; an RPC runs the [PunRPC] methods of that name on the
// view's GameObject in this process, and goes through the in-process server to the other players.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	static PhotonView() { EngineLoop.onReset += views.Clear; }

	public int ownerId;
	public int group = 0;
	public int instantiationId;
	[SerializeField] private int viewIdField = 0;

	public object[] instantiationData { get; internal set; }

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			bool registered = viewIdField != 0 && views.ContainsKey(viewIdField) && views[viewIdField] == (object)this;
			if (registered) views.Remove(viewIdField);
			viewIdField = value;
			if (value != 0 && (registered || awake)) views[value] = this;
		}
	}

	bool awake;

	public bool isSceneView { get { return CreatorActorNr == 0; } }
	public int CreatorActorNr { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }
	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isOwnerActive { get { return ownerId != 0 && PhotonPlayer.Find(ownerId) != null; } }

	// Mine when the local player owns it; a scene view (or one whose owner left) belongs to the master client.
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); }
	}

	void Awake()
	{
		awake = true;
		if (viewIdField != 0) views[viewIdField] = this;
	}

	void OnDestroy()
	{
		PhotonView registered;
		if (views.TryGetValue(viewIdField, out registered) && registered == (object)this) views.Remove(viewIdField);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, null, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, PhotonTargets.Others, targetPlayer, parameters);
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		if (views.TryGetValue(viewID, out view) && view != null) return view;
		return null;
	}

	internal static List<PhotonView> All() { return new List<PhotonView>(views.Values); }

	public override string ToString()
	{
		return string.Format("View ({3}){0} on {1} {2}", viewID, gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty, instantiationId);
	}
}
