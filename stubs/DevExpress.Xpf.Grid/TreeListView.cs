// Stand-in for the outside library DevExpress.Xpf.Grid.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The view of a <see cref="TreeListControl"/>: a grid view of columns.
    /// </summary>
    public class TreeListView : GridView
    {
    }
}
