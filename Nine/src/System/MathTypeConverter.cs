/*
 * Converts between comma-separated text and arrays of values. Reading pads the result to a fixed
 * count with defaults, and writing drops trailing defaults, so short text round-trips.
 */
namespace System
{
    using System;
    using System.Globalization;
    using System.Linq;

    internal static class MathTypeConverter
    {
        /// <summary>
        /// Returns null for null or empty text. Parts beyond count are ignored, blank parts become
        /// default(T), and missing parts stay default. For example, "1, ,3" with count 4 gives [1,
        /// 0, 3, 0] for int.
        /// </summary>
        public static T[] FromText<T>(string text, int count, Func<string, T> parse)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            int index = 0;
            T[] matrix = new T[count];
            foreach (var part in text.Split(',').Take(count).Select(p => p.Trim()))
            {
                if (string.IsNullOrEmpty(part))
                    matrix[index++] = default(T);
                else
                    matrix[index++] = parse(part);
            }
            return matrix;
        }

        /// <summary>
        /// Scans backward to the last nonzero value and joins up to it using the invariant culture.
        /// For example, (1.5, 0, 2, 0) becomes "1.5,0,2", while all zeros or no values give "".
        /// </summary>
        public static string ToText(params float[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
                if (values[i] != 0)
                    return string.Join(",", values.Take(i + 1).Select(c => c.ToString(CultureInfo.InvariantCulture)));
            return "";
        }

        public static string ToText(params double[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
                if (values[i] != 0)
                    return string.Join(",", values.Take(i + 1).Select(c => c.ToString(CultureInfo.InvariantCulture)));
            return "";
        }

        /// <summary>
        /// Trims trailing default(T) values the same way, but each element is formatted by its own
        /// ToString rather than by the invariant culture.
        /// </summary>
        public static string ToText<T>(params T[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
                if (!object.Equals(values[i], default(T)))
                    return string.Join(",", values.Take(i + 1));
            return "";
        }
    }
}
