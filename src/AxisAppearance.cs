/*
 * Holds the drawing settings for one plot axis: line, title, unit, labels, tickmarks, grid,
 * spacing, visible range and number format. The constructor gives every setting a default, so a
 * new instance can be drawn straight away.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class AxisAppearance : IAxisAppearance
    {
        public AxisAppearance()
        {
            
            Width = 1;
            Color = Color.Black;
            // Title, Unit and Label each get their own TextBase, so restyling one leaves the
            // others as they are.
            Title = new TextBase();
            Unit = new TextBase();
            // StringAlignment.Far places the title at the far end of its layout area.
            TitleAlignment = StringAlignment.Far;
            Label = new TextBase();
            TickmarkVisible = true;
            TickmarkLength = 5;
            GridVisible = true;
            // The grid defaults to a solid light grey line one unit wide, lighter than the black
            // axis line.
            GridColor = Color.LightGray;
            GridWidth = 1;
            GridStyle = DashStyle.Solid;
            AutoSpace = true;
            SpaceDistance = 1.0;
            // Each axis gets its own VisualRange, which starts in automatic mode with no fixed
            // bounds.
            VisualRange = new VisualRange();
            NumericFormat = NumericFormat.Numeric1;
            DecimalPlaces = 1;
        }

        public int Width { get; set; }
        public Color Color { get; set; }
        public IText Title { get; set; }
        public IText Unit { get; set; }
        public StringAlignment TitleAlignment { get; set; }
        public IText Label { get; set; }
        public bool TickmarkVisible { get; set; }
        public int TickmarkLength { get; set; }
        public bool GridVisible { get; set; }
        public Color GridColor { get; set; }
        public int GridWidth { get; set; }
        public DashStyle GridStyle { get; set; }
        public bool AutoSpace { get; set; }
        public double SpaceDistance { get; set; }
        public IVisualRange VisualRange { get; set; }
        public NumericFormat NumericFormat { get; set; }
        public int DecimalPlaces { get; set; }      
    }



}
