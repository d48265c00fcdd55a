/*
 * Settings of one chart axis: line, title, unit and label texts, tickmarks, grid, label spacing,
 * visible range and number format. The plot appearance holds one for the x axis and one each for
 * the left and right y axes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Look of one plot axis.
    /// </summary>
    public interface IAxisAppearance
    {
        int Width { get; set; }
        Color Color { get; set; }
        IText Title { get; set; }
        IText Unit { get; set; }
        StringAlignment TitleAlignment { get; set; }
        IText Label { get; set; }
        bool TickmarkVisible { get; set; }
        int TickmarkLength { get; set; }
        bool GridVisible { get; set; }
        Color GridColor { get; set; }
        int GridWidth { get; set; }
        DashStyle GridStyle { get; set; }
        bool AutoSpace { get; set; }
        double SpaceDistance { get; set; }
        IVisualRange VisualRange { get; set; }
        NumericFormat NumericFormat { get; set; }
        int DecimalPlaces { get; set; }
    }
}
