/*
 * Runs the profile plot library end to end from the command line. It lays out a profile of three
 * nodes and two edges in a ProfilePlotDataSource, attaches the node results from the result file
 * named by the single argument, and prints the time steps and the water level at each chainage for
 * one step. It then saves a ProfilePlotAppearance with a labelled node series to a temporary file
 * and reads it into a second appearance. It returns 0 on success and 1 when the argument count is
 * wrong or the result read reports failure.
 */
using System;
using System.IO;
using LANNOLOR.Chart.ProfilePlot;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.ProfilePlot.Res1D;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;

namespace ProfilePlotExample
{
    /// <summary>
    /// Builds a small profile, loads a 1D result file into it, prints the water levels along the
    /// profile at one time step, then saves an appearance with a node label and reads it back.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only one argument, the result file path, is accepted; anything else prints the usage
            // and returns 1 before any work is done.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ProfilePlotExample.exe RESULTFILE.res1d");
                return 1;
            }

            var source = new ProfilePlotDataSource();
            // Each edge's start and end chainage equal the Position of the nodes it joins.
            var l1 = new Edge { Id = "L1", Type = "Link", PositionStart = 0, PositionEnd = 50, Length = 50, UpstreamLevel = 9.5, DownstreamLevel = 9.2, Height = 1 };
            var l2 = new Edge { Id = "L2", Type = "Link", PositionStart = 50, PositionEnd = 120, Length = 70, UpstreamLevel = 9.1, DownstreamLevel = 8.9, Height = 0.8 };
            // Each node is passed with the edge that leaves it; N3 ends the path, so it gets null.
            source.AddNode(new Node { Id = "N1", Position = 0, GroundLevel = 12 }, l1);
            source.AddNode(new Node { Id = "N2", Position = 50, GroundLevel = 11.8 }, l2);
            source.AddNode(new Node { Id = "N3", Position = 120, GroundLevel = 11.5, BottomLevel = 8.9 }, null);
            source.AddEdge(l1);
            source.AddEdge(l2);

            // Node results only; this runs after the profile is built so the results have items to
            // attach to, and false ends the run with code 1.
            if (!Res1DServiceHelper.ReadTimeSeriesData(source, args[0], NetElementType.Node))
            {
                Console.Error.WriteLine("The result file lacks a node of the profile.");
                return 1;
            }

            Console.WriteLine("Time steps:");
            foreach (var time in source.AllDateTimes) Console.WriteLine("  " + time.ToString("yyyy-MM-dd HH:mm"));

            // The same index goes to GetTimeStep and GetTimeSeriesData, so the printed time
            // belongs to the printed levels.
            const int step = 1;
            Console.WriteLine("Water level along the profile at " + source.GetTimeStep(step).ToString("HH:mm") + ":");
            // Key is the chainage, Value the nullable water level; a null value prints as an empty
            // field.
            foreach (var point in source.GetTimeSeriesData(TableNames.TimeSeriesNodes, "", "WaterLevel", step))
            {
                Console.WriteLine("  chainage {0,5} m: {1} m", point.Key, point.Value);
            }

            var appearance = new ProfilePlotAppearance();
            appearance.ChartTitle.Text = "Main sewer";
            var nodeIds = new SeriesAppearance { Name = "Node Id", ItemType = ItemType.Node, AllowContainAnnotations = true };
            nodeIds.Annotations.Add(new Label { Name = "N2", Text = "Junction", ZValue = 11.8 });
            appearance.SeriesAppearances.Add(nodeIds);
            var file = Path.Combine(Path.GetTempPath(), "profileplot-example.pfs");
            appearance.SaveToFile(file);

            var read = new ProfilePlotAppearance();
            // The reading appearance gets the same Node Id series as the saved one before
            // ReadFromFile, as the tests do before every read.
            read.SeriesAppearances.Add(new SeriesAppearance { Name = "Node Id", ItemType = ItemType.Node, AllowContainAnnotations = true });
            read.ReadFromFile(file);
            Console.WriteLine("Appearance read back from " + file + ": title '" + read.ChartTitle.Text + "'");
            // ItemType printed here is never set on the label itself; the tests show Labels
            // reporting the owning series' ItemType, Node.
            foreach (var label in read.Labels)
            {
                Console.WriteLine("  {0} label on {1}: '{2}' at level {3} m", label.ItemType, label.Name, label.Text, label.ZValue);
            }
            return 0;
        }
    }
}
