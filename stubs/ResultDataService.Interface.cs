// Stand-in for the outside result data service interfaces
// (LANNOLOR.ResultPresenter.ResultDataService.Interface), which no registry serves: only the
// types and members that the profile plot code uses.
namespace LANNOLOR.ResultPresenter.ResultDataService.Interface
{
    public enum ResultType
    {
    }

    /// <summary>
    /// Kind of network element that results are read for.
    /// </summary>
    public enum NetElementType
    {
        Node,
        Link,
        Weir,
        Structure,
        Pump,
        Bridge,
        Culvert
    }

    /// <summary>
    /// A result file offered for plotting.
    /// </summary>
    public class TsFileProperties
    {
    }

    /// <summary>
    /// A set of result items offered for plotting.
    /// </summary>
    public class TsItemSet
    {
    }
}
