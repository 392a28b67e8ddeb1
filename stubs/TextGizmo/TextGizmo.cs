// Stand-in for TextGizmo, the editor helper (global namespace) that writes a label at a point in the scene view.
// Gizmos are drawn only in the editor, which is not here: it draws nothing.
using UnityEngine;

public static class TextGizmo
{
	public static void Draw(Vector3 position, string text, int size)
	{
	}
}
