using System.Collections.Generic;
using Business;
using Business.ParameterAdapters;
using CommandLine;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.Constants;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;


namespace InverterConfig.UI
{
    /// <summary>
    /// Basic ViewModel that is used to avoid to have lot of same code in differents ViewModels
    /// </summary>
    public class ParameterContainerViewModel : InverterConfigViewModelBase
    {
        /// <summary>
        /// Child view models owned by this container. ReadingViewModel reads them first and passes
        /// language changes down to them.
        /// </summary>
        protected List<ParameterContainerViewModel> ChildViewModels { get; set; }

        /// <summary>
        /// The list starts empty. Derived classes fill it in their constructors.
        /// </summary>
        public ParameterContainerViewModel(Connection connection) : base(connection)
        {
            ChildViewModels = new List<ParameterContainerViewModel>();
        }
    }
}
