// Stand-in for the outside 1D result services (LANNOLOR.Services.Provider.MIKE,
// LANNOLOR.Services.GIS and LANNOLOR.Services.TimeSeries), which no registry serves. The real
// result file is binary; this stand-in reads a small text file instead, one record a line,
// "#" for comments:
//   times = 2024-01-01 00:00:00, 2024-01-01 01:00:00
//   derived = FillingDegree;Filling degree;%
//   WaterLevel;Water Level;m;Node;N1 = 10.5, 10.7
//   Discharge;Discharge;m^3/s;Link;L1;0 = 0.10, 0.20
// A series id is quantity;item;unit;kind;name, then the chainage for reaches and structures; an
// empty value is null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.EUM;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Services.GIS;
using LANNOLOR.Services.TimeSeries;

namespace LANNOLOR.Services.GIS
{
    /// <summary>
    /// A layer of features.
    /// </summary>
    public class Layer
    {
        public Layer(List<Feature> features)
        {
            Features = features;
        }

        public List<Feature> Features { get; private set; }
    }

    /// <summary>
    /// A feature with its attributes by name.
    /// </summary>
    public class Feature
    {
        public Feature(IDictionary<string, object> attributeValues)
        {
            AttributeValues = attributeValues;
        }

        public IDictionary<string, object> AttributeValues { get; private set; }
    }
}

namespace LANNOLOR.Services.TimeSeries
{
    /// <summary>
    /// The time steps and values of one time series.
    /// </summary>
    public class TimeSeriesData
    {
        public TimeSeriesData(List<DateTime> dateTimes, List<double?> values)
        {
            DateTimes = dateTimes;
            Values = values;
        }

        public IList<DateTime> DateTimes { get; private set; }
        public IList<double?> Values { get; private set; }
    }
}

namespace LANNOLOR.Services.Provider.MIKE
{
    /// <summary>
    /// The features of a result file: a Node layer (attribute ID), a Link layer and a Structure
    /// layer (attribute Name), each feature with the distinct non-derived quantities of its series.
    /// </summary>
    public class Res1DGisRepository
    {
        private readonly Res1DTextFile _file;

        public Res1DGisRepository(string fileName)
        {
            _file = new Res1DTextFile(fileName);
        }

        public IEnumerable<Layer> Get(string layerName)
        {
            var features = _file.Series
                .Where(s => LayerName(s.Kind) == layerName)
                .GroupBy(s => s.Name)
                .Select(g => new Feature(new Dictionary<string, object>
                {
                    { layerName == "Node" ? "ID" : "Name", g.Key },
                    { "Quantities", g.Where(s => !s.Derived).GroupBy(s => s.Quantity.Id).Select(q => q.First().Quantity).ToArray() }
                }));
            return new[] { new Layer(features.ToList()) };
        }

        private static string LayerName(string kind)
        {
            return kind == "Node" || kind == "Link" ? kind : "Structure";
        }
    }

    /// <summary>
    /// The time series of a result file by id; series of derived quantities only when
    /// EnableDerivedData is on.
    /// </summary>
    public class Res1DTimeSeriesRepository
    {
        private readonly Res1DTextFile _file;

        public Res1DTimeSeriesRepository(string fileName)
        {
            _file = new Res1DTextFile(fileName);
        }

        public bool EnableDerivedData { get; set; }

        public IEnumerable<IQuantity> DerivedQuantities
        {
            get { return _file.Derived; }
        }

        public IEnumerable<string> GetIds()
        {
            return Available().Select(s => s.Id).ToList();
        }

        public IEnumerable<TimeSeriesData> GetValues(string id)
        {
            return Available().Where(s => s.Id == id).Select(s => new TimeSeriesData(new List<DateTime>(_file.Times), new List<double?>(s.Values))).ToList();
        }

        private IEnumerable<Res1DSeries> Available()
        {
            return _file.Series.Where(s => EnableDerivedData || !s.Derived);
        }
    }

    internal class Res1DQuantity : IQuantity
    {
        public Res1DQuantity(string id, string item, string unit)
        {
            Id = id;
            EumQuantity = new EumQuantity(new EumItem(item), new EumUnit(unit));
        }

        public string Id { get; private set; }
        public EumQuantity EumQuantity { get; private set; }
    }

    internal class Res1DSeries
    {
        public string Id;
        public Res1DQuantity Quantity;
        public string Kind;
        public string Name;
        public bool Derived;
        public List<double?> Values;
    }

    /// <summary>
    /// Reads the text form of a result file.
    /// </summary>
    internal class Res1DTextFile
    {
        public readonly List<DateTime> Times = new List<DateTime>();
        public readonly List<IQuantity> Derived = new List<IQuantity>();
        public readonly List<Res1DSeries> Series = new List<Res1DSeries>();

        public Res1DTextFile(string fileName)
        {
            foreach (var line in File.ReadAllLines(fileName).Select(l => l.Trim()))
            {
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var at = line.IndexOf('=');
                var key = line.Substring(0, at).Trim();
                var values = line.Substring(at + 1).Split(',').Select(v => v.Trim()).ToList();
                if (key == "times")
                {
                    Times.AddRange(values.Select(v => DateTime.Parse(v, CultureInfo.InvariantCulture)));
                }
                else if (key == "derived")
                {
                    Derived.AddRange(values.Select(v => v.Split(';')).Select(p => new Res1DQuantity(p[0], p[1], p[2])));
                }
                else
                {
                    var parts = key.Split(';');
                    Series.Add(new Res1DSeries
                    {
                        Id = key,
                        Quantity = new Res1DQuantity(parts[0], parts[1], parts[2]),
                        Kind = parts[3],
                        Name = parts[4],
                        Values = values.Select(v => v.Length == 0 ? (double?)null : double.Parse(v, CultureInfo.InvariantCulture)).ToList()
                    });
                }
            }
            foreach (var series in Series) series.Derived = Derived.Any(d => d.Id == series.Quantity.Id);
        }
    }
}
