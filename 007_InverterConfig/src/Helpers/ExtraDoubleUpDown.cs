/*
 * A DoubleUpDown that clamps entered text to Minimum and Maximum, can show a leading plus sign for
 * positive values, and ignores the Up and Down arrow keys. Clamping is done twice, on
 * text-to-value conversion and on every text change, by replacing out-of-range text with the
 * limit's string. On Loaded it refreshes its Value from any binding.
 */
using Business.Extensions;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace InverterConfig.Helpers
{
    public class ExtraDoubleUpDown : Xceed.Wpf.Toolkit.DoubleUpDown
    {
        public ExtraDoubleUpDown()
        {
            Loaded += ExtraDoubleUpDown_Loaded;
        }

        public bool AlwaysShowPositiveSign
        {
            get { return (bool)GetValue(AlwaysShowPositiveSignProperty); }
            set { SetValue(AlwaysShowPositiveSignProperty, value); }
        }

        /// <summary>
        /// Defaults to false. The change callback only reformats the text when the value turns
        /// true, so turning it off leaves a "+" visible until the text is next regenerated.
        /// </summary>
        public static readonly DependencyProperty AlwaysShowPositiveSignProperty =
            DependencyProperty.Register("AlwaysShowPositiveSign", typeof(bool), typeof(ExtraDoubleUpDown),
                new PropertyMetadata(false, AlwaysShowPositiveSignPropertyChanged));

        private static void AlwaysShowPositiveSignPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var edit = d as ExtraDoubleUpDown;
                // Regenerates the text right away so an existing positive value shows its "+"
                // without waiting for an edit.
                edit.Text = edit.ConvertValueToText();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Up and Down never reach the base handler, so these keys don't step the value; the
            // event is not marked handled.
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Parsing uses the current culture. Example: with Minimum 0 and Maximum 10, "12.5" becomes
        /// "10" and "-3" becomes "0". Text that doesn't parse reaches the base unchanged. A leading
        /// "+" added by ConvertValueToText still parses, because Double.TryParse accepts a leading
        /// sign.
        /// </summary>
        protected override double? ConvertTextToValue(string text)
        {
            double doubleValue = 0.0;
            string alteredText = text;
            if (Double.TryParse(text, out doubleValue))
            {
                if (Minimum != null)
                {
                    if (doubleValue < Minimum)
                    {
                        alteredText = Minimum.Value.ToString();
                    }
                }
                if (Maximum != null)
                {
                    if (doubleValue > Maximum)
                    {
                        alteredText = Maximum.Value.ToString();
                    }
                }
            }
            return base.ConvertTextToValue(alteredText);
        }

        /// <summary>
        /// The same clamp is applied to text as it changes, and the clamped text is what the base
        /// receives as the new value. Out-of-range typing is therefore replaced by the limit
        /// immediately.
        /// </summary>
        protected override void OnTextChanged(string oldValue, string newValue)
        {
            double doubleValue = 0.0;
            string alteredText = newValue;
            if (Double.TryParse(newValue, out doubleValue))
            {
                if (Minimum != null)
                {
                    if (doubleValue < Minimum)
                    {
                        alteredText = Minimum.Value.ToString();
                    }
                }
                if (Maximum != null)
                {
                    if (doubleValue > Maximum)
                    {
                        alteredText = Maximum.Value.ToString();
                    }
                }
            }
            base.OnTextChanged(oldValue, alteredText);
        }

        protected override string ConvertValueToText()
        {
            string text = base.ConvertValueToText();
            // The plus sign is added only for values above zero; null, zero and negatives keep the
            // base text. Example: 2.5 becomes "+2.5".
            if (Value > 0 && AlwaysShowPositiveSign)
            {
                return "+" + text;
            }
            return text;
        }

        void ExtraDoubleUpDown_Loaded(object sender, RoutedEventArgs e)
        {
            // Pushes the bound source value into the control once it is loaded; controls without a
            // Value binding skip this.
            BindingExpression binding = GetBindingExpression(ValueProperty);
            if (binding != null)
            {
                binding.UpdateTarget();
            }
        }
    }
}
