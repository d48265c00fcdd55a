/*
 * Text styling that starts visible and empty, in black, regular style, size 8, with the Windows
 * Forms default control font.
 */
using System.Drawing;
using System.Windows.Forms;
using LANNOLOR.Chart.ProfilePlot.Interface;

namespace LANNOLOR.Chart.ProfilePlot
{
    public class TextBase : IText
    {
        public TextBase()
        {
            Font = Control.DefaultFont;
            Visible = true;
            Text = string.Empty;
            // Size is kept as a separate value; nothing here applies it to Font.
            Size = 8f;
            Color = Color.Black;
            Style = FontStyle.Regular;
        }

        public Font Font { get; set; }
        public bool Visible { get; set; }
        public string Text { get; set; }
        public float Size { get; set; }
        public Color Color { get; set; }
        public FontStyle Style { get; set; }
    }
}
