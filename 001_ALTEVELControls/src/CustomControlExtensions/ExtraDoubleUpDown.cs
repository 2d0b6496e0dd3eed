/*
 * An IntegerUpDown-style control for doubles that skips the base handling of the Up and Down keys
 * and clamps typed numbers to Minimum and Maximum before the base class sees them. Conversion to a
 * value and the text-changed hook share the same clamp, so on either path out-of-range text is
 * replaced by the bound's string.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace ALTEVEL.Controls.CustomControlExtensions
{
    public class ExtraDoubleUpDown : DoubleUpDown
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Returning early skips only the base handling; e.Handled stays false, so other
            // handlers still receive the key.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                return;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override double? ConvertTextToValue(string text)
        {
            var d = 0.0;
            string value = text;
            // Parsing and the bound's ToString both use the current culture, so a clamped string
            // parses back. Text that fails to parse goes to the base unchanged. With Minimum 0 and
            // Maximum 10, "15" becomes "10".
            if (Double.TryParse(text, out d))
            {
                if (Minimum.HasValue)
                {
                    if (d < Minimum.Value)
                    {
                        value = Minimum.Value.ToString();
                    }
                }
                if (Maximum.HasValue)
                {
                    if (d > Maximum.Value)
                    {
                        // The Maximum check runs last, so if Minimum exceeds Maximum and both
                        // apply, Maximum wins.
                        value = Maximum.Value.ToString();
                    }
                }
            }
            return base.ConvertTextToValue(value);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            var d = 0.0;
            string value = newValue;
            if (Double.TryParse(newValue, out d))
            {
                if (Minimum.HasValue)
                {
                    if (d < Minimum.Value)
                    {
                        value = Minimum.Value.ToString();
                    }
                }
                if (Maximum.HasValue)
                {
                    if (d > Maximum.Value)
                    {
                        value = Maximum.Value.ToString();
                    }
                }
            }
            base.OnTextChanged(oldValue, value);
        }
    }
}
