/*
 * Sets up a time-series series by overriding the base defaults. It reads start and end positions
 * from fixed table and column names and draws as bars. It may use an extra X axis and can be
 * removed from the table of contents.
 */
using System;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class TsSeries : PlotSeries, ITsSeries
    {
        public TsSeries()
        {
            ItemType = ItemType.GeometricNetwork;
            TableName = "TimeSeriesEdges";
            ColumnNamePosition = "Position";
            ColumnNamePositionEnd = "PositionEnd";
            // Each instance gets fresh 32-digit GUID strings without hyphens, so separate series
            // start with distinct group names and names.
            GroupName = Guid.NewGuid().ToString("N");
            Name = Guid.NewGuid().ToString("N");
            Mode = PlotMode.TimeSeries;
            Visible = true;
            IsShowInLegend = true;
            IsExtraXAxis = false;
            AllowExtraXAxis = true;

            PlotType = PlotType.Bar;
            AllowRemoveFromToc = true;

            // Stays "unknown" until a caller assigns a real item type.
            EumItemType = "unknown";
        }

        public string EumItemType { get; set; }
    }
}
