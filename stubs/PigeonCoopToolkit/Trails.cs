// Stand-in for Pigeon Coop Toolkit's Better Trails (namespace PigeonCoopToolkit.Effects.Trails). Nothing is
// drawn: while enabled and emitting, a trail records its object's position each frame, the points fade out
// after TrailData.Lifetime seconds, and ClearSystem drops them and sets Emit to the state given.
using System.Collections.Generic;
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	[System.Serializable]
	public class PCTrailRendererData
	{
		public float Lifetime = 1;
		public Gradient ColorOverLife = new Gradient();
	}

	public abstract class TrailRenderer_Base : MonoBehaviour
	{
		public PCTrailRendererData TrailData = new PCTrailRendererData();
		public bool Emit = true;
		// The recorded points and when each was laid, oldest first.
		public readonly List<Vector3> points = new List<Vector3>();
		readonly List<float> times = new List<float>();

		void LateUpdate()
		{
			while (times.Count > 0 && Time.time - times[0] > TrailData.Lifetime) { times.RemoveAt(0); points.RemoveAt(0); }
			if (Emit) { points.Add(transform.position); times.Add(Time.time); }
		}

		public void ClearSystem(bool emitState) { points.Clear(); times.Clear(); Emit = emitState; }
	}

	public class Trail : TrailRenderer_Base { }
}
