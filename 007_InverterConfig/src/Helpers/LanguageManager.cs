/*
 * Switches the application's UI culture and supplies localized text for the program's
 * enumerations. IdentifyFirstUseLanguage picks a language from the saved setting, the operating
 * system culture or English. It passes that language to UseLanguage, which sets the thread
 * cultures and reloads the resource objects held in the application resources, and then stores the
 * language back to the settings. The static NamePairs methods map enum integer values to strings
 * from the MainWindow resources, so they return text in whatever culture is active when they are
 * called. An instance exposes the culture name it was created with as an XmlLanguage for binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using InverterConfig.Properties;
using InverterConfig.UI;
using log4net;
using Business.Enums;
using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    public class LanguageManager : ReadingViewModel
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion //Fields

        #region Properties & Fields - Public

        /// <summary>
        /// Get a list of the available languages
        /// </summary>
        /// <value>The languages.</value>
        public static System.Collections.ObjectModel.Collection<System.Globalization.CultureInfo> AllLanguages
        {
            // Builds a new collection on each read by treating every value of the Languages enum
            // as a culture identifier (LCID). A value that is not a known LCID makes
            // GetCultureInfo throw.
            get
            {
                var languages = new System.Collections.ObjectModel.Collection<System.Globalization.CultureInfo>();
                foreach (var value in Enum.GetValues(typeof(Languages)))
                {
                    languages.Add(CultureInfo.GetCultureInfo((int)value));
                }

                return languages;
            }
        }

        private string currentCulture;
        /// <summary>
        /// The culture name is stored before ReadParameters runs, because that call and LanguageSet
        /// both resolve it through CultureInfo.GetCultureInfo, which throws for a null or unknown
        /// name.
        /// </summary>
        public LanguageManager(string currentCulture)
        {
            this.currentCulture = currentCulture;

            ReadParameters();
        }

        private XmlLanguage languageSet;

        /// <summary>
        /// Gets or sets the language of the current culture.
        /// </summary>
        /// <value>The language of the current culture.</value>
        public XmlLanguage LanguageSet
        {
            // Recomputed from currentCulture on every read, so the result follows the constructor
            // argument rather than the backing field.
            get { return XmlLanguage.GetLanguage(CultureInfo.GetCultureInfo(currentCulture).IetfLanguageTag); }

            set
            {
                // The assigned value is not used; the stored value is rebuilt from currentCulture,
                // and the PropertyChanged notification makes bindings re-read the getter.
                languageSet = XmlLanguage.GetLanguage(CultureInfo.GetCultureInfo(currentCulture).IetfLanguageTag);
                RaisePropertyChanged(() => LanguageSet);
            }
        }

        #endregion //Properties

        /// <summary>
        /// Uses the language.
        /// </summary>
        /// <param name="language">Culture/language to use.</param>
        public static void UseLanguage(string language)
        {
            // CreateSpecificCulture turns a neutral name into a specific culture, for example "en"
            // becomes en-US, so number and date formatting have a region.
            var cultureInfo = CultureInfo.CreateSpecificCulture(language);

            if (Application.Current != null)
            {
                // The dispatcher thread owns the UI, so its cultures are set even when this method
                // runs on another thread. The calling thread is set afterwards in every case,
                // including when Application.Current is null.
                Application.Current.Dispatcher.Thread.CurrentCulture = cultureInfo;
                Application.Current.Dispatcher.Thread.CurrentUICulture = cultureInfo;
            }
            else
            {
                Log.Warn("LanguageManager.UseLanguage: Application.Current is null!");
            }

            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            if (Application.Current != null)
            {
                // Each application resource whose key contains "Resources" is reloaded through
                // dynamic dispatch, so its strings are re-read in the new UI culture. An entry
                // with that key text but no Reload method throws at run time.
                foreach (var key in Application.Current.Resources.Keys)
                {
                    if (key.ToString().Contains("Resources"))
                    {
                        dynamic resource = Application.Current.Resources[key];
                        if (resource != null)
                        {
                            resource.Reload();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identify the culture from the current user. If no culture is
        /// found the english version is used. Sets Properties.Settings.CurrentLanguage 
        /// and saves the Settings/Culture-info.
        /// </summary>
        public static void IdentifyFirstUseLanguage()
        {
            // A stored setting is used as it is; only an empty or whitespace setting triggers
            // detection.
            var language = Settings.Default.CurrentLanguage;
            if (string.IsNullOrWhiteSpace(language))
            {
                foreach (var cultureInfo in AllLanguages)
                {
                    // Matches on the two-letter code only, so an OS culture such as de-AT matches
                    // a supported culture whose code is also "de". The first match in enum order
                    // wins.
                    if (cultureInfo.TwoLetterISOLanguageName == CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                    {
                        language = cultureInfo.TwoLetterISOLanguageName;
                        break;
                    }
                }

                if (string.IsNullOrWhiteSpace(language))
                {
                    // No supported culture shares the OS language, so English is used.
                    language = "en";
                }
            }

            // The language is applied before it is saved, so a failing Save, which is only logged,
            // still leaves the UI switched.
            UseLanguage(language);
            Settings.Default.CurrentLanguage = language;
            try
            {
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error("Unable to save configuration", ex);
            }
        }

        /// <summary>
        /// Returns the localized names for the values of a .NET enumeration type.
        /// </summary>
        /// <param name="enumerationType">.NET enumeration type to retrieve the names for. Type name must correspond to or added with the proper prefix to fit to the naming conventions of the resource manager.</param>
        public static IDictionary<int, string> GetEnumValueNamePairs(Type enumerationType)
        {
            IDictionary<int, string> enumNamePairs = new Dictionary<int, string>();
            string defaultDescription;
            foreach (var enumValue in Enum.GetValues(enumerationType))
            {
                // The resource key is the enum type name joined to the member name, for example
                // type Foo with member Bar reads key "FooBar". A missing key yields null as the
                // text.
                defaultDescription =
                    InverterConfig.Resources.MainWindow.ResourceManager.GetString(enumerationType.Name +
                                                           Enum.GetName(enumerationType, enumValue));

                // Unboxing to int throws unless the enum's underlying type is int, and Add throws
                // if two members share a value.
                enumNamePairs.Add((int)enumValue, defaultDescription);
            }

            return enumNamePairs;
        }

        /// <summary>
        /// Returns the localized names for characteristic type values
        /// </summary>
        public static IDictionary<int, string> GetCharacteristicTypeNamePairs()
        {
            IDictionary<int, string> enumNamePairs = new Dictionary<int, string>();

            foreach (var enumValue in Enum.GetValues(typeof(CharacteristicType)))
            {
                // Only Lagging and Leading get an entry; any other member of the enum is left out
                // of the dictionary.
                switch ((CharacteristicType)enumValue)
                {
                    case CharacteristicType.Lagging:
                        enumNamePairs.Add((int)enumValue, InverterConfig.Resources.MainWindow.CharacteristicTypeLagging);
                        break;

                    case CharacteristicType.Leading:
                        enumNamePairs.Add((int)enumValue, InverterConfig.Resources.MainWindow.CharacteristicTypeLeading);
                        break;
                }
            }

            return enumNamePairs;
        }

        /// <summary>
        /// Returns the localized names for reactive energy characteristic
        /// </summary>
        public static IDictionary<int, string> GetReactiveCharacteristicNamePairs()
        {
            IDictionary<int, string> enumNamePairs = new Dictionary<int, string>();

            foreach (var enumValue in Enum.GetValues(typeof(ReactiveCharacteristic)))
            {
                // Only Hysteresis and Linear are mapped; other members are skipped.
                switch ((ReactiveCharacteristic)enumValue)
                {
                    case ReactiveCharacteristic.Hysteresis:
                        enumNamePairs.Add((int)enumValue, InverterConfig.Resources.MainWindow.ReactiveCharacteristicHysteresis);
                        break;

                    case ReactiveCharacteristic.Linear:
                        enumNamePairs.Add((int)enumValue, InverterConfig.Resources.MainWindow.ReactiveCharacteristicLinear);
                        break;
                }
            }

            return enumNamePairs;
        }

        /// <summary>
        /// Reads parameters from settings.
        /// </summary>
        public void ReadParameters()
        {
            // Assigning the property raises PropertyChanged for LanguageSet.
            LanguageSet = XmlLanguage.GetLanguage(CultureInfo.GetCultureInfo(currentCulture).IetfLanguageTag);
        }
    }
}
