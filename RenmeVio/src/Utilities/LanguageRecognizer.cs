/*
 * Guesses a two-letter culture name for a string from its first non-blank character, by checking
 * which hard-coded alphabet contains that character in lowercase. The static constructor maps each
 * culture name to its alphabet, and only the overload taking a preferred culture reads that map,
 * so Spanish can be returned only when it is preferred. Both overloads then test English, Russian
 * and Polish in that order, and fall back to English when no alphabet matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenmeVio.Utilities
{
    public static class LanguageRecognizer
    {

        #region Constants

        private const string STR_ENGLISH_LETTERS = "abcdefghijklmnopqrstuvwxyz";

        private const string STR_RUSSIAN_LETTERS = "абвгдеёжзийклмнопрстуфхцчшщъыьэюя";

        private const string STR_POLISH_LETTERS = "aąbcćdeęfghijklłmnńoóprsśtuwyzźż";

        private const string STR_SPANISH_LETTERS = "abcdefghijklmnñopqrstuvwxyz";


        private const string STR_ENGLISH_CULTURE_NAME = "en";

        private const string STR_RUSSIAN_CULTURE_NAME = "ru";

        private const string STR_POLISH_CULTURE_NAME = "pl";

        private const string STR_SPANISH_CULTURE_NAME = "es";


        private static readonly string STR_DEFAULT_CULTURE = STR_ENGLISH_CULTURE_NAME;

        #endregion Constants


        #region Static ctor

        /// <summary>
        /// Fills the culture-to-alphabet map before any call; keys are lowercase, matching the
        /// lowercased preferred name used in lookups.
        /// </summary>
        static LanguageRecognizer()
        {
            _dictCultureName_Letters = new Dictionary<string, string>();
            _dictCultureName_Letters.Add(STR_ENGLISH_CULTURE_NAME, STR_ENGLISH_LETTERS);
            _dictCultureName_Letters.Add(STR_RUSSIAN_CULTURE_NAME, STR_RUSSIAN_LETTERS);
            _dictCultureName_Letters.Add(STR_POLISH_CULTURE_NAME, STR_POLISH_LETTERS);
            _dictCultureName_Letters.Add(STR_SPANISH_CULTURE_NAME, STR_SPANISH_LETTERS);
        }
        #endregion Static ctor


        #region Static functions

        public static string GetCultureName(string aString)
        {
            // aString must not be null, since Trim is called before the emptiness test; a blank
            // string yields the default.
            aString = aString.Trim();
            if (!string.IsNullOrEmpty(aString))
            {
                string c = aString.Substring(0, 1).ToLower();
                // Order matters: a letter shared by several alphabets goes to the first match, so
                // 'a' gives "en" and only letters like 'ł' reach the Polish test.
                if (STR_ENGLISH_LETTERS.Contains(c))
                    return LanguageRecognizer.STR_ENGLISH_CULTURE_NAME;

                if (STR_RUSSIAN_LETTERS.Contains(c))
                    return LanguageRecognizer.STR_RUSSIAN_CULTURE_NAME;

                if (STR_POLISH_LETTERS.Contains(c))
                    return LanguageRecognizer.STR_POLISH_CULTURE_NAME;
            }

            return STR_DEFAULT_CULTURE;
        }


        public static string GetCultureName(string aString, string aPreferredCultureName)
        {
            aString = aString.Trim();
            if(!string.IsNullOrEmpty(aString))
            {
                string ch_lower = aString.Substring(0, 1).ToLower();
                aPreferredCultureName = aPreferredCultureName.ToLower();
                if(_dictCultureName_Letters.ContainsKey(aPreferredCultureName))
                {
                    string letters = _dictCultureName_Letters[aPreferredCultureName];
                    // A preferred alphabet wins over the fixed order: with "PL" and "abc", 'a' is
                    // in the Polish set, so "pl" is returned instead of "en".
                    if(letters.Contains(ch_lower))
                        return aPreferredCultureName;
                }

                if (STR_ENGLISH_LETTERS.Contains(ch_lower))
                    return STR_ENGLISH_CULTURE_NAME;

                if (STR_RUSSIAN_LETTERS.Contains(ch_lower))
                    return STR_RUSSIAN_CULTURE_NAME;

                if (STR_POLISH_LETTERS.Contains(ch_lower))
                    return STR_POLISH_CULTURE_NAME;
            }

            return STR_DEFAULT_CULTURE;
        }
        #endregion Static functions

        #region Variables

        private static Dictionary<string, string> _dictCultureName_Letters;

        #endregion Variables

    }
}
