/*
 * Contract for how one series is drawn and listed: identity (Name, Title, Source, GroupName,
 * ItemType), visibility and legend switches, x-axis placement, colour, line, dash and marker
 * settings, and the label annotations it may own. It adds these plot settings to the
 * table-of-contents style contract.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNOLOR.Chart.TOC.Interface;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Display settings of one plotted series.
    /// </summary>
    public interface ISeriesAppearance : IStyleAppearance
    {
        bool AllowRemoveFromToc { get; set; }
        ShapeType ShapeType { get; set; }
        string TocSource { get; set; }
        string TocGroupName { get; set; }
        string Source { get; set; }
        /// <summary>
        /// Series sharing a GroupName share one saved style: the tests style one GroundLevel series
        /// and expect both to read back with it. SetData leaves a target's GroupName unchanged.
        /// </summary>
        string GroupName { get; set; }
        ItemType ItemType { get; set; }
        PlotMode Mode { get; set; }
        /// <summary>
        /// SetData matches series between appearances by this name.
        /// </summary>
        string Name { get; set; }
        string Title { get; set; }
        bool Visible { get; set; }
        bool IsVerticalLine { get; set; }
        bool IsVerticalLineTitleVisible { get; set; }
        bool IsShowInLegend { get; set; }
        /// <summary>
        /// Only series with this set appear in SeriesXAxisCommon; SetData keeps the target's own
        /// value.
        /// </summary>
        bool AllowExtraXAxis { get; set; }
        bool IsExtraXAxis { get; set; }
        bool ShowXAxisOnTop { get; set; }
        Color Color { get; set; }
        Color LineColor { get; set; }
        int Size { get; set; }
        int Width { get; set; }
        bool DashStyleSupport { get; set; }
        DashStyle DashStyle { get; set; }
        string ColorName { get; set; }
        string LineColorName { get; set; }
        int DrawingIndex { get; set; }
        /// <summary>
        /// A series' annotations appear in the appearance's Labels only while this is set.
        /// </summary>
        bool AllowContainAnnotations { get; set; }
        IList<ILabel> Annotations { get; set; }
        bool IsLabel { get; set; }
        PointStyle PointStyle { get; set; }
        Color MarkerColor { get; set; }
        int MarkerSize { get; set; }
        PointStyle MarkerStyle { get; set; }
        PointFillStyle MarkerFillStyle { get; set; }
        bool ShowMarker { get; set; }
        bool MarkerSupport { get; set; }
        int SourceIndex { get; set; }
        string Target { get; set; }
        int TargetIndex { get; set; }
    }
}
