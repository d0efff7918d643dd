/*
 * Serves the window's texts by key. A key found in the installed dictionary wins, and any other
 * key goes to LocalizationManager.Translate. Installing a new dictionary tells bindings to read
 * their keys again.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace MyPaperVoc_IV
{
    // Binding source of the window's texts: {Binding [key], Source={x:Static local:TranslationSource._instance}}.
    public class TranslationSource : INotifyPropertyChanged
    {
        public static TranslationSource _instance = new TranslationSource();

        /// <summary>
        /// Until SetTranslations runs, this is empty, so every lookup falls through to Translate.
        /// </summary>
        private Dictionary<string, string> _translations = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key] =>
            _translations.TryGetValue(key, out var value) ? value : LocalizationManager.Translate(key);

        public void SetTranslations(Dictionary<string, string> translations)
        {
            // Only the reference is kept, so later changes the caller makes to that dictionary
            // show through.
            _translations = translations;
            // "Item" is the indexer's property name, so bindings on [key] re-read their values.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }
    }
}
