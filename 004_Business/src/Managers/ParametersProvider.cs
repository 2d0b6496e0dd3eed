namespace Business.Managers
{
    /// <summary>
    /// Provides the parameter definitions that the tab view models work on.
    /// </summary>
    public class ParametersProvider
    {
        /// <summary>
        /// Refreshes the parameter definitions from the common data. The definitions (decimal
        /// factors, limits, password levels) are the device's own: <see cref="Connection.Connect"/>
        /// reads them into <c>Inverter.Parameters</c>, and the adapters take them from there, so
        /// the program holds no common parameter data of its own and there is nothing to refresh
        /// before a connection.
        /// </summary>
        public void RefreshParametersFromCommonData()
        {
        }
    }
}
