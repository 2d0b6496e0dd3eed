// Stand-in for the outside library DevExpress.Xpf.Editors.
namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Combo box editor: the editable combo box of <see cref="BaseEdit"/>, with its items in Items.
    /// </summary>
    public class ComboBoxEdit : BaseEdit
    {
    }
}
