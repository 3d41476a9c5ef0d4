using System;
using System.IO;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;

namespace Toolkit.Charting.Example
{
    /// <summary>
    /// Does a web page's part: renders a chart definition to a file.
    /// Usage: Toolkit.Charting.Example.exe definition.xml mime-type output-file [args…]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Toolkit.Charting.Example.exe <definition.xml> <mime-type> <output-file> [args…]");
                return 2;
            }

            var context = new Context();
            var options = new RenderOptions() { MimeType = args[1] };
            var chartArgs = new string[args.Length - 3];
            Array.Copy(args, 3, chartArgs, 0, chartArgs.Length);

            WebFragment frag = Generator.Generate(args[0], options, context, chartArgs);

            if (frag.Value is MemoryStream)
            {
                File.WriteAllBytes(args[2], ((MemoryStream)frag.Value).ToArray());
            }
            else if (frag.MimeType == "text/html")
            {
                File.WriteAllText(args[2], Generator.GenerateHTML(frag, options, context));
            }
            else
            {
                File.WriteAllText(args[2], frag.Value.ToString());
            }

            Console.WriteLine("{0}: {1} written to {2}", args[0], frag.MimeType, args[2]);
            return 0;
        }
    }
}
