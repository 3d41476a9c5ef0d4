/*
 * Maps between the short format names "html", "svg" and "png" and their MIME types, in both
 * directions. The list overloads pass each element through the matching single-value method and
 * collect the results in a new list. Unknown values become an empty string instead of failing, so
 * a list result has one entry for every element that Apply visits.
 */
using System.Collections.Generic;
using Toolkit.Core.Extensions;

namespace Toolkit.Charting.Engines
{
    public static class TypeConverter
    {
        public static IList<string> ToMimeType(IEnumerable<string> input)
        {
            List<string> mimes = new List<string>();
            input.Apply(t => { mimes.Add(ToMimeType(t)); });
            return mimes;
        }

        public static IList<string> ToInternalType(IEnumerable<string> input)
        {
            List<string> internals = new List<string>();
            input.Apply(t => { internals.Add(ToInternalType(t)); });
            return internals;
        }

        public static string ToMimeType(string type)
        {
            // The match is exact and case-sensitive, so "PNG" or "Html" falls through to the empty
            // result.
            switch (type)
            {
                case "html":
                    return "text/html";
                case "svg":
                    return "image/svg+xml";
                case "png":
                    return "image/png";
            }
            // Null or unrecognized input ends up here; a switch on a null string goes to no case,
            // so null does not throw.
            return string.Empty;
        }

        public static string ToInternalType(string type)
        {
            switch (type)
            {
                case "text/html":
                    return "html";
                case "image/svg+xml":
                    return "svg";
                case "image/png":
                    return "png";
            }
            return string.Empty;
        }
    }
}
