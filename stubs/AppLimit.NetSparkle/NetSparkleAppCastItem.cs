// Stand-in for the outside library AppLimit.NetSparkle.
namespace AppLimit.NetSparkle
{
    /// <summary>
    /// One version offered by an appcast.
    /// </summary>
    public class NetSparkleAppCastItem
    {
        /// <summary>Gets or sets the version.</summary>
        public string Version { get; set; }
    }
}
