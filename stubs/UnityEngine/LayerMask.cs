// Stand-in for the game engine (UnityEngine): LayerMask, a set of layers as bits (layer n is 1 << n).
using System;

namespace UnityEngine {
	[Serializable]
	public struct LayerMask {
		int mask;

		public static implicit operator int(LayerMask layerMask) { return layerMask.mask; }

		public static implicit operator LayerMask(int intVal) {
			LayerMask layerMask = new LayerMask();
			layerMask.mask = intVal;
			return layerMask;
		}
	}
}
