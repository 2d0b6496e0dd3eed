// Stand-in for the outside library DevExpress.Xpf.Grid.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Data grid for hierarchical rows; it shows its rows through its View, a <see cref="TreeListView"/>.
    /// </summary>
    public class TreeListControl : DataControlBase
    {
    }
}
