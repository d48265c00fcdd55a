namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Kind of network item that a series or label belongs to.
    /// </summary>
    public enum ItemType
    {
        Unknown,
        Node,
        Edge,
        Edges,
        GeometricNetwork
    }
}
