/*
 * Keyed value backed by a string-to-value dictionary; it prints each entry as a quoted, escaped
 * key, a colon and the value's printed form, between braces.
 */
namespace Toolkit.Runtime.Values
{
    using System.Collections.Generic;
    using Toolkit.Core.Extensions;

    public class VObject : AValue
    {
        public IDictionary<string, AValue> Value { get; private set; }

        public VObject()
        {
            Value = new Dictionary<string, AValue>();
        }

        public override string ToString()
        {
            return Value.UnparseToString("{", "}", ", ", p => new VString(p.Key).ToString() + ": " + p.Value.ToString());
        }
    }
}
