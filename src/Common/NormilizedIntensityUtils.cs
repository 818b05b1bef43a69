/*
 * Maps a 0..1 value to a multiplier through a curve chosen from a table keyed by algorithm. The
 * table is filled once, in the static constructor.
 */
namespace PelsaLio.Common
{
	using System.Collections.Generic;
	using UnityEngine;

	public class NormilizedIntensityUtils
	{
		protected delegate float IntensityAlgorythm(float normalizedValue);
		protected static Dictionary<EAlgorythm,IntensityAlgorythm> algorythms = new Dictionary<EAlgorythm, IntensityAlgorythm>();

		public enum EAlgorythm
		{
			DEFAULT
		}

		static NormilizedIntensityUtils()
		{
			// Linear below 0.5 (0.25 gives 0.5), then squared from 0.5 upward (0.5 gives 1, 0.75
			// gives 2.25, 1 gives 4). The two pieces meet at 1.
			algorythms[EAlgorythm.DEFAULT] = delegate(float normalizedValue) {
				if (normalizedValue < 0.5f) {
					return normalizedValue*2.0f;
				} else {
					return Mathf.Pow(normalizedValue*2.0f, 2);
				}
			};
		}

		public static float Get(float normalizedValue)
		{
			return Get(normalizedValue, EAlgorythm.DEFAULT);
		}

		public static float Get(float normalizedValue, EAlgorythm algorythm)
		{
			// DEFAULT is the only registered entry. Any other value throws KeyNotFoundException.
			return algorythms[algorythm](normalizedValue);
		}
	}
}
