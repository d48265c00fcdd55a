/*
 * Holds the display settings of one plot series: where it sits in the table of contents, its item
 * type, its line and marker styling, its annotations and its source and target references. Every
 * value is a settable property. The parameterless constructor fills in defaults, and the copy
 * constructor runs it first, then overwrites the settings from another appearance. The two name
 * properties let colours be read and written as HTML strings, converting to and from the Color
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.TOC.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class SeriesAppearance : ISeriesAppearance
    {
        /// <summary>
        /// Sets defaults for a fresh series: a solid line shape with width 1, size and marker size
        /// of 5, markers supported but with a transparent colour, and empty strings for the source,
        /// group and target keys. It also creates an empty annotation list, so callers can add to
        /// it without a null check.
        /// </summary>
        public SeriesAppearance()
        {
            AllowRemoveFromToc = false;
            ShapeType = ShapeType.Line;
            TocSource = string.Empty;
            TocGroupName = string.Empty;
            GroupName = string.Empty;
            Source = string.Empty;
            ItemType = ItemType.Unknown;
            Size = 5;
            Width = 1;
            DashStyleSupport = true;
            DashStyle = DashStyle.Solid;
            AllowContainAnnotations = false;
            Annotations = new List<ILabel>();
            MarkerSize = 5;
            MarkerSupport = true;
            MarkerColor = Color.Transparent;
            MarkerFillStyle = PointFillStyle.Color;
            SourceIndex = int.MinValue;
            Target = string.Empty;
        }

        /// <summary>
        /// Runs the default constructor first, so any property this body does not assign keeps its
        /// default. A null argument throws NullReferenceException on the first read.
        /// </summary>
        public SeriesAppearance(ISeriesAppearance appearance)
            : this()
        {
            AllowRemoveFromToc = appearance.AllowRemoveFromToc;
            ShapeType = appearance.ShapeType;
            TocSource = appearance.TocSource;
            TocGroupName = appearance.TocGroupName;
            Source = appearance.Source;
            GroupName = appearance.GroupName;
            ItemType = appearance.ItemType;
            Mode = appearance.Mode;
            Name = appearance.Name;
            Title = appearance.Title;
            Visible = appearance.Visible;
            IsVerticalLine = appearance.IsVerticalLine;
            IsVerticalLineTitleVisible = appearance.IsVerticalLineTitleVisible;
            IsShowInLegend = appearance.IsShowInLegend;
            AllowExtraXAxis = appearance.AllowExtraXAxis;
            IsExtraXAxis = appearance.IsExtraXAxis;
            ShowXAxisOnTop = appearance.ShowXAxisOnTop;
            Color = appearance.Color;
            LineColor = appearance.LineColor;
            Size = appearance.Size;
            Width = appearance.Width;
            DashStyleSupport = appearance.DashStyleSupport;
            DashStyle = appearance.DashStyle;
            AllowContainAnnotations = appearance.AllowContainAnnotations;
            // Assigns the list reference rather than its items. When the source is a
            // SeriesAppearance, both instances then share one list, so adding a label to either
            // one shows on both.
            Annotations = appearance.Annotations;
            DrawingIndex = appearance.DrawingIndex;
            MapSuiteSymbology = appearance.MapSuiteSymbology;
            PointStyle = appearance.PointStyle;
            MarkerSize = appearance.MarkerSize;
            MarkerColor = appearance.MarkerColor;
            MarkerStyle = appearance.MarkerStyle;
            ShowMarker = appearance.ShowMarker;
            MarkerFillStyle = appearance.MarkerFillStyle;
            MarkerSupport = appearance.MarkerSupport;
            SourceIndex = appearance.SourceIndex;
            Target = appearance.Target;
        }

        #region ISeriesAppearance Members

        public bool AllowRemoveFromToc { get; set; }

        public ShapeType ShapeType { get; set; }

        public string TocSource { get; set; }

        public string TocGroupName { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// GroupName, Name and AllowExtraXAxis carry CopyPropertyIgnore, yet the copy constructor
        /// above still copies them.
        /// </summary>
        [CopyPropertyIgnore]
        public string GroupName { get; set; }

        public ItemType ItemType { get; set; }

        public PlotMode Mode { get; set; }

        [CopyPropertyIgnore]
        public string Name { get; set; }

        public string Title { get; set; }

        public bool Visible { get; set; }

        public bool IsVerticalLine { get; set; }

        public bool IsVerticalLineTitleVisible { get; set; }

        public bool IsShowInLegend { get; set; }

        [CopyPropertyIgnore]
        public bool AllowExtraXAxis { get; set; }

        public bool IsExtraXAxis { get; set; }

        public bool ShowXAxisOnTop { get; set; }

        public Color Color { get; set; }

        public Color LineColor { get; set; }

        public int Size { get; set; }

        public int Width { get; set; }

        public bool DashStyleSupport { get; set; }

        public DashStyle DashStyle { get; set; }

        /// <summary>
        /// Exposes Color as an HTML string: ToHtml writes a known colour by name and any other
        /// colour as #RRGGBB without alpha, so ARGB(128,255,0,0) reads back through FromHtml as an
        /// opaque #FF0000.
        /// </summary>
        public string ColorName
        {
            get { return ColorTranslator.ToHtml(Color); }
            set { Color = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// Does the same round trip for LineColor, and setting either name property replaces the
        /// whole Color value.
        /// </summary>
        public string LineColorName
        {
            get { return ColorTranslator.ToHtml(LineColor); }
            set { LineColor = ColorTranslator.FromHtml(value); }
        }

        public int DrawingIndex { get; set; }

        public bool AllowContainAnnotations { get; set; }

        /// <summary>
        /// XmlSerializer skips this list, so serialized appearances carry no annotations, and a
        /// deserialized one keeps the empty list from the constructor.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<ILabel> Annotations { get; set; }

        public bool IsLabel { get; set; }

        public IMapSuiteSymbology MapSuiteSymbology { get; set; }

        public PointStyle PointStyle { get; set; }

        public Color MarkerColor { get; set; }

        public int MarkerSize { get; set; }

        public PointStyle MarkerStyle { get; set; }

        public PointFillStyle MarkerFillStyle { get; set; }

        public bool ShowMarker { get; set; }
        public bool MarkerSupport { get; set; }

        ///<summary>
        /// Should be same as Index in data service. int.MinValue _means_ it is not set.
        ///</summary>
        public int SourceIndex { get; set; }

        public string Target { get; set; }

        /// <summary>
        /// Neither constructor sets this value, so both new and copied appearances start with 0
        /// here.
        /// </summary>
        public int TargetIndex { get; set; }

        #endregion
    }
}
