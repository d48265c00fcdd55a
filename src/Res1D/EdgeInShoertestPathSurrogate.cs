/*
 * Holds an edge id together with the ids of the nodes it runs from and to.
 */
namespace LANNOLOR.Chart.ProfilePlot.Res1D
{
    public class EdgeInShoertestPathSurrogate
    {
        public string EdgeId { get; set; }
        public string FromNodeId { get; set; }
        public string ToNodeId { get; set; }
    }
}
