/*
 * Holds one plot label as a plain record of settable values: its item type, visibility, name and
 * text, a chainage and Z value, an angle, and a connector's length and angle. The constructor
 * makes a new label visible, gives it the default resource text, and sets the connector length to
 * 25 and its angle to 45.
 */
using System.Drawing.Design;
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.ProfilePlot.Properties;
using LANNOLOR.Chart.TOC;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.EUM;
using Resources = LANNOLOR.Chart.ProfilePlot.Properties.Resources;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class Label : ILabel
    {
        public Label()
        {
            ItemType = ItemType.Unknown;
            Visible = true;
            Name = string.Empty;
            Text = Resources.DefaultText;

            ConnectorLength = 25;
            ConnectorAngle = 45;
        }

        public ItemType ItemType { get; set; }
        public bool Visible { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public double Chainage { get; set; }
        public double ZValue { get; set; }
        public int Angle { get; set; }

        public double ConnectorLength { get; set; }
        public double ConnectorAngle { get; set; }
    }
}
