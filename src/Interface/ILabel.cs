namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// A text annotation at a chainage and level of the profile.
    /// </summary>
    public interface ILabel
    {
        ItemType ItemType { get; set; }
        bool Visible { get; set; }
        string Name { get; set; }
        string Text { get; set; }
        double Chainage { get; set; }
        double ZValue { get; set; }
        int Angle { get; set; }
        double ConnectorLength { get; set; }
        double ConnectorAngle { get; set; }
    }
}
