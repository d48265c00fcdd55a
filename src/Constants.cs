/*
 * String constants for the names used to look up plot groups, data tables and base-node columns.
 * NodeSeries takes its table name and position column from TableNames. Several constant values
 * differ from their constant names in case or text, so code must match on the value and not on the
 * name.
 */
namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Constants of group names.
    /// </summary>
    public static class GroupNames
    {
        public const string CriticalLevel = "CriticalLevel";
        public const string GroundLevel = "GroundLevel";
        public const string BottomLevel = "BottomLevel";
        public const string BottomLevelOpenCrs = "BottomLevelOpenCrs";
        public const string BottomLevelOpenCrs1 = "BottomLevelOpenCrs1";
        public const string BottomLevelOpenCrs2 = "BottomLevelOpenCrs2";
        public const string NodeLevel = "NodeLevel";
    }
    /// <summary>
    /// Constants of table names.
    /// </summary>
    public static class TableNames
    {
        /// <summary>
        /// NodeSeries uses this as its table name when it draws the nodes.
        /// </summary>
        public const string BaseNodes = "BaseNodes";
        public const string BaseEdges = "BaseEdges";
        public const string TimeSeriesEdges = "TimeSeriesEdges";
        public const string TimeSeriesNodes = "TimeSeriesNodes";

        public static class BaseNodesColumns
        {
            /// <summary>
            /// NodeSeries uses this single column for both its start and its end position, because
            /// a node sits at one position along the profile and has no separate end.
            /// </summary>
            public const string Position = "Position";

            /// <summary>
            /// The stored column text is upper-case "ID", unlike the constant name, so any lookup
            /// by the literal "Id" would not match this column.
            /// </summary>
            public const string Id = "ID";
            public const string Swapped = "Swapped";
            public const string Diameter = "Diameter";
            public const string GroundLevel = "GroundLevel";

            public const string CriticalLevel = "CriticalLevel";
            public const string BottomLevel = "BottomLevel";
            public const string BottomLevel2 = "BottomLevel2";
            /// <summary>
            /// These three values spell CRS in upper case while the constant names use Crs. A
            /// lookup must use the constant's value to match the column.
            /// </summary>
            public const string BottomLevel2OpenCrs = "BottomLevel2OpenCRS";
            public const string BottomLevel2OpenCrsXy1 = "BottomLevel2OpenCRSXY1";
            public const string BottomLevel2OpenCrsXy2 = "BottomLevel2OpenCRSXY2";
            
            public const string Description = "Description";
            public const string Type = "Type";
            public const string NetworkType = "NetworkType";
            public const string ElementStatus = "ElementStatus";
            public const string DataSource = "DataSource";
            public const string AssetName = "AssetName";
        }

        public static class TimeSeriesEdgesColumns
        {
            /// <summary>
            /// Time-series edges have separate start and end position columns, unlike base nodes,
            /// which reuse one column for both.
            /// </summary>
            public const string Position = "Position";
            public const string PositionEnd = "PositionEnd";
        }
    }
}
