// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent with 0 and 1 arguments. Listeners
// added from code are kept in order; Invoke calls those present when it starts. Runtime listeners are not
// serialized, so the copy that Instantiate makes starts with none, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] List<Delegate> calls = new List<Delegate>();

		protected void AddCall(Delegate call) { if (call != null) calls.Add(call); }
		protected void RemoveCall(Delegate call) { calls.RemoveAll(d => d.Equals(call)); }
		protected Delegate[] PrepareInvoke() { return calls.ToArray(); }
		public void RemoveAllListeners() { calls.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { foreach (UnityAction c in PrepareInvoke()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in PrepareInvoke()) c(arg0); }
	}
}
