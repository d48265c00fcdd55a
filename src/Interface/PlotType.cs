namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// How a series is drawn.
    /// </summary>
    public enum PlotType
    {
        Line,
        Bar
    }
}
