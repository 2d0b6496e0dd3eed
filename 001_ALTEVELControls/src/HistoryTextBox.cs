/*
 * A ComboBoxEdit that keeps its own items as a most-recent-first history of entered values.
 * MemorizeCurrentSelection must be called by the owner to record the current EditValue; MaxItems
 * caps how many entries it adds.
 */
using System.Windows;
using DevExpress.Xpf.Editors;

namespace ALTEVEL.Controls
{
    /// <summary>
	/// Combobox с историей введенных значений
	/// </summary>
    public class HistoryTextBox : ComboBoxEdit
    {
        /// <summary>
        /// Количество элементов в истории
        /// </summary>
        public static readonly DependencyProperty MaxItemsProperty =
                    DependencyProperty.Register("MaxItems", typeof(int), typeof(HistoryTextBox),
                                                new UIPropertyMetadata(5));

        static HistoryTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HistoryTextBox), new System.Windows.FrameworkPropertyMetadata(typeof(HistoryTextBox)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

		/// <summary>
		/// Получает либо задает максимальное количество элементов в истории
		/// </summary>
        public int MaxItems
        {
            get { return (int)GetValue(MaxItemsProperty); }
            set { SetValue(MaxItemsProperty, value); }
        }

		/// <summary>
		/// Запоминает текущее значение 
		/// </summary>
        public void MemorizeCurrentSelection()
        {
            // New, non-empty values go in front. ToString guards against both null and values
            // whose text is empty.
            if (EditValue != null && EditValue.ToString() != "" && !Items.Contains(this.EditValue))
            {
                // Only an exact match with MaxItems drops the oldest item, so each call removes at
                // most one. With MaxItems 5 and items A–E, entering F removes E and gives F, A, B,
                // C, D.
                if (Items.Count == MaxItems)
                {
                    Items.RemoveAt(Items.Count - 1);
                }

                Items.Insert(0, this.EditValue);
            }
            else
            {
                // A value already in the history is moved to the front rather than duplicated.
                if (Items.Contains(this.EditValue))
                {
                    Items.Remove(this.EditValue);
                    Items.Insert(0, this.EditValue);
                }
            }
        }
    }
}
