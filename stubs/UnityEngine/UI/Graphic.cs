// Stand-in for UnityEngine.UI's graphics: Graphic, Image, Text and the Shadow effect. Nothing is drawn: each keeps
// in serialized fields the values that Unity keeps (so Instantiate copies them) and answers from them.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;
		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		// Without a material of its own (or once it is destroyed) a graphic uses the default UI material, as in Unity.
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : s_DefaultUI != null ? s_DefaultUI : (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
			set { m_Material = value; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		[SerializeField] protected string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	// The drop shadow that Unity adds to a graphic's mesh: its colour and offset.
	public class Shadow : UIBehaviour
	{
		[SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
	}
}
