// Stand-in for the Unity player's frame loop. Unity is the host and is not rebuilt: this is the one
// entry that the start and the tests call to run frames. It sends Unity's messages by name (private
// methods too), runs coroutines, Invoke and Destroy, and keeps the stand-in clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// The host's settings: seconds per frame, and the folder behind Application.persistentDataPath.
		public static float frameTime = 1f / 30f;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
		// Errors and exceptions logged so far (Unity logs a script's exception and goes on).
		public static int errorCount;
		public static event Action onReset;
		internal static event Action onUpdate;

		internal static bool buildingAsset;
		internal static int suspend;
		internal static string activeScene = "";
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Action> endOfFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; public int frame; }

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		// Runs frames until done() holds; false when maxFrames ran out first.
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		// The host sends the player to the background (true) or back (false): OnApplicationPause.
		public static void ApplicationPause(bool paused)
		{
			foreach (Component c in Live()) if (!c.destroyed) Send(c, "OnApplicationPause", paused);
		}

		// Forgets every object and pending call and restarts the clock: a fresh player for the next test.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); endOfFrame.Clear(); later.Clear();
			Time.Reset();
			activeScene = "";
			errorCount = 0;
			if (onReset != null) onReset();
		}

		public static void Step()
		{
			Time.Advance(frameTime);
			foreach (Component c in Live())
				if (!c.started && c.live && !c.destroyed) { c.started = true; Send(c, "Start", null); }
			// FixedUpdate and WaitForFixedUpdate run exactly once per Step here, whatever
			// Time.fixedDeltaTime holds. Unity runs them zero or more times per frame to keep pace
			// with fixedDeltaTime, so code that counts physics steps can see different numbers.
			Broadcast("FixedUpdate");
			Resume(typeof(WaitForFixedUpdate));
			Broadcast("Update");
			RunInvokes();
			Resume(null);
			foreach (Component c in LiveComponents()) if (c.live && !c.destroyed) c.EngineUpdate();
			DeliverLater();
			if (onUpdate != null) onUpdate();
			Broadcast("LateUpdate");
			GUI.drawn.Clear();
			Broadcast("OnGUI");
			GUI.press = null;
			Resume(typeof(WaitForEndOfFrame));
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Action[] pending = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (Action a in pending) a();
		}

		// How the stand-ins of outside services answer, as their SDKs do: the action runs on a later frame, after the
		// frame it was asked on, in the order asked.
		internal static void Later(Action action) { later.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

		static void DeliverLater()
		{
			int due = 0;
			while (due < later.Count && later[due].Key < Time.frameCount) due++;
			if (due == 0) return;
			KeyValuePair<int, Action>[] now = later.GetRange(0, due).ToArray();
			later.RemoveRange(0, due);
			foreach (KeyValuePair<int, Action> answer in now)
			{
				try { answer.Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		internal static void Register(GameObject go) { go.scene = activeScene; objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		static IEnumerable<Component> LiveComponents()
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => c.live).ToArray();
		}
		static IEnumerable<Component> Live() { return LiveComponents().Where(c => c is MonoBehaviour).ToArray(); }
		static void Broadcast(string message)
		{
			foreach (Component c in Live())
				if (c.live && c.started && !c.destroyed) Send(c, message, null);
		}

		// Brings each component of go's hierarchy in line with its active/enabled state: Awake, OnEnable, OnDisable.
		internal static void Refresh(GameObject go)
		{
			if (suspend > 0 || go.isAsset || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (active && !c.awoken) { c.awoken = true; Send(c, "Awake", null); }
				bool shouldLive = go.activeInHierarchy && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled);
				if (shouldLive && !c.live) { c.live = true; Send(c, "OnEnable", null); }
				else if (!shouldLive && c.live)
				{
					c.live = false;
					Send(c, "OnDisable", null);
					if (!go.activeInHierarchy) StopCoroutines(c as MonoBehaviour, co => true);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		static MethodInfo Find(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + withArg;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethod && mi.GetParameters().Length <= 1 && (m == null || (mi.GetParameters().Length == 1) == withArg))
						m = mi;
			methods[key] = m;
			return m;
		}

		// Calls target's method by name (Unity's messages); returns its result, or null when it has none.
		internal static object Call(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name, arg != null);
			if (m == null) return null;
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		// Sends a message to one component; a method that returns IEnumerator runs as a coroutine.
		internal static bool Send(Component c, string name, object arg)
		{
			if (!(c is MonoBehaviour) || Find(c.GetType(), name, arg != null) == null) return false;
			object r = Call(c, name, arg);
			if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, name);
			return true;
		}

		// An animation event: its function gets the parameter that fits its argument's type.
		internal static void SendEvent(GameObject go, AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), e.functionName, true) ?? Find(c.GetType(), e.functionName, false);
				if (m == null) continue;
				received = true;
				object arg = null;
				if (m.GetParameters().Length == 1)
				{
					Type t = m.GetParameters()[0].ParameterType;
					arg = t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) || t.IsEnum ? (object)e.intParameter
						: t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
					if (t.IsEnum) arg = Enum.ToObject(t, e.intParameter);
				}
				object r;
				try { r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
				catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); continue; }
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, e.functionName);
			}
			if (!received) Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, root = routine, methodName = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (co.done) break;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				co.frame = Time.frameCount;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			coroutines.Remove(co);
		}

		static void Resume(Type phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				object w = co.wait;
				Type wanted = w is WaitForEndOfFrame || w is WaitForFixedUpdate ? w.GetType() : null;
				if (wanted != phase) continue;
				if (phase == null && co.frame == Time.frameCount) continue;
				bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt
					: w is Coroutine ? ((Coroutine)w).done
					: w is AsyncOperation ? ((AsyncOperation)w).isDone
					: true;
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if (owner == null) return;
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat, frame = Time.frameCount });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time || i.frame == Time.frameCount) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner.isActiveAndEnabled || i.repeat <= 0) Call(i.owner, i.method, null);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			// Destroying a Transform on its own falls through every branch here, so nothing
			// happens and nothing is logged. Unity refuses it as well, but it logs an error
			// telling you to destroy the GameObject instead.
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) Remove(c);
				go.destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (comp != null && !(comp is Transform))
			{
				Remove(comp);
				comp.gameObject.components.Remove(comp);
			}
			else if (comp == null) obj.destroyed = true;
		}
		static void Remove(Component c)
		{
			if (c.live) { c.live = false; Send(c, "OnDisable", null); }
			if (c.awoken) Send(c, "OnDestroy", null);
			StopCoroutines(c as MonoBehaviour, co => true);
			invokes.RemoveAll(i => i.owner == (object)c);
			c.destroyed = true;
		}

		// The host's part when a scene is left: every object not kept with DontDestroyOnLoad goes.
		internal static void DestroyScene(string scene)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.m_Parent == null && go.scene != null && (scene == null || go.scene == scene)) DestroyNow(go);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// This simply equals time. In Unity, fixedTime advances in steps of fixedDeltaTime and can
		/// trail time within a frame.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float fixedDeltaTime { get; set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		static Time() { Reset(); }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress is only ever 0 or 1 here. Unity reports values in between while an operation
		/// loads.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
	}
}
