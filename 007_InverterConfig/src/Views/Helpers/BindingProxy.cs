/*
 * A Freezable that holds any object in its Data dependency property. Declared as a resource, it
 * lets elements bind to that value through the resource.
 */
using System.Windows;

namespace InverterConfig.Views.Helpers
{
    public class BindingProxy : Freezable
    {
        #region Overrides

        /// <summary>
        /// Freezable requires this factory for cloning; it returns a fresh instance whose Data is
        /// null.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        public static readonly DependencyProperty DataProperty
            = DependencyProperty.Register("Data", typeof (object),
                                          typeof (BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
