using System.Collections.Generic;

namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Shared data of nodes and edges, with the time series attached to the item.
    /// </summary>
    public interface INetworkItem
    {
        string TableName { get; set; }
        string Id { get; set; }
        string Type { get; set; }
        string SubType { get; set; }
        string Description { get; set; }
        string DataSource { get; set; }
        string AssetName { get; set; }
        string ElementStatus { get; set; }
        string NetworkType { get; set; }
        Dictionary<string, ISerializableTsItem> TsDictionary { get; set; }
    }
}
