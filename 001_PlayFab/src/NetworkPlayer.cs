/*
 * Keeps two networked players in step over Photon RPCs: the local instance registers as left and
 * the remote one as right in Network_MatchMaking. Phase changes, placement lists and special
 * actions are broadcast by the sending instance and handled in the matching PunRPC method on every
 * client. Placement data travels as JSON through PedineNetworkWrapper, and a per-instance
 * updateCounter lets receivers drop old or repeated updates. A placement update flagged changeFase
 * clears waitForOpponent, which CheckWaitForOpponent then consumes once.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

using DigitalRubyShared;

public class NetworkPlayer : Photon.PunBehaviour
{
    #region private fields

    private PhotonView photonView;

    #endregion


    void Awake()
    {
        //NON SVOLGERE OPERAZIONI DI INIZIALIZZAZIONI QUI!
        GameObject.DontDestroyOnLoad(this);
    }

	void Start () 
    {
        photonView = GetComponent<PhotonView>();

        // The object owned by this client becomes left; the copy representing the opponent becomes
        // right.
        if (photonView.isMine)
        {
            Network_MatchMaking.Instance.left = this;          
        }
        else
        {
            Network_MatchMaking.Instance.right = this;        
        }

        pedineInCampo = null;
	}

    #region private

    private bool waitForOpponent = true;
    /// <summary>
    /// Returns true while still waiting; after a changeFase update it returns false exactly once
    /// and re-arms the flag, so each phase change is seen by one call.
    /// </summary>
    public bool CheckWaitForOpponent()
    {
        if (waitForOpponent == true)
        {
            return true;
        }
        else
        {            
            waitForOpponent = true;

            return false;
        }
    }

    #endregion


    [HideInInspector]
    public List<PedinaNetwork> pedineInCampo; //Per la sync dopo la fase di posizionamento coperto
    public int countCarte;
    private int updateCounter = 0;

    public Fase faseCorrente;

    public void avviaFase(Fase fase)
    {
        // The phase stays sync until the RPC comes back; AllViaServer also routes it to the
        // sender, so every client switches phase in the server's order.
        faseCorrente = Fase.sync;

        photonView.RPC("Sync_Fase", PhotonTargets.AllViaServer, (int)fase);
    }

    [PunRPC]
    private void Sync_Fase(int fase)
    {
        faseCorrente = (Fase)fase;
    }
     

    public void SendPosizionamentoToOpponent(List<PedinaCommon> listaPedine, int countCarte, bool changeFase = false, bool viaServer = false)
    {
        List<PedinaNetwork> networkList = new List<PedinaNetwork>();

        foreach (PedinaCommon pedina in listaPedine)
        {
            networkList.Add(pedina.GetNetworkSerialization(true));
        }

        PedineNetworkWrapper tempWrapper = new PedineNetworkWrapper();
        tempWrapper.pedineList = networkList;

        string data = tempWrapper.ToJSON();

        // By default only the opponent receives it, buffered for later joiners; with viaServer the
        // sender gets its own echo too and takes the local-player branch.
        PhotonTargets target = PhotonTargets.OthersBuffered;

        if (viaServer == true)
        {
            target = PhotonTargets.AllViaServer;
        }

        updateCounter++;
        photonView.RPC("RpcReceivePosizionamentoFromOpponent", target, PhotonNetwork.player.ID, data, countCarte, changeFase, updateCounter);
    }

    [PunRPC]
    private void RpcReceivePosizionamentoFromOpponent(int sender, string tmpData, int countCarte, bool changeFase, int newUpdateCounter)
    {
        PedineNetworkWrapper pedineReceivedWrapper = new PedineNetworkWrapper();
        List<PedinaNetwork> tempPedinaList = pedineReceivedWrapper.FromJSON(tmpData).pedineList;        

        if (sender != PhotonNetwork.player.ID)
        {
            // An update not newer than the last applied one is dropped unless it carries
            // changeFase. For example, with updateCounter at 3, a repeat of 3 with changeFase true
            // applies no pieces but still clears waitForOpponent.
            if (newUpdateCounter <= updateCounter && changeFase == false)
            {
                return;
            }
            else if (newUpdateCounter > updateCounter)
            {
                pedineInCampo = tempPedinaList;
                this.countCarte = countCarte;

                GameManager.Instance.UpdatePedineInCampoToLocalOpponent(pedineInCampo, countCarte);

                updateCounter = newUpdateCounter;
            }
        }
        else
        {
            // Reached only through the sender's own echo when the list was sent with viaServer.
            GameManager.Instance.UpdatePedineInCampoToLocalPlayer(tempPedinaList);
        }

        if (changeFase == true)
        {
            waitForOpponent = false;
        }
    }

    public void SendSummonerSpecialViaServer()
    {
        photonView.RPC("RpcReceiveSummonerSpecial", PhotonTargets.AllViaServer, PhotonNetwork.player.ID);
    }

    [PunRPC]
    private void RpcReceiveSummonerSpecial(int sender)
    {
        // Each client queues the sender's special on its own side: leftSS for itself, rightSS for
        // the opponent.
        if (sender != PhotonNetwork.player.ID)
        {
            GameManager.Instance.PutInQueue(GameManager.Instance.rightSS);
        }
        else 
        {
            GameManager.Instance.PutInQueue(GameManager.Instance.leftSS);
        }
    }


    private List<MagicCard> buffCarteMagiaLocali = new List<MagicCard>();
    public void SendMagicSpecialViaServer(MagicCard card)
    {       
        // Only the element and the list index travel over the network; the card object stays here
        // until its own echo returns.
        buffCarteMagiaLocali.Add(card);
        photonView.RPC("RpcReceiveMagicSpecial", PhotonTargets.AllViaServer, PhotonNetwork.player.ID, (int)card.info.element, buffCarteMagiaLocali.IndexOf(card));
    }

    [PunRPC]
    private void RpcReceiveMagicSpecial(int sender, int element, int indexBuffCarteMagiaLocali)
    {        
        if (sender != PhotonNetwork.player.ID)
        {
            GameManager.Instance.rightSS.ParseNetworkMagicCard((Element)element);
        }
        else 
        {
            if (buffCarteMagiaLocali[indexBuffCarteMagiaLocali] == null)
            {
                return;
            }

            GameManager.Instance.PutInQueue(buffCarteMagiaLocali[indexBuffCarteMagiaLocali].gameObject);

            // Nulling the slot makes a repeated echo for the same index return early.
            buffCarteMagiaLocali[indexBuffCarteMagiaLocali] = null;
        }
    }
}

[System.Serializable]
public class PedineNetworkWrapper
{
    public List<PedinaNetwork> pedineList;

    public PedineNetworkWrapper()
    {
        pedineList = new List<PedinaNetwork>();
    }

    public string ToJSON()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// Overwrites this instance's list with the parsed one and returns this, so it can be called on
    /// a fresh wrapper.
    /// </summary>
    public PedineNetworkWrapper FromJSON(string jsonString)
    {
        PedineNetworkWrapper wrapper = JsonUtility.FromJson<PedineNetworkWrapper>(jsonString);
        this.pedineList = wrapper.pedineList;

        return this;
    }
}
