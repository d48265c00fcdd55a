/*
 * Builds and queries an ADO.NET DataSet that feeds a profile plot drawn along a path of network
 * nodes and edges. The constructor creates every table up front. The Add* methods append rows
 * keyed by their position along the profile and call AcceptChanges, and the getters turn those
 * rows back into plot coordinates. GetTimeSeriesData looks up each edge's Swapped, Position,
 * PositionEnd and Length in BaseEdges by ID, so an edge must be added with AddEdge before its
 * series is queried. AllDateTimes caches the sorted set of time stamps, and GetTimeStep indexes
 * into that cache. InitExtraTable must run before AddExtraData on the same table, because
 * AddExtraData maps data entries to columns by index from position 3 onward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// All state lives in NetworkData plus the cached date list; assigning a new DataSet through
    /// the setter does not reset that cache.
    /// </summary>
    public class ProfilePlotDataSource : IProfilePlotDataSource
    {
        /// <summary>
        /// Tolerance used only in GetTimeSeriesData, to merge nearly equal node positions and to
        /// offset paired points so they get distinct x values; the duplicate and zero-length checks
        /// elsewhere compare against double.Epsilon instead.
        /// </summary>
        private const double Epsilon = 0.00001;

        #region Implementation of IProfilePlotDataSource
        /// <summary>
        /// Every method below finds its table by these exact name strings, so renaming a table here
        /// breaks those lookups.
        /// </summary>
        public ProfilePlotDataSource()
        {
            NetworkData = new DataSet();

            // One row per node from AddNode; the BottomLevel2 columns hold the top of the next
            // edge's cross section, and only one of the three forms is filled per row.
            var nodes = new DataTable("BaseNodes");
            nodes.Columns.Add("Position", typeof(double));
            nodes.Columns.Add("ID", typeof(string));
            nodes.Columns.Add("Swapped", typeof(bool));
            nodes.Columns.Add("Diameter", typeof(double));
            nodes.Columns.Add("GroundLevel", typeof(double));
            nodes.Columns.Add("CriticalLevel", typeof(double));
            nodes.Columns.Add("BottomLevel", typeof(double));
            nodes.Columns.Add("BottomLevel2", typeof(double));
            nodes.Columns.Add("BottomLevel2OpenCRS", typeof(double));
            nodes.Columns.Add("BottomLevel2OpenCRSXY1", typeof(double));
            nodes.Columns.Add("BottomLevel2OpenCRSXY2", typeof(double));
            nodes.Columns.Add("Description", typeof(string));
            nodes.Columns.Add("Type", typeof(string));
            nodes.Columns.Add("NetworkType", typeof(string));
            nodes.Columns.Add("ElementStatus", typeof(string));
            nodes.Columns.Add("DataSource", typeof(string));
            nodes.Columns.Add("AssetName", typeof(string));
            NetworkData.Tables.Add(nodes);

            // Filled by AddNode2 with up to two rows per node, placed at the left and right rims
            // of its diameter.
            var discontinuousNodes = new DataTable("BaseNodes2");
            discontinuousNodes.Columns.Add("Position", typeof(double));
            discontinuousNodes.Columns.Add("ID", typeof(string));
            discontinuousNodes.Columns.Add("BottomLevel", typeof(double));
            discontinuousNodes.Columns.Add("GroundLevel", typeof(double));
            NetworkData.Tables.Add(discontinuousNodes);

            // Filled by AddNode3, either directly or through AddNodesAsExpanded, which traces node
            // widths and edge levels point by point.
            var discontinuousNodes2 = new DataTable("BaseNodes3");
            discontinuousNodes2.Columns.Add("Position", typeof(double));
            discontinuousNodes2.Columns.Add("ID", typeof(string));
            discontinuousNodes2.Columns.Add("CriticalLevel", typeof(double));
            discontinuousNodes2.Columns.Add("GroundLevel", typeof(double));
            discontinuousNodes2.Columns.Add("BottomLevel", typeof(double));
            discontinuousNodes2.Columns.Add("BottomLevel2OpenCRS", typeof(double));
            discontinuousNodes2.Columns.Add("BottomLevel2OpenCRSXY1", typeof(double));
            discontinuousNodes2.Columns.Add("BottomLevel2OpenCRSXY2", typeof(double));
            discontinuousNodes2.Columns.Add("BottomLevel2", typeof(double));
            NetworkData.Tables.Add(discontinuousNodes2);

            // Filled by AddEdge; PositionEnd stays DBNull when the edge's end is NaN, and MaxX and
            // GetTimeSeriesData both allow for that.
            var links = new DataTable("BaseEdges");
            links.Columns.Add("Position", typeof(double));
            links.Columns.Add("PositionEnd", typeof(double));
            links.Columns.Add("PositionZ", typeof(double));
            links.Columns.Add("ID", typeof(string));
            links.Columns.Add("Swapped", typeof(bool));
            links.Columns.Add("Type", typeof(string));
            links.Columns.Add("SubType", typeof(string));
            links.Columns.Add("Length", typeof(double));
            links.Columns.Add("BottomLevel", typeof(double));
            links.Columns.Add("GroundLevel", typeof(double));
            links.Columns.Add("Height", typeof(double));
            links.Columns.Add("Width", typeof(double));
            links.Columns.Add("DataSource", typeof(string));
            links.Columns.Add("AssetName", typeof(string));
            links.Columns.Add("ElementStatus", typeof(string));
            links.Columns.Add("NetworkType", typeof(string));
            links.Columns.Add("Description", typeof(string));
            NetworkData.Tables.Add(links);

            // Data holds the ISerializableTsItem object itself. Position and PositionEnd are
            // stored reversed when the edge was added as swapped.
            var linkData = new DataTable("TimeSeriesEdges");
            linkData.Columns.Add("Source", typeof(string));
            linkData.Columns.Add("ID", typeof(string));
            linkData.Columns.Add("NetworkType", typeof(string));
            linkData.Columns.Add("ItemType", typeof(string));
            linkData.Columns.Add("Position", typeof(double));
            linkData.Columns.Add("PositionEnd", typeof(double));
            linkData.Columns.Add("Data", typeof(object));
            NetworkData.Tables.Add(linkData);

            var nodeData = new DataTable("TimeSeriesNodes");
            nodeData.Columns.Add("Source", typeof(string));
            nodeData.Columns.Add("ID", typeof(string));
            nodeData.Columns.Add("NetworkType", typeof(string));
            nodeData.Columns.Add("ItemType", typeof(string));
            nodeData.Columns.Add("Position", typeof(double));
            nodeData.Columns.Add("PositionEnd", typeof(double));
            nodeData.Columns.Add("Data", typeof(object));
            NetworkData.Tables.Add(nodeData);

            // These extra tables start with no columns; InitExtraTable gives them their schema
            // before any rows can be added.
            NetworkData.Tables.Add(new DataTable("Nodes"));
            NetworkData.Tables.Add(new DataTable("Links"));
            NetworkData.Tables.Add(new DataTable("Pumps"));
            NetworkData.Tables.Add(new DataTable("Orifices"));
            NetworkData.Tables.Add(new DataTable("Weirs"));
            NetworkData.Tables.Add(new DataTable("CurbInlets"));
            NetworkData.Tables.Add(new DataTable("Valves"));
        }

        public DataSet NetworkData { get; set; }

        /// <summary>
        /// Lazily built cache; an empty list counts as not built, so with no series data every read
        /// scans the tables again.
        /// </summary>
        IList<DateTime> _allDateTimes;
        public IList<DateTime> AllDateTimes
        {
            get
            {
                // A non-empty cache is returned as it is, so series added after the first read are
                // not reflected here.
                if (_allDateTimes != null && _allDateTimes.Any())
                {
                    return _allDateTimes;
                }

                _allDateTimes = new List<DateTime>();
                DataTable table = NetworkData.Tables["TimeSeriesNodes"];
                // Edge series are read only when the node series table is empty; the two tables
                // are never merged.
                if (table.Rows.Count == 0) table = NetworkData.Tables["TimeSeriesEdges"];
                foreach (DataRow row in table.Rows)
                {
                    var item = row["Data"] as ISerializableTsItem;
                    if (null == item) continue;
                    // The as-cast skips items whose ListDateTime is not a List<DateTime>, along
                    // with rows whose Data is not a series item.
                    var dateTimes = item.ListDateTime as List<DateTime>;
                    if (null == dateTimes) continue;
                    // Contains keeps each time stamp once, at a cost that grows quadratically with
                    // the number of stamps.
                    foreach (DateTime d in dateTimes.Where(dt => !_allDateTimes.Contains(dt)))
                    {
                        _allDateTimes.Add(d);
                    }
                }

                ((List<DateTime>)_allDateTimes).Sort();
                return _allDateTimes;
            }
        }

        /// <summary>
        /// The maximum starts at 1, so an empty profile, or one whose positions all lie below 1,
        /// reports 1; for example, nodes at 0 and 0.5 with no edges give 1.
        /// </summary>
        public double MaxX
        {
            get
            {
                var ret = 1D;
                // Field<double> throws on DBNull, which relies on AddNode and AddEdge always
                // setting Position.
                foreach (DataRow row in NetworkData.Tables["BaseNodes"].Rows)
                {
                    ret = Math.Max(ret, row.Field<double>("Position"));
                }
                foreach (DataRow row in NetworkData.Tables["BaseEdges"].Rows)
                {
                    ret = Math.Max(ret, row.Field<double>("Position"));
                    // A DBNull PositionEnd becomes null and falls back to ret, which leaves the
                    // maximum unchanged.
                    ret = Math.Max(ret, row.Field<double?>("PositionEnd") ?? ret);
                }
                return ret;
            }
        }

        /// <summary>
        /// nextEdge is the edge leaving this node along the profile; it supplies the swap flag, the
        /// invert level and the cross-section top, and passing null keeps only the node's own
        /// values.
        /// </summary>
        public void AddNode(INode node, IEdge nextEdge)
        {
            var table = NetworkData.Tables["BaseNodes"];

            DataRow row = table.NewRow();

            row["ID"] = node.Id;
            row["Position"] = node.Position;

            if (null != nextEdge)
            {
                row["Swapped"] = nextEdge.Swapped;
            }
            else
            {
                row["Swapped"] = false;
            }

            if (node.Diameter.HasValue) row["Diameter"] = node.Diameter;
            if (node.GroundLevel.HasValue) row["GroundLevel"] = node.GroundLevel;

            // The invert is taken from the edge end that touches this node, DownstreamLevel when
            // swapped and UpstreamLevel otherwise, but only when both levels exist; otherwise the
            // node's BottomLevel is used if it has one.
            if (nextEdge != null && nextEdge.UpstreamLevel.HasValue && nextEdge.DownstreamLevel.HasValue)
            {
                if (nextEdge.Swapped) row["BottomLevel"] = nextEdge.DownstreamLevel;
                else row["BottomLevel"] = nextEdge.UpstreamLevel;
            }
            else if (node.BottomLevel.HasValue) row["BottomLevel"] = node.BottomLevel;

            // Top of the cross section is the invert plus Height, for example an UpstreamLevel of
            // 10 plus a Height of 1.5 gives 11.5 on an unswapped closed edge. An open section
            // writes BottomLevel2OpenCRS, an open XY section with both heights writes two tops,
            // and anything else writes BottomLevel2.
            if (nextEdge != null && nextEdge.Height.HasValue && nextEdge.UpstreamLevel.HasValue && nextEdge.DownstreamLevel.HasValue)
            {
                if (nextEdge.Swapped)
                {
                    if (nextEdge.CrsOpen) row["BottomLevel2OpenCRS"] = nextEdge.DownstreamLevel + nextEdge.Height;
                    else if (nextEdge.CrsOpenXy && nextEdge.Height1.HasValue && nextEdge.Height2.HasValue)
                    {
                        row["BottomLevel2OpenCRSXY1"] = nextEdge.DownstreamLevel + nextEdge.Height1;
                        row["BottomLevel2OpenCRSXY2"] = nextEdge.DownstreamLevel + nextEdge.Height2;
                    }
                    else row["BottomLevel2"] = nextEdge.DownstreamLevel + nextEdge.Height;
                }
                else
                {
                    if (nextEdge.CrsOpen) row["BottomLevel2OpenCRS"] = nextEdge.UpstreamLevel + nextEdge.Height;
                    else if (nextEdge.CrsOpenXy && nextEdge.Height1.HasValue && nextEdge.Height2.HasValue)
                    {
                        row["BottomLevel2OpenCRSXY1"] = nextEdge.UpstreamLevel + nextEdge.Height1;
                        row["BottomLevel2OpenCRSXY2"] = nextEdge.UpstreamLevel + nextEdge.Height2;
                    }
                    else row["BottomLevel2"] = nextEdge.UpstreamLevel + nextEdge.Height;
                }
            }
            else if (nextEdge != null && nextEdge.Height.HasValue && node.BottomLevel.HasValue)
            {
                if (nextEdge.CrsOpen) row["BottomLevel2OpenCRS"] = node.BottomLevel + nextEdge.Height;
                else if (nextEdge.CrsOpenXy && nextEdge.Height1.HasValue && nextEdge.Height2.HasValue)
                {
                    row["BottomLevel2OpenCRSXY1"] = node.BottomLevel + nextEdge.Height1;
                    row["BottomLevel2OpenCRSXY2"] = node.BottomLevel + nextEdge.Height2;
                }
                else row["BottomLevel2"] = node.BottomLevel + nextEdge.Height;
            }
            
            // Values that are missing leave their column DBNull, which the nullable checks
            // throughout this method preserve.
            if (node.CriticalLevel.HasValue)
            {
                row["CriticalLevel"] = node.CriticalLevel;
            }

            if (node.Description != null)
            {
                row["Description"] = node.Description;
            }

            if (node.NetworkType != null)
            {
                row["NetworkType"] = node.NetworkType;
            }

            if (node.ElementStatus != null)
            {
                row["ElementStatus"] = node.ElementStatus;
            }

            if (node.AssetName != null)
            {
                row["AssetName"] = node.AssetName;
            }

            if (node.DataSource != null)
            {
                row["DataSource"] = node.DataSource;
            }

            if (node.Type != null)
            {
                row["Type"] = node.Type;
            }

            table.Rows.Add(row);
            // Called after every single row, so the table never holds pending changes between
            // calls.
            table.AcceptChanges();
        }

        /// <summary>
        /// type picks the target table; any value other than "Edge" or "Node" returns without
        /// adding anything.
        /// </summary>
        public void AddTimeSeriesData(string source, string type, string id, INetworkItem networkItem, double positionStart, double positionEnd, bool swappedEdge = false)
        {
            DataTable table;

            switch (type)
            {
                case "Edge":
                    table = NetworkData.Tables["TimeSeriesEdges"];
                    break;

                case "Node":
                    table = NetworkData.Tables["TimeSeriesNodes"];
                    break;

                default:
                    return;
            }

            // The loop runs once per dictionary entry rather than once per distinct type, so a
            // type shared by several entries is visited repeatedly; the duplicate checks below
            // stop those repeats from adding rows twice.
            foreach (var seriesType in networkItem.TsDictionary.Values.Select(item => item.Type))
            {
                var items = networkItem.TsDictionary.Values.Where(i => i.Type == seriesType).ToList();
                items = items.OrderBy(i => i.PositionEnd).ToList();

                foreach (ISerializableTsItem item in items)
                {
                    switch (type)
                    {
                        case "Node":
                        {
                            // Select sees rows added earlier in this call as well as accepted
                            // ones, so duplicates within a single batch are caught too.
                            var filter = string.Format("[Source] = '{0}' and [ID] = '{1}' and [ItemType] = '{2}'",
                                EscapeFilterValue(source), EscapeFilterValue(networkItem.Id), EscapeFilterValue(item.Type));
                            // A node row counts as a duplicate when source, ID and item type match
                            // and the stored item has the same PositionEnd.
                            var count = table.Select(filter).Count(r => Math.Abs(((ISerializableTsItem) r["Data"]).PositionEnd - item.PositionEnd) < double.Epsilon);
                            if (count > 0)
                            {
                                continue;
                            }
                        } break;

                        case "Edge":
                        {
                            var filter = string.Format("[Source] = '{0}' and [ID] = '{1}' and [ItemType] = '{2}'",
                                EscapeFilterValue(source), EscapeFilterValue(networkItem.Id), EscapeFilterValue(item.Type));
                            // An edge segment already stored in forward orientation has this start
                            // and this item end.
                            var count = table.Select(filter).Count(r => Math.Abs((double) r["Position"] - positionStart) < double.Epsilon && Math.Abs((double) r["PositionEnd"] - item.PositionEnd) < double.Epsilon);
                            if (count > 0)
                            {
                                continue;
                            }

                            // The reversed check catches a segment that was stored with
                            // swappedEdge set, since that case writes Position as the item end and
                            // PositionEnd as the start.
                            count = table.Select(filter).Count(r => Math.Abs((double) r["PositionEnd"] - positionStart) < double.Epsilon && Math.Abs((double) r["Position"] - item.PositionEnd) < double.Epsilon);
                            if (count > 0)
                            {
                                continue;
                            }
                        } break;
                    }

                    DataRow row = table.NewRow();
                    row["Source"] = source;
                    row["ID"] = networkItem.Id;
                    row["NetworkType"] = networkItem.Type;
                    row["ItemType"] = item.Type;

                    // Node rows take the caller's span. Edge rows span from positionStart to the
                    // item's own PositionEnd, with the two swapped when swappedEdge is set.
                    if (type == "Node")
                    {
                        row["Position"] = positionStart;
                        row["PositionEnd"] = positionEnd;
                    }
                    else if (type == "Edge")
                    {
                        if (swappedEdge)
                        {
                            row["Position"] = item.PositionEnd;
                            row["PositionEnd"] = positionStart;
                        }
                        else
                        {
                            row["Position"] = positionStart;
                            row["PositionEnd"] = item.PositionEnd;
                        }
                    }

                    row["Data"] = item;
                    table.Rows.Add(row);
                }
            }

            // One AcceptChanges call covers every row added in this batch.
            table.AcceptChanges();
        }

        /// <summary>
        /// first and last suppress the outer rim row, so the profile's end nodes contribute one row
        /// and interior nodes contribute two.
        /// </summary>
        public void AddNode2(INode node, bool first, bool last)
        {
            var table = NetworkData.Tables["BaseNodes2"];

            if (!first)
            {
                DataRow row = table.NewRow();

                row["ID"] = node.Id;
                // For a node at 100 with diameter 2, this row sits at 99 and the one below at 101;
                // without a diameter both rows sit at 100.
                row["Position"] = null == node.Diameter
                                      ? node.Position
                                      : node.Position - node.Diameter / 2;
                if (node.BottomLevel.HasValue) row["BottomLevel"] = node.BottomLevel;
                if (node.GroundLevel.HasValue) row["GroundLevel"] = node.GroundLevel;

                table.Rows.Add(row);
            }

            // When a node is both first and last, no rows are added, but AcceptChanges still runs.
            if (!last)
            {
                DataRow row = table.NewRow();

                row["ID"] = node.Id;
                row["Position"] = null == node.Diameter ? node.Position : node.Position + node.Diameter / 2;
                if (node.BottomLevel.HasValue) row["BottomLevel"] = node.BottomLevel;
                if (node.GroundLevel.HasValue) row["GroundLevel"] = node.GroundLevel;

                table.Rows.Add(row);
            }

            table.AcceptChanges();
        }

        /// <summary>
        /// Unlike AddNode, the invert here always comes from the node, and nextEdge contributes
        /// only Height and the cross-section flags.
        /// </summary>
        public void AddNode3(INode node, IEdge nextEdge)
        {
            var table = NetworkData.Tables["BaseNodes3"];

            DataRow row = table.NewRow();

            row["ID"] = node.Id;
            row["Position"] = node.Position;
            if (node.CriticalLevel.HasValue) row["CriticalLevel"] = node.CriticalLevel;
            if (node.GroundLevel.HasValue) row["GroundLevel"] = node.GroundLevel;
            if (node.BottomLevel.HasValue) row["BottomLevel"] = node.BottomLevel;

            // The cross-section top is filled only when both the edge height and the node bottom
            // are known.
            if (nextEdge != null && nextEdge.Height.HasValue && node.BottomLevel.HasValue)
            {
                if (nextEdge.CrsOpen) row["BottomLevel2OpenCRS"] = node.BottomLevel + nextEdge.Height;
                else if (nextEdge.CrsOpenXy)
                {
                    row["BottomLevel2OpenCRSXY1"] = node.BottomLevel + nextEdge.Height;
                    row["BottomLevel2OpenCRSXY2"] = node.BottomLevel + nextEdge.Height / 2;
                }
                else row["BottomLevel2"] = node.BottomLevel + nextEdge.Height;
            }

            table.Rows.Add(row);
            table.AcceptChanges();
        }

        /// <summary>
        /// Emits BaseNodes3 points that trace this node's width and then the levels of the edge to
        /// nextNode. Both nextNode and nextEdge are dereferenced unconditionally, and a null
        /// Diameter counts as 0, which makes rim points coincide with the centre.
        /// </summary>
        public void AddNodesAsExpanded(INode node, bool isFirstNode, bool isLastNode, INode nextNode, IEdge nextEdge)
        {
            // The first node of the profile starts at its centre; every other node starts at its
            // upstream rim.
            if (isFirstNode)
            {
                var newNode = new Node { Id = node.Id, Position = node.Position, CriticalLevel = node.CriticalLevel, GroundLevel = node.GroundLevel, BottomLevel = node.BottomLevel };
                AddNode3(newNode, null);
            }
            else
            {
                var newNode = new Node { Id = node.Id, Position = node.Position - (node.Diameter ?? 0) / 2, CriticalLevel = node.CriticalLevel, GroundLevel = node.GroundLevel, BottomLevel = node.BottomLevel };
                AddNode3(newNode, null);
            }

            // Downstream rim of this node; for example, Position 0 with Diameter 2 gives 1.
            var newNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, CriticalLevel = node.CriticalLevel, GroundLevel = node.GroundLevel, BottomLevel = node.BottomLevel };
            AddNode3(newNode2, null);

            // Each level block adds a pair of points, first at nextNode's upstream rim and then
            // back at this node's downstream rim, both carrying the same level. For example,
            // nextNode at 50 with Diameter 4 puts the first point at 48.
            if (nextEdge.BottomLevel != null)
            {
                var downstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, BottomLevel = nextEdge.BottomLevel, GroundLevel = nextNode.GroundLevel };
                AddNode3(downstreamNode, nextEdge);

                var downstreamNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, BottomLevel = nextEdge.BottomLevel, GroundLevel = node.GroundLevel };
                AddNode3(downstreamNode2, nextEdge);
            }

            if (nextEdge.Swapped)
            {
                if (nextEdge.UpstreamLevel != null)
                {
                    var upstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, BottomLevel = nextEdge.UpstreamLevel, GroundLevel = nextNode.GroundLevel };
                    AddNode3(upstreamNode, nextEdge);

                    var upstreamNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, BottomLevel = nextEdge.UpstreamLevel, GroundLevel = node.GroundLevel };
                    AddNode3(upstreamNode2, nextEdge);
                }
            }

            if (nextEdge.DownstreamLevel != null)
            {
                var downstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, BottomLevel = nextEdge.DownstreamLevel, GroundLevel = nextNode.GroundLevel };
                AddNode3(downstreamNode, nextEdge);

                var downstreamNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, BottomLevel = nextEdge.DownstreamLevel, GroundLevel = node.GroundLevel };
                AddNode3(downstreamNode2, nextEdge);
            }

            if (!nextEdge.Swapped)
            {
                if (nextEdge.UpstreamLevel != null)
                {
                    var upstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, BottomLevel = nextEdge.UpstreamLevel, GroundLevel = nextNode.GroundLevel };
                    AddNode3(upstreamNode, nextEdge);

                    var upstreamNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, BottomLevel = nextEdge.UpstreamLevel, GroundLevel = node.GroundLevel };
                    AddNode3(upstreamNode2, nextEdge);
                }
            }

            // When the edge has no level of its own, both ends fall back to the node bottoms.
            if (nextEdge.BottomLevel == null && nextEdge.UpstreamLevel == null && nextEdge.DownstreamLevel == null)
            {
                var upstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, BottomLevel = nextNode.BottomLevel, GroundLevel = nextNode.GroundLevel };
                AddNode3(upstreamNode, nextEdge);

                var upstreamNode2 = new Node { Id = node.Id, Position = node.Position + (node.Diameter ?? 0) / 2, BottomLevel = node.BottomLevel, GroundLevel = node.GroundLevel };
                AddNode3(upstreamNode2, nextEdge);
            }

            // The last node closes the trace with its upstream rim and then its centre, mirroring
            // what the first node does.
            if (isLastNode)
            {
                var downstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position - (nextNode.Diameter ?? 0) / 2, CriticalLevel = nextNode.CriticalLevel, GroundLevel = nextNode.GroundLevel, BottomLevel = nextNode.BottomLevel };
                AddNode3(downstreamNode, null);
                downstreamNode = new Node { Id = nextNode.Id, Position = nextNode.Position, CriticalLevel = nextNode.CriticalLevel, GroundLevel = nextNode.GroundLevel, BottomLevel = nextNode.BottomLevel };
                AddNode3(downstreamNode, null);
            }
        }

        /// <summary>
        /// PositionEnd is written only when it is a number, so a NaN end leaves DBNull, which MaxX
        /// skips and GetTimeSeriesData reads as NaN.
        /// </summary>
        public void AddEdge(IEdge edge)
        {
            var table = NetworkData.Tables["BaseEdges"];

            DataRow row = table.NewRow();

            row["Position"] = edge.PositionStart;

            if (!double.IsNaN(edge.PositionEnd)) row["PositionEnd"] = edge.PositionEnd;
            if (edge.PositionZ.HasValue) row["PositionZ"] = edge.PositionZ;

            row["Swapped"] = edge.Swapped;
            row["ID"] = edge.Id;
            row["Type"] = edge.Type;
            row["SubType"] = edge.SubType;
            row["Length"] = edge.Length;

            // The nullable numeric fields are copied only when present; otherwise the column stays
            // DBNull.
            if (edge.BottomLevel != null) {
                row["BottomLevel"] = edge.BottomLevel.Value;
            }

            if (edge.GroundLevel != null) {
                row["GroundLevel"] = edge.GroundLevel.Value;
            }

            if (edge.Height != null) {
                row["Height"] = edge.Height.Value;
            }

            if (edge.Width != null) {
                row["Width"] = edge.Width.Value;
            }

            row["DataSource"] = edge.DataSource;
            row["AssetName"] = edge.AssetName;
            row["ElementStatus"] = edge.ElementStatus;
            row["NetworkType"] = edge.NetworkType;
            row["Description"] = edge.Description;

            table.Rows.Add(row);
            table.AcceptChanges();
        }

        /// <summary>
        /// Unknown enum values throw a bare Exception. Clearing the columns replaces any earlier
        /// schema for this table.
        /// </summary>
        public void InitExtraTable(Tables table, IList<KeyValuePair<string, Type>> columnDefinitions)
        {
            string tableName;
            switch (table)
            {
                case Tables.Nodes:
                    tableName = "Nodes";
                    break;

                case Tables.Links:
                    tableName = "Links";
                    break;

                case Tables.Pumps:
                    tableName = "Pumps";
                    break;

                case Tables.Orifices:
                    tableName = "Orifices";
                    break;

                case Tables.Weirs:
                    tableName = "Weirs";
                    break;

                case Tables.CurbInlets:
                    tableName = "CurbInlets";
                    break;

                case Tables.Valves:
                    tableName = "Valves";
                    break;

                default:
                    throw new Exception();
            }

            DataTable resultsTable = NetworkData.Tables[tableName];

            resultsTable.Columns.Clear();

            // The three fixed columns take indexes 0 to 2, and the caller's columns start at index
            // 3, which AddExtraData relies on.
            resultsTable.Columns.Add("Id", typeof(string));
            resultsTable.Columns.Add("Position", typeof(double));
            resultsTable.Columns.Add("PositionEnd", typeof(double));
            foreach (var tuple in columnDefinitions) resultsTable.Columns.Add(tuple.Key, tuple.Value);
        }

        /// <summary>
        /// Adds one attribute row spanning positionStart to positionEnd, with data[k] parsed into
        /// column k + 3 according to that column's type.
        /// </summary>
        public void AddExtraData(Tables table, string id, double positionStart, double positionEnd, IList<string> data)
        {
            string tableName;
            switch (table)
            {
                case Tables.Nodes:
                    tableName = "Nodes";
                    break;

                case Tables.Links:
                    tableName = "Links";
                    break;

                case Tables.Pumps:
                    tableName = "Pumps";
                    break;

                case Tables.Orifices:
                    tableName = "Orifices";
                    break;

                case Tables.Weirs:
                    tableName = "Weirs";
                    break;

                case Tables.CurbInlets:
                    tableName = "CurbInlets";
                    break;

                case Tables.Valves:
                    tableName = "Valves";
                    break;

                default:
                    throw new Exception();
            }

            DataTable resultsTable = NetworkData.Tables[tableName];

            //first item with gap?
            if (positionStart > double.Epsilon && resultsTable.Rows.Count == 0)
            {
                AddExtraData(table, string.Empty, 0, positionStart, Lists.Repeated(string.Empty, resultsTable.Columns.Count));
            }

            // A null data list becomes empty strings; these fail to parse, so numeric and date
            // columns stay DBNull.
            if (null == data) data = Lists.Repeated(string.Empty, resultsTable.Columns.Count);

            // A zero-length span is widened back to the largest PositionEnd so far, or to -0.0001
            // on an empty table, which fills the gap since the previous row. For example, rows
            // ending at 40 and a call at 55 give a row from 40 to 55.
            if (Math.Abs(positionStart - positionEnd) < double.Epsilon)
            {
                var pe = -0.0001;
                if (resultsTable.Rows.Count > 0)
                {
                    pe = double.MinValue;
                    foreach (DataRow row in resultsTable.Rows)
                    {
                        pe = Math.Max(pe, row.Field<double>("PositionEnd"));
                    }
                }

                positionStart = Math.Min(pe, positionStart);

                // Nothing is added when the point does not lie beyond the previous end. On an
                // empty table, a call with start and end both at 55 adds the filler row from 0 to
                // 55, and then pe becomes 55 and the method returns here.
                if (Math.Abs(positionStart - positionEnd) < double.Epsilon) return;
            }

            // Node rows collapse to a point at positionEnd, which overrides the gap filling above.
            if (table == Tables.Nodes) positionStart = positionEnd;

            {
                DataRow row = resultsTable.NewRow();

                row["Id"] = id;
                row["Position"] = positionStart;
                row["PositionEnd"] = positionEnd;

                // data must hold at least Columns.Count - 3 entries. Columns of types other than
                // string, double, int or DateTime, and values that fail to parse, stay DBNull.
                for (var i = 3; i < resultsTable.Columns.Count; i++)
                {
                    var t = resultsTable.Columns[i].DataType;

                    if (t == typeof(string)) row[i] = data[i - 3];
                    else if (t == typeof(double))
                    {
                        double d;
                        // TryParse without a format provider follows the current culture, so
                        // decimal separators depend on the running machine.
                        if (double.TryParse(data[i - 3], out d)) row[i] = d;
                    }
                    else if (t == typeof(int))
                    {
                        int integ;
                        if (int.TryParse(data[i - 3], out integ)) row[i] = integ;
                    }
                    else if (t == typeof(DateTime))
                    {
                        DateTime date;
                        if (DateTime.TryParse(data[i - 3], out date)) row[i] = date;
                    }
                }

                resultsTable.Rows.Add(row);
                resultsTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Start and end are equal, so the zero-length branch of AddExtraData stretches a blank row
        /// from the last row's end to positionEnd; the row's Id is always empty.
        /// </summary>
        public void AddExtraDataLastGap(Tables table, string id, double positionEnd)
        {
            AddExtraData(table, string.Empty, positionEnd, positionEnd, null);
        }

        /// <summary>
        /// Returns plot points as pairs of a profile x value and the per-time-step values at that
        /// x. An unknown tableName returns an empty list, and netType filters only edge rows.
        /// </summary>
        public IList<KeyValuePair<double, List<double?>>> GetTimeSeriesData(string tableName, string netType, string itemType)
        {
            var query = new List<KeyValuePair<double, List<double?>>>();

            string filter = string.Format("[ItemType] = '{0}'", EscapeFilterValue(itemType));

            if (tableName == "TimeSeriesNodes")
            {
                var table = NetworkData.Tables[tableName];

                var rows = table.Select(filter).OrderBy(r => r["Position"]).ThenBy(r => r["PositionEnd"]);

                foreach (DataRow row in rows)
                {
                    var item = row["Data"] as ISerializableTsItem;
                    if (null == item) continue;

                    // The x value is the row start plus the item's offset, for example 100 + 0 =
                    // 100. The first point within Epsilon of an existing x wins, and later
                    // near-duplicates are dropped.
                    double position = Convert.ToDouble(row["Position"]) + item.PositionEnd;

                    if (!query.Any(k => Math.Abs(k.Key - position) < Epsilon))
                    {
                        // A ListDouble that is not a List<double?> is stored as a null value list.
                        query.Add(new KeyValuePair<double, List<double?>>(position, item.ListDouble as List<double?>));
                    }
                }
            }
            else if (tableName == "TimeSeriesEdges")
            {
                DataTable table = NetworkData.Tables[tableName];

                var rows = table.Select(filter).OrderBy(r => r["Position"]).ThenBy(r => r["PositionEnd"]);

                // These locals carry the current edge's metadata across rows, because the rows
                // arrive ordered by position rather than grouped by ID.
                var swapped = false;
                var edgeStart = 0D;
                var edgeEnd = 0D;
                var length = 0D;
                var lastId = string.Empty;
                var rowCount = 0;
                var rowIndex = 0;
                // Records swapped edges whose rows were all emitted at once, so their remaining
                // rows are skipped.
                var swaps = new List<string>();

                foreach (DataRow row in rows)
                {
                    var id = Convert.ToString(row["ID"]);

                    if (string.Compare(Convert.ToString(row["NetworkType"]), netType, StringComparison.CurrentCultureIgnoreCase) != 0) continue;

                    // On a new ID, the first BaseEdges row with that ID supplies the metadata, and
                    // an edge missing from BaseEdges makes the [0] index throw. rowCount counts
                    // that ID's rows for this item type, and rowIndex restarts at 1.
                    if (string.Compare(id, lastId, StringComparison.InvariantCulture) != 0)
                    {
                        var edgeFilter = string.Format("[ID] = '{0}'", EscapeFilterValue(id));
                        swapped = Convert.ToBoolean(NetworkData.Tables["BaseEdges"].Select(edgeFilter)[0]["Swapped"]);
                        edgeStart = Convert.ToDouble(NetworkData.Tables["BaseEdges"].Select(edgeFilter)[0]["Position"]);
                        edgeEnd = NetworkData.Tables["BaseEdges"].Select(edgeFilter)[0]["PositionEnd"] as double? ?? double.NaN;
                        length = Convert.ToDouble(NetworkData.Tables["BaseEdges"].Select(edgeFilter)[0]["Length"]);
                        lastId = id;
                        rowCount = rows.Count(r => r["ItemType"].ToString() == itemType && r["ID"].ToString() == id);
                        rowIndex = 1;
                    }

                    var item = row["Data"] as ISerializableTsItem;
                    if (null == item) continue;

                    var data = item.ListDouble as List<double?>;

                    // Flow-type series, matched case-insensitively by name, are drawn as steps,
                    // each segment becoming two points with the same values.
                    if (itemType.ToLower().Contains("discharge") || itemType.ToLower().Contains("acceleration") || itemType.ToLower().Contains("deceleration") || itemType.ToLower().Contains("velocity"))
                    {
                        if (swapped)
                        {
                            // All rows of a swapped edge are emitted together on its first row,
                            // ordered by PositionEnd; that column holds the segment start because
                            // of the reversed storage.
                            if (swaps.Contains(id)) continue;

                            swaps.Add(id);

                            var swapFilter = string.Format("[ItemType] = '{0}' and [ID] = '{1}'", EscapeFilterValue(itemType), EscapeFilterValue(id));
                            var swapRows = table.Select(swapFilter).OrderBy(r => r["PositionEnd"]).ThenBy(r => r["Position"]);

                            foreach (DataRow swapRow in swapRows)
                            {
                                var swapItem = swapRow["Data"] as ISerializableTsItem;
                                if (null == swapItem) continue;

                                var swapData = swapItem.ListDouble as List<double?>;
                                var position = Convert.ToDouble(swapRow["Position"]);
                                var positionEnd = Convert.ToDouble(swapRow["PositionEnd"]);
                                // Before mirroring, the first segment spans positionEnd to
                                // positionEnd + 2 * position, and later segments span 2/3 to 4/3
                                // of position beyond positionEnd.
                                var start = positionEnd + position - position;
                                var end = positionEnd + position + position;

                                if (rowIndex > 1)
                                {
                                    start = positionEnd + position / 3 * 2;
                                    end = positionEnd + position / 3 * 4;
                                }

                                // A single segment that reaches the edge end gets an empty-valued
                                // break point at its unmirrored end.
                                if (rowIndex == 1 && swapRows.Count() == 1 && end > edgeEnd - Epsilon)
                                {
                                    query.Add(new KeyValuePair<double, List<double?>>(end, new List<double?>()));
                                }

                                // The x values are mirrored within the edge. With edgeStart 100,
                                // edgeEnd 200, Position 20 and PositionEnd 100, the segment 100 to
                                // 140 becomes 200 to 160, and the points land at 160 + Epsilon/10
                                // and 200 - Epsilon/10.
                                end = edgeEnd + edgeStart - end;
                                start = edgeEnd + edgeStart - start;
                                // rowIndex is shared with the outer loop, so it already counts
                                // past this edge when its later rows are skipped.
                                rowIndex++;

                                query.Add(new KeyValuePair<double, List<double?>>(end + Epsilon / 10, swapData));
                                query.Add(new KeyValuePair<double, List<double?>>(start - Epsilon / 10, swapData));
                            }
                        }
                        else
                        {
                            var position = Convert.ToDouble(row["Position"]);
                            var positionEnd = Convert.ToDouble(row["PositionEnd"]);
                            // The first segment spans position to position + 2 * positionEnd. With
                            // Position 100 and PositionEnd 10 this gives 100 to 120, preceded by
                            // an empty-valued break point at 100.
                            var start = position + positionEnd - positionEnd;
                            var end = position + positionEnd + positionEnd;

                            if (rowIndex == 1 && start > edgeStart - Epsilon)
                            {
                                query.Add(new KeyValuePair<double, List<double?>>(start, new List<double?>()));
                            }

                            if (rowIndex > 1)
                            {
                                // Later segments run from 2/3 to 4/3 of positionEnd beyond
                                // position; a second row with PositionEnd 30 gives 120 to 140.
                                start = position + positionEnd / 3 * 2;
                                end = position + positionEnd / 3 * 4;
                            }

                            // The edge's last segment is stretched to edgeEnd, which is NaN when
                            // the edge has no stored end.
                            if (rowIndex == rowCount) end = edgeEnd;

                            rowIndex++;

                            query.Add(new KeyValuePair<double, List<double?>>(start, data));
                            // Ending Epsilon short keeps this x distinct from the next segment's
                            // start.
                            query.Add(new KeyValuePair<double, List<double?>>(end - Epsilon, data));
                        }
                    }
                    else if (netType != "Link")
                    {
                        // Values here belong to an edge end rather than a span. A positive item
                        // offset selects the downstream end, edgeEnd, and a swapped edge reverses
                        // that choice.
                        if (swapped)
                        {
                            if (item.PositionEnd > 0)
                            {
                                query.Add(new KeyValuePair<double, List<double?>>(edgeStart, data));
                            }
                            else
                            {
                                query.Add(new KeyValuePair<double, List<double?>>(edgeEnd, data));
                                // The empty point just past edgeEnd breaks the line so it does not
                                // join the next edge's values.
                                query.Add(new KeyValuePair<double, List<double?>>(edgeEnd + Epsilon, new List<double?>()));
                            }
                        }
                        else if (item.PositionEnd > 0)
                        {
                            query.Add(new KeyValuePair<double, List<double?>>(edgeEnd, data));
                            query.Add(new KeyValuePair<double, List<double?>>(edgeEnd + Epsilon, new List<double?>()));
                        }
                        else
                        {
                            query.Add(new KeyValuePair<double, List<double?>>(edgeStart, data));
                        }
                    }
                    else
                    {
                        // Links are placed at the row start plus its stored end, for example 100 +
                        // 25 = 125; on a swapped edge the item offset is taken back from the
                        // stored end and the edge length is added.
                        var position = swapped
                                           ? Convert.ToDouble(row["PositionEnd"]) - item.PositionEnd + length
                                           : Convert.ToDouble(row["Position"]) + Convert.ToDouble(row["PositionEnd"]);

                        query.Add(new KeyValuePair<double, List<double?>>(position, data));
                    }
                }
            }

            // Points are returned in insertion order and are not sorted again by x.
            return query;
        }

        /// <summary>
        /// Picks the value at one time step from every point; break points with empty lists, and
        /// any list shorter than index, yield null.
        /// </summary>
        public IList<KeyValuePair<double, double?>> GetTimeSeriesData(string tableName, string netType, string itemType, int index)
        {
            var query = new List<KeyValuePair<double, double?>>();

            foreach (var entry in GetTimeSeriesData(tableName, netType, itemType))
            {
                query.Add(entry.Value.Count > index ? new KeyValuePair<double, double?>(entry.Key, entry.Value[index]) : new KeyValuePair<double, double?>(entry.Key, null));
            }

            return query;
        }

        /// <summary>
        /// The index must lie within AllDateTimes, which the list's indexer checks.
        /// </summary>
        public DateTime GetTimeStep(int index)
        {
            return AllDateTimes[index];
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so that IDs and types placed inside quoted DataTable.Select
        /// literals keep the expression valid; null is passed through and formats as an empty
        /// string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static class Lists
        {
            public static List<T> RepeatedDefault<T>(int count) { return Repeated(default(T), count); }

            /// <summary>
            /// Every element holds the same value, so for reference types all entries share one
            /// instance.
            /// </summary>
            public static List<T> Repeated<T>(T value, int count)
            {
                var list = new List<T>(count);

                list.AddRange(Enumerable.Repeat(value, count));

                return list;
            }
        }
    }
}
