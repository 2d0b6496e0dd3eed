/*
 * Lets a ControlTemplate be attached to a DataGrid for its select-all corner button. Setting the
 * property subscribes a LayoutUpdated handler. On each layout pass the handler looks for the
 * button bound to DataGrid.SelectAllCommand. Once it finds it, it applies the template, disables
 * the button and unsubscribes itself.
 */
namespace InverterConfig.AttachedProperties
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static class DataGridAttachedProperties
    {
        public static readonly DependencyProperty SelectAllButtonTemplateProperty =
                DependencyProperty.RegisterAttached("SelectAllButtonTemplate", typeof(ControlTemplate), typeof(DataGridAttachedProperties),
                                                        new UIPropertyMetadata(null, OnSelectAllButtonTemplateChanged));

        public static ControlTemplate GetSelectAllButtonTemplate(DataGrid obj)
        {
            return (ControlTemplate)obj.GetValue(SelectAllButtonTemplateProperty);
        }

        public static void SetSelectAllButtonTemplate(DataGrid obj, ControlTemplate value)
        {
            obj.SetValue(SelectAllButtonTemplateProperty, value);
        }

        private static void OnSelectAllButtonTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;

            if (dataGrid == null)
            {
                return;
            }

            // Declared before it is assigned so the lambda can refer to itself and remove its own
            // subscription.
            EventHandler handler = null;
            handler = (sender, args) =>
            {
                DependencyObject button = dataGrid;
                // Descends only through child index 0 at each level, stopping at a leaf or at the
                // button whose Command is SelectAllCommand.
                while (button != null && VisualTreeHelper.GetChildrenCount(button) > 0 &&
                        !(button is Button && ((Button)button).Command == DataGrid.SelectAllCommand))
                {
                    button = VisualTreeHelper.GetChild(button, 0);
                }

                var selectAllButton = button as Button;
                // When no such button exists yet, the handler stays attached and tries again after
                // the next layout pass.
                if (selectAllButton != null)
                {
                    var template = GetSelectAllButtonTemplate(dataGrid);
                    selectAllButton.Template = template;
                    selectAllButton.IsEnabled = false;
                    dataGrid.LayoutUpdated -= handler;
                }
            };
            dataGrid.LayoutUpdated += handler;
        }
    }
}
