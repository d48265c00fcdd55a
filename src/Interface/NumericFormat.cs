namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Number format of axis labels.
    /// </summary>
    public enum NumericFormat
    {
        Numeric1
    }
}
