/*
 * Describes an axis value range. It starts in automatic mode, with Min and Max unset and ratio
 * locking off at 1, while panning and ratio editing are allowed.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class VisualRange : IVisualRange
    {
        public VisualRange()
         {
             Auto = true;
             PanOutsideRange = true;
             // NaN marks an unset bound; every comparison with NaN is false, so readers must test
             // it with double.IsNaN.
             Min = double.NaN;
             Max = double.NaN;
             PanOutsideRangeEditable = true;
             RatioEditable = true;
             RatioEnabled = false;
             Ratio = 1m;
         }

        public bool Auto { get; set; }
        public bool PanOutsideRange { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool PanOutsideRangeEditable { get; set; }
        public bool RatioEditable { get; set; }
        public bool RatioEnabled { get; set; }
        public decimal Ratio { get; set; }
    }
}
