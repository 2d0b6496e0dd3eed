// Stand-in for the outside library DevExpress.Xpf.Editors.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Base of the editors: an editable combo box whose edited value is EditValue, kept in step with the typed text.
    /// A change of the items does not change EditValue, even when it removes the selected item.
    /// </summary>
    public class BaseEdit : ComboBox
    {
        /// <summary>
        /// The edited value.
        /// </summary>
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Makes the editor editable and ties its text to EditValue.
        /// </summary>
        public BaseEdit()
        {
            IsEditable = true;
            SetBinding(TextProperty, new Binding
            {
                Path = new PropertyPath(EditValueProperty),
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }

        /// <summary>
        /// Gets or sets the edited value.
        /// </summary>
        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        /// <summary>
        /// Lets the combo box follow the changed items, then gives back the EditValue (and so the text) that
        /// the removal of a selected item clears.
        /// </summary>
        /// <param name="e">What changed.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            object editValue = EditValue;
            base.OnItemsChanged(e);
            if (!Equals(EditValue, editValue))
            {
                EditValue = editValue;
            }
        }
    }
}
