/*
 * Checks that Result raises PropertyChanged with each property's own name, and that
 * SerializableTsItem serializes to XML as nothing but its values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LANNOLOR.Chart.ProfilePlot.Res1D;
using LANNOLOR.ResultPresenter.ResultDataService.Interface;
using Xunit;

namespace LANNOLOR.Chart.ProfilePlot.Tests
{
    public class ResultAndTsItemTests
    {
        [Fact]
        public void Result_EachChangeNotifiesItsOwnName()
        {
            var result = new Result();
            var names = new List<string>();
            result.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            result.ResultFiles = new List<TsFileProperties>();
            result.CurrentResultFile = new TsFileProperties();
            result.CurrentResultPlotType = Res1DPlotType.Maximum;
            result.CurrentResultDataType = new TsItemSet();
            result.CurrentResultDateTime = new DateTime(2024, 1, 1);
            result.PlotTitle = "Run 1";
            result.PlotGroup = "Run 1";
            // Setting PlotGroup to the same value again still raises a second notification.
            result.PlotGroup = "Run 1";

            Assert.Equal(new[] { "ResultFiles", "CurrentResultFile", "CurrentResultPlotType", "CurrentResultDataType", "CurrentResultDateTime", "PlotTitle", "PlotGroup", "PlotGroup" }, names);
        }

        [Fact]
        public void SerializableTsItem_WritesOnlyTheValuesAsXml()
        {
            var serializer = new XmlSerializer(typeof(SerializableTsItem));
            var writer = new StringWriter();
            serializer.Serialize(writer, new SerializableTsItem { ListDouble = new[] { 1.5, 2.25 }, Type = "WaterLevel", PositionEnd = 3 });

            // The values are written as the element's text, separated by spaces.
            Assert.EndsWith("<SerializableTsItem>1.5 2.25</SerializableTsItem>", writer.ToString());
            var read = (SerializableTsItem)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal("1.5 2.25", read.ListDouble);
            // Type and PositionEnd are not written, so after reading back they hold their
            // defaults, null and 0.
            Assert.Null(read.Type);
            Assert.Equal(0, read.PositionEnd);
            // Serializing an item with nothing set must not throw.
            serializer.Serialize(new StringWriter(), new SerializableTsItem());
        }
    }
}
