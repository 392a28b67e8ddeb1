/*
 * After a delay, shows the renderer, then each frame fades the tint alpha, shrinks the object and
 * sometimes swaps in a random texture.
 */
using UnityEngine;

public class FXRandomSpriteSwapper : MonoBehaviour {

	public new Renderer renderer;
	public Texture[] textures;
	public bool swap = true;

	public float swapFreqMax = 0.24f;

	public float resizeSpeed = 0.05f;

	public float fadeSpeed = 1.0f;

	public float delay;

	private float _time;
	private float _resizeTime;
	private Color _color;
	private float _delayTime;

	// Use this for initialization
	public void Start ()
	{
		_color = renderer.material.GetColor("_TintColor");
	}
	
	// Update is called once per frame
	public void Update () {
		_delayTime += Time.deltaTime;
		if (_delayTime < delay) {
			return;
		}

		if(!renderer.enabled)
			renderer.enabled = true;

		_resizeTime += Time.deltaTime;
		_color.a -= Time.deltaTime * fadeSpeed;
		renderer.material.SetColor("_TintColor",_color);
		// Lerp starts from the current scale and its factor keeps growing, so the shrink speeds
		// up; once the factor reaches 1, the scale is zero.
		transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, _resizeTime * resizeSpeed);

		_time += Time.deltaTime;
		// A new random threshold is drawn every frame, so the wait between swaps varies below
		// swapFreqMax seconds.
		if (_time < Random.Range (0.01f, swapFreqMax)) {
			return;
		}
		_time = 0;

		renderer.material.mainTexture = textures[Random.Range(0, textures.Length)];
	}
}
