// Stand-in for the outside library Xceed.Wpf.Toolkit.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Text box holding a nullable Value: typed text sets Value, a new Value is shown as text (and again on leaving
    /// the box). It has no spin buttons.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public abstract class UpDownBase<T> : TextBox where T : struct
    {
        /// <summary>
        /// The value.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?),
            typeof(UpDownBase<T>), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        /// <summary>
        /// The smallest value allowed (used by derived controls).
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?), typeof(UpDownBase<T>));

        /// <summary>
        /// The largest value allowed (used by derived controls).
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?), typeof(UpDownBase<T>));

        /// <summary>
        /// Raised when Value has changed.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(UpDownBase<T>));

        private bool syncing;

        /// <summary>
        /// Raised when Value has changed.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the smallest value allowed.
        /// </summary>
        public T? Minimum
        {
            get { return (T?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the largest value allowed.
        /// </summary>
        public T? Maximum
        {
            get { return (T?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Reads a value from a text.
        /// </summary>
        protected abstract T? ConvertTextToValue(string text);

        /// <summary>
        /// Writes Value as text.
        /// </summary>
        protected abstract string ConvertValueToText();

        /// <summary>
        /// Called when the text has changed; sets Value from the new text.
        /// </summary>
        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
            if (!syncing)
            {
                syncing = true;
                Value = ConvertTextToValue(newValue);
                syncing = false;
            }
        }

        /// <summary>
        /// Passes text changes on to <see cref="OnTextChanged(string, string)"/>.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty)
            {
                OnTextChanged((string)e.OldValue, (string)e.NewValue);
            }
        }

        /// <summary>
        /// Shows Value as text again once the box is left.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ShowValue();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (UpDownBase<T>)d;
            if (!upDown.syncing)
            {
                upDown.ShowValue();
            }
            upDown.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private void ShowValue()
        {
            syncing = true;
            Text = ConvertValueToText();
            syncing = false;
        }
    }
}
