/*
 * Numeric helpers: a clamped normal-distribution sample built on the Marsaglia polar method, and
 * rounding an int up to a multiple.
 */
using UnityEngine;

namespace Utils
{
    public static class Math
    {
        public static float MarsagliaPolarMethod(float mean, float standardDeviation, float maxDeviation)
        {
            // Example: mean 10, deviation 2, max 3 and a draw of 2.5 give 5, clamped to 3, so the
            // result is 13.
            float deviation = Mathf.Clamp(Gaussian() * standardDeviation, -maxDeviation, maxDeviation);
            return mean + deviation;

            float Gaussian()
            {
                float v, u, sValue;
                // Draws points in the square until one falls strictly inside the unit circle, then
                // scales u into a standard normal value.
                do
                {
                    u = 2.0f * UnityEngine.Random.value - 1.0f;
                    v = 2.0f * UnityEngine.Random.value - 1.0f;
                    sValue = u * u + v * v;
                } while (sValue >= 1);
                
                float multiplier = Mathf.Sqrt(-2 * Mathf.Log(sValue) / sValue);
                return u * multiplier;
            }
        }

        /// <summary>
        /// Rounds toward positive infinity: 7 with 5 gives 10, 10 stays 10, and -7 gives -5.
        /// </summary>
        public static int RoundToWholeInt(this int i, int whole) =>
            Mathf.CeilToInt(i / (float)whole) * whole;
    }
}
