namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Nodes description.
    /// </summary>
    public class NodeSeries : PlotSeries
    {
        public NodeSeries()
        {
            // Series used when drawing the nodes
            ItemType = Interface.ItemType.Node;
            TableName = TableNames.BaseNodes;
            ColumnNamePosition = TableNames.BaseNodesColumns.Position;
            // Nodes are points, so the start and end positions read the same column and each node
            // spans zero length along the profile.
            ColumnNamePositionEnd = TableNames.BaseNodesColumns.Position;
        }
    }
}
