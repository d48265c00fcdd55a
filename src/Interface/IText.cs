using System.Drawing;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Style and content of one text in the plot.
    /// </summary>
    public interface IText
    {
        Font Font { get; set; }
        bool Visible { get; set; }
        string Text { get; set; }
        float Size { get; set; }
        Color Color { get; set; }
    }
}
