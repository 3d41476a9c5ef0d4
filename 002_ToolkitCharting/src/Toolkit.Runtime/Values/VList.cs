/*
 * Ordered list value whose items can be any values; it prints its items' printed forms between [
 * and ] with ", " passed as the separator.
 */
namespace Toolkit.Runtime.Values
{
    using System.Collections.Generic;
    using Toolkit.Core.Extensions;

    public class VList : AValue
    {
        public IList<AValue> Value { get; private set; }

        public VList()
        {
            Value = new List<AValue>();
        }

        public override string ToString()
        {
            return Value.UnparseToString("[", "]", ", ", v => v.ToString());
        }
    }
}
