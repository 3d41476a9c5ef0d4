/*
 * Parses text into a value of a given type using invariant culture, so "1.5" reads as a float on
 * every machine; bad text throws from the .NET parsers, and TUndef or any other type yields undef
 * without reading the text.
 */
namespace Toolkit.Runtime.Engines
{
    using System;
    using System.Globalization;
    using Toolkit.Runtime.Types;
    using Toolkit.Runtime.Values;

    public static class ValueStringParser
    {
        public static AValue Run(string value, AType type)
        {
            switch (type)
            {
                case TString _: return new VString(value);
                case TInt _: return new VInt(int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture));
                case TFloat _: return new VFloat(float.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
                case TDate _: return new VDate(DateTime.Parse(value, CultureInfo.InvariantCulture));
                default: return AValue.Undef();
            }
        }
    }
}
