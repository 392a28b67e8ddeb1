// Stand-in for the UV sheet animator of the third-party effects pack that the game's effect prefabs
// carry (global namespace, as EffectBaseWispFire refers to it). Nothing is drawn: while enabled it
// steps through a Columns x Rows texture sheet at Fps (looping or stopping on the last frame) and
// writes the frame's tiling and offset to its renderer's material as "_MainTex_ST".
using UnityEngine;

public class UVTextureAnimator : MonoBehaviour
{
	public int Rows = 4;
	public int Columns = 4;
	public float Fps = 20;
	public bool IsLoop = true;

	private float _time;
	private int _frame;
	private Renderer _renderer;


	void OnEnable()
	{
		_time = 0;
		_frame = 0;
		_renderer = GetComponent<Renderer>();
		Apply();
	}

	void Update()
	{
		int count = Mathf.Max(1, Rows * Columns);
		_time += Time.deltaTime;
		int frame = (int)(_time * Fps);
		_frame = IsLoop ? frame % count : Mathf.Min(frame, count - 1);
		Apply();
	}

	void Apply()
	{
		if (_renderer == null || _renderer.material == null) return;
		int columns = Mathf.Max(1, Columns), rows = Mathf.Max(1, Rows);
		Vector2 size = new Vector2(1f / columns, 1f / rows);
		// Frames run left to right, top row first.
		float x = (_frame % columns) * size.x;
		float y = 1f - size.y - (_frame / columns) * size.y;
		_renderer.material.SetVector("_MainTex_ST", new Vector4(size.x, size.y, x, y));
	}
}
