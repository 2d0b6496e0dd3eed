using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using MultiMelriTro.Helpers;
using MultiMelriTro.Properties;

namespace MultiMelriTro
{
    /// <summary>
    /// The program: applies the saved language, then opens the main window (StartupUri).
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            LanguageManager.UseLanguage(Settings.Default.CurrentLanguage);

            // Bindings format numbers and dates in the chosen language instead of en-US.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }
    }
}
