// Stand-in for the outside library AppLimit.NetSparkle.
namespace AppLimit.NetSparkle
{
    /// <summary>
    /// The update settings of an application.
    /// </summary>
    public class NetSparkleConfiguration
    {
        /// <summary>
        /// Creates the settings with update checks on.
        /// </summary>
        public NetSparkleConfiguration()
        {
            CheckForUpdate = true;
        }

        /// <summary>Gets whether updates are checked for (set only by the library).</summary>
        public bool CheckForUpdate { get; private set; }

        /// <summary>Gets the version the user chose to skip, or null.</summary>
        public string SkipThisVersion { get; private set; }

        /// <summary>
        /// Sets the version the user chose to skip.
        /// </summary>
        public void SetVersionToSkip(string version)
        {
            SkipThisVersion = version;
        }
    }
}
