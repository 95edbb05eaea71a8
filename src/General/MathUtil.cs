using System;

namespace BradeBex.General
{
    public static class MathUtil
    {
        private const double EPSILON = 1e-6;

        public static double Clamp(double v, double min, double max)
        {
            if (v < min)
                return min;
            if (v > max)
                return max;
            return v;
        }

        /// <summary>
        /// Bias curve: maps t in [0,1] so that Bias(b, 0.5) == b.
        /// </summary>
        public static double Bias(double b, double t)
        {
            return Math.Pow(t, Math.Log(b) / Math.Log(0.5));
        }

        /// <summary>
        /// Gain curve: an S-shaped curve made of two bias curves.
        /// </summary>
        public static double Gain(double g, double t)
        {
            if (t < 0.5)
                return Bias(1 - g, 2 * t) / 2;
            return 1 - Bias(1 - g, 2 - 2 * t) / 2;
        }

        public static bool ValuesAreEqual(double a, double b)
        {
            return Math.Abs(a - b) < EPSILON;
        }
    }
}
