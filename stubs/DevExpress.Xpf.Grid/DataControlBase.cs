// Stand-in for the outside library DevExpress.Xpf.Grid.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Base of the data grids: a list view over ItemsSource.
    /// </summary>
    public class DataControlBase : ListView
    {
    }
}
