namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// How a series is placed in the plot.
    /// </summary>
    public enum PlotMode
    {
        Collapsed,
        AxisTop,
        TimeSeries
    }
}
