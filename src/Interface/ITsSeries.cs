namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// A series of result time series values.
    /// </summary>
    public interface ITsSeries : IPlotSeries
    {
    }
}
