/*
 * Edits a dotted address as four text boxes, one per octet, and exposes the joined text through
 * the IPAddress dependency property. Setting the property from outside splits it on dots and fills
 * the boxes. Text typed into a box is cut down to a number from 0 to 255, and the four box texts
 * are written back to the property. Key handlers move focus between boxes on a dot, on a full box,
 * or on arrow keys at the text edges. Focus handlers select an octet on entry and fill an empty
 * one with 0 on exit.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Globalization;

namespace InverterConfig.Views
{
    ///<summary>
    /// Interaction logic for IPAddressControl.xaml
    ///</summary>
    public partial class IPAddressControl : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Registered with a null default and OnIPAddressChanged as its callback, so outside sets
        /// and the control's own writes both pass through that callback.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register("IPAddress",
            typeof(string), typeof(IPAddressControl),
            new UIPropertyMetadata(null,
            new PropertyChangedCallback(OnIPAddressChanged))
        );

        public string IPAddress
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }
        #endregion Public Properties

        /// <summary>
        /// Only a string with exactly four dot-separated parts is copied into the boxes, and the
        /// parts are not range-checked here. Null, "1.2.3" or "1.2.3.4.5" leave the boxes as they
        /// were.
        /// </summary>
        public static void OnIPAddressChanged(object sender, DependencyPropertyChangedEventArgs ea)
        {
            IPAddressControl IPControl = sender as IPAddressControl;

            if (IPControl != null)
            {
                string valueStr = ea.NewValue as string;

                if (valueStr != null)
                {
                    string[] valArr = valueStr.Split('.');

                    if (valArr.Length == 4)
                    {
                        IPControl.txtOctet1.Text = valArr[0];
                        IPControl.txtOctet2.Text = valArr[1];
                        IPControl.txtOctet3.Text = valArr[2];
                        IPControl.txtOctet4.Text = valArr[3];
                    }
                } 
            }
        }

        private byte[] ipAddress = new byte[4];

        public IPAddressControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting the whole octet on entry lets the next keystrokes replace it instead of
        /// appending to it.
        /// </summary>
        private void TextOctet_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            tb.SelectAll();
        }

        /// <summary>
        /// Allow only numeric characters
        /// Ensure only values 0-255 can be entered
        /// </summary>
        private void Octet_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool hasChanged = false;

            string returnString = string.Empty;

            TextBox txt = sender as TextBox;

            if(txt == null) return;

            // Splitting on an empty pattern gives each character as its own string, plus empty
            // strings at the ends. The empty strings do not match the non-digit pattern and add
            // nothing.
            string[] tchr = Regex.Split(txt.Text, string.Empty);

            foreach (string charater in tchr)
            {
                // Drops every non-digit, so "2a5" becomes "25".
                if (Regex.IsMatch(charater, @"[^0-9]")) continue;
                returnString +=charater;
            }

            // An emptied box becomes 0 rather than blank, so the joined address keeps four numeric
            // parts.
            if (string.IsNullOrWhiteSpace(returnString))
            {
                returnString = "0";
                hasChanged = true;
            }
            else
            {
                int val = -1;
                // If the digits overflow int, TryParse fails and leaves val at 0. The comparison
                // below then rewrites the box to 0.
                int.TryParse(returnString, NumberStyles.Any, CultureInfo.CurrentCulture, out val);
                if (val > 255)
                {
                    returnString = "255";
                    hasChanged = true;
                }
                else if (!returnString.Equals(val.ToString()))
                {
                    // Rewriting to the parsed value strips leading zeros, so "007" becomes "7".
                    returnString = val.ToString();
                    hasChanged = true;
                }
            }

            txt.Text = returnString;

            // The caret goes back to the end only when the text was corrected, so typing continues
            // after the sanitized value.
            if (hasChanged)
            {
                txt.Select(txt.Text.Length, 0);
            }

            //Set the value of the user control dependency property
            UpdateIPAddress();
        }

        private void UpdateIPAddress()
        {
            this.IPAddress = this.txtOctet1.Text + "." + this.txtOctet2.Text + "." + this.txtOctet3.Text + "." + this.txtOctet4.Text;
        }

        /// <summary>
        /// A dot key always moves focus on. A box holding three characters with the caret at its
        /// end also moves on, except the fourth box. Right at a box's end and Left at its start
        /// cross boxes, but not past the outer boxes. Focus moves from Keyboard.FocusedElement, and
        /// the key is marked handled.
        /// </summary>
        private void SelectNextTextBox(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;

            if (txt == null) return;

            if ( (e.Key == Key.Decimal || e.Key == Key.OemPeriod) ||
                    (txt.Text.Length == 3 && txt.CaretIndex == txt.Text.Length && txt.Name != "txtOctet4"))
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Right);
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null) elementWithFocus.MoveFocus(tRequest);
                e.Handled = true;
            }
            else if ((e.Key == Key.Right || e.Key == Key.OemPeriod) && txt.Name != "txtOctet4" && txt.CaretIndex == txt.Text.Length)
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Right);
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null) elementWithFocus.MoveFocus(tRequest);
                e.Handled = true;
            }
            else if ((e.Key == Key.Left) && (txt.Name != "txtOctet1") && (txt.CaretIndex == 0))
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Left);
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
                if (elementWithFocus != null) elementWithFocus.MoveFocus(tRequest);
                e.Handled = true;
            }
        }

        /// <summary>
        /// A box left blank is set to 0 before the address is recomposed, so it contributes 0 to
        /// the joined value.
        /// </summary>
        private void TextOctet1_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt != null)
                if (string.IsNullOrWhiteSpace(txt.Text))
                    txt.Text = "0";

            this.IPAddress = this.txtOctet1.Text + "." + this.txtOctet2.Text + "." + this.txtOctet3.Text + "." + this.txtOctet4.Text;
        }
    }
}
