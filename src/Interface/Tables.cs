namespace LANNOLOR.Chart.ProfilePlot.Interface
{
    /// <summary>
    /// Extra attribute tables of the profile.
    /// </summary>
    public enum Tables
    {
        Nodes,
        Links,
        Pumps,
        Orifices,
        Weirs,
        CurbInlets,
        Valves
    }
}
