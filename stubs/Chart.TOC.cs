// Stand-in for the outside table-of-contents library (LANNOLOR.Chart.TOC), which no registry
// serves: only the types and members that the profile plot code uses.
namespace LANNOLOR.Chart.TOC
{
    /// <summary>
    /// Base class of styled appearances.
    /// </summary>
    public class StyleAppearance
    {
    }
}

namespace LANNOLOR.Chart.TOC.Interface
{
    /// <summary>
    /// An appearance that carries a map symbology.
    /// </summary>
    public interface IStyleAppearance
    {
        IMapSuiteSymbology MapSuiteSymbology { get; set; }
    }

    /// <summary>
    /// Symbology of a map layer.
    /// </summary>
    public interface IMapSuiteSymbology
    {
    }

    public enum ShapeType
    {
        Item,
        Line
    }

    public enum PointStyle
    {
    }

    public enum PointFillStyle
    {
        Color
    }
}
