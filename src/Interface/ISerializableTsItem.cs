namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// One time series of a network item: its time steps, values and offset along the item.
    /// </summary>
    public interface ISerializableTsItem
    {
        double Position { get; set; }
        double PositionEnd { get; set; }
        string Type { get; set; }
        object ListDateTime { get; set; }
        object ListDouble { get; set; }
    }
}
