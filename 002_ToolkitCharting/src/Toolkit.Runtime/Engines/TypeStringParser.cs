/*
 * Maps a case-sensitive type keyword to a new type object; the keywords are the names the types
 * print, and any other string, null included, throws.
 */
namespace Toolkit.Runtime.Engines
{
    using System;
    using Toolkit.Runtime.Types;

    public static class TypeStringParser
    {
        public static AType Run(string type)
        {
            switch (type)
            {
                case "undef": return new TUndef();
                case "string": return new TString();
                case "int": return new TInt();
                case "float": return new TFloat();
                case "date": return new TDate();
                default: throw new Exception(string.Format("unknown type '{0}'", type));
            }
        }
    }
}
