/*
 * Bounds, panning and aspect ratio of one axis range; the tests expect bounds of -2.5 and 12.75
 * and a decimal Ratio of 2.5 to survive a save and read.
 */
namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Range settings of one axis.
    /// </summary>
    public interface IVisualRange
    {
        bool Auto { get; set; }
        bool PanOutsideRange { get; set; }
        double Min { get; set; }
        double Max { get; set; }
        bool PanOutsideRangeEditable { get; set; }
        bool RatioEditable { get; set; }
        bool RatioEnabled { get; set; }
        decimal Ratio { get; set; }
    }
}
