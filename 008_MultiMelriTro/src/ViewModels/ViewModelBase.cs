using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Windows;
using ALTEVEL.Data;
using log4net;
using MultiMelriTro.EventArguments;

namespace MultiMelriTro.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification, validation errors, and the requests a
    /// view model sends to its window (close, message box).
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The logger of the base class, under the two names the view models use.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The logger of the base class.
        /// </summary>
        protected static readonly ILog log = Log;

        /// <summary>
        /// The logger of the concrete view model.
        /// </summary>
        protected readonly ILog Logger;

        /// <summary>
        /// Initializes a new instance with a logger named after the concrete view model.
        /// </summary>
        protected ViewModelBase()
        {
            Logger = LogManager.GetLogger(GetType());
        }

        /// <summary>A request to a view (open or close a window, a change it must show).</summary>
        public delegate void ViewEvent(object sender, EventArgs e);

        /// <summary>A notice to show to the user.</summary>
        public delegate void GeneralEvent(object sender, string message, MessageBoxImage icon);

        /// <summary>An error to show to the user.</summary>
        public delegate void ErrorEvent(object sender, string message, MessageBoxImage icon);

        /// <summary>A message box to show; returns the answer.</summary>
        public delegate MessageBoxResult RequestMessageBoxEvent(object sender, RequestMessageBoxEventArgs args);

        /// <summary>Tables of inverters merged into the activation storage.</summary>
        public delegate void ImportedInvertersEvent(object sender, List<DataTable> importedInverters);

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the view model asks its window to close.
        /// </summary>
        public event ViewEvent CloseWindow;

        /// <summary>
        /// Occurs when the view model asks for a message box.
        /// </summary>
        public event RequestMessageBoxEvent RequestMessageBox;

        /// <summary>
        /// Occurs when inverters were merged into the activation storage.
        /// </summary>
        public event ImportedInvertersEvent ImportedInverters;

        /// <summary>
        /// Gets the product name, shown as the window title.
        /// </summary>
        public string ApplicationName
        {
            get { return AssemblyInformation.ProductName; }
        }

        /// <summary>
        /// Gets the error of the whole object; empty when there is none.
        /// </summary>
        public virtual string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the error of one property; empty when there is none.
        /// </summary>
        public virtual string this[string columnName]
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the errors of one property, or null when it has none.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            string error = this[propertyName];
            return string.IsNullOrEmpty(error) ? null : new[] { error };
        }

        /// <summary>
        /// Raises PropertyChanged for the property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Asks the window to close.
        /// </summary>
        protected void OnCloseView()
        {
            ViewEvent handler = CloseWindow;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Asks for a message box; the answer is stored in args.Result and returned.
        /// </summary>
        protected MessageBoxResult OnRequestMessageBox(RequestMessageBoxEventArgs args)
        {
            RequestMessageBoxEvent handler = RequestMessageBox;
            if (handler != null)
            {
                args.Result = handler(this, args);
            }

            return args.Result;
        }

        /// <summary>
        /// Reports the tables of inverters merged into the activation storage.
        /// </summary>
        protected void OnImportedInverters(List<DataTable> importedInverters)
        {
            ImportedInvertersEvent handler = ImportedInverters;
            if (handler != null)
            {
                handler(this, importedInverters);
            }
        }
    }
}
