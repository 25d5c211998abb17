using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using RenmeVio.Tools;

namespace RenmeVio.Utilities
{
    /// <summary>
    /// Opens the program's help pages, the files Files/RenmeVioHelp_*_en.htm beside the program.
    /// </summary>
    public static class HelpUtilities
    {
        private const string STR_DEFAULT_PAGE_SUFFIX = "_en.htm";

        /// <summary>
        /// The culture of the user interface (such as "ru" or "ru-RU"); its language picks the page.
        /// </summary>
        public static string CurrentUICultureName { get; set; }

        /// <summary>
        /// Opens aHelpPath (relative to the program's folder, an English page) in the language of
        /// CurrentUICultureName when such a page exists, else the English one, with the program
        /// that shows .htm files.
        /// </summary>
        public static void CallHelp(string aHelpPath)
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, aHelpPath);
                if (!string.IsNullOrEmpty(CurrentUICultureName) && path.EndsWith(STR_DEFAULT_PAGE_SUFFIX))
                {
                    string language = new CultureInfo(CurrentUICultureName).TwoLetterISOLanguageName;
                    string culturedPath = path.Substring(0, path.Length - STR_DEFAULT_PAGE_SUFFIX.Length) + "_" + language + ".htm";
                    if (File.Exists(culturedPath))
                    {
                        path = culturedPath;
                    }
                }
                Process.Start(path);
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot open help " + aHelpPath + ": " + ex.Message);
            }
        }
    }
}
