/*
 * String helpers for emptiness tests, invariant-culture number parsing, percentage parsing,
 * splitting, trimming and turning a path into a URI. Most parse methods throw on bad input instead
 * of returning a default. ParseOptionalValue_Double is the exception: it maps null or empty input
 * to the default.
 */
namespace Toolkit.Core.Extensions
{
    using System;
    using System.Globalization;
    using System.IO;
    using Toolkit.Core.DataTypes;

    public static class StringExtensions
    {
        #region Tests

        public static bool isNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool isNotNullAndEmpty(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        #endregion

        #region Conversions

        public static int ToInt(this string str)
        {
            // Uses the invariant culture, so the result does not depend on the machine's locale.
            // ToFloat does the same.
            return int.Parse(str, CultureInfo.InvariantCulture);
        }

        public static float ToFloat(this string str)
        {
            return float.Parse(str, CultureInfo.InvariantCulture);
        }

        public static bool ToBool(this string str)
        {
            return bool.Parse(str);
        }

        #endregion

        #region Value parsing

        public static int ParseRequiredValue_Int(this string str)
        {
            return int.Parse(str, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static bool ParseRequiredValue_Bool(this string str)
        {
            return bool.Parse(str);
        }

        public static Percentage ParseRequiredValue_Percentage(this string str)
        {
            return ParseRequiredValue_Percentage(str, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses "25%" (or "25") as a percentage whose value is 0.25.
        /// </summary>
        public static Percentage ParseRequiredValue_Percentage(this string str, CultureInfo culture)
        {
            // Surrounding whitespace is trimmed before every trailing '%' is removed, so " 12.5% "
            // gives 0.125. Under a culture with a comma decimal separator, "12,5%" gives the same
            // result.
            return new Percentage(double.Parse(str.Trim().TrimEnd('%'), NumberStyles.Float, culture) / 100);
        }

        public static double ParseOptionalValue_Double(this string str, double defaultValue, CultureInfo culture)
        {
            // Only null or empty input uses the default. Whitespace-only or malformed text still
            // throws.
            return string.IsNullOrEmpty(str) ? defaultValue : double.Parse(str, NumberStyles.Float, culture);
        }

        #endregion

        #region Text

        public static string[] SplitNoEmpty(this string str, char separator)
        {
            // Empty pieces are dropped, so "a,,b," split on ',' gives ["a", "b"].
            return str.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string ChopStart(this string str, int count)
        {
            // Throws if count is greater than the string's length.
            return str.Substring(count);
        }

        /// <summary>
        /// Returns the absolute URI of a URL or of a file path (relative to the current directory).
        /// </summary>
        public static string AbsoluteUri(this string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsoluteUri : new Uri(Path.GetFullPath(url)).AbsoluteUri;
        }

        #endregion
    }
}
