/*
 * Presets a plot series to edge items, naming the BaseEdges table and its Position and PositionEnd
 * columns.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class EdgeSeries : PlotSeries
    {
        public EdgeSeries()
        {
            ItemType = ItemType.Edges;
            TableName = "BaseEdges";
            ColumnNamePosition = "Position";
            ColumnNamePositionEnd = "PositionEnd";
        }
    }
}
