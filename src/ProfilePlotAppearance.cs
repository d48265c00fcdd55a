/*
 * Holds the display settings of a profile plot: the title and subtitle, legend and axis switches,
 * node axis and label options, three axis appearances and the list of series appearances.
 * GroupedSeriesAppearances, SeriesXAxisCommon and Labels are computed from SeriesAppearances on
 * every get, so they follow changes to that list. SetData merges another appearance into this one,
 * matching series by Name. The file methods pass this instance to PfsHelper.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.TOC;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Appearance definition of a profile plot.
    /// </summary>
    /// <seealso cref="LANNOLOR.Chart.TOC.StyleAppearance" />
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.Interface.IProfilePlotAppearance" />
    public class ProfilePlotAppearance : StyleAppearance, IProfilePlotAppearance
    {
        public ProfilePlotAppearance()
        {
            ChartTitle = new PlotText();
            TitleAlignment = StringAlignment.Center;
            // The subtitle is half the title size: with PlotText's default size of 14 it starts at
            // 7.
            ChartSubTitle = new TextBase { Size = ChartTitle.Size / 2 };
            SubTitleData = MetaData.None;
            SubTitleAlignment = StringAlignment.Near;
            ShowLegend = true;
            ShowXAxisText = true;

            Mode = PlotMode.AxisTop;
            ShowNodeAxis = true;
            ShowNodeLabel = true;
            NodeLabel = "Id";
            ShowCriticalLevel = true;

            // Both lists start empty, so on a fresh instance the derived list properties return
            // empty lists.
            SeriesAppearances = new List<ISeriesAppearance>();
            SeriesXAxisExtra = new List<ISeriesAppearance>();

            XAxisAppearance = new AxisAppearance { Title = { Visible = false }, Unit = { Text = "m" }, VisualRange = { PanOutsideRangeEditable = false, RatioEditable = false } };
            YAxisAppearance = new AxisAppearance { Title = { Visible = false }, Unit = { Text = "m" } };
            // The right Y axis also hides its unit and its grid lines, while both Y axes hide
            // their titles.
            YAxisAppearanceRight = new AxisAppearance { Title = { Visible = false }, Unit = { Visible = false }, GridVisible = false };
        }

        #region IProfilePlotAppearance Members

        public IText ChartTitle { get; set; }

        public StringAlignment TitleAlignment { get; set; }

        public IText ChartSubTitle { get; set; }

        public StringAlignment SubTitleAlignment { get; set; }

        public MetaData SubTitleData { get; set; }

        public bool ShowLegend { get; set; }

        public bool ShowXAxisText { get; set; }

        public bool ShowXAxisTitles { get; set; }

        public PlotMode Mode { get; set; }

        public bool ShowNodeAxis { get; set; }

        public bool ShowNodeLabel { get; set; }

        public string NodeLabel { get; set; }

        public bool ShowCriticalLevel { get; set; }

        public IList<ISeriesAppearance> SeriesAppearances { get; set; }
        public IList<ISeriesAppearance> GroupedSeriesAppearances
        {
            get
            {
                // A null list yields null here, not an empty list.
                if (SeriesAppearances == null)
                {
                    return null;
                }
                var groupedSeriesAppearances = new List<ISeriesAppearance>();
                // GroupBy keeps groups in order of first appearance, and the first member of each
                // named group is kept. Series with a null or empty GroupName are dropped. For
                // example, group names A, "", A, B give the first A and then B.
                foreach (var group in SeriesAppearances.GroupBy(sa => sa.GroupName))
                {
                    if (!string.IsNullOrEmpty(group.Key) && group.Any())
                    {
                        groupedSeriesAppearances.Add(group.ElementAt(0));
                    }
                }
                return groupedSeriesAppearances;
            }
        }
        public IList<ISeriesAppearance> SeriesXAxisCommon
        {
            get
            {
                // Builds a new list on each read, so adding to or removing from the result does
                // not change SeriesAppearances.
                return SeriesAppearances.Where(sa => sa.AllowExtraXAxis).ToList();
            }
        }
        public IList<ILabel> Labels
        {
            get
            {
                var labels = new List<ILabel>();
                foreach (var series in SeriesAppearances.Where(s => s.AllowContainAnnotations))
                {
                    foreach (var label in series.Annotations)
                    {
                        // Writes the series' ItemType onto each label object itself, so reading
                        // this property changes the labels stored in the series. The returned list
                        // holds those same label instances, not copies.
                        label.ItemType = series.ItemType;
                        labels.Add(label);
                    }
                }
                return labels;
            }
        }

        public IList<ISeriesAppearance> SeriesXAxisExtra { get; set; }

        public IAxisAppearance XAxisAppearance { get; set; }

        public IAxisAppearance YAxisAppearance { get; set; }

        public IAxisAppearance YAxisAppearanceRight { get; set; }

        #endregion

        #region ISerializable Members

        public void SetData(IProfilePlotAppearance appearances)
        {
            // Values are copied from the incoming appearance into this instance before the
            // per-series pass below.
            Helper.CopyPropertyValues(appearances, this);

            foreach (var series in appearances.SeriesAppearances)
            {
                // Only the first local series with a matching Name is updated. Incoming series
                // with no match are ignored, and local series that nothing matches stay as they
                // were.
                var localSeries = SeriesAppearances.Where(s => s.Name == series.Name).ToList();
                if (localSeries.Any())
                {
                    Helper.CopyPropertyValues(series, localSeries.ElementAt(0));
                    var local = localSeries.ElementAt(0);
                    if (local.AllowContainAnnotations)
                    {
                        // The local annotations are replaced, not merged. The incoming label
                        // objects are added as they are, so both appearances then share them.
                        local.Annotations.Clear();
                        foreach (var label in series.Annotations)
                        {
                            local.Annotations.Add(label);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These methods return nothing, so anything PfsHelper reads reaches the caller only
        /// through this instance.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            PfsHelper.WriteProfilePlotAppearanceFile(fileName, this);
        }

        public void ReadFromFile(string fileName)
        {
            PfsHelper.ReadProfilePlotAppearanceFile(fileName, this);
        }

        public void SaveLabelsToFile(string fileName)
        {
            PfsHelper.WriteLabelFile(fileName, this);
        }

        public void ReadLabelsFromFile(string fileName, bool merge = false)
        {
            PfsHelper.ReadLabelFile(fileName, this);
        }

        #endregion
    }
}
