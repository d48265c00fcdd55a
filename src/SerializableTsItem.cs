/*
 * Carries one time-series item and controls its own XML form. Only ListDouble is written and read
 * back. Position, PositionEnd, Type and ListDateTime are not round-tripped and keep their defaults
 * after deserialization.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class SerializableTsItem : ISerializableTsItem, IXmlSerializable
    {
        public SerializableTsItem()
        { }

        /// <summary>
        /// Copies all five values from another item. The two object properties are assigned
        /// directly, so both items refer to the same objects.
        /// </summary>
        public SerializableTsItem(ISerializableTsItem item)
            : this()
        {
            Position = item.Position;
            PositionEnd = item.PositionEnd;
            Type = item.Type;
            ListDateTime = item.ListDateTime;
            ListDouble = item.ListDouble;
        }

        #region ISerializableTsItem Members

        [XmlIgnore()]
        public double Position { get; set; }

        [XmlIgnore()]
        public double PositionEnd { get; set; }

        [XmlIgnore()]
        public string Type { get; set; }

        [XmlIgnore()]
        public object ListDateTime { get; set; }

        [XmlElement("ListDouble")]
        public object ListDouble { get; set; }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // Returning null is the usual answer for IXmlSerializable when no schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads the current element's content as one untyped object and moves the reader past
            // that element's end tag.
            ListDouble = reader.ReadElementContentAsObject();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes ListDouble as the content of the element the serializer has already opened;
            // no child elements are added. A null ListDouble leaves the element empty.
            if (ListDouble != null) writer.WriteValue(ListDouble);
        }
        #endregion
    }
}
