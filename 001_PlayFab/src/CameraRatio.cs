using UnityEngine;

/// <summary>
/// Sits on the match camera and keeps the point where an activated card flies: the centre of the
/// screen at the depth of the hand (the near plane). It follows the camera and the screen ratio.
/// </summary>
public class CameraRatio : MonoBehaviour
{
	public static Vector3 magicCardActivationPosition;

	// Screen point of the activation, as fractions of width and height.
	public Vector2 activationViewport = new Vector2(0.5f, 0.5f);

	Camera cam;

	void Awake()
	{
		cam = GetComponent<Camera>();
		UpdatePosition();
	}

	void LateUpdate()
	{
		UpdatePosition();
	}

	void UpdatePosition()
	{
		Camera c = cam != null ? cam : Camera.main;
		if (c == null)
			return;

		magicCardActivationPosition = c.ScreenToWorldPoint(new Vector3(Screen.width * activationViewport.x, Screen.height * activationViewport.y, c.nearClipPlane));
	}
}
