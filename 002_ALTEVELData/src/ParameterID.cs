namespace ALTEVEL.Data
{
    /// <summary>
    /// Identifies one parameter value of a device: the parameter number and the array index.
    /// </summary>
    public class ParameterID
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterID"/> class.
        /// </summary>
        /// <param name="pnu">The parameter number.</param>
        /// <param name="index">The array index.</param>
        public ParameterID(ushort pnu, ushort index)
        {
            this.Pnu = pnu;
            this.Index = index;
        }

        /// <summary>
        /// Gets the parameter number.
        /// </summary>
        public ushort Pnu { get; private set; }

        /// <summary>
        /// Gets the array index.
        /// </summary>
        public ushort Index { get; private set; }
    }
}
