using System;
using System.Windows;
using MultiMelriTro.ViewModels;

namespace MultiMelriTro.Views
{
    /// <summary>
    /// Lets the user choose the program's language.
    /// </summary>
    public partial class LanguageSettings : Window
    {
        /// <summary>
        /// Initializes a new instance; languageChanged is called after a new language is applied.
        /// </summary>
        public LanguageSettings(ViewModelBase.ViewEvent languageChanged)
        {
            InitializeComponent();

            var viewModel = new LanguageSettingsViewModel();
            viewModel.InitializeAllLanguage();
            viewModel.LanguageChanged += languageChanged;
            viewModel.CloseWindow += (sender, e) => Dispatcher.BeginInvoke(new Action(Close));
            DataContext = viewModel;
        }
    }
}
