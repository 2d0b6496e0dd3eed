/*
 * An IntegerUpDown that skips the base handling of the Up and Down keys and clamps typed whole
 * numbers to Minimum and Maximum. Both value conversion and the text-changed hook rewrite
 * out-of-range text to the bound's string before calling the base class.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace ALTEVEL.Controls.CustomControlExtensions
{
    public class ExtraIntegerUpDown : IntegerUpDown
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Only the base handling is skipped; the event is not marked handled.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                return;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override int? ConvertTextToValue(string text)
        {
            var d = 0;
            string value = text;
            // Int32.TryParse rejects fractions and numbers beyond the int range, so "2.5" or a
            // ten-digit overflow reaches the base unchanged. With Minimum 1 and Maximum 100, "0"
            // becomes "1" and "250" becomes "100".
            if (Int32.TryParse(text, out d))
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
            return base.ConvertTextToValue(value);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            var d = 0;
            string value = newValue;
            if (Int32.TryParse(newValue, out d))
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
            // The base receives the clamped string, not the typed one.
            base.OnTextChanged(oldValue, value);
        }
    }
}
