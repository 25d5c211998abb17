using System;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;
using RenmeVio.Tools;

namespace RenmeVio
{
    /// <summary>
    /// The desktop program. Its start opens the log, notes where the program is, for the IE add-on,
    /// and opens the main window; ApplySkin puts a skin's dictionary over the RenmeVio.UI theme.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The IE add-on (IEPlugin) reads LastRunPath under this key to start the program.
        /// </summary>
        private const string STR_LAST_RUN_KEY = @"Software\TorroRo Company\RenmeVio";

        private ResourceDictionary _skinResourceDictionary;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LTEventLog.Enable();
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(STR_LAST_RUN_KEY))
                {
                    key.SetValue("LastRunPath", Assembly.GetEntryAssembly().Location);
                }
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot write the last run path: " + ex.Message);
            }

            new WindowMain().Show();
        }

        /// <summary>
        /// Replaces the skin dictionary applied before, if any, by aResourceDictionary (null leaves
        /// the theme alone).
        /// </summary>
        public void ApplySkin(ResourceDictionary aResourceDictionary)
        {
            if (_skinResourceDictionary != null)
            {
                Resources.MergedDictionaries.Remove(_skinResourceDictionary);
            }
            _skinResourceDictionary = aResourceDictionary;
            if (_skinResourceDictionary != null)
            {
                Resources.MergedDictionaries.Add(_skinResourceDictionary);
            }
        }
    }
}
