/*
 * A ComboBoxEdit whose edit value is checked as a dotted four-part IPv4 address each time it
 * changes. The result goes into the IsValidIpAddress dependency property, which bindings can read.
 * MaxItems holds a history size defaulting to 5.
 */
using System.Windows;
using DevExpress.Xpf.Editors;

namespace ALTEVEL.Controls
{
    public class HistoryIpControl : ComboBoxEdit
    {
        /// <summary>
        /// Определяет правильность введенного IP-адреса
        /// </summary>
        public static readonly DependencyProperty IsValidIpAddressProperty =
            DependencyProperty.Register("IsValidIpAddress", typeof(bool), typeof(HistoryIpControl),
            new PropertyMetadata(false));

        /// <summary>
        /// Количество элементов в истории
        /// </summary>
        public static readonly DependencyProperty MaxItemsProperty = 
            DependencyProperty.Register("MaxItems", typeof(int), typeof(HistoryIpControl), new UIPropertyMetadata(5));


        static HistoryIpControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HistoryIpControl), new FrameworkPropertyMetadata(typeof(HistoryIpControl)));

            // EditValue is redefined for this type with an empty-string default, a measure pass on
            // change, no coercion, and PropertyChanged as the default binding update trigger, so
            // validation runs on every keystroke through a binding.
            BaseEdit.EditValueProperty.OverrideMetadata
                (typeof(HistoryIpControl), new FrameworkPropertyMetadata(string.Empty,
                                                                         FrameworkPropertyMetadataOptions.AffectsMeasure,
                                                                         new PropertyChangedCallback(ValueChanged),
                                                                         null, false,
                                                                         System.Windows.Data.UpdateSourceTrigger.
                                                                             PropertyChanged));

           
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A value that is not a string gives null here and is treated like empty text, so it
            // is marked invalid.
            string text = d.GetValue(BaseEdit.EditValueProperty) as string;
            if (string.IsNullOrEmpty(text))
            {
                d.SetValue(IsValidIpAddressProperty, false);
                return;
            }

            if (IsIpText(text))
                d.SetValue(IsValidIpAddressProperty, true);

            else d.SetValue(IsValidIpAddressProperty, false);
        }

        private static bool IsIpText(string text)
        {
            // Splitting on '.' keeps empty pieces, so "1..2.3" yields an empty part that fails the
            // byte parse.
            string[] parts = text.Split(new char[] { '.' });
            if (parts.Length != 4)
                return false;
            foreach (string part in parts)
            {
                byte value;
                // NumberStyles.None allows digits only: no sign, spaces or separators. Byte limits
                // each part to 0–255, so "256" fails while "007" passes.
                if (!byte.TryParse(part, System.Globalization.NumberStyles.None,
                                   System.Globalization.CultureInfo.InvariantCulture, out value))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Получает значение, определяющее правильность введенного IP-адреса
        /// </summary>
        public bool IsValidIpAddress
        {
            get { return (bool)GetValue(IsValidIpAddressProperty); }
            // The setter always throws. The value changes only through SetValue on the dependency
            // property in ValueChanged.
            set { throw new System.Exception("An attempt to modify Read-Only property"); }
        }

        /// <summary>
        /// Получает либо задает максимальное количество элементов в истории
        /// </summary>
        public int MaxItems
        {
            get { return (int)GetValue(MaxItemsProperty); }
            set { SetValue(MaxItemsProperty, value); }
        }
    }
}
