/*
 * Keeps a process-wide lookup of view languages keyed by Guid, which CreateViewLanguages rebuilds
 * from data records and callers read by id or by culture. The dictionary starts empty, so any
 * lookup before the first rebuild finds nothing. A rebuild fills a fresh dictionary and then swaps
 * the reference, so readers see either the old set or the complete new one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;

namespace RenmeVio.Data
{
    public static class LanguageManager
    {
        private static Dictionary<Guid, Language> _languages;

        public static Dictionary<Guid, Language> AllLanguages
        {
            get { return LanguageManager._languages; }
        }

        static LanguageManager()
        {
            _languages = new Dictionary<Guid, Language>();
        }

        internal static void CreateViewLanguages(List<Languages> langDataList)
        {
            Dictionary<Guid, Language> languages = new Dictionary<Guid, Language>();
            foreach (Languages lang in langDataList)
            {
                // Records with ObjectState -1 are skipped, and for a repeated ObjectID only the
                // first record that has a culture is kept.
                if (lang.ObjectState != -1 && !languages.ContainsKey(lang.ObjectID))
                {
                    if (String.IsNullOrEmpty(lang.LanguageCulture)) continue;
                    Language langInfo = new Language(lang.ObjectID, lang.LanguageCulture);
                    languages.Add(langInfo.Id, langInfo);
                }
            }

            _languages = languages;
        }

        public static Language GetLanguage(Guid langID)
        {
            if (_languages.ContainsKey(langID))
                return _languages[langID];
            
            // An unknown id falls back to the language whose culture is "en"; if no such language
            // is loaded, this returns null.
            Language def = LanguageManager.GetLanguageByCulture(new CultureInfo("en"));
            return def;
        }

        public static Language GetLanguageByCulture(CultureInfo aCulture)
        {
            try
            {
                // Linear scan comparing CultureInfo objects; any exception during the scan is
                // swallowed and treated as not found.
                foreach (Language lang in _languages.Values)
                    if (lang.Culture.Equals(aCulture)) return lang;
            }
            catch (Exception) { }

            return null;
        }
    }
}
