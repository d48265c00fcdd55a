/*
 * Writes a results text fixture to a temporary folder and checks that
 * Res1DServiceHelper.ReadTimeSeriesData loads its node, link and weir series into a
 * ProfilePlotDataSource built by Profile. The helper returns a success flag per element type. The
 * loaded data is then inspected through AllDateTimes and through GetTimeSeriesData at single time
 * steps. xUnit creates a new instance per test, so each test gets its own folder from the
 * constructor, removed again in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Res1D;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using Xunit;

namespace LANNOLOR.Chart.ProfilePlot.Tests
{
    public class Res1DServiceHelperTests : IDisposable
    {
        /// <summary>
        /// The blank value in the second L1 Discharge line becomes a null at step 1. The 9s and 7s
        /// of L10 and W10 never appear in the L1 or W1 results checked below.
        /// </summary>
        private const string Results = @"# three time steps
times = 2024-01-01 00:00:00, 2024-01-01 01:00:00, 2024-01-01 02:00:00
derived = FillingDegree;Filling degree;%
WaterLevel;Water Level;m;Node;N1 = 10.5, 10.7, 10.6
WaterLevel;Water Level;m;Node;N2 = 10.1, 10.2, 10.3
WaterLevel;Water Level;m;Node;N3 = 9.9, 9.8, 9.7
FillingDegree;Filling degree;%;Node;N1 = 0.2, 0.4, 0.3
Discharge;Discharge;m^3/s;Link;L1;12.5 = 0.10, 0.20, 0.15
Discharge;Discharge;m^3/s;Link;L1;37.5 = 0.12, , 0.16
WaterLevel;Water Level;m;Link;L1;25 = 10.3, 10.4, 10.5
Discharge;Discharge;m^3/s;Weir;Weir:W1;0 = 0.01, 0.02, 0.03
Discharge;Discharge;m^3/s;Link;L10;5 = 9, 9, 9
Discharge;Discharge;m^3/s;Weir;Weir:W10;5 = 7, 7, 7
";

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public Res1DServiceHelperTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the files each test wrote.
            Directory.Delete(_folder, true);
        }

        private string Write(string name, string text)
        {
            var file = Path.Combine(_folder, name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Places N1, N2 and N3 at 0, 50 and 60, with L1 (0–50) and W1 (50–60) between them; any
        /// extra nodes go at 70 with no edge. Edges are added as geometry only, so every series
        /// comes from the file.
        /// </summary>
        private static ProfilePlotDataSource Profile(params string[] extraNodes)
        {
            var source = new ProfilePlotDataSource();
            var l1 = new Edge { Id = "L1", Type = "Link", PositionStart = 0, PositionEnd = 50, Length = 50 };
            var w1 = new Edge { Id = "W1", Type = "Weir", PositionStart = 50, PositionEnd = 60, Length = 10 };
            source.AddNode(new Node { Id = "N1", Position = 0 }, l1);
            source.AddNode(new Node { Id = "N2", Position = 50 }, w1);
            source.AddNode(new Node { Id = "N3", Position = 60 }, null);
            foreach (var id in extraNodes) source.AddNode(new Node { Id = id, Position = 70 }, null);
            source.AddEdge(l1);
            source.AddEdge(w1);
            return source;
        }

        private static string Step(ProfilePlotDataSource source, string table, string netType, string itemType, int index)
        {
            // Rounds positions to six decimals and prints each point as position=value, an empty
            // value meaning null.
            return string.Join(" ", source.GetTimeSeriesData(table, netType, itemType, index).Select(p => Math.Round(p.Key, 6) + "=" + p.Value));
        }

        [Fact]
        public void ReadTimeSeriesData_LoadsNodeLinkAndStructureResults()
        {
            var file = Write("run.res1d", Results);
            var source = Profile();

            Assert.True(Res1DServiceHelper.ReadTimeSeriesData(source, file, NetElementType.Node));
            Assert.True(Res1DServiceHelper.ReadTimeSeriesData(source, file, NetElementType.Link));
            Assert.True(Res1DServiceHelper.ReadTimeSeriesData(source, file, NetElementType.Weir));

            var t = new DateTime(2024, 1, 1);
            Assert.Equal(new[] { t, t.AddHours(1), t.AddHours(2) }, source.AllDateTimes);
            // Node water levels at step 1 follow the node positions 0, 50 and 60.
            Assert.Equal("0=10.7 50=10.2 60=9.8", Step(source, TableNames.TimeSeriesNodes, "", "WaterLevel", 1));
            // Only N1 has a FillingDegree series.
            Assert.Equal("0=0.3", Step(source, TableNames.TimeSeriesNodes, "", "FillingDegree", 2));
            Assert.Equal("0= 0=0.1 24.99999=0.1 25=0.12 49.99999=0.12", Step(source, TableNames.TimeSeriesEdges, "Link", "Discharge", 0));
            // The blank value at step 1 leaves the 25–50 segment null.
            Assert.Equal("0= 0=0.2 24.99999=0.2 25= 49.99999=", Step(source, TableNames.TimeSeriesEdges, "Link", "Discharge", 1));
            Assert.Equal("25=10.5", Step(source, TableNames.TimeSeriesEdges, "Link", "WaterLevel", 2));
            // The weir's single Discharge value spans the whole weir, from 50 to 60 − 1e-5.
            Assert.Equal("50= 50=0.03 59.99999=0.03", Step(source, TableNames.TimeSeriesEdges, "Weir", "Discharge", 2));
        }

        [Fact]
        public void ReadTimeSeriesData_MissingNodeFailsOnlyTheNodeRead()
        {
            var file = Write("run.res1d", Results);
            var source = Profile("N9");

            // A profile node absent from the file makes the node read return false and add no node
            // rows at all.
            Assert.False(Res1DServiceHelper.ReadTimeSeriesData(source, file, NetElementType.Node));
            Assert.Equal(0, source.NetworkData.Tables[TableNames.TimeSeriesNodes].Rows.Count);
            source.AddEdge(new Edge { Id = "L9", Type = "Link", PositionStart = 60, PositionEnd = double.NaN });
            // Link reading still succeeds afterwards, even with L9's NaN end.
            Assert.True(Res1DServiceHelper.ReadTimeSeriesData(source, file, NetElementType.Link));
            Assert.NotEmpty(source.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Link", "Discharge"));
        }

        [Fact]
        public void ReadTimeSeriesData_PrfFilesNameStructuresIdUnderscoreType()
        {
            // The same text with the structure renamed to W1_Weir is written both as a .prf and as
            // a .res1d file.
            var prf = Write("run.prf", Results.Replace("Weir:W1", "W1_Weir"));
            var res1d = Write("other.res1d", Results.Replace("Weir:W1", "W1_Weir"));
            var source = Profile();
            var unmatched = Profile();

            Res1DServiceHelper.ReadTimeSeriesData(source, prf, NetElementType.Weir);
            Res1DServiceHelper.ReadTimeSeriesData(unmatched, res1d, NetElementType.Weir);

            Assert.Equal("50= 50=0.01 59.99999=0.01", Step(source, TableNames.TimeSeriesEdges, "Weir", "Discharge", 0));
            // In the .res1d file the renamed weir does not match W1, so no Weir discharge is
            // loaded.
            Assert.Empty(unmatched.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Weir", "Discharge"));
        }
    }
}
