namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// A plot coordinate.
    /// </summary>
    public interface IPoint
    {
    }
}
