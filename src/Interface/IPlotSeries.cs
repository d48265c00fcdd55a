namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// A series drawn in the profile plot.
    /// </summary>
    public interface IPlotSeries
    {
    }
}
