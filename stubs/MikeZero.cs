// Stand-in for the outside quantity libraries (LANNOLOR.Generic.MikeZero, its EUM namespace and
// LANNOLOR.Mike1D.Generic), which no registry serves: a quantity with its item and unit, each
// carrying the standard text that the 1D result stand-in reads from its file.
namespace LANNOLOR.Generic.MikeZero.EUM
{
    /// <summary>
    /// The item of a quantity, such as "Water Level".
    /// </summary>
    public class EumItem
    {
        public EumItem(string standardText)
        {
            StandardText = standardText;
        }

        internal string StandardText { get; private set; }
    }

    /// <summary>
    /// The unit of a quantity, such as "m".
    /// </summary>
    public class EumUnit
    {
        public EumUnit(string standardText)
        {
            StandardText = standardText;
        }

        internal string StandardText { get; private set; }
    }
}

namespace LANNOLOR.Generic.MikeZero
{
    using LANNOLOR.Generic.MikeZero.EUM;

    /// <summary>
    /// An item together with its unit.
    /// </summary>
    public class EumQuantity
    {
        public EumQuantity(EumItem item, EumUnit unit)
        {
            Item = item;
            Unit = unit;
        }

        public EumItem Item { get; private set; }
        public EumUnit Unit { get; private set; }
    }
}

namespace LANNOLOR.Mike1D.Generic
{
    using LANNOLOR.Generic.MikeZero;
    using LANNOLOR.Generic.MikeZero.EUM;

    /// <summary>
    /// A result quantity: its id and its item and unit.
    /// </summary>
    public interface IQuantity
    {
        string Id { get; }
        EumQuantity EumQuantity { get; }
    }

    public static class EumExtensions
    {
        public static string ToStandardString(this EumItem item)
        {
            return item.StandardText;
        }

        public static string ToStandardString(this EumUnit unit)
        {
            return unit.StandardText;
        }
    }
}
