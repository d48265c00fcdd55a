namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// A node of the profile path.
    /// </summary>
    public interface INode : INetworkItem
    {
        IPoint Coordinate { get; set; }
        double Position { get; set; }
        double? Diameter { get; set; }
        double? GroundLevel { get; set; }
        double? BottomLevel { get; set; }
        double? CriticalLevel { get; set; }
    }
}
