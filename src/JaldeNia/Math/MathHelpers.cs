using System;

namespace JaldeNia.Math
{
    internal static class MathHelpers
    {
        private const float FloatEpsilon = 0.0001f;
        private const double DoubleEpsilon = 0.000001;

        /// <summary>
        /// Equal within 0.0001 (Word reports measurements in points as floats).
        /// </summary>
        public static bool FloatEqual(this float a, float b)
        {
            return System.Math.Abs(a - b) < FloatEpsilon;
        }

        /// <summary>
        /// Equal within 0.000001.
        /// </summary>
        public static bool DoubleEqual(this double a, double b)
        {
            return System.Math.Abs(a - b) < DoubleEpsilon;
        }

        /// <summary>
        /// value, or min or max when it lies outside [min, max].
        /// </summary>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                return min;
            }
            return value.CompareTo(max) > 0 ? max : value;
        }
    }
}
