namespace Business.Entities
{
    /// <summary>
    /// A parameter element: its number and index.
    /// </summary>
    public class ParameterEntity
    {
        /// <summary>
        /// The parameter number.
        /// </summary>
        public ushort PNU { get; set; }

        /// <summary>
        /// The element's index.
        /// </summary>
        public ushort Index { get; set; }
    }
}
