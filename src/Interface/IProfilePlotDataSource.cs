/*
 * Contract for the data behind a profile: node and edge tables in a DataSet, result time series
 * attached to each item, and extra attribute tables. Items are added with their chainages, then
 * values are read back per chainage, either for every step or for one step index, whose time
 * GetTimeStep gives.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Network tables of a profile path and the result time series attached to them.
    /// </summary>
    public interface IProfilePlotDataSource
    {
        DataSet NetworkData { get; set; }
        IList<DateTime> AllDateTimes { get; }
        double MaxX { get; }
        /// <summary>
        /// The example passes each node with the edge that follows it, and null for the last node.
        /// </summary>
        void AddNode(INode node, IEdge nextEdge);
        void AddTimeSeriesData(string source, string type, string id, INetworkItem networkItem, double positionStart, double positionEnd, bool swappedEdge = false);
        void AddNode2(INode node, bool first, bool last);
        void AddNode3(INode node, IEdge nextEdge);
        void AddNodesAsExpanded(INode node, bool isFirstNode, bool isLastNode, INode nextNode, IEdge nextEdge);
        void AddEdge(IEdge edge);
        void InitExtraTable(Tables table, IList<KeyValuePair<string, Type>> columnDefinitions);
        void AddExtraData(Tables table, string id, double positionStart, double positionEnd, IList<string> data);
        void AddExtraDataLastGap(Tables table, string id, double positionEnd);
        /// <summary>
        /// Without an index each chainage maps to its values at all steps; with one, to the single
        /// value at that step.
        /// </summary>
        IList<KeyValuePair<double, List<double?>>> GetTimeSeriesData(string tableName, string netType, string itemType);
        IList<KeyValuePair<double, double?>> GetTimeSeriesData(string tableName, string netType, string itemType, int index);
        DateTime GetTimeStep(int index);
    }
}
