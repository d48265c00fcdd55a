/*
 * Contract for one edge of the profile path: its end node ids, plot coordinates, start and end
 * chainage, length, and optional levels and cross-section sizes. Through INetworkItem it shares
 * id, type and attached time series with nodes.
 */
namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// An edge of the profile path between two nodes.
    /// </summary>
    public interface IEdge : INetworkItem
    {
        string FromNodeId { get; set; }
        string ToNodeId { get; set; }
        IPoint CoordinateStart { get; set; }
        IPoint CoordinateEnd { get; set; }
        /// <summary>
        /// In the example these equal the joined nodes' Positions and Length is their difference;
        /// L2 runs from 50 to 120, so 70.
        /// </summary>
        double PositionStart { get; set; }
        double PositionEnd { get; set; }
        double? PositionZ { get; set; }
        bool Swapped { get; set; }
        double Length { get; set; }
        /// <summary>
        /// Nullable levels and sizes may stay unset; the example edges set only UpstreamLevel,
        /// DownstreamLevel and Height.
        /// </summary>
        double? GroundLevel { get; set; }
        double? BottomLevel { get; set; }
        double? UpstreamLevel { get; set; }
        double? DownstreamLevel { get; set; }
        bool CrsOpen { get; set; }
        bool CrsOpenXy { get; set; }
        double? Height { get; set; }
        double? Height1 { get; set; }
        double? Height2 { get; set; }
        double? Width { get; set; }
    }
}
