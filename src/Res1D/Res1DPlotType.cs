namespace LANNOLOR.Chart.ProfilePlot.Res1D
{
    /// <summary>
    /// Selects which time-step values of 1D results are plotted; Maximum, Minimum and Average are
    /// computed across all time steps, while Animation and SingleTimeStep use one step as given.
    /// </summary>
    public enum Res1DPlotType
    {
        /// <summary>
        /// First timestep or provided timestep, no value calculation
        /// </summary>
        Animation,
        /// <summary>
        /// Maximum values among all timesteps
        /// </summary>
        Maximum,
        /// <summary>
        /// Minimum values among all timesteps
        /// </summary>
        Minimum,
        /// <summary>
        /// Average values among all timesteps
        /// </summary>
        Average,
        /// <summary>
        /// Provided timestep, no calculation
        /// </summary>
        SingleTimeStep
    }
}
