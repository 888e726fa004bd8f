// Stands in for UnityEngine.Random: the engine's shared random number source.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random source = new System.Random();

		// 0..1, both ends included.
		public static float value { get { return source.Next(0x1000001) / (float)0x1000000; } }

		// min..max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min up to max - 1; min itself when the range is empty.
		public static int Range(int min, int max) { return max > min ? source.Next(min, max) : min; }

		// A point inside the sphere of radius 1.
		public static Vector3 insideUnitSphere
		{
			get
			{
				for (;;)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
