using System.ComponentModel;

namespace InverterConfig.UI.Connect
{
    /// <summary>
    /// To save a SortDescription of a Grid to persistent storage, it have to be serializable
    /// </summary>
    [System.Serializable]
    public class SerializableSortDescription
    {
        /// <summary>
        /// The property name of the column to sort by
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The sort direction of the column 
        /// </summary>
        public ListSortDirection Direction { get; set; }
    }
}
