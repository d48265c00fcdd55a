/*
 * Loads result time series from a result file for the nodes and edges in a data source's network
 * tables, then hands them back to that data source. ReadTimeSeriesData builds one Node per
 * distinct BaseNodes row that has a matching GIS node feature, and one Edge per distinct BaseEdges
 * row. It attaches the series it finds by quantity id, item, unit, element type and element id.
 * GetPosition turns the last segment of a series id into a chainage. The value of netType decides
 * which elements get series and which collection is pushed back through AddTimeSeriesData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using LANNOLOR.Services.GIS;
using LANNOLOR.Services.Provider.MIKE;
using LANNOLOR.Services.TimeSeries;

namespace LANNOLOR.Chart.ProfilePlot.Res1D
{
    

    public class Res1DServiceHelper
    {
        /// <summary>
        /// Returns false when nothing was built. When netType is Node, it also returns false early,
        /// before anything reaches the data source, if a node row has no GIS feature. The
        /// connection string is both the file path for the repositories and the key passed to
        /// AddTimeSeriesData.
        /// </summary>
        public static bool ReadTimeSeriesData(IProfilePlotDataSource networkProvider, string connectionString, NetElementType netType)
        {
            // The lower-cased extension picks the structure naming scheme further down. Any
            // extension other than .res1d and .prf leaves structure names empty.
            var ext = new FileInfo(connectionString).Extension.ToLower();
            var gisRepository = new Res1DGisRepository(connectionString);
            // Derived data is switched on because derived quantities are read for every node, and
            // for edges of the chosen type, besides the quantities listed on GIS features.
            var tsRepository = new Res1DTimeSeriesRepository(connectionString)
            {
                EnableDerivedData = true
            };
            // The full list of series ids is read once and reused for every prefix search on
            // edges.
            var tsIDs = tsRepository.GetIds();
            // Node rows must carry Id and Position columns.
            var nodes = networkProvider.NetworkData.Tables["BaseNodes"];
            var listNodes = new List<INode>();
            foreach (DataRow node in nodes.Rows)
            {
                var nodeId = node["Id"].ToString();
                // A repeated node id is skipped, so the first row for an id is the one kept.
                if (listNodes.Any(n => n.Id == nodeId))
                    continue;
                // The Node layer is fetched and scanned again for each row. The ID attribute is
                // turned into a string before it is compared with the row id.
                var gisNode = gisRepository.Get("Node").First().Features.Find(n =>
                {
                    var id = Convert.ToString(n.AttributeValues["ID"]);
                    return id == nodeId;
                });
                // A missing GIS feature aborts the whole read only when nodes are the target. For
                // any other netType the node is simply left out.
                if (gisNode == null)
                {
                    if (netType == NetElementType.Node)
                        return false;
                    continue;
                }
                var newNode = new Node
                {
                    Id = nodeId,
                    Position = Convert.ToDouble(node["Position"])
                };

                var attributes = gisNode.AttributeValues;
                // Quantities are read only when the attribute holds an IQuantity array; any other
                // value under that key is ignored.
                if (attributes.ContainsKey("Quantities"))
                {
                    var quantities = attributes["Quantities"] as IQuantity[];
                    if (quantities != null)
                        foreach (var quantity in quantities)
                        {
                            // Node series ids have the form quantity;item;unit;Node;nodeId. A
                            // series must exist for each quantity listed on the feature, because
                            // First() throws on an empty result.
                            var values = tsRepository.GetValues(
                                $"{quantity.Id};{quantity.EumQuantity.Item.ToStandardString()};{quantity.EumQuantity.Unit.ToStandardString()};Node;{newNode.Id}").First();
                            var tsItem = new SerializableTsItem
                            {
                                Type = quantity.Id,
                                ListDateTime = values.DateTimes,
                                ListDouble = values.Values
                            };

                            // Keys are fresh GUIDs, so items never replace each other and two
                            // series of one quantity can sit side by side. The quantity itself is
                            // kept in Type.
                            newNode.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                        }
                }

                foreach (var derivedQuantity in tsRepository.DerivedQuantities)
                {
                    var values = tsRepository.GetValues(
                        $"{derivedQuantity.Id};{derivedQuantity.EumQuantity.Item.ToStandardString()};{derivedQuantity.EumQuantity.Unit.ToStandardString()};Node;{newNode.Id}");
                    // A derived quantity that yields no series for this node is skipped rather
                    // than stored empty.
                    if (!values.Any())
                        continue;
                    var timeSeriesData = values.First();
                    var tsItem = new SerializableTsItem
                    {
                        Type = derivedQuantity.Id,
                        ListDateTime = timeSeriesData.DateTimes,
                        ListDouble = timeSeriesData.Values
                    };
                    newNode.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                }

                listNodes.Add(newNode);
            }

            // Edge rows must carry Id, Position, Swapped and Type columns. PositionEnd may be
            // missing a value.
            var edges = networkProvider.NetworkData.Tables["BaseEdges"];
            var listEdges = new List<IEdge>();
            // Materialised once so the many Where scans below reuse one list.
            var listTs = tsIDs as IList<string> ?? tsIDs.ToList();
            foreach (DataRow edge in edges.Rows)
            {
                var edgeId = Convert.ToString(edge["Id"]);
                // A repeated edge id is skipped, so the first row for an id is the one kept.
                if (listEdges.Any(e => e.Id == edgeId))
                    continue;
                var newEdge = new Edge
                {
                    Id = edgeId,
                    PositionStart = Convert.ToDouble(edge["Position"]),
                    PositionEnd = edge["PositionEnd"] as double? ?? double.NaN,
                    Swapped = Convert.ToBoolean(edge["Swapped"]),
                    Type = Convert.ToString(edge["Type"]),
                };
                // Only link edges gather reach series here. For other netType values the edge is
                // still built, and its dictionary stays empty unless the structure branch fills
                // it.
                if (netType == NetElementType.Link)
                {
                    foreach (var link in gisRepository.Get("Link").First().Features)
                    {
                        // Every Link feature whose Name equals the edge id exactly (ordinal,
                        // case-sensitive) contributes series.
                        if (string.CompareOrdinal(link.AttributeValues["Name"].ToString(), edgeId) != 0)
                            continue;
                        var attributes = link.AttributeValues;
                        if (attributes.ContainsKey("Quantities"))
                        {
                            var quantities = attributes["Quantities"] as IQuantity[];
                            if (quantities != null)
                                foreach (var quantity in quantities)
                                {
                                    // Matching is by prefix, because a reach has one series per
                                    // computation point and the point's chainage is the final
                                    // segment of the id. The prefix ends with ';', so a reach
                                    // whose id only starts with this one does not match.
                                    var timeSeriesIds =
                                        listTs.Where(n => n.StartsWith(
                                            $"{quantity.Id};{quantity.EumQuantity.Item.ToStandardString()};{quantity.EumQuantity.Unit.ToStandardString()};{newEdge.Type};{newEdge.Id};"));
                                    // Each matching id, one per computation point, becomes its own
                                    // item.
                                    foreach (var seriesId in timeSeriesIds)
                                    {
                                        var values = tsRepository.GetValues(seriesId).First();
                                        // The chainage in the id's last segment becomes this
                                        // item's PositionEnd; for example, an id ending in
                                        // ";125.5" gives 125.5.
                                        var position = GetPosition(seriesId);
                                        var tsItem = new SerializableTsItem
                                        {
                                            PositionEnd = position,
                                            Type = quantity.Id,
                                            ListDateTime = values.DateTimes,
                                            ListDouble = values.Values
                                        };

                                        newEdge.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                                    }
                                }
                        }


                        // Derived quantities are matched with the same ';'-terminated prefix,
                        // built from the derived quantity's id, item and unit.
                        foreach (var derivedQuantity in tsRepository.DerivedQuantities)
                        {
                            var timeSeriesIds =
                                listTs.Where(n => n.StartsWith(
                                    $"{derivedQuantity.Id};{derivedQuantity.EumQuantity.Item.ToStandardString()};{derivedQuantity.EumQuantity.Unit.ToStandardString()};{newEdge.Type};{newEdge.Id};"));
                            foreach (var seriesId in timeSeriesIds)
                            {
                                var values = tsRepository.GetValues(seriesId).First();
                                var position = GetPosition(seriesId);
                                var tsItem = new SerializableTsItem
                                {
                                    PositionEnd = position,
                                    Type = derivedQuantity.Id,
                                    ListDateTime = values.DateTimes,
                                    ListDouble = values.Values
                                };

                                newEdge.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                            }
                        }
                    }
                }

                // All structure kinds share one branch. The edge row is matched to a Structure
                // feature by a name built from its Type and Id.
                if (netType == NetElementType.Weir || netType == NetElementType.Structure ||
                    netType == NetElementType.Pump ||
                    netType == NetElementType.Bridge ||
                    netType == NetElementType.Culvert)
                {
                    foreach (var structure in gisRepository.Get("Structure").First().Features)
                    {
                        var structureName = string.Empty;
                        // For example, Type "Weir" and Id "W1" give "Weir:W1" for .res1d files and
                        // "W1_Weir" for .prf files.
                        if (ext == ".res1d")
                        {
                            structureName = $"{edge["Type"]}:{edge["Id"]}";
                        }
                        else if (ext == ".prf")
                        {
                            structureName = $"{edge["Id"]}_{edge["Type"]}";
                        }
                        if (string.CompareOrdinal(structure.AttributeValues["Name"].ToString(), structureName) !=
                            0)
                            continue;
                        var attributes = structure.AttributeValues;
                        if (attributes.ContainsKey("Quantities"))
                        {
                            var quantities = attributes["Quantities"] as IQuantity[];
                            if (quantities != null)
                                foreach (var quantity in quantities)
                                {
                                    // Structure series are found by the built structure name
                                    // instead of the bare edge id, again ending the prefix with
                                    // ';'.
                                    var timeSeriesIds =
                                        listTs.Where(n => n.StartsWith(
                                            $"{quantity.Id};{quantity.EumQuantity.Item.ToStandardString()};{quantity.EumQuantity.Unit.ToStandardString()};{newEdge.Type};{structureName};"));

                                    foreach (var seriesId in timeSeriesIds)
                                    {
                                        var values = tsRepository.GetValues(seriesId).First();
                                        var position = GetPosition(seriesId);
                                        var tsItem = new SerializableTsItem
                                        {
                                            PositionEnd = position,
                                            Type = quantity.Id,
                                            ListDateTime = values.DateTimes,
                                            ListDouble = values.Values
                                        };

                                        newEdge.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                                    }
                                }
                        }
                        foreach (var derivedQuantity in tsRepository.DerivedQuantities)
                        {
                            var timeSeriesIds =
                                listTs.Where(n => n.StartsWith(
                                    $"{derivedQuantity.Id};{derivedQuantity.EumQuantity.Item.ToStandardString()};{derivedQuantity.EumQuantity.Unit.ToStandardString()};{newEdge.Type};{structureName};"));

                            foreach (var seriesId in timeSeriesIds)
                            {
                                var values = tsRepository.GetValues(seriesId).First();
                                var position = GetPosition(seriesId);
                                var tsItem = new SerializableTsItem
                                {
                                    PositionEnd = position,
                                    Type = derivedQuantity.Id,
                                    ListDateTime = values.DateTimes,
                                    ListDouble = values.Values
                                };

                                newEdge.TsDictionary[Guid.NewGuid().ToString()] = tsItem;
                            }
                        }
                    }
                }
               
                listEdges.Add(newEdge);
            }
            // Edges are pushed only when at least one node was built. If no nodes were built, an
            // edge read pushes nothing, yet it still returns true when edges exist.
            if (netType != NetElementType.Node && listNodes.Any())
            {
                foreach (var edge in listEdges)
                {
                    // Edges pass their start and end chainage and their Swapped flag.
                    networkProvider.AddTimeSeriesData(connectionString, "Edge",
                        edge.Id, edge, edge.PositionStart, edge.PositionEnd, edge.Swapped);
                }
            }
            else if (netType == NetElementType.Node)
            {
                foreach (var node in listNodes)
                {
                    // Nodes are points, so one position is passed as both start and end, with no
                    // swap.
                    networkProvider.AddTimeSeriesData(connectionString, "Node",
                        node.Id, node, node.Position, node.Position, false);
                }
            }
            // True when any element was built, even if none was pushed or none carries a series.
            return listNodes.Any() || listEdges.Any();
        }

        /// <summary>
        /// Reads the chainage from the last ';'-separated segment of a series id with the invariant
        /// culture, so "12.5" is read with a dot as decimal separator. A last segment that does not
        /// parse gives 0.
        /// </summary>
        private static double GetPosition(string id)
        {
            double position;
            var splitId = id.Split(';');
            var parseWorks = double.TryParse(splitId[splitId.Count() - 1], NumberStyles.Any, CultureInfo.InvariantCulture, out position);
            if (!parseWorks)
                return 0;
            return position;
        }
    }
}
