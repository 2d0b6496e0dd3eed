// Stand-in for the outside library DevExpress.Xpf.Grid.
using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Arguments of <see cref="GridControl.CustomColumnSort"/>: the two rows and the handler's answer.
    /// </summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for two rows.
        /// </summary>
        /// <param name="listSourceRowIndex1">Index of the first row in ItemsSource.</param>
        /// <param name="listSourceRowIndex2">Index of the second row in ItemsSource.</param>
        public CustomColumnSortEventArgs(int listSourceRowIndex1, int listSourceRowIndex2)
        {
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
        }

        /// <summary>
        /// Gets the index of the first row in ItemsSource.
        /// </summary>
        public int ListSourceRowIndex1 { get; private set; }

        /// <summary>
        /// Gets the index of the second row in ItemsSource.
        /// </summary>
        public int ListSourceRowIndex2 { get; private set; }

        /// <summary>
        /// Gets or sets the comparison result: negative, zero or positive.
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// Gets or sets whether the handler has set <see cref="Result"/>.
        /// </summary>
        public bool Handled { get; set; }
    }
}
