/*
 * A plot text whose default is the resource title at size 14; the second constructor keeps that
 * size and replaces only the text.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.ProfilePlot.Properties;

namespace LANNOLOR.Chart.ProfilePlot
{
    /// <summary>
    /// Text description of plot.
    /// </summary>
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.TextBase" />
    /// <seealso cref="LANNOLOR.Chart.ProfilePlot.Interface.IText" />
    public class PlotText : TextBase
    {
        public PlotText()
        {
            Text = Resources.DefaultTitle;
            Size = 14;
        }
        /// <summary>
        /// Running this() first sets the size to 14 and the default text; the given text then
        /// overwrites the default, and a null text is stored as given.
        /// </summary>
        public PlotText(string text)
            : this()
        {
            Text = text;
        }
    }
}
