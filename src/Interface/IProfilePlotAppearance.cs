/*
 * Contract for the whole look of a profile plot: title and subtitle, legend and axis-text
 * switches, plot mode, node label options, the series list and the three axes. Beside the settable
 * series list it exposes read-only views derived from that list.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Appearance of a whole profile plot: titles, modes, series and axes.
    /// </summary>
    public interface IProfilePlotAppearance
    {
        IText ChartTitle { get; set; }
        StringAlignment TitleAlignment { get; set; }
        IText ChartSubTitle { get; set; }
        StringAlignment SubTitleAlignment { get; set; }
        MetaData SubTitleData { get; set; }
        bool ShowLegend { get; set; }
        bool ShowXAxisText { get; set; }
        bool ShowXAxisTitles { get; set; }
        PlotMode Mode { get; set; }
        bool ShowNodeAxis { get; set; }
        bool ShowNodeLabel { get; set; }
        string NodeLabel { get; set; }
        bool ShowCriticalLevel { get; set; }
        IList<ISeriesAppearance> SeriesAppearances { get; set; }
        /// <summary>
        /// Per the tests: the first series of each non-null GroupName, in list order, and null when
        /// SeriesAppearances is null.
        /// </summary>
        IList<ISeriesAppearance> GroupedSeriesAppearances { get; }
        /// <summary>
        /// Per the tests: the series with AllowExtraXAxis set, in list order.
        /// </summary>
        IList<ISeriesAppearance> SeriesXAxisCommon { get; }
        /// <summary>
        /// Per the tests: the annotations of series that allow them, each reported with its series'
        /// ItemType.
        /// </summary>
        IList<ILabel> Labels { get; }
        IList<ISeriesAppearance> SeriesXAxisExtra { get; set; }
        IAxisAppearance XAxisAppearance { get; set; }
        IAxisAppearance YAxisAppearance { get; set; }
        IAxisAppearance YAxisAppearanceRight { get; set; }
    }
}
