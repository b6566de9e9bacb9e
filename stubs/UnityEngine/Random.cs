// Stand-in for the game engine (UnityEngine): Random, the engine's shared random numbers; InitState makes runs repeatable.
namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		// 0..1, both ends included.
		public static float value {
			get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
		}

		// min included, max left out; min when max <= min.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return generator.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}
	}
}
