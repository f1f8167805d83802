/*
 * Small helpers for clamping, range tests and colour averaging. The DEBUG define keeps the
 * Debug.Assert in InRange active in every build, because Debug methods are conditional on that
 * symbol.
 */
#define DEBUG
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace XmlPad
{
	public static class Globals
	{
		#region Utils

		public static int InRange(int x, int lo, int hi)
		{
			Debug.Assert(lo <= hi);
			if (x < lo) return lo;
			if (x > hi) return hi;
			return x;
		}

		public static bool IsInRange(int x, int lo, int hi)
		{
			return (x >= lo) && (x <= hi);
		}

		public static System.Drawing.Color HalfMix(System.Drawing.Color one, System.Drawing.Color two)
		{
			// Each channel is averaged and rounded down: alpha 255 and 0 give 127.
			return System.Drawing.Color.FromArgb(
				(one.A + two.A) >> 1,
				(one.R + two.R) >> 1,
				(one.G + two.G) >> 1,
				(one.B + two.B) >> 1
				);
		}
		#endregion
	}
}
