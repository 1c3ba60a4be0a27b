/*
 * Numeric helpers for linear interpolation and for testing whether a boxed value is a built-in
 * numeric type.
 */
using UnityEngine;
using System;

namespace BeardedManStudios
{
	public class BeardedMath
	{
		public static float Lerp(float a0, float a1, float t) {
			// t=0 gives a0 and t=1 gives a1; with a0=4, a1=8 and t=0.25 the result is 3+2=5, and a
			// t outside 0..1 extrapolates past the ends.
			return (1 - t) * a0 + t * a1;
		}
		
		public static double Lerp(double a0, double a1, float t) {
			return (1 - t) * a0 + t * a1;
		}
		
		public static T Lerp<T>(T a0, T a1, float t) {
			return a0;
		}
		
		public static bool IsNumber(object obj) {
			return (obj is byte ||
			        obj is UInt16 ||
			        obj is UInt32 ||
			        obj is UInt64 ||
			        obj is sbyte ||
			        obj is Int16 ||
			        obj is Int32 ||
			        obj is Int64 ||
			        obj is decimal ||
			        obj is float ||
			        obj is double);
		}
	}
}
