// Stand-in for the toolkit's xScript engine (Toolkit.Scripting.xScript), which is not part of this
// repository. It runs no script language: the program element (of any name) holds one value written
// in the runtime-value XML read by Toolkit.Runtime.Engines.ValueXmlParser,
//
//   <program>
//     <list xmlns="http://www.vendor.example/toolkit/runtime/values"><int>1</int><int>2</int></list>
//   </program>
//
// and evaluating the program returns that value.

namespace Toolkit.Scripting.xScript.Model
{
    using Toolkit.Runtime.Values;

    public class EProg
    {
        public AValue Value { get; set; }
    }
}

namespace Toolkit.Scripting.xScript.Engines
{
    using System.Xml.Linq;
    using Toolkit.Core.CodeGen;
    using Toolkit.Core.Extensions;
    using Toolkit.Runtime.Engines;
    using Toolkit.Runtime.Values;
    using Toolkit.Scripting.xScript.Model;

    public static class ScriptXmlParser
    {
        public static EProg Run(XElement elm, Context context)
        {
            return new EProg() { Value = ValueXmlParser.Run(elm.GetFirstChild(), context) };
        }
    }

    public static class ScriptEvaluator
    {
        public static AValue Run(EProg prog, Context context)
        {
            return prog.Value;
        }
    }
}
