// Stand-in for UnityEngine's built-in components that the game's scripts touch: renderers, camera,
// colliders and raycasts, particle systems, canvas groups, animation curves. No rendering or physics:
// they keep the values the code sets and answer from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = { new Material() };
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool receiveShadows = true, useLightProbes = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Unity reports visibility only when some camera actually renders the renderer; here being
		/// enabled on an active object is enough.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Reading material returns the same instance as sharedMaterial, unlike Unity, where the
		/// first read makes a copy for this renderer. A change made through it here therefore
		/// reaches every renderer sharing that material.
		/// </summary>
		public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterial = value; } }
		public Material sharedMaterial { get { return material; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
		/// <summary>
		/// Built from the transform's position and scale alone, unlike Unity, where renderer bounds
		/// fit the drawn mesh or sprite.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh { get { return mesh; } set { mesh = value; } } }
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] positions = new Vector3[0];
		public Color startColor = Color.white, endColor = Color.white;
		public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class TrailRenderer : Renderer { public float time = 5; public void Clear() { } }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, fieldOfView = 60, aspect = 9f / 16f, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public bool orthographic;
		public Color backgroundColor = Color.black;
		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null && g.GetComponent<Camera>().enabled);
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		// A perspective camera looking along its forward axis: screen pixels map onto the view frustum.
		public Ray ScreenPointToRay(Vector3 p)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hh = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), hw = hh * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * hw, (p.y / Screen.height * 2 - 1) * hh, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float hh = orthographic ? orthographicSize : local.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), hw = hh * Screen.width / Screen.height;
			return new Vector3((local.x / hw + 1) / 2 * Screen.width, (local.y / hh + 1) / 2 * Screen.height, local.z);
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool Raycast(Ray ray, out float distance)
		{
			Bounds b = bounds;
			float tmin = 0, tmax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) { distance = 0; return false; } continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			distance = tmin;
			return tmin <= tmax;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// Ray tests use the box enclosing the sphere, so a ray through a corner of that box hits
		/// here. Unity tests against the sphere itself.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2 * transform.lossyScale.x); } }
	}
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
	// Rays against the box bounds of the enabled colliders of active objects.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out d) || d > maxDistance) continue;
				if (!found || d < hit.distance) hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				found = true;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hit, maxDistance);
		}
	}

	// The camera's view as six planes (left, right, bottom, top, near, far), normals pointing inwards.
	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			Transform t = cam.transform;
			Vector3 p = t.position, f = t.forward;
			float h = cam.orthographic ? 0 : (float)Math.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
			Func<float, float, Vector3> dir = (x, y) => t.rotation * new Vector3(x, y, 1);
			return new[]
			{
				new Plane(Vector3.Cross(dir(-w, -1), dir(-w, 1)).normalized * -1, p),
				new Plane(Vector3.Cross(dir(w, 1), dir(w, -1)).normalized * -1, p),
				new Plane(Vector3.Cross(dir(1, -h), dir(-1, -h)).normalized * -1, p),
				new Plane(Vector3.Cross(dir(-1, h), dir(1, h)).normalized * -1, p),
				new Plane(f, p + f * cam.nearClipPlane),
				new Plane(-f, p + f * cam.farClipPlane),
			};
		}
		// False only when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane pl in planes)
			{
				Vector3 n = pl.normal, e = bounds.extents;
				float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
				if (Vector3.Dot(n, bounds.center) + pl.distance + r < 0) return false;
			}
			return true;
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1, range = 10;
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	// Hermite curve through its keys, as Unity evaluates it (clamped outside the keys).
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public WrapMode postWrapMode;
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public int length { get { return keys.Length; } }
		public Keyframe this[int index] { get { return keys[index]; } }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float s = (v1 - v0) / (t1 - t0);
			return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
		}
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			// Only Loop wraps the time. PingPong and ClampForever clamp to the end keys here,
			// unlike Unity, which mirrors the curve for PingPong. Loop wraps times before the
			// first key as well as after the last.
			if (postWrapMode == WrapMode.Loop && keys.Length > 1)
			{
				float len = keys[keys.Length - 1].time - keys[0].time;
				if (len > 0) time = keys[0].time + Mathf.Repeat(time - keys[0].time, len);
			}
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
