/*
 * Formats a number with an SI suffix chosen from the base-1000 logarithm of its magnitude.
 */
using System;

namespace Garroren.Utility {
    public class Number {
        /// <summary>
        /// double 객체를 단위 표시(k, m, g ...)하여 문자열 반환
        /// </summary>
        /// <param name="value">변환 대상 객체</param>
        public static string ToMetric(double value, string format = "#.##")
        {
            if (value != 0)
            {
                // For 1500, log1000 gives about 1.06 and floors to 1, so 1500 times 1000^-1 is
                // 1.5, giving "1.5K".
                int siFactor = (int)Math.Floor(Math.Log(Math.Abs(value), 1000));
                if (Math.Abs(value) >= 1000)
                {
                    char[] metricSuffixes = { 'K', 'M', 'G', 'T', 'P', 'E', 'Z', 'Y' };

                    return Math.Round(value * Math.Pow(1000, -siFactor), 3).ToString(format) + metricSuffixes[siFactor - 1];
                }
                else if (Math.Abs(value) < 1)
                {
                    char[] metricSuffixes = { 'm', 'μ', 'n', 'p', 'f', 'a', 'z', 'y' };

                    // For 0.002, log1000 gives about -0.90 and floors to -1, so 0.002 times 1000
                    // is 2, giving "2m". Zero and magnitudes from 1 up to 1000 use the plain
                    // format.
                    return Math.Round(value * Math.Pow(1000, -siFactor), 3).ToString(format) + metricSuffixes[-siFactor - 1];
                }
            }

            return value.ToString(format);
        }
    }
}
