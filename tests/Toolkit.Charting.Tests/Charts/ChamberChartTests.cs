/*
 * Checks a chamber chart drawn from one definition. The SVG's last top-level group holds the seat
 * rows, and each seat is a group made of a circle and a rect. The party paths, seat counts per
 * row, fills and title are checked against the definition's data. Further tests render inline
 * tables, a value that is not a DataTable, and a zero seat count, using helpers shared with
 * GeneratorTests and RadarChartTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Toolkit.Charting.Engines;
using Toolkit.Charting.Model;
using Toolkit.Core.CodeGen;
using Xunit;

namespace Toolkit.Charting.Tests
{
    public class ChamberChartTests
    {
        private static readonly string DEFINITION = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "chamber.xml");

        [Fact]
        public void ChamberChartSeatsEachPartyInWholeRows()
        {
            XElement svg = XElement.Parse((string)GeneratorTests.Render(DEFINITION, "image/svg+xml").Value);
            // The last top-level g holds one child per row of seats, and each seat is a child of
            // its row, so the seats are gathered by flattening the rows.
            XElement[] rows = svg.Elements(GeneratorTests.SVG + "g").Last().Elements().ToArray();
            XElement[] seats = rows.SelectMany(r => r.Elements()).ToArray();

            Assert.Equal(new[] { "ID_Labour_10p", "ID_Greens_4p", "ID_Centre_5p", "ID_Liberal_3p", "ID_Conservative_8p" },
                svg.Elements(GeneratorTests.SVG + "path").Select(p => (string)p.Attribute("id")));
            // Row sizes are sorted, so the check does not depend on drawing order; 8 + 11 + 14
            // gives 33 seats in all.
            Assert.Equal(new[] { 8, 11, 14 }, rows.Select(r => r.Elements().Count()).OrderBy(n => n));
            Assert.All(seats, s => Assert.Equal(new[] { "circle", "rect" }, s.Elements().Select(e => e.Name.LocalName)));
            string[] fills = seats.Select(s => (string)s.Element(GeneratorTests.SVG + "rect").Attribute("fill")).ToArray();
            // Counting each fill gives 10 + 4 + 5 + 3 + 8 = 30 seats coloured by party, in the
            // same order as the path ids.
            Assert.Equal(new[] { 10, 4, 5, 3, 8 }, new[] { "#e4572e", "#29335c", "#f3a712", "#669bbc", "#a8c686" }.Select(c => fills.Count(f => f == c)));
            // The other 3 of the 33 seats have a rect with no fill attribute, and the string cast
            // of a missing attribute yields null.
            Assert.Equal(3, fills.Count(f => f == null));
            Assert.Equal("Council seats", svg.Descendants(GeneratorTests.SVG + "text").Single().Value);
        }

        [Fact]
        public void ChamberChartRowsReachAcrossTheHalfCircle()
        {
            XElement svg = GeneratorTests.RenderTable(DEFINITION, new object[] { "Party", "Seats" },
                new object[] { "Labour", 18 }, new object[] { "Greens", 7 }, new object[] { "Centre", 12 }, new object[] { "Liberal", 6 }, new object[] { "Conservative", 17 });
            XElement[] rows = svg.Elements(GeneratorTests.SVG + "g").Last().Elements().ToArray();
            // Reads the centre y of a seat's circle, so the heights of a row's two ends can be
            // compared.
            Func<XElement, double> cy = seat => (double)seat.Element(GeneratorTests.SVG + "circle").Attribute("cy");

            // With 18 + 7 + 12 + 6 + 17 = 60 seats, the rows grow by three seats each, from 8 up
            // to 20.
            Assert.Equal(new[] { 8, 11, 14, 17, 20 }, rows.Select(r => r.Elements().Count()).OrderBy(n => n));
            // a row of 20 steps 180/21 degrees: its two ends sit at the same height, as the other rows' do
            Assert.All(rows, r => Assert.Equal(cy(r.Elements().First()), cy(r.Elements().Last()), 2));
        }

        [Fact]
        public void ChamberChartRefusesDataOtherThanADataTable()
        {
            // WithValueTable gives a chart whose data is not a DataTable. Any exception type
            // passes, but its message must name the table requirement.
            Exception error = Assert.ThrowsAny<Exception>(() => Generator.Generate(RadarChartTests.WithValueTable(DEFINITION), new RenderOptions() { MimeType = "image/svg+xml" }, new Context()));
            Assert.Contains("requires a valid table value", error.Message);
        }

        [Fact]
        public void ChamberChartDrawsAMissingValueAsZero()
        {
            // The second party has 0 seats, which the shared helper checks is drawn as zero.
            GeneratorTests.DrawsAMissingValueAsZero(DEFINITION, new object[] { "Party", "Seats" }, new object[] { "Labour", 10 }, new object[] { "Greens", 0 });
        }
    }
}
