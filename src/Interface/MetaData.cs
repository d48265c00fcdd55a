namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Data shown in the subtitle.
    /// </summary>
    public enum MetaData
    {
        None
    }
}
