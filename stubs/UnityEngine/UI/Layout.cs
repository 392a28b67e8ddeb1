// Stand-in for UnityEngine.UI's ScrollRect and GridLayoutGroup. ScrollRect moves its content as Unity does when
// its normalized position is set (bounds in the viewport's space); the grid is a marker that arranges nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		RectTransform view { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

		// 0 with the content's bottom at the view's bottom, 1 with its top at the view's top.
		public float verticalNormalizedPosition
		{
			get
			{
				float viewMin, viewSize, contentMin, contentSize;
				Bounds(out viewMin, out viewSize, out contentMin, out contentSize);
				if (contentSize <= viewSize) return viewMin > contentMin ? 1 : 0;
				return (viewMin - contentMin) / (contentSize - viewSize);
			}
			set
			{
				float viewMin, viewSize, contentMin, contentSize;
				Bounds(out viewMin, out viewSize, out contentMin, out contentSize);
				float offset = viewMin - value * (contentSize - viewSize) - contentMin;
				Vector3 p = m_Content.localPosition;
				m_Content.localPosition = new Vector3(p.x, p.y + offset, p.z);
			}
		}

		void Bounds(out float viewMin, out float viewSize, out float contentMin, out float contentSize)
		{
			Rect v = view.rect, c = m_Content.rect;
			viewMin = v.y; viewSize = v.height;
			float lo = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.x, c.y, 0))).y;
			float hi = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(c.x, c.y + c.height, 0))).y;
			contentMin = Mathf.Min(lo, hi); contentSize = Mathf.Abs(hi - lo);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UIBehaviour { }
}
