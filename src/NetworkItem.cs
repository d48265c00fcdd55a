/*
 * Base for nodes and edges, holding the table name, the id and the descriptive strings, plus a
 * dictionary of time-series items keyed by string. The copy constructor chains to the
 * parameterless one, so every copy gets its own new, empty dictionary. The source's time-series
 * entries are not carried over to the copy.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Base for network items.
    /// </summary>
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.Interface.INetworkItem" />
    public abstract class NetworkItem : INetworkItem
    {
        protected NetworkItem()
        {
            // Creating the dictionary here means a newly built item never has a null TsDictionary,
            // although the setter can still replace it later.
            TsDictionary = new Dictionary<string, ISerializableTsItem>();
        }
        /// <summary>
        /// Calling this() first creates the empty dictionary; only the string fields below are then
        /// copied from the source item.
        /// </summary>
        protected NetworkItem(INetworkItem item)
            : this()
        {
            TableName = item.TableName;
            Id = item.Id;
            Type = item.Type;
            SubType = item.SubType;
            Description = item.Description;
            DataSource = item.DataSource;
            AssetName = item.AssetName;
            ElementStatus = item.ElementStatus;
            NetworkType = item.NetworkType;
        }

        #region INetworkItem Members

        public string TableName { get; set; }

        public string Id { get; set; }

        public string Type { get; set; }

        public string SubType { get; set; }

        public string Description { get; set; }

        public string DataSource { get; set; }

        public string AssetName { get; set; }

        public string ElementStatus { get; set; }

        public string NetworkType { get; set; }

        public Dictionary<string, ISerializableTsItem> TsDictionary { get; set; }

        #endregion
    }
}
