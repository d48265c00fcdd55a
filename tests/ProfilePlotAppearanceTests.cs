/*
 * xUnit tests of how a ProfilePlotAppearance is saved, read, copied and viewed. Appearance builds
 * five series (two annotatable id series, two sharing the GroundLevel group, one allowed on an
 * extra x axis) plus one extra-axis series, and each test starts from fresh copies. Round trips go
 * through temporary PFS files, and Saved turns an appearance into its saved text so two
 * appearances can be compared whole. The tests pin how grouped series share a style, which labels
 * survive a save, that reading twice equals reading once, that a file without the expected section
 * changes nothing, and what SetData copies.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.TOC.Interface;
using Xunit;

namespace LANNOLOR.Chart.ProfilePlot.Tests
{
    public class ProfilePlotAppearanceTests
    {
        /// <summary>
        /// The view assertions depend on this order: the grouped order Node Id, Edge Id, Ground and
        /// the extra-axis order Water level, No group both follow this list.
        /// </summary>
        private static ProfilePlotAppearance Appearance()
        {
            var appearance = new ProfilePlotAppearance();
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "Node Id", GroupName = "NodeId", ItemType = ItemType.Node, AllowContainAnnotations = true });
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "Edge Id", GroupName = "EdgeId", ItemType = ItemType.Edge, AllowContainAnnotations = true });
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "Ground", GroupName = GroupNames.GroundLevel });
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "Ground 2", GroupName = GroupNames.GroundLevel });
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "Water level", AllowExtraXAxis = true });
            appearance.SeriesXAxisExtra.Add(new SeriesAppearance { Name = "Extra" });
            return appearance;
        }

        /// <summary>
        /// Single throws when no series or more than one has the name, so each name in Appearance
        /// must stay unique.
        /// </summary>
        private static ISeriesAppearance Series(IProfilePlotAppearance appearance, string name)
        {
            return appearance.SeriesAppearances.Single(s => s.Name == name);
        }

        /// <summary>
        /// Three labels: a fully set N1, one with no Name, and L1 on the edge series with only
        /// Chainage, Text and ZValue set. The nameless one is never expected back after a save and
        /// read.
        /// </summary>
        private static void AddLabels(IProfilePlotAppearance appearance)
        {
            Series(appearance, "Node Id").Annotations.Add(new Label { Name = "N1", Text = "Inlet, north", Visible = false, ZValue = 12.25, Angle = 30, ConnectorAngle = 60, ConnectorLength = 10 });
            Series(appearance, "Node Id").Annotations.Add(new Label { Text = "no name" });
            Series(appearance, "Edge Id").Annotations.Add(new Label { Name = "L1", Chainage = 42.5, Text = "Pipe", ZValue = 0.1 });
        }

        /// <summary>
        /// Deletes the temp file after reading it, so repeated calls leave no files behind;
        /// comparing two results compares everything each appearance writes.
        /// </summary>
        private static string Saved(ProfilePlotAppearance appearance)
        {
            var file = Path.GetTempFileName();
            appearance.SaveToFile(file);
            var text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }

        /// <summary>
        /// Joins each label's fields with colons in Labels order; numbers and bools use the current
        /// culture, and the expected strings assume it writes 12.25 and False.
        /// </summary>
        private static string Labels(IProfilePlotAppearance appearance)
        {
            return string.Join(" ", appearance.Labels.Select(l => l.ItemType + ":" + l.Name + ":" + l.Text + ":" + l.Chainage + ":" + l.Visible + ":" + l.ZValue + ":" + l.Angle + ":" + l.ConnectorAngle + ":" + l.ConnectorLength));
        }

        [Fact]
        public void SaveToFile_ReadFromFile_RestoresEverySection()
        {
            var original = Appearance();
            // The commas in this title and in "Ground, left" and "Inlet, north" test that values
            // holding commas read back whole.
            original.ChartTitle.Text = "Profile, main";
            original.ChartTitle.Size = 16;
            original.ChartTitle.Color = Color.Red;
            original.ChartTitle.Visible = false;
            original.TitleAlignment = StringAlignment.Far;
            original.ChartSubTitle.Color = Color.FromArgb(0x12, 0x34, 0x56);
            original.ChartSubTitle.Text = "Run 'A'";
            original.ShowLegend = false;
            original.ShowXAxisTitles = true;
            original.Mode = PlotMode.TimeSeries;
            original.NodeLabel = "Name";
            original.ShowCriticalLevel = false;
            // Only Ground is styled; Ground 2 shares its GroupName, and the loop below expects
            // both to read back with this style.
            var ground = Series(original, "Ground");
            ground.Title = "Ground, left";
            ground.Color = Color.Green;
            ground.DashStyle = DashStyle.DashDot;
            ground.PointStyle = (PointStyle)2;
            ground.SourceIndex = 7;
            ground.MarkerSize = 9;
            ground.ShowMarker = true;
            original.XAxisAppearance.Label.Size = 10;
            original.XAxisAppearance.Width = 3;
            original.XAxisAppearance.SpaceDistance = 0.1;
            original.XAxisAppearance.GridStyle = DashStyle.Dot;
            original.YAxisAppearance.Title.Text = "Level";
            original.YAxisAppearance.VisualRange.Auto = false;
            original.YAxisAppearance.VisualRange.Min = -2.5;
            original.YAxisAppearance.VisualRange.Max = 12.75;
            original.YAxisAppearance.VisualRange.RatioEnabled = true;
            original.YAxisAppearance.VisualRange.Ratio = 2.5m;
            original.YAxisAppearance.TickmarkLength = 8;
            Series(original, "Water level").Title = "WL";
            Series(original, "Water level").ShowXAxisOnTop = true;
            original.SeriesXAxisExtra[0].Title = "Extra axis";
            original.SeriesXAxisExtra[0].IsExtraXAxis = true;
            AddLabels(original);
            var file = Path.GetTempFileName();
            original.SaveToFile(file);

            var read = Appearance();
            // Reading twice into the same appearance must equal reading once; duplicated labels
            // would break the label assertion.
            read.ReadFromFile(file);
            read.ReadFromFile(file);

            // The original still has the nameless label and an unstyled Ground 2 while the read
            // copy has neither, so equal texts mean neither of them shapes the saved file.
            Assert.Equal(Saved(original), Saved(read));
            Assert.Equal("Profile, main", read.ChartTitle.Text);
            Assert.Equal(16f, read.ChartTitle.Size);
            Assert.Equal(Color.Red, read.ChartTitle.Color);
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56), read.ChartSubTitle.Color);
            Assert.Equal(StringAlignment.Far, read.TitleAlignment);
            Assert.Equal(PlotMode.TimeSeries, read.Mode);
            Assert.Equal(original.ChartTitle.Font.Name, read.ChartTitle.Font.Name);
            foreach (var name in new[] { "Ground", "Ground 2" })
            {
                Assert.Equal("Ground, left", Series(read, name).Title);
                Assert.Equal(Color.Green, Series(read, name).Color);
                Assert.Equal(DashStyle.DashDot, Series(read, name).DashStyle);
                Assert.Equal((PointStyle)2, Series(read, name).PointStyle);
            }
            Assert.Equal(0.1, read.XAxisAppearance.SpaceDistance);
            Assert.Equal(10f, read.YAxisAppearance.Label.Size);
            Assert.Equal(3, read.YAxisAppearance.Width);
            // The X axis range was never set; its Min is expected to read back as NaN.
            Assert.True(double.IsNaN(read.XAxisAppearance.VisualRange.Min));
            Assert.Equal(-2.5, read.YAxisAppearance.VisualRange.Min);
            Assert.Equal(12.75, read.YAxisAppearance.VisualRange.Max);
            Assert.Equal(2.5m, read.YAxisAppearance.VisualRange.Ratio);
            Assert.True(Series(read, "Water level").ShowXAxisOnTop);
            Assert.Equal("Extra axis", read.SeriesXAxisExtra[0].Title);
            // AddLabels never set L1's Visible, Angle, ConnectorAngle or ConnectorLength, so True,
            // 0, 45 and 25 are its starting values carried through; N1's unset Chainage reads 0.
            Assert.Equal("Node:N1:Inlet, north:0:False:12.25:30:60:10 Edge:L1:Pipe:42.5:True:0.1:0:45:25", Labels(read));
            File.Delete(file);
        }

        [Fact]
        public void ReadFromFile_WithoutTheTargetLeavesTheAppearance()
        {
            var file = Path.GetTempFileName();
            // The file has only an Other section, so the appearance's own section is absent and
            // the read must change nothing, labels included.
            File.WriteAllText(file, "[Other]\n   Title = true\nEndSect  // Other\n");
            var appearance = Appearance();
            AddLabels(appearance);
            var before = Saved(appearance);

            appearance.ReadFromFile(file);

            Assert.Equal(before, Saved(appearance));
            File.Delete(file);
        }

        [Fact]
        public void SaveLabelsToFile_ReadLabelsFromFile_ReplacesTheNamedLabels()
        {
            var original = Appearance();
            AddLabels(original);
            var file = Path.GetTempFileName();
            // Writes only the labels; the file is later checked to hold no General section.
            original.SaveLabelsToFile(file);

            var read = Appearance();
            read.ChartTitle.Text = "kept";
            // ChartTitle is set first to show a labels read leaves the rest alone, and the second
            // read shows labels are replaced, not appended.
            read.ReadLabelsFromFile(file);
            read.ReadLabelsFromFile(file);

            Assert.Equal("Node:N1:Inlet, north:0:False:12.25:30:60:10 Edge:L1:Pipe:42.5:True:0.1:0:45:25", Labels(read));
            Assert.Equal("kept", read.ChartTitle.Text);
            Assert.DoesNotContain("General", File.ReadAllText(file));
            // A file without the labels section leaves the current labels as they were.
            File.WriteAllText(file, "[Other]\nEndSect  // Other\n");
            read.ReadLabelsFromFile(file);
            Assert.Equal("Node:N1:Inlet, north:0:False:12.25:30:60:10 Edge:L1:Pipe:42.5:True:0.1:0:45:25", Labels(read));
            File.Delete(file);
        }

        [Fact]
        public void SetData_CopiesValuesIntoSeriesMatchedByName()
        {
            var target = Appearance();
            var source = Appearance();
            source.ShowLegend = false;
            source.NodeLabel = "Name";
            var sourceNode = Series(source, "Node Id");
            // Changes SetData is expected to ignore: this GroupName, Water level's AllowExtraXAxis
            // and the series that exists only in the source.
            sourceNode.GroupName = "Other";
            sourceNode.Title = "Nodes";
            sourceNode.Color = Color.Blue;
            sourceNode.Annotations.Add(new Label { Name = "N1" });
            Series(source, "Water level").AllowExtraXAxis = false;
            Series(source, "Water level").Width = 4;
            source.SeriesAppearances.Add(new SeriesAppearance { Name = "Only in source" });
            var targetNode = Series(target, "Node Id");
            // This label must vanish: afterwards the target holds the source's label object
            // itself, but in a list of its own.
            targetNode.Annotations.Add(new Label { Name = "old" });

            target.SetData(source);

            Assert.False(target.ShowLegend);
            Assert.Equal("Name", target.NodeLabel);
            // Still five: series are matched by name and none is added from the source.
            Assert.Equal(5, target.SeriesAppearances.Count);
            Assert.Equal("Nodes", targetNode.Title);
            Assert.Equal(Color.Blue, targetNode.Color);
            Assert.Equal("NodeId", targetNode.GroupName);
            Assert.Same(sourceNode.Annotations.Single(), targetNode.Annotations.Single());
            Assert.NotSame(sourceNode.Annotations, targetNode.Annotations);
            Assert.True(Series(target, "Water level").AllowExtraXAxis);
            Assert.Equal(4, Series(target, "Water level").Width);
        }

        [Fact]
        public void Views_GroupSeriesFilterTheExtraAxisAndStampLabels()
        {
            var appearance = Appearance();
            // No group has no GroupName, so it appears in SeriesXAxisCommon but not in
            // GroupedSeriesAppearances.
            appearance.SeriesAppearances.Add(new SeriesAppearance { Name = "No group", AllowExtraXAxis = true });
            // With annotations disallowed on Edge Id, L1 drops out of Labels, leaving both Node Id
            // labels, the nameless one included, each reported as Node.
            Series(appearance, "Edge Id").AllowContainAnnotations = false;
            AddLabels(appearance);

            // One series per group name, the first in list order: Ground 2 folds into Ground, and
            // series without a GroupName are left out.
            Assert.Equal(new[] { "Node Id", "Edge Id", "Ground" }, appearance.GroupedSeriesAppearances.Select(s => s.Name));
            Assert.Equal(new[] { "Water level", "No group" }, appearance.SeriesXAxisCommon.Select(s => s.Name));
            Assert.Equal(new[] { ItemType.Node, ItemType.Node }, appearance.Labels.Select(l => l.ItemType).ToArray());
            // With no series list the grouped view is null, not empty.
            appearance.SeriesAppearances = null;
            Assert.Null(appearance.GroupedSeriesAppearances);
        }
    }
}
