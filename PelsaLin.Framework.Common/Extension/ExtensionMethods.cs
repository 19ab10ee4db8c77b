using System;

namespace PelsaLin.Framework.Common.Extension
{
	public static class ExtensionMethods
	{
		/**
		 * Round rounds a double-precision floating-point number
		 * to the given number of fractional digits.
		 */
		public static double Round(
			this double d,
			int precision)
		{
			// Math.Round rounds midpoints to even, so 0.125 at precision 2 gives 0.12. Precision
			// must be 0 to 15 or Math.Round throws.
			return Math.Round(d, precision);
		}

		/**
		 * Round rounds a nullable double-precision floating-point number
		 * to the given number of fractional digits; null stays null.
		 */
		public static double? Round(
			this double? d,
			int precision)
		{
			if (d.HasValue)
			{
				return Math.Round(d.Value, precision);
			}

			// Null is returned as is.
			return d;
		}
	}
}
