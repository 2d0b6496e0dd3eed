using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using log4net;

namespace MultiMelriTro.Helpers
{
    /// <summary>
    /// The languages the program has texts for, and switching the program's culture.
    /// </summary>
    public static class LanguageManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The language of the texts built into the program.
        /// </summary>
        private const string BuiltInLanguage = "en";

        /// <summary>
        /// Gets the languages with texts: the built-in English and every language with a satellite
        /// resource assembly.
        /// </summary>
        public static Collection<CultureInfo> AllLanguages
        {
            get
            {
                var languages = new Collection<CultureInfo> { CultureInfo.GetCultureInfo(BuiltInLanguage) };
                foreach (var culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                {
                    if (culture.Name.Length > 0 && culture.Name != BuiltInLanguage
                        && Resources.MainWindow.ResourceManager.GetResourceSet(culture, true, false) != null)
                    {
                        languages.Add(culture);
                    }
                }

                return languages;
            }
        }

        /// <summary>
        /// Makes the language the culture of the UI thread and of the calling thread.
        /// </summary>
        /// <param name="language">Culture/language to use.</param>
        public static void UseLanguage(string language)
        {
            var cultureInfo = CultureInfo.CreateSpecificCulture(language);

            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Thread.CurrentCulture = cultureInfo;
                Application.Current.Dispatcher.Thread.CurrentUICulture = cultureInfo;
            }
            else
            {
                Log.Warn("LanguageManager.UseLanguage: Application.Current is null!");
            }

            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }
    }
}
