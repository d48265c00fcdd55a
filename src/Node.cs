/*
 * Holds one network node, which sits at a single position along the profile, with a coordinate and
 * optional diameter, ground, bottom and critical levels. Its copy constructor copies the shared
 * fields through NetworkItem, then copies these values, sharing the coordinate object. ToString
 * shows only the id.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.ProfilePlot.Properties;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Node description
    /// </summary>
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.NetworkItem" />
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.Interface.INode" />
    public class Node : NetworkItem, INode
    {
        /// <summary>
        /// Leaves Type and the levels unset: Type stays null and the nullable levels stay null.
        /// </summary>
        public Node()
        {
        }
        public Node(INode node)
            : base(node)
        {
            Coordinate = node.Coordinate;
            Position = node.Position;
            Diameter = node.Diameter;
            GroundLevel = node.GroundLevel;
            BottomLevel = node.BottomLevel;
            CriticalLevel = node.CriticalLevel;
        }

        #region INode Members

        public IPoint Coordinate { get; set; }

        public double Position { get; set; }

        public double? Diameter { get; set; }

        public double? GroundLevel { get; set; }

        public double? BottomLevel { get; set; }

        public double? CriticalLevel { get; set; }

        #endregion

        public override string ToString()
        {
            // Only Id is passed, as argument 0, so NodePattern must use a single placeholder.
            return string.Format(Resources.NodePattern, Id);
        }
    }
}
