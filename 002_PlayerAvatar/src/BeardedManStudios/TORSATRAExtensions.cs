/*
 * Range and closeness tests written as extension methods on the built-in numeric types.
 */
using System;

namespace BeardedManStudios
{
	public static class TORSATRAExtensions
	{
		#region Between
		public static bool Between(this sbyte target, sbyte min, sbyte max)
		{
			// Both ends are inclusive, so 5.Between(1, 5) is true; when min is greater than max no
			// value passes, and a NaN float or double never passes.
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this byte target, byte min, byte max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this short target, short min, short max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this ushort target, ushort min, ushort max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this int target, int min, int max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this uint target, uint min, uint max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this long target, long min, long max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this ulong target, ulong min, ulong max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this float target, float min, float max)
		{
			return (target >= min) && (target <= max);
		}
		
		public static bool Between(this double target, double min, double max)
		{
			return (target >= min) && (target <= max);
		}
		#endregion
		
		#region Near
		public static bool Near(this float target, float other, float distance)
		{
			// Closeness is Between over [other - distance, other + distance], so 4.5f.Near(5f,
			// 0.5f) tests 4.5 against 4.5..5.5 and is true.
			return target.Between(other - distance, other + distance);
		}
		
		/// <summary>
		/// Any type without its own overload, double included, resolves here and is compared with
		/// Equals alone, so distance has no effect on the result.
		/// </summary>
		public static bool Near<T>(this T target, T other, float distance)
		{
			return target.Equals(other);
		}
		#endregion
	}
}
