/*
 * An IntegerUpDown that removes the CommaText separator resource, clamps text to Minimum and
 * Maximum, and ignores the Up and Down arrow keys. Limits are checked by comparing strings with
 * NaturalSortComparer rather than by parsing numbers, on both conversion and text change. When the
 * control loads it refreshes Value from its binding.
 */
using Business.Extensions;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace InverterConfig.Helpers
{
    public class ExtraIntegerUpDown : Xceed.Wpf.Toolkit.IntegerUpDown
    {
        public ExtraIntegerUpDown()
        {
            Loaded += ExtraIntegerUpDown_Loaded;
        }

        /// <summary>
        /// Re-reads the bound source value into Value after loading; controls with no Value binding
        /// are left alone.
        /// </summary>
        void ExtraIntegerUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            BindingExpression binding = GetBindingExpression(ValueProperty);
            if (binding != null)
            {
                binding.UpdateTarget();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Up and Down are kept from the base handler, so arrow keys don't change the value;
            // the event stays unhandled.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override int? ConvertTextToValue(string text)
        {
            // The outcome of the limit checks depends on this comparer's string ordering, because
            // no numeric parse happens before comparing.
            NaturalSortComparer<string> comparer = new NaturalSortComparer<string>(true);
            // Separator text is stripped before both limit checks.
            text = text.Replace(InverterConfig.Resources.Default.CommaText, string.Empty);
            if (Minimum != null)
            {
                if (comparer.Compare(text, Minimum.Value.ToString()) < 0)
                {
                    // Text below Minimum is replaced by Minimum's string; a later Maximum check
                    // can still replace it again.
                    text = Minimum.Value.ToString();
                }
            }
            if (Maximum != null)
            {
                if (comparer.Compare(text, Maximum.Value.ToString()) > 0)
                {
                    text = Maximum.Value.ToString();
                }
            }
            return base.ConvertTextToValue(text);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            // alteredText is copied before the separator is removed from newValue. That is why the
            // separator is stripped from alteredText again at the end when no limit replaced it.
            string alteredText = newValue;
            if (oldValue != null)
            {
                oldValue = oldValue.Replace(InverterConfig.Resources.Default.CommaText, string.Empty);
            }
            if (newValue != null)
            {
                newValue = newValue.Replace(InverterConfig.Resources.Default.CommaText, string.Empty);
            }
            NaturalSortComparer<string> comparer = new NaturalSortComparer<string>(true);
            // The limits are compared against the separator-free newValue, and alteredText becomes
            // the limit's string when newValue falls outside them.
            if (Minimum != null)
            {
                if (comparer.Compare(newValue, Minimum.Value.ToString()) < 0)
                {
                    alteredText = Minimum.Value.ToString();
                }
            }
            if (Maximum != null)
            {
                if (comparer.Compare(newValue, Maximum.Value.ToString()) > 0)
                {
                    alteredText = Maximum.Value.ToString();
                }
            }
            if (alteredText != null)
            {
                alteredText = alteredText.Replace(InverterConfig.Resources.Default.CommaText, string.Empty);
            }
            // The base receives the separator-free old text and the clamped, separator-free new
            // text.
            base.OnTextChanged(oldValue, alteredText);
        }
    }
}
