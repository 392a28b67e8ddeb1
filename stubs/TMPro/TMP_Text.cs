// Stand-in for TextMeshPro (namespace TMPro): TMP_Text with its UI (TextMeshProUGUI) and world-space (TextMeshPro)
// components. Nothing is drawn: the text and its settings are kept in serialized fields, and textInfo counts the
// characters that the text shows (rich-text tags left out, a <sprite> or <br> counted as one), as TMP's layout does.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_TextInfo
	{
		public int characterCount;
	}

	public abstract class TMP_Text : Graphic
	{
		static readonly Regex tags = new Regex(@"</?[a-zA-Z#][^<>]*>");
		[SerializeField] protected string m_text = "";
		[SerializeField] protected float m_fontSize = 36;
		[SerializeField] protected bool m_isRichText = true;
		[SerializeField] protected int m_maxVisibleCharacters = 99999;

		public string text { get { return m_text; } set { m_text = value ?? ""; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
		public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }
		public TMP_TextInfo textInfo
		{
			get
			{
				string shown = m_isRichText ? tags.Replace(m_text, m => m.Value.StartsWith("<sprite") ? "\uE000" : m.Value == "<br>" ? "\n" : "") : m_text;
				return new TMP_TextInfo { characterCount = shown.Length };
			}
		}
	}

	public class TextMeshProUGUI : TMP_Text { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMeshPro : TMP_Text { }
}
