/*
 * Loads flat key-to-string JSON translation tables from a resources folder beside the executing
 * assembly and answers lookups from them. LoadLanguage must run before Translate can return
 * anything but a bracketed key. It reads the English table first as a fallback, then the requested
 * language if that file exists, and passes the active table to TranslationSource. Translate checks
 * the active table, then the English one.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace MyPaperVoc_IV
{
    public class LocalizationManager
    {
        public static string CurrentLanguage { get; private set; } = "en";

        private static Dictionary<string, string> _translations;
        private static Dictionary<string, string> _defaultTranslations;

        public static void LoadLanguage(string language)
        {
            // For language "de" this gives the assembly folder followed by /resources/de.json.
            string langFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/resources/" + language + ".json";
            // The English file is read unconditionally, so if it is missing File.ReadAllText
            // throws before the requested language is tried.
            string defaultFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/resources/en.json";

            Logger.Log("Language Path: " + langFilePath, Logger.LogType.Information);
            Logger.Log("Default Language Path: " + defaultFilePath, Logger.LogType.Information);

            //get default file
            _defaultTranslations = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(defaultFilePath));

            // Verify if the language is supported
            if (File.Exists(langFilePath))
            {
                Logger.Log("Using tranlation for language " + language, Logger.LogType.Information);
                _translations = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(langFilePath));
                // Names the language actually loaded; the fallback below sets "en".
                CurrentLanguage = language;
            }
            else
            {
                Logger.Log("Using default tranlations", Logger.LogType.Information);
                // Both fields now hold the same dictionary, so Translate's fallback lookup repeats
                // the first.
                _translations = _defaultTranslations;
                CurrentLanguage = "en";
            }

            if(_translations != null)
            {
                TranslationSource._instance.SetTranslations(_translations);
                Logger.Log("Applied translations", Logger.LogType.Information);
            }
        }

        public static string Translate(string key)
        {
            if (_translations != null && _translations.ContainsKey(key))
            {
                return _translations[key];
            }

            if(_defaultTranslations != null && _defaultTranslations.ContainsKey(key))
            {
                return _defaultTranslations[key];
            }
            // For example, Translate("Save") with no entry in either table returns "[[Save]]",
            // which keeps missing keys visible in the UI.
            return "[[" + key + "]]";
        }
    }
}
