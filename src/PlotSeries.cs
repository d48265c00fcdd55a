/*
 * Holds the settings of one plotted series: where it sits in the table of contents, which table
 * columns feed it, and how its line, bar, markers and labels are drawn. The protected constructor
 * gives most properties a starting value, and derived series override some of them in their own
 * constructors, which run after this one. Most strings start empty and the two collections start
 * as empty lists. TableName, ColumnNamePosition, ColumnNamePositionEnd, ResultFilter, ItemType,
 * ResultType and the colors get no value here and keep their type defaults.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.TOC.Interface;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public abstract class PlotSeries:IPlotSeries
    {
        protected PlotSeries()
        {
            ShapeType = ShapeType.Item;
            AllowRemoveFromToc = false;
            TocSource = string.Empty;
            TocGroupName = string.Empty;

            // Identity defaults are empty strings rather than null, and ColumnNames starts as an
            // empty list, so ColumnName returns null instead of indexing past the end.
            GroupName = string.Empty;
            Mode = PlotMode.Collapsed;
            IsVisible = true;
            Source = string.Empty;
            Name = string.Empty;
            ColumnNames = new List<string>();
            Title = string.Empty;
            IsId = false;

            //General
            Visible = true;
            // General display flags: the series is shown and listed in the legend, and it is not
            // placed on an extra or top X axis or drawn as a vertical line.
            IsCrosshair = false;
            IsShowInLegend = true;
            AllowExtraXAxis = false;
            IsExtraXAxis = false;
            ShowXAxisOnTop = false;
            IsVerticalLine = false;
            IsVerticalLineTitleVisible = false;
            AllowLabelPooling = true;

            // Drawing defaults are a solid line of width 1 with size 5 and markers of size 5;
            // Color, LineColor and MarkerColor are not assigned and stay at default(Color).
            PlotType = PlotType.Line;
            Size = 5;
            Width = 1;
            DashStyleSupport = true;
            DashStyle = DashStyle.Solid;
            Annotations = new List<ILabel>();

            MarkerSize = 5;
            MarkerSupport = true;

            // SourceIndex starts at int.MinValue rather than 0, so an untouched value cannot be
            // mistaken for index 0; TargetIndex is left at 0.
            SourceIndex = int.MinValue;
            Target = string.Empty;
        }

        //TOC
        public ShapeType ShapeType { get; set; }
        public bool AllowRemoveFromToc { get; set; }
        public string TocSource { get; set; }
        public string TocGroupName { get; set; }

        public string GroupName { get; set; }
        /// <summary>
        /// Not set by this constructor, so it keeps the enum's default value unless a derived class
        /// assigns it, as TsSeries does.
        /// </summary>
        public ItemType ItemType { get; set; }
        public string Source { get; set; }
        public string Name { get; set; }
        public PlotMode Mode { get; set; }

        public string TableName { get; set; }
        public string ColumnNamePosition { get; set; }
        public string ColumnNamePositionEnd { get; set; }
        /// <summary>
        /// Returns the first entry of ColumnNames, or null when the list is empty; for ["Depth",
        /// "Flow"] it returns "Depth". The list itself must not be null when this is read.
        /// </summary>
        public string ColumnName { get { return ColumnNames.Count > 0 ? ColumnNames[0] : null; } }

        public IList<string> ColumnNames { get; set; }
        public string Title { get; set; }
        public bool IsId { get; set; }
        public string ResultFilter { get; set; }

        //General
        public bool Visible { get; set; }
        public bool IsShowInLegend { get; set; }
        public bool IsCrosshair { get; set; }
        public bool AllowExtraXAxis { get; set; }
        public bool IsExtraXAxis { get; set; }
        public bool ShowXAxisOnTop { get; set; }

        public bool IsVerticalLine { get; set; }
        public bool IsVerticalLineTitleVisible { get; set; }
        public PlotType PlotType { get; set; }
        public ResultType ResultType { get; set; }
        public NetElementType ResultNetElementType { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Starts true in the constructor.
        /// </summary>
        public bool AllowLabelPooling { get; set; }

        public Color Color { get; set; }
        public Color LineColor { get; set; }

        public int Size { get; set; }
        public int Width { get; set; }
        public bool DashStyleSupport { get; set; }
        public DashStyle DashStyle { get; set; }

        public bool IsLabel { get; set; }
        public bool AllowContainAnnotations { get; set; }
        public IList<ILabel> Annotations { get; set; }

        public int DrawingIndex { get; set; }

        public IMapSuiteSymbology MapSuiteSymbology { get; set; }
        public PointStyle PointStyle { get; set; }

        public Color MarkerColor { get; set; }
        public int MarkerSize { get; set; }

        public PointStyle MarkerStyle { get; set; }
        public bool ShowMarker { get; set; }
        public PointFillStyle MarkerFillStyle { get; set; }
        public bool MarkerSupport { get; set; }

        /// <summary>
        /// Starts at int.MinValue; see the constructor.
        /// </summary>
        public int SourceIndex { get; set; }
        public string Target { get; set; }
        public int TargetIndex { get; set; }
    }
}
