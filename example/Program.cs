/*
 * Renders a chart definition to a file, or runs an operator class on a table built from a CSV
 * file. Main picks the mode from the argument shape: exactly five arguments starting with
 * "operator" go to RunOperator. Any other call with at least three arguments goes to
 * Generator.Generate, which also receives every argument after the third. Both paths print a
 * summary line and return 0, and a bad argument shape returns 2.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Toolkit.Core.Extensions;
using Toolkit.DAL.Sets;

namespace Toolkit.Charting.Example
{
    /// <summary>
    /// Does a web page's part: renders a chart definition to a file.
    /// Usage: Toolkit.Charting.Example.exe definition.xml mime-type output-file [args…]
    /// Or the operator engine's part: runs an operator on a table read from a CSV file (first line the header).
    /// Usage: Toolkit.Charting.Example.exe operator operator-class operator.xml table.csv output-file
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 5 && args[0] == "operator")
            {
                return RunOperator(args[1], args[2], args[3], args[4]);
            }

            // A first argument of "operator" with any count other than five lands here, so it is
            // reported as a usage error and never read as a definition file.
            if (args.Length < 3 || args[0] == "operator")
            {
                Console.Error.WriteLine("usage: Toolkit.Charting.Example.exe <definition.xml> <mime-type> <output-file> [args…]");
                Console.Error.WriteLine("       Toolkit.Charting.Example.exe operator <operator class> <operator.xml> <table.csv> <output-file>");
                return 2;
            }

            var context = new Context();
            var options = new RenderOptions() { MimeType = args[1] };
            // Example: five arguments give a two-element array holding args[3] and args[4];
            // exactly three give an empty array.
            var chartArgs = new string[args.Length - 3];
            Array.Copy(args, 3, chartArgs, 0, chartArgs.Length);

            WebFragment frag = Generator.Generate(args[0], options, context, chartArgs);

            // The MemoryStream check runs before the MIME check, so a stream value is written as
            // raw bytes whatever its MIME type.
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

        private static int RunOperator(string className, string xmlPath, string csvPath, string outputPath)
        {
            var unit = Toolkit.Core.Reflection.Activator.CreateInstance<IExecutionUnit>(className);
            unit.ParseFromXml(XElement.Load(xmlPath));

            var lines = File.ReadAllLines(csvPath);
            var table = new Table();
            // lines[0] needs at least one line in the file, so an empty CSV throws here.
            lines[0].Split(',').Apply(label => table.Header.Add(new TableColumn(label)));
            for (int i = 1; i < lines.Length; i++)
            {
                var row = new TableRow();
                lines[i].Split(',').Apply(cell =>
                {
                    double number;
                    // A cell that parses as an invariant-culture float is stored as a double, so
                    // "3.5" becomes 3.5 while "abc" stays a string.
                    row.Add(double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : cell);
                });
                table.Rows.Add(row);
            }

            unit.Input.Add(table);
            unit.Execute();

            // The first output is cast to WebFragment, and its resources' HTML is appended after
            // its value in order.
            var frag = (WebFragment)unit.Output[0];
            var html = new StringBuilder(frag.Value.ToString());
            frag.Resources.Apply(resx => html.Append(resx.GenerateHTML()));
            File.WriteAllText(outputPath, html.ToString());

            Console.WriteLine("{0}: {1} written to {2}", className, frag.MimeType, outputPath);
            return 0;
        }
    }
}
