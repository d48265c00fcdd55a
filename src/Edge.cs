/*
 * Holds one network edge on top of the shared NetworkItem fields: the ids of its start and end
 * nodes, coordinates and positions at both ends, optional levels and dimensions, and two
 * open-cross-section flags. The copy constructor first runs NetworkItem's copy constructor for the
 * shared fields, then assigns each edge field. Coordinate points are assigned by reference, so a
 * copy and its source share the same IPoint objects. ToString renders the type and id through a
 * resource pattern.
 */
using System;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.ProfilePlot.Properties;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Edge description
    /// </summary>
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.NetworkItem" />
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.Interface.IEdge" />
    public class Edge : NetworkItem, IEdge
    {
        /// <summary>
        /// Sets Type to "unknown" so that a fresh edge shows that text in ToString instead of an
        /// empty type. Node's parameterless constructor leaves Type null.
        /// </summary>
        public Edge()
        {
            Type = "unknown";
        }
        /// <summary>
        /// The base constructor reads the source first, so a null edge fails there with a
        /// NullReferenceException before any edge field is copied.
        /// </summary>
        public Edge(IEdge edge)
            : base(edge)
        {
            FromNodeId = edge.FromNodeId;
            ToNodeId = edge.ToNodeId;
            CoordinateStart = edge.CoordinateStart;
            CoordinateEnd = edge.CoordinateEnd;
            PositionStart = edge.PositionStart;
            PositionEnd = edge.PositionEnd;
            PositionZ = edge.PositionZ;
            Swapped = edge.Swapped;
            Length = edge.Length;

            GroundLevel = edge.GroundLevel;
            BottomLevel = edge.BottomLevel;
            UpstreamLevel = edge.UpstreamLevel;
            DownstreamLevel = edge.DownstreamLevel;

            CrsOpen = edge.CrsOpen;
            CrsOpenXy = edge.CrsOpenXy;

            Height = edge.Height;
            Height1 = edge.Height1;
            Height2 = edge.Height2;
            Width = edge.Width;
        }

        #region IEdge Members

        public string FromNodeId { get; set; }

        public string ToNodeId { get; set; }

        public IPoint CoordinateStart { get; set; }

        public IPoint CoordinateEnd { get; set; }

        public double PositionStart { get; set; }

        public double PositionEnd { get; set; }

        public double? PositionZ { get; set; }

        public bool Swapped { get; set; }

        public double Length { get; set; }

        public double? GroundLevel { get; set; }

        public double? BottomLevel { get; set; }

        public double? UpstreamLevel { get; set; }

        public double? DownstreamLevel { get; set; }

        public bool CrsOpen { get; set; }

        public bool CrsOpenXy { get; set; }

        public double? Height { get; set; }

        public double? Height1 { get; set; }

        public double? Height2 { get; set; }

        public double? Width { get; set; }

        #endregion

        public override string ToString()
        {
            // Type is passed as argument 0 and Id as argument 1, so the EdgePattern resource must
            // use those placeholder indexes.
            return string.Format(Resources.EdgePattern, Type, Id);
        }
    }
}
