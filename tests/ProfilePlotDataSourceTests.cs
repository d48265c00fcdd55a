/*
 * Exercises ProfilePlotDataSource, which fills tables in its NetworkData DataSet from nodes,
 * edges, time series and extra attribute columns, and turns stored series back into plot points.
 * The helpers build edges whose series are keyed by fresh GUIDs and register each edge both as
 * geometry and as time-series data. That lets GetTimeSeriesData be checked as position-to-values
 * pairs. Points rounds positions to seven decimals and joins values with '|', so a null value
 * shows as nothing after the colon. Each test builds its own source, so no state is shared between
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Interface;
using Xunit;

namespace LANNOLOR.Chart.ProfilePlot.Tests
{
    public class ProfilePlotDataSourceTests
    {
        private static DataTable Table(ProfilePlotDataSource source, string name)
        {
            return source.NetworkData.Tables[name];
        }

        private static object[] Values(DataRow row, params string[] columns)
        {
            // Maps DBNull to null so rows can be compared with plain object arrays in
            // Assert.Equal.
            return columns.Select(c => row.IsNull(c) ? null : row[c]).ToArray();
        }

        /// <summary>
        /// PositionEnd carries the offset along the edge, or the offset at the node, that
        /// GetTimeSeriesData later places.
        /// </summary>
        private static SerializableTsItem Ts(string type, double offset, params double?[] values)
        {
            return new SerializableTsItem { Type = type, PositionEnd = offset, ListDouble = values.ToList(), ListDateTime = new List<DateTime>() };
        }

        /// <summary>
        /// Length is end minus start, so an edge with a NaN end gets a NaN length. Each series is
        /// stored under a new GUID key, so several items of the same type never overwrite one
        /// another.
        /// </summary>
        private static Edge EdgeWith(string id, string type, double start, double end, bool swapped, params SerializableTsItem[] series)
        {
            var edge = new Edge { Id = id, Type = type, PositionStart = start, PositionEnd = end, Length = end - start, Swapped = swapped };
            foreach (var item in series) edge.TsDictionary[Guid.NewGuid().ToString()] = item;
            return edge;
        }

        /// <summary>
        /// Registers each edge twice: as a BaseEdges row and as time-series data under source "res"
        /// and net type "Edge", passing the edge's own start, end and swapped flag.
        /// </summary>
        private static ProfilePlotDataSource WithEdges(params Edge[] edges)
        {
            var source = new ProfilePlotDataSource();
            foreach (var edge in edges)
            {
                source.AddEdge(edge);
                source.AddTimeSeriesData("res", "Edge", edge.Id, edge, edge.PositionStart, edge.PositionEnd, edge.Swapped);
            }
            return source;
        }

        /// <summary>
        /// Seven decimals keep the small insets readable, e.g. 124.99999 and 249.999999, while
        /// hiding floating-point noise.
        /// </summary>
        private static object[] Points(IEnumerable<KeyValuePair<double, List<double?>>> points)
        {
            return points.Select(p => (object)(Math.Round(p.Key, 7) + ":" + string.Join("|", p.Value))).ToArray();
        }

        [Fact]
        public void AddNode_TakesBottomLevelsFromTheNextEdgeEnd()
        {
            var source = new ProfilePlotDataSource();
            var node = new Node { Id = "N1", Position = 10, BottomLevel = 2, Diameter = 1.2, Type = "Manhole" };
            // A plain edge gives bottom UpstreamLevel 5 and top 5 + Height 1 = 6.
            source.AddNode(node, new Edge { UpstreamLevel = 5, DownstreamLevel = 4, Height = 1 });
            // Swapped takes DownstreamLevel 4 as bottom and, with CrsOpen, puts 4 + 1 = 5 in the
            // open-CRS column instead of BottomLevel2.
            source.AddNode(node, new Edge { UpstreamLevel = 5, DownstreamLevel = 4, Height = 1, Swapped = true, CrsOpen = true });
            // With CrsOpenXy the two tops are 5 + Height1 0.5 = 5.5 and 5 + Height2 2 = 7.
            source.AddNode(node, new Edge { UpstreamLevel = 5, DownstreamLevel = 4, Height = 1, CrsOpenXy = true, Height1 = 0.5, Height2 = 2 });
            // An edge without levels falls back to the node's BottomLevel 2, giving top 2 + 1 = 3.
            source.AddNode(node, new Edge { Height = 1, Swapped = true });
            // A null edge keeps only the node's level and no top.
            source.AddNode(node, null);

            var columns = new[] { "Swapped", "BottomLevel", "BottomLevel2", "BottomLevel2OpenCRS", "BottomLevel2OpenCRSXY1", "BottomLevel2OpenCRSXY2" };
            var rows = Table(source, TableNames.BaseNodes).Rows.Cast<DataRow>().Select(r => Values(r, columns)).ToList();
            Assert.Equal(new object[] { false, 5.0, 6.0, null, null, null }, rows[0]);
            Assert.Equal(new object[] { true, 4.0, null, 5.0, null, null }, rows[1]);
            Assert.Equal(new object[] { false, 5.0, null, null, 5.5, 7.0 }, rows[2]);
            Assert.Equal(new object[] { true, 2.0, 3.0, null, null, null }, rows[3]);
            Assert.Equal(new object[] { false, 2.0, null, null, null, null }, rows[4]);
            // GroundLevel was never set on the node and stays null.
            Assert.Equal(new object[] { "N1", 10.0, 1.2, "Manhole", null }, Values(Table(source, "BaseNodes").Rows[0], "ID", "Position", "Diameter", "Type", "GroundLevel"));
        }

        [Fact]
        public void AddNode2_SplitsNodesIntoWallsExceptAtTheEnds()
        {
            var source = new ProfilePlotDataSource();
            // The first node yields one row moved inward by half its diameter: 0 + 2/2 = 1.
            source.AddNode2(new Node { Id = "A", Position = 0, Diameter = 2, BottomLevel = 9 }, true, false);
            // A middle node becomes two wall rows at 100 − 0.6 = 99.4 and 100 + 0.6 = 100.6, both
            // without a bottom level because none was set.
            source.AddNode2(new Node { Id = "B", Position = 100, Diameter = 1.2 }, false, false);
            // The last node yields a single row at its own position.
            source.AddNode2(new Node { Id = "C", Position = 200 }, false, true);

            var rows = Table(source, "BaseNodes2").Rows.Cast<DataRow>().Select(r => Values(r, "ID", "Position", "BottomLevel")).ToList();
            Assert.Equal(new[] { new object[] { "A", 1.0, 9.0 }, new object[] { "B", 99.4, null }, new object[] { "B", 100.6, null }, new object[] { "C", 200.0, null } }, rows);
        }

        [Fact]
        public void AddNode3_XyTopsUseTheSingleEdgeHeight()
        {
            var source = new ProfilePlotDataSource();
            // The expected XY tops are 12 and 11, so Height1 7 and Height2 8 are not simply added
            // to BottomLevel 10; 12 is 10 plus Height 2.
            source.AddNode3(new Node { Id = "A", Position = 5, BottomLevel = 10 }, new Edge { Height = 2, CrsOpenXy = true, Height1 = 7, Height2 = 8 });
            // With CrsOpen the top 10 + 2 = 12 goes in the open-CRS column.
            source.AddNode3(new Node { Id = "B", Position = 6, BottomLevel = 10 }, new Edge { Height = 2, CrsOpen = true });
            // Without a bottom level every top column stays null.
            source.AddNode3(new Node { Id = "C", Position = 7 }, new Edge { Height = 2 });

            var columns = new[] { "BottomLevel2", "BottomLevel2OpenCRS", "BottomLevel2OpenCRSXY1", "BottomLevel2OpenCRSXY2" };
            var rows = Table(source, "BaseNodes3").Rows.Cast<DataRow>().Select(r => Values(r, columns)).ToList();
            Assert.Equal(new object[] { null, null, 12.0, 11.0 }, rows[0]);
            Assert.Equal(new object[] { null, 12.0, null, null }, rows[1]);
            Assert.Equal(new object[] { null, null, null, null }, rows[2]);
        }

        [Fact]
        public void AddNodesAsExpanded_AddsWallsAndLevelPairsInOrder()
        {
            var node = new Node { Id = "A", Position = 0, Diameter = 2, BottomLevel = 10, CriticalLevel = 14 };
            var next = new Node { Id = "B", Position = 100, Diameter = 2, BottomLevel = 9 };
            var plain = new ProfilePlotDataSource();
            // With both flags set, A keeps position 0 and the list ends with B's walls at 99 and
            // 100. The level pairs B@99/A@1 come first at DownstreamLevel 9.2, then at
            // UpstreamLevel 9.8.
            plain.AddNodesAsExpanded(node, true, true, next, new Edge { UpstreamLevel = 9.8, DownstreamLevel = 9.2 });
            var swapped = new ProfilePlotDataSource();
            // Without the flags A starts with a wall at 0 − 2/2 = −1. For this swapped edge the
            // first pair uses the edge's BottomLevel 9.5 in place of DownstreamLevel, and no B
            // wall at level 9 closes the list.
            swapped.AddNodesAsExpanded(node, false, false, next, new Edge { UpstreamLevel = 9.8, BottomLevel = 9.5, Swapped = true });
            var bare = new ProfilePlotDataSource();
            // An edge with no levels gives one pair at the nodes' own bottom levels, B at 9 and A
            // at 10.
            bare.AddNodesAsExpanded(node, false, false, next, new Edge());

            // Renders each row as ID@Position=BottomLevel so the order of inserted rows is checked
            // in one string.
            Func<ProfilePlotDataSource, string> rows = s => string.Join(" ", Table(s, "BaseNodes3").Rows.Cast<DataRow>().Select(r => r["ID"] + "@" + r["Position"] + "=" + r["BottomLevel"]));
            Assert.Equal("A@0=10 A@1=10 B@99=9.2 A@1=9.2 B@99=9.8 A@1=9.8 B@99=9 B@100=9", rows(plain));
            Assert.Equal("A@-1=10 A@1=10 B@99=9.5 A@1=9.5 B@99=9.8 A@1=9.8", rows(swapped));
            Assert.Equal("A@-1=10 A@1=10 B@99=9 A@1=10", rows(bare));
            // The node's CriticalLevel is stored on the first row.
            Assert.Equal(14.0, Table(plain, "BaseNodes3").Rows[0]["CriticalLevel"]);
        }

        [Fact]
        public void AddEdge_StoresANaNEndEmptyAndMaxXIsTheFurthestPosition()
        {
            var source = new ProfilePlotDataSource();
            // An empty source reports MaxX 1.0, and a node at 0.5 leaves it there.
            Assert.Equal(1.0, source.MaxX);

            source.AddNode(new Node { Id = "N1", Position = 0.5 }, null);
            Assert.Equal(1.0, source.MaxX);
            source.AddNode(new Node { Id = "N2", Position = 80 }, null);
            source.AddEdge(new Edge { Id = "L1", Type = "Link", PositionStart = 0, PositionEnd = 120, Length = 120, Height = 1.5, PositionZ = 3 });
            // The edge end 120 raises MaxX.
            Assert.Equal(120.0, source.MaxX);

            // A NaN end is stored as DBNull, and MaxX then follows the start 130.
            source.AddEdge(new Edge { Id = "L2", PositionStart = 130, PositionEnd = double.NaN });
            var rows = Table(source, TableNames.BaseEdges).Rows;
            // Position comes from PositionStart, and Width, never set, stays null.
            Assert.Equal(new object[] { "L1", "Link", 0.0, 120.0, 3.0, 1.5, null }, Values(rows[0], "ID", "Type", "Position", "PositionEnd", "PositionZ", "Height", "Width"));
            Assert.True(rows[1].IsNull("PositionEnd"));
            Assert.Equal(130.0, source.MaxX);
        }

        [Fact]
        public void AddTimeSeriesData_SkipsDuplicatesAndReversedDuplicates()
        {
            var source = new ProfilePlotDataSource();
            // A swapped edge stores the offset as Position and the start as PositionEnd, giving
            // 10-0.
            var reversed = EdgeWith("L1", "Link", 0, 50, true, Ts("Discharge", 10, 1));
            var plain = EdgeWith("L1", "Link", 0, 50, false, Ts("Discharge", 10, 1), Ts("Discharge", 30, 2), Ts("WaterLevel", 10, 3));
            source.AddTimeSeriesData("res", "Edge", "L1", reversed, 0, 50, true);
            // On a plain edge Position is the start and PositionEnd the offset. Discharge at 10
            // would give 0-10, the reverse of 10-0, so it is skipped. Discharge 30 and WaterLevel
            // 10 are new rows.
            source.AddTimeSeriesData("res", "Edge", "L1", plain, 0, 50);
            // Repeating the same call adds nothing.
            source.AddTimeSeriesData("res", "Edge", "L1", plain, 0, 50);
            // The same series under another source is not a duplicate.
            source.AddTimeSeriesData("other", "Edge", "L1", reversed, 0, 50, true);
            // Another net type with the same source, item type and positions adds no rows.
            source.AddTimeSeriesData("res", "Pump", "L1", plain, 0, 50);

            var rows = Table(source, TableNames.TimeSeriesEdges).Rows.Cast<DataRow>().Select(r => r["Source"] + ":" + r["ItemType"] + ":" + r["Position"] + "-" + r["PositionEnd"]);
            Assert.Equal(new[] { "res:Discharge:10-0", "res:Discharge:0-30", "res:WaterLevel:0-10", "other:Discharge:10-0" }, rows);
        }

        [Fact]
        public void GetTimeSeriesData_NodesAtPositionPlusOffsetFirstOneWins()
        {
            var source = new ProfilePlotDataSource();
            var n2 = new Node { Id = "N2", Type = "Manhole" };
            n2.TsDictionary["a"] = Ts("WaterLevel", 0, 5, 6);
            var n1 = new Node { Id = "N1", Type = "Manhole" };
            n1.TsDictionary["a"] = Ts("WaterLevel", 0, 1, 2, 3);
            // This second WaterLevel series on N1 never appears in the output; only the first one
            // for the node is kept.
            n1.TsDictionary["b"] = Ts("WaterLevel", 0.000001, 9, 9, 9);
            // Depth is filtered out by the item type argument.
            n1.TsDictionary["c"] = Ts("Depth", 0, 7);
            // N2 is added first, but the result is ordered by position: 0 before 40.
            source.AddTimeSeriesData("res", "Node", "N2", n2, 40, 40);
            source.AddTimeSeriesData("res", "Node", "N1", n1, 0, 0);

            Assert.Equal(new object[] { "0:1|2|3", "40:5|6" }, Points(source.GetTimeSeriesData(TableNames.TimeSeriesNodes, "Manhole", "WaterLevel")));
            // A step index picks one value per point: N1's third value 3, and null for N2, which
            // has only two values.
            var step = source.GetTimeSeriesData(TableNames.TimeSeriesNodes, "Manhole", "WaterLevel", 2);
            Assert.Equal(new double?[] { 3, null }, step.Select(p => p.Value));
            // A table that holds no series gives an empty result.
            Assert.Empty(source.GetTimeSeriesData("BaseNodes", "Manhole", "WaterLevel"));
        }

        [Fact]
        public void GetTimeSeriesData_DischargeIsDrawnAsStepsOverEachSegment()
        {
            // Offsets 12.5 and 37.5 split L1 (100–150) at their midpoint 25. Value 1 covers 100 to
            // 125 − 1e-5, value 2 covers 125 to 150 − 1e-5, and a leading point at 100 has a null
            // value.
            var source = WithEdges(EdgeWith("L1", "Link", 100, 150, false, Ts("Discharge", 12.5, 1), Ts("Discharge", 37.5, 2)),
                                   EdgeWith("L2", "Weir", 150, 160, false, Ts("Discharge", 5, 8)));

            // The lowercase net type "link" still matches Link edges, while the Weir is left out.
            Assert.Equal(new object[] { "100:", "100:1", "124.99999:1", "125:2", "149.99999:2" }, Points(source.GetTimeSeriesData(TableNames.TimeSeriesEdges, "link", "Discharge")));
        }

        [Fact]
        public void GetTimeSeriesData_DischargeOnASwappedEdgeIsMirrored()
        {
            var source = WithEdges(EdgeWith("S1", "Link", 200, 250, true, Ts("Discharge", 12.5, 1), Ts("Discharge", 37.5, 2)));
            var single = WithEdges(EdgeWith("S2", "Link", 0, 20, true, Ts("Discharge", 10, 4)));

            // On swapped S1 (200–250) the segments are mirrored. Value 1 for offset 12.5 is drawn
            // from 225 to 250 and value 2 from 200 to 225, each inset by 1e-6 at both ends, with
            // no leading null point.
            Assert.Equal(new object[] { "225.000001:1", "249.999999:1", "200.000001:2", "224.999999:2" }, Points(source.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Link", "Discharge")));
            // A single segment on swapped S2 (0–20) runs from 1e-6 to 20 − 1e-6 and is preceded by
            // a null point at the end position 20.
            Assert.Equal(new object[] { "20:", "1E-06:4", "19.999999:4" }, Points(single.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Link", "Discharge")));
        }

        [Fact]
        public void GetTimeSeriesData_StructureValuesSitAtTheEdgeEnds()
        {
            var plain = WithEdges(EdgeWith("W1", "Weir", 150, 160, false, Ts("WaterLevel", 0, 1), Ts("WaterLevel", 10, 2)));
            var swapped = WithEdges(EdgeWith("W1", "Weir", 150, 160, true, Ts("WaterLevel", 0, 1), Ts("WaterLevel", 10, 2)));

            // On a weir, offset 0 sits at the start 150 and offset 10 at the end 160, followed by
            // a null point 1e-5 past the end.
            Assert.Equal(new object[] { "150:1", "160:2", "160.00001:" }, Points(plain.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Weir", "WaterLevel")));
            // Swapped, offset 0 moves to the end 160 and offset 10 to the start 150, and the null
            // point now follows the first value.
            Assert.Equal(new object[] { "160:1", "160.00001:", "150:2" }, Points(swapped.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Weir", "WaterLevel")));
        }

        [Fact]
        public void GetTimeSeriesData_LinkValuesSitAtTheirChainage()
        {
            var source = WithEdges(EdgeWith("L1", "Link", 100, 150, false, Ts("WaterLevel", 10, 1)),
                                   EdgeWith("S1", "Link", 200, 250, true, Ts("WaterLevel", 10, 2)),
                                   EdgeWith("P1", "Pump", 250, 260, false, Ts("WaterLevel", 0, 3)),
                                   EdgeWith("Q1", "Link", 300, double.NaN, false, Ts("WaterLevel", 5, 4)));

            // Link values sit at start + offset (100 + 10 = 110) or, when swapped, at end − offset
            // (250 − 10 = 240). A NaN end still gives 300 + 5 = 305, and the Pump is filtered out
            // by net type. Points come back in this order, not sorted by position.
            Assert.Equal(new object[] { "240:2", "110:1", "305:4" }, Points(source.GetTimeSeriesData(TableNames.TimeSeriesEdges, "Link", "WaterLevel")));
        }

        [Fact]
        public void AllDateTimes_AreDistinctSortedAndPreferNodeSeries()
        {
            var t = new DateTime(2024, 1, 1);
            var source = new ProfilePlotDataSource();
            var edge = EdgeWith("L1", "Link", 0, 10, false, Ts("Discharge", 5, 1));
            edge.TsDictionary.Values.Single().ListDateTime = new List<DateTime> { t.AddHours(9) };
            source.AddTimeSeriesData("res", "Edge", "L1", edge, 0, 10);
            // With only edge series, AllDateTimes holds the edge's single time.
            Assert.Equal(new[] { t.AddHours(9) }, source.AllDateTimes);

            source = new ProfilePlotDataSource();
            source.AddTimeSeriesData("res", "Edge", "L1", edge, 0, 10);
            var node = new Node { Id = "N1" };
            node.TsDictionary["a"] = new SerializableTsItem { Type = "WaterLevel", ListDateTime = new List<DateTime> { t.AddHours(2), t } };
            node.TsDictionary["b"] = new SerializableTsItem { Type = "Depth", ListDateTime = new List<DateTime> { t.AddHours(1), t.AddHours(2) } };
            source.AddTimeSeriesData("res", "Node", "N1", node, 0, 0);

            // Once a node series exists, the edge's time at nine hours is left out; the result is
            // the distinct, sorted union of the node series' times.
            Assert.Equal(new[] { t, t.AddHours(1), t.AddHours(2) }, source.AllDateTimes);
            Assert.Equal(t.AddHours(1), source.GetTimeStep(1));
            // Index 3 is past the three times, so GetTimeStep throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => source.GetTimeStep(3));
        }

        [Fact]
        public void AddExtraData_FillsGapsAndParsesColumnTypes()
        {
            var source = new ProfilePlotDataSource();
            source.InitExtraTable(Tables.Links, new[]
            {
                new KeyValuePair<string, Type>("Diameter", typeof(double)), new KeyValuePair<string, Type>("Count", typeof(int)),
                new KeyValuePair<string, Type>("Built", typeof(DateTime)), new KeyValuePair<string, Type>("Material", typeof(string))
            });
            // A first row starting at 10 creates a filler row from 0 to 10 with an empty Id, empty
            // strings and null typed values.
            source.AddExtraData(Tables.Links, "L1", 10, 60, new[] { "0.5", "3", "2020-05-01", "Concrete" });
            // Values that fail to parse for their column type become null, including "3.5" for the
            // int column. This row's start is pulled back to the previous end, 60.
            source.AddExtraData(Tables.Links, "L2", 80, 80, new[] { "x", "3.5", "never", "Clay" });
            // L3 starts and ends where the last row ended and does not appear in the table.
            source.AddExtraData(Tables.Links, "L3", 80, 80, new[] { "1", "1", "2021-01-01", "PVC" });
            // The last gap adds a filler from the previous end 80 to 100 with an empty Id, not L9.
            source.AddExtraDataLastGap(Tables.Links, "L9", 100);

            var rows = Table(source, "Links").Rows.Cast<DataRow>().Select(r => Values(r, "Id", "Position", "PositionEnd", "Diameter", "Count", "Built", "Material")).ToList();
            Assert.Equal(new[]
            {
                new object[] { "", 0.0, 10.0, null, null, null, "" },
                new object[] { "L1", 10.0, 60.0, 0.5, 3, new DateTime(2020, 5, 1), "Concrete" },
                new object[] { "L2", 60.0, 80.0, null, null, null, "Clay" },
                new object[] { "", 80.0, 100.0, null, null, null, "" }
            }, rows);
        }

        [Fact]
        public void AddExtraData_NodeRowsArePointsAndUnknownTablesThrow()
        {
            var source = new ProfilePlotDataSource();
            source.InitExtraTable(Tables.Nodes, new[] { new KeyValuePair<string, Type>("Depth", typeof(double)) });
            // Node rows are points with Position equal to PositionEnd, and no filler rows appear
            // between them.
            source.AddExtraData(Tables.Nodes, "N1", 0, 0, new[] { "2" });
            source.AddExtraData(Tables.Nodes, "N2", 50, 50, new[] { "3" });

            var rows = Table(source, "Nodes").Rows.Cast<DataRow>().Select(r => Values(r, "Id", "Position", "PositionEnd", "Depth")).ToList();
            Assert.Equal(new[] { new object[] { "N1", 0.0, 0.0, 2.0 }, new object[] { "N2", 50.0, 50.0, 3.0 } }, rows);
            // A Tables value outside the known ones throws a plain Exception from both
            // InitExtraTable and AddExtraData; Assert.Throws requires that exact type.
            Assert.Throws<Exception>(() => source.InitExtraTable((Tables)99, new KeyValuePair<string, Type>[0]));
            Assert.Throws<Exception>(() => source.AddExtraData((Tables)99, "X", 0, 1, null));
        }
    }
}
