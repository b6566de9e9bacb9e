// Stand-in for the game engine (UnityEngine): Keyframe and AnimationCurve, a curve of (time, value) keys
// evaluated with straight lines between keys and held at the first/last value outside them.
using System;

namespace UnityEngine {
	[Serializable]
	public struct Keyframe {
		public float time;
		public float value;

		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve {
		// Kept sorted by time.
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = (Keyframe[])keys.Clone();
			Array.Sort(this.keys, (p, q) => p.time.CompareTo(q.time));
		}

		public float Evaluate(float time) {
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < time) i++;
			Keyframe a = keys[i - 1];
			Keyframe b = keys[i];
			float t = (time - a.time) / (b.time - a.time);
			return a.value + (b.value - a.value) * t;
		}
	}
}
