/*
 * Lenient converters for values taken from grids, text boxes or data rows. Each one returns a
 * fallback (Guid.Empty, DateTime.MinValue or 0) instead of throwing when the value is null or
 * cannot be read.
 */
using System;
using System.Globalization;

namespace CeaseFireLibrary
{
    public static class GenericConversion
    {
        public static Guid ConvertToGUID(object value)
        {
            Guid result;
            return value != null && Guid.TryParse(value.ToString(), out result) ? result : Guid.Empty;
        }

        /// <summary>Reads a date typed as dd/MM/yyyy; DateTime.MinValue for text it cannot read.</summary>
        public static DateTime ConvertToDateTime(object value)
        {
            if (value is DateTime) return (DateTime)value;
            DateTime result;
            // The d/M/yyyy pattern also accepts a single-digit day and month. Text with a time
            // part, or in any other layout, falls back to MinValue.
            return DateTime.TryParseExact(Convert.ToString(value).Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : DateTime.MinValue;
        }

        public static decimal ConvertToDecimal(object value)
        {
            decimal result;
            // NumberStyles.Any with the invariant culture reads "1,234.50" as 1234.50 and allows
            // surrounding spaces and a sign.
            return value != null && decimal.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static int ConvertToInt32(object value)
        {
            int result;
            // Parses with the current culture and accepts whole numbers only, so "12.5" or a value
            // beyond the range of int gives 0.
            return value != null && int.TryParse(value.ToString().Trim(), out result) ? result : 0;
        }
    }
}
