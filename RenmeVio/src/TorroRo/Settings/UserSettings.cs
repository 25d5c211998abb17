/*
 * Wraps the application's Properties.Settings store in one static facade: each property setter
 * writes one setting and then calls SaveSettings, which either saves at once or, while
 * IsSaveDelayed is true, only marks a save as pending until the flag is cleared. Lists (stored
 * users, recent websites, recent search queries, quick search provider ids) are XML-serialized
 * into string settings and trimmed to fixed caps on both save and load. The user list is also
 * compressed, encrypted for the current Windows user and Base64-encoded. Dialog "don't show again"
 * flags are flattened into a pipe-delimited string, and a registration flag lives under the
 * current user's registry hive, where missing keys are created even on read. The list getters log
 * failures and return empty lists instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using RenmeVio.Core;
using RenmeVio.Tools;
using RenmeVio.Tools.CommonUtilities;
using RenmeVio.UI.Notifications;
using Microsoft.Win32;
using Properties = RenmeVio.Properties;

namespace TorroRo.Settings
{
    public static class UserSettings
    {
        #region Properties

        /// <summary>
        /// Upper bounds applied by the Limit helpers on every list save and load; entries past the
        /// cap are cut from the end, so the front of each list is what survives.
        /// </summary>
        public const int MAX_STORED_USERS = 10;

        public const int MAX_RECENTLY_VISITED_WEBSITES = 16;

        public const int MAX_RECENT_SEARCH_QUERIES = 20;

        public const int MAX_QUICK_SEARCH_PROVIDERS = 100;

        /// <summary>
        /// STR_HT_REGISTRY_KEY and STR_LT_REGISTRY_KEY are joined under "Software" into the path
        /// Software\&lt;HT&gt;\&lt;LT&gt; beneath HKEY_CURRENT_USER, and STR_LTREGISTRED_VALUE_NAME
        /// is the value read and written there by IsApplicationRegisteredFirstTime.
        /// </summary>
        private const string STR_HT_REGISTRY_KEY = "Helpful Technologies";

        private const string STR_LT_REGISTRY_KEY = "RenmeVio";

        private const string STR_LTREGISTRED_VALUE_NAME = "RenmeVioRegistered";

        /// <summary>
        /// Lets callers batch many setting changes into one save: set it to true, change properties
        /// (each setter then only flags a pending save), and set it back to false to write
        /// everything once. Assigning the value it already has does nothing, so no flush happens on
        /// a repeated false.
        /// </summary>
        public static bool IsSaveDelayed
        {
            get { return _isSaveDelayed; }
            set
            {
                if (_isSaveDelayed != value)
                {
                    _isSaveDelayed = value;
                    // The flush happens only on the true-to-false transition, and only if some
                    // setter called SaveSettings while saving was delayed.
                    if (false == _isSaveDelayed)
                    {
                        if (_isSaveRequired)
                        {
                            SaveSettings();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared with SaveSettings; while true, saves are deferred rather than dropped.
        /// </summary>
        private static bool _isSaveDelayed = false;

        /// <summary>
        /// Set by SaveSettings when a save was requested during a delay and cleared after the
        /// actual save, so a later flush writes only when there is something to write.
        /// </summary>
        private static bool _isSaveRequired = false;

        /// <summary>
        /// Single choke point for persistence used by every setter and list saver in this class;
        /// the in-memory setting value has already been changed by the caller, so deferring only
        /// postpones writing it out.
        /// </summary>
        private static void SaveSettings()
        {
            if (false == _isSaveDelayed)
            {
                Properties.Settings.Default.Save();
                // Clearing the flag after a real save keeps a later IsSaveDelayed true-then-false
                // cycle from saving again with no changes.
                _isSaveRequired = false;
            }
            else
            {
                _isSaveRequired = true;
            }
        }

        /// <summary>
        /// Like most properties here, the getter reads straight from Properties.Settings.Default
        /// and the setter saves after every assignment, so setting several properties in a row
        /// causes one save each unless IsSaveDelayed is held true around them.
        /// </summary>
        public static Guid CurrentSearchProviderId
        {
            get { return Properties.Settings.Default.CurrentSearchProviderId; }
            set
            {
                Properties.Settings.Default.CurrentSearchProviderId = value;
                SaveSettings();
            }
        }

        public static Guid CurrentLanguageId
        {
            get { return Properties.Settings.Default.CurrentLanguageId; }
            set
            {
                Properties.Settings.Default.CurrentLanguageId = value;
                SaveSettings();
            }
        }

        public static Guid CurrentLocationId
        {
            get { return Properties.Settings.Default.CurrentLocationId; }
            set
            {
                Properties.Settings.Default.CurrentLocationId = value;
                SaveSettings();
            }
        }

        public static string CurrentAutologinUserName
        {
            get { return Properties.Settings.Default.CurrentAutologinUserName; }
            set
            {
                Properties.Settings.Default.CurrentAutologinUserName = value;
                SaveSettings();
            }
        }
        #endregion

        #region Store users related stuff

        /// <summary>
        /// Saves list of users into settings.
        /// </summary>
        /// <param name="aListUsers"></param>
        public static void SaveListStoredUsers(List<User> aListUsers)
        {
            // The whole serialize, compress, encrypt and encode pipeline runs inside one try; any
            // failure at any step ends in the catch, which empties the stored setting.
            try
            {
                // Trims the caller's own list in place, so a list of 12 users passed in comes back
                // with only its first 10 entries.
                LimitListOfUsers(aListUsers, MAX_STORED_USERS);

                // Serilaize user list into a string
                StringBuilder builder = new StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<User>));
                    ser.Serialize(writer, aListUsers);
                }

                // Compress data
                using (MemoryStream ms = new MemoryStream())
                {
                    // Encoding.Default turns the XML into bytes here and GetListStoredUsers
                    // decodes with the same encoding; the two must stay matched or loading fails.
                    using (Stream inputStream = new MemoryStream(Encoding.Default.GetBytes(builder.ToString())))
                    {
                        CompressionUtility.Compress(inputStream, ms);
                    }
                    // The compressor leaves the stream position at the end of the output, so it is
                    // rewound before the compressed bytes are copied out.
                    ms.Position = 0;
                    byte[] buffCompressed = new byte[ms.Length];
                    ms.Read(buffCompressed, 0, (int)ms.Length);

                    // Encript data
                    byte[] encryptedBytes = Protect(buffCompressed);

                    // Convert to base64 string
                    string strBase64Encoded = Convert.ToBase64String(encryptedBytes);

                    // Save
                    Properties.Settings.Default.StoredUserNames = strBase64Encoded;
                    SaveSettings();
                }
            }
            catch (Exception e)
            {
                // After logging, the setting is reset to empty so the next GetListStoredUsers
                // takes its empty-string path and returns an empty list.
                LTEventLog.Write(LTEventLog.MessageType.Error, "List stored users cannot be saved: " + e.Message);
                Properties.Settings.Default.StoredUserNames = string.Empty;
                SaveSettings();
            }
        }
        /// <summary>
        /// builds and returs list of stored users.
        /// </summary>
        /// <returns></returns>
        public static List<User> GetListStoredUsers()
        {
            // Reverses SaveListStoredUsers step by step: Base64 decode, decrypt, decompress,
            // decode text, deserialize. A failure at any step is logged and an empty list is
            // returned.
            try
            {
                string strBase64Encoded = Properties.Settings.Default.StoredUserNames;
                // An unset or empty setting skips all decoding and falls through to the new empty
                // list at the end.
                if (!string.IsNullOrEmpty(strBase64Encoded))
                {
                    // Convert from base64 string
                    byte[] encryptedBytes = Convert.FromBase64String(strBase64Encoded);

                    // Munge with the secret key to decrypt.
                    byte[] buffCompressed = Unprotect(encryptedBytes);

                    // Decompress data
                    string streamDecompressed;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (Stream inputStream = new MemoryStream(buffCompressed))
                        {
                            CompressionUtility.DeCompress(inputStream, ms);
                        }
                        // Rewinds after decompression for the same reason as in the save path: the
                        // output stream's position is at its end.
                        ms.Position = 0;
                        byte[] buffDecompressed = new byte[ms.Length];
                        ms.Read(buffDecompressed, 0, (int)ms.Length);

                        streamDecompressed = Encoding.Default.GetString(buffDecompressed);
                    }

                    using (StringReader reader = new StringReader(streamDecompressed))
                    {
                        // Deserialize
                        XmlSerializer ser = new XmlSerializer(typeof(List<User>));
                        List<User> listUsers = (List<User>)ser.Deserialize(reader);
                        // Trimming again on load caps the list even if the stored data holds more
                        // than MAX_STORED_USERS entries.
                        LimitListOfUsers(listUsers, MAX_STORED_USERS);
                        return listUsers;
                    }
                }
            }
            catch (Exception e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "List stored users cannot be loaded: " + e.Message);
            }
            return new List<User>();
        }

        /// <summary>
        /// Saves user info if it is stored in settings.
        /// </summary>
        /// <param name="aUser"></param>
        public static void SaveUserInfo(User aUser)
        {
            // Reloads the stored list from settings on every call, updates the one entry whose Id
            // matches, and saves the whole list back. If no stored user has that Id, nothing is
            // written, so this only updates users already stored.
            List<User> listUsers = GetListStoredUsers();
            // Find returns the first match, so if two stored entries shared an Id only the earlier
            // one would be updated.
            User user = listUsers.Find(delegate(User u) { return aUser.Id.Equals(u.Id); });
            if (null != user)
            {
                user.UserName = aUser.UserName;
                user.Password = aUser.Password;
                user.UserAppSettings = aUser.UserAppSettings;
                SaveListStoredUsers(listUsers);
            }
        }
        #endregion

        #region Recently visited websites stuff

        /// <summary>
        /// Saves recently visited websites.s.
        /// </summary>
        /// <param name="aListUrls"></param>
        public static void SaveRecentlyVisitedWebsites(List<string> aListUrls)
        {
            // The setting holds plain XML with no compression or encryption, unlike the stored
            // users; the same pattern is repeated for search queries and quick search provider
            // ids.
            try
            {
                // Trims the caller's list in place to its first 16 entries before serializing, so
                // the caller sees the trimmed list afterwards.
                LimitListOfStrings(aListUrls, MAX_RECENTLY_VISITED_WEBSITES);
                StringBuilder builder = new StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<string>));
                    ser.Serialize(writer, aListUrls);
                }
                Properties.Settings.Default.RecentlyVisitedWebsites = builder.ToString();
                SaveSettings();
            }
            catch (Exception)
            {
                // A failed save empties the setting without logging; the next load then returns an
                // empty list.
                Properties.Settings.Default.RecentlyVisitedWebsites = string.Empty;
                SaveSettings();
            }
        }
        /// <summary>
        ///  Restores list of recently visited websites.s.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetRecentlyVisitedWebsites()
        {
            // Deserializes the XML saved by SaveRecentlyVisitedWebsites; malformed data is logged
            // and replaced by an empty list for the caller, while the setting itself is left as
            // is.
            try
            {
                string strData = Properties.Settings.Default.RecentlyVisitedWebsites;
                if (!string.IsNullOrEmpty(strData))
                {
                    using (StringReader reader = new StringReader(strData))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(List<string>));
                        List<string> listUrls = (List<string>)ser.Deserialize(reader);
                        // The cap is applied on load as well, so the caller never gets more than
                        // MAX_RECENTLY_VISITED_WEBSITES entries.
                        LimitListOfStrings(listUrls, MAX_RECENTLY_VISITED_WEBSITES);
                        return listUrls;
                    }
                }
            }
            catch (Exception e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "List recent websites cannot be loaded: " + e.Message);
            }
            return new List<string>();
        }
        #endregion //Recently visited websites stuff

        #region Recent search queries
        /// <summary>
        /// Saves recently entered search queries.
        /// </summary>
        /// <param name="aListUrls"></param>
        public static void SaveRecentSearchQueries(List<string> aListUrls)
        {
            // Same scheme as the recent websites, with its own setting and a cap of
            // MAX_RECENT_SEARCH_QUERIES; despite its name, aListUrls holds query strings here.
            try
            {
                LimitListOfStrings(aListUrls, MAX_RECENT_SEARCH_QUERIES);
                StringBuilder builder = new StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<string>));
                    ser.Serialize(writer, aListUrls);
                }
                Properties.Settings.Default.RecentSearchQueries = builder.ToString();
                SaveSettings();
            }
            catch (Exception)
            {
                Properties.Settings.Default.RecentSearchQueries = string.Empty;
                SaveSettings();
            }
        }
        /// <summary>
        ///  Restores list of recently entered search queries.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetRecentSearchQueries()
        {
            // Mirror of SaveRecentSearchQueries: empty setting or failed parse gives an empty
            // list, and a parsed list is trimmed to 20 entries.
            try
            {
                string strData = Properties.Settings.Default.RecentSearchQueries;
                if (!string.IsNullOrEmpty(strData))
                {
                    using (StringReader reader = new StringReader(strData))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(List<string>));
                        List<string> listQueries = (List<string>)ser.Deserialize(reader);
                        LimitListOfStrings(listQueries, MAX_RECENT_SEARCH_QUERIES);
                        return listQueries;
                    }
                }
            }
            catch (Exception e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "List search queries cannot be loaded: " + e.Message);
            }
            return new List<string>();
        }
        #endregion

        #region Dialog settings
        /// <summary>
        /// Saves dialog don`t show again flags.
        /// </summary>
        public static void SaveDontShowAgainFlags()
        {
            // Writes each dialog as "id|flag|", flag "1" meaning don't show again. For dialog A
            // checked and dialog B unchecked the stored string is "A|1|B|0|", with a trailing
            // separator.
            StringBuilder builder = new StringBuilder();
            foreach (NotifyDialogInfo info in NotifyDialogInfoManager.Accessor.DialogInfos)
            {
                builder.Append(info.Id);
                builder.Append("|");
                builder.Append(info.IsDontShowAgain ? "1" : "0");
                builder.Append("|");
            }
            Properties.Settings.Default.ShowMessageAgainFlags = builder.ToString();
            SaveSettings();
        }

        /// <summary>
        /// Loads list of don`t show again flags.
        /// </summary>
        /// <returns></returns>
        public static void LoadDontShowAgainFlags()
        {
            // RemoveEmptyEntries drops the empty piece after the trailing separator, so "A|1|B|0|"
            // splits into A, 1, B, 0 and the loop reads an id at each even index and its flag just
            // after it.
            string[] pairs = Properties.Settings.Default.ShowMessageAgainFlags.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                string id = pairs[i];
                string isDontShowAgain = pairs[i + 1];
                // Only the exact string "1" turns the flag on; any other flag text is treated as
                // false.
                NotifyDialogInfoManager.SetDontShowDialog(id, "1".Equals(isDontShowAgain));
            }

        }
        #endregion

        #region Register LT

        /// <summary>
        /// The getter has side effects: when the flag value or either registry key is missing, it
        /// creates them and writes false, so after the first read the flag always exists. It
        /// returns the stored value only when one was already there, and false in every creation
        /// branch.
        /// </summary>
        public static bool IsApplicationRegisteredFirstTime
        {
            get
            {
                string keySoftware = "Software";
                string keyHtSoftware = keySoftware + "\\" + TorroRo.Settings.UserSettings.STR_HT_REGISTRY_KEY;
                string keyLTSoftware = keyHtSoftware + "\\" + TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY;

                string valueLTRegistered = TorroRo.Settings.UserSettings.STR_LTREGISTRED_VALUE_NAME;

                // The parent key is first opened read-only just to test whether it exists;
                // writable handles are opened separately only when something has to be created.
                using (RegistryKey htKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, false))
                {
                    if (null != htKey)
                    {
                        using (RegistryKey ltKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, false))
                        {
                            if (null != ltKey)
                            {
                                // Application key found
                                object affectedPattern = ltKey.GetValue(valueLTRegistered);
                                // A bool passed to RegistryKey.SetValue is stored as its string
                                // form, which Convert.ToBoolean parses back into the bool.
                                if (null != affectedPattern)
                                {
                                    // RenmeVioRegistered value found

                                    // Return its value
                                    return Convert.ToBoolean(affectedPattern);
                                }
                                else
                                {
                                    // RenmeVioRegistered value NOT found
                                    using (RegistryKey newLtKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                                    {
                                        // Create it
                                        newLtKey.SetValue(valueLTRegistered, false);
                                    }
                                }

                            }
                            else
                            {
                                // Application key NOT found
                                using (RegistryKey newHtKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, true))
                                {
                                    // Create it
                                    newHtKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY);
                                    using (RegistryKey newLtKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                                    {
                                        // Create RenmeVioRegistered value
                                        newLtKey.SetValue(valueLTRegistered, false);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Company key NOT found

                        using (RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey(keySoftware, true))
                        {
                            // Create it
                            softwareKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_HT_REGISTRY_KEY);
                            using (RegistryKey newHtKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, true))
                            {
                                // and create RenmeVio key
                                newHtKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY);
                                using (RegistryKey newLtKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                                {
                                    // and create RenmeVioRegistered value
                                    newLtKey.SetValue(valueLTRegistered, false);
                                }
                            }
                        }
                    }
                }

                // Return false by default (its first time run...)
                return false;
            }
            // Writes the flag, creating the parent key, the application key, or both when absent;
            // unlike the getter, it opens the application key writable from the start so an
            // existing key can be updated directly.
            set
            {
                string keySoftware = "Software";
                string keyHtSoftware = keySoftware + "\\" + TorroRo.Settings.UserSettings.STR_HT_REGISTRY_KEY;
                string keyLTSoftware = keyHtSoftware + "\\" + TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY;

                string valueLTRegistered = TorroRo.Settings.UserSettings.STR_LTREGISTRED_VALUE_NAME;

                using (RegistryKey htKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, false))
                {
                    if (null != htKey)
                    {
                        // Opened writable here, whereas the getter opens it read-only, because
                        // this branch writes straight into the existing key.
                        using (RegistryKey ltKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                        {
                            if (null != ltKey)
                            {
                                // Application key found
                                ltKey.SetValue(valueLTRegistered, value);
                            }
                            else
                            {
                                // Application key NOT found
                                using (RegistryKey newHtKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, true))
                                {
                                    // Create it
                                    newHtKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY);
                                    using (RegistryKey newLtKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                                    {
                                        // and set value
                                        newLtKey.SetValue(valueLTRegistered, value);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Company key NOT found

                        using (RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey(keySoftware, true))
                        {
                            // Create it
                            softwareKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_HT_REGISTRY_KEY);
                            using (RegistryKey newHtKey = Registry.CurrentUser.OpenSubKey(keyHtSoftware, true))
                            {
                                // and create RenmeVio key
                                newHtKey.CreateSubKey(TorroRo.Settings.UserSettings.STR_LT_REGISTRY_KEY);
                                using (RegistryKey newLtKey = Registry.CurrentUser.OpenSubKey(keyLTSoftware, true))
                                {
                                    // and create RenmeVioRegistered value
                                    newLtKey.SetValue(valueLTRegistered, value);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Settings helper methods

        /// <summary>
        /// Encrypt settings data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        static byte[] Protect(byte[] data)
        {
            // Data and entropy are encrypted using the ProtectedData class.
            try
            {
                // Encrypts with Windows data protection in CurrentUser scope, so only the same
                // Windows user account can decrypt the result. Unprotect must receive the same
                // entropy bytes or decryption fails. On CryptographicException it logs and returns
                // null.
                return ProtectedData.Protect(data, s_aditionalEntropy, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot protect data: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Decrypt settings data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        static byte[] Unprotect(byte[] data)
        {
            // Decrypt the data using DataProtectionScope.CurrentUser.
            try
            {
                // Reverses Protect using the same entropy and scope; data written under another
                // Windows account or with different entropy throws here, which is logged and
                // turned into a null return.
                return ProtectedData.Unprotect(data, s_aditionalEntropy, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot unprotect data: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Keeps the first aNLimit items and drops the rest in place; with a limit of 10 and 13
        /// items, RemoveRange(10, 3) removes the last three. Lists at or under the limit are left
        /// untouched.
        /// </summary>
        public static void LimitListOfUsers(List<User> aListUsers, int aNLimit)
        {
            if (aListUsers.Count > aNLimit)
            {
                aListUsers.RemoveRange(aNLimit, aListUsers.Count - aNLimit);
            }
        }

        /// <summary>
        /// Same trimming as LimitListOfUsers for strings: entries past the limit are removed from
        /// the end in place.
        /// </summary>
        public static void LimitListOfStrings(List<string> aListStrings, int aNLimit)
        {
            if (aListStrings.Count > aNLimit)
            {
                aListStrings.RemoveRange(aNLimit, aListStrings.Count - aNLimit);
            }
        }

        /// <summary>
        /// Same in-place trimming for Guid lists, used for quick search provider ids.
        /// </summary>
        public static void LimitListOfGuids(List<Guid> aListGuids, int aNLimit)
        {
            if (aListGuids.Count > aNLimit)
            {
                aListGuids.RemoveRange(aNLimit, aListGuids.Count - aNLimit);
            }
        }
        #endregion

        /// <summary>
        /// Extra entropy shared by Protect and Unprotect; changing it makes previously stored user
        /// lists undecryptable, so loading them would log an error and return an empty list.
        /// </summary>
        private static byte[] s_aditionalEntropy = { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05 };

        public static string CurrentSkinId
        {
            get
            {
                return Properties.Settings.Default.CurrentSkin;
            }
            set
            {
                Properties.Settings.Default.CurrentSkin = value;
                SaveSettings();
            }
        }

        public static double PanelOpacity
        {
            get
            {
                return Properties.Settings.Default.PanelOpacity;
            }
            set
            {
                Properties.Settings.Default.PanelOpacity = value;
                SaveSettings();
            }
        }

        public static double PanelZoom
        {
            get
            {
                return Properties.Settings.Default.PanelZoom;
            }
            set
            {
                Properties.Settings.Default.PanelZoom = value;
                SaveSettings();
            }
        }

        public static bool IsAutohidePanel
        {
            get
            {
                return Properties.Settings.Default.IsAutohidePanel;
            }
            set
            {
                Properties.Settings.Default.IsAutohidePanel = value;
                SaveSettings();
            }
        }

        public static bool IsDropSpotDisplayed
        {
            get
            {
                return Properties.Settings.Default.IsDropSpotDisplayed;
            }
            set
            {
                Properties.Settings.Default.IsDropSpotDisplayed = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// Kept as two separate double settings; the getter builds a new Point from them each time,
        /// and the setter writes both coordinates before a single save.
        /// </summary>
        public static Point DropSpotPosition
        {
            get
            {
                return new Point(Properties.Settings.Default.DropSpotPositionX, Properties.Settings.Default.DropSpotPositionY);
            }
            set
            {
                Properties.Settings.Default.DropSpotPositionX = value.X;
                Properties.Settings.Default.DropSpotPositionY = value.Y;
                SaveSettings();
            }
        }

        public static double DropSpotSize
        {
            get
            {
                return Properties.Settings.Default.DropSpotSize;
            }
            set
            {
                Properties.Settings.Default.DropSpotSize = value;
                SaveSettings();
            }
        }

        public static double PanelPositionX
        {
            get
            {
                return Properties.Settings.Default.PanelPositionX;
            }
            set
            {
                Properties.Settings.Default.PanelPositionX = value;
                SaveSettings();
            }
        }

        public static double PanelPositionY
        {
            get
            {
                return Properties.Settings.Default.PanelPositionY;
            }
            set
            {
                Properties.Settings.Default.PanelPositionY = value;
                SaveSettings();
            }
        }


        public static double DelayBeforeHidePanel
        {
            get
            {
                return Properties.Settings.Default.DelayBeforeHidePanel;
            }
            set
            {
                Properties.Settings.Default.DelayBeforeHidePanel = value;
                SaveSettings();
            }
        }

        public static double DelayBeforeShowPanel
        {
            get
            {
                return Properties.Settings.Default.DelayBeforeShowPanel;
            }
            set
            {
                Properties.Settings.Default.DelayBeforeShowPanel = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// Stored as the enum member's name; the getter parses it back with EnumConverter on every
        /// read.
        /// </summary>
        public static Dock DockTo
        {
            get
            {
                EnumConverter converter = new EnumConverter(typeof(Dock));
                return (Dock)converter.ConvertFromString(Properties.Settings.Default.DockTo);
            }
            set
            {
                string newName = value.ToString();
                // Unlike the other setters, this one compares the stored name first and skips both
                // the write and the save when the dock side is unchanged.
                if (false == Properties.Settings.Default.DockTo.Equals(newName))
                {
                    Properties.Settings.Default.DockTo = value.ToString();
                    SaveSettings();
                }
            }
        }

        public static bool IsRunWhenWindowsStarts
        {
            get
            {
                return Properties.Settings.Default.IsRunWhenWindowsStarts;
            }
            set
            {
                Properties.Settings.Default.IsRunWhenWindowsStarts = value;
                SaveSettings();
            }
        }

        #region Visibility properties

        public static bool VisibilityLocationBar
        {
            get { return Properties.Settings.Default.VisibilityLocationBar; }
            set
            {
                Properties.Settings.Default.VisibilityLocationBar = value;
                SaveSettings();
            }
        }

        public static bool VisibilityLoginBar
        {
            get { return Properties.Settings.Default.VisibilityLoginBar; }
            set
            {
                Properties.Settings.Default.VisibilityLoginBar = value;
                SaveSettings();
            }
        }

        public static bool VisibilitySearchBar
        {
            get { return Properties.Settings.Default.VisibilitySearchBar; }
            set
            {
                Properties.Settings.Default.VisibilitySearchBar = value;
                SaveSettings();
            }
        }

        public static bool VisibilityAdBar
        {
            get { return Properties.Settings.Default.VisibilityAdBar; }
            set
            {
                Properties.Settings.Default.VisibilityAdBar = value;
                SaveSettings();
            }
        }

        public static bool VisibilityAddressBar
        {
            get { return Properties.Settings.Default.VisibilityAddressBar; }
            set
            {
                Properties.Settings.Default.VisibilityAddressBar = value;
                SaveSettings();
            }
        }
        #endregion

        #region Culture
        /// <summary>
        /// Only the culture's Name (for example "en-US") is stored; the getter creates a new
        /// CultureInfo from that name on every read.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get
            {
                return new CultureInfo(Properties.Settings.Default.CurrentCultureName);
            }
            set
            {
                Properties.Settings.Default.CurrentCultureName = value.Name;
                SaveSettings();
            }
        }

        #endregion

        #region Quick Search Providers Methods and Properties
        /// <summary>
        /// Trims only when the argument really is a List&lt;Guid&gt;, since a general IEnumerable
        /// cannot be shortened in place; the one caller in this class always passes a
        /// List&lt;Guid&gt;.
        /// </summary>
        private static void SaveQuickSearchProvidersGuids(IEnumerable<Guid> aListSearchProviderIds)
        {
            try
            {
                if (aListSearchProviderIds is List<Guid>)
                {
                    List<Guid> list = (List<Guid>)(aListSearchProviderIds);
                    LimitListOfGuids(list, MAX_QUICK_SEARCH_PROVIDERS);
                }
                // Serilaize user list into a string
                StringBuilder builder = new StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<Guid>));
                    ser.Serialize(writer, aListSearchProviderIds);
                }

                // Save
                Properties.Settings.Default.QuickSearchProviders = builder.ToString();
                SaveSettings();
            }
            catch (Exception)
            {
                // A failed save clears the setting; SetupQuickSearchProviders then takes its
                // empty-setting branch on the next run and reapplies the default quick providers.
                Properties.Settings.Default.QuickSearchProviders = string.Empty;
                SaveSettings();
            }
        }

        /// <summary>
        /// Reads back the id list saved by SaveQuickSearchProvidersGuids, capped at
        /// MAX_QUICK_SEARCH_PROVIDERS; empty or unreadable data gives an empty list, with parse
        /// errors logged.
        /// </summary>
        private static List<Guid> GetQuickSearchProvidersGuids()
        {
            try
            {
                string strData = Properties.Settings.Default.QuickSearchProviders;
                if (!string.IsNullOrEmpty(strData))
                {
                    // Deserialize
                    using (StringReader reader = new StringReader(strData))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(List<Guid>));
                        List<Guid> listSearchProviderIds = (List<Guid>)ser.Deserialize(reader);
                        LimitListOfGuids(listSearchProviderIds, MAX_QUICK_SEARCH_PROVIDERS);
                        return listSearchProviderIds;
                    }
                }
            }
            catch (Exception e)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, e.Message);
            }
            return new List<Guid>();
        }

        /// <summary>
        /// Collects the Ids of the providers currently flagged IsQuicky, in enumeration order, and
        /// persists them; if more than 100 are flagged, only the first 100 are kept.
        /// </summary>
        public static void SaveQuickSearchProviders(IEnumerable<SearchProvider> aListSearchProviders)
        {
            List<Guid> data = new List<Guid>();
            foreach (SearchProvider item in aListSearchProviders)
            {
                if (item.IsQuicky) data.Add(item.Id);
            }
            SaveQuickSearchProvidersGuids(data);
        }

        /// <summary>
        /// Applies the saved quick-provider selection to the given providers. With no saved
        /// setting, providers marked IsQuickByDefault become quick and that choice is saved at
        /// once. Otherwise every provider is first reset to not quick, then the providers whose ids
        /// are in the saved list are set quick again. A saved empty list still serializes to a
        /// non-empty XML string, so the defaults are not reapplied for a user who turned every
        /// provider off.
        /// </summary>
        public static void SetupQuickSearchProviders(IEnumerable<SearchProvider> aListSearchProviders)
        {
            string strData = Properties.Settings.Default.QuickSearchProviders;
            if (string.IsNullOrEmpty(strData))
            {
                // Setup as default
                foreach (SearchProvider item in aListSearchProviders)
                {
                    // Only turns the flag on; providers that are not quick by default keep
                    // whatever IsQuicky value they already had.
                    if (item.IsQuickByDefault) item.IsQuicky = true;
                }
                SaveQuickSearchProviders(aListSearchProviders);
            }
            else
            {
                List<Guid> data = GetQuickSearchProvidersGuids();
                Dictionary<Guid, SearchProvider> dict = new Dictionary<Guid, SearchProvider>();
                foreach (SearchProvider item in aListSearchProviders)
                {
                    // Resetting first ensures providers missing from the saved list end up not
                    // quick; Dictionary.Add throws if two providers share an Id.
                    item.IsQuicky = false;
                    dict.Add(item.Id, item);
                }
                foreach (Guid id in data)
                {
                    // Saved ids with no matching provider in the given list are ignored.
                    if (dict.ContainsKey(id))
                    {
                        dict[id].IsQuicky = true;
                    }
                }
            }
        }
        #endregion

        #region Favorites updater settings
        /// <summary>
        /// IsAutoCheckForNewFavorites.
        /// </summary>
        public static bool IsAutoCheckForNewFavorites
        {
            // Follows the same read-through, save-on-write pattern as the other settings
            // properties.
            get { return Properties.Settings.Default.IsAutoCheckForNewFavorites; }
            set
            {
                Properties.Settings.Default.IsAutoCheckForNewFavorites = value;
                SaveSettings();
            }
        }


        #endregion //Favorites updater settings

        #region Favorites
        /// <summary>
        /// Plain string setting; it is saved after every assignment, subject to IsSaveDelayed.
        /// </summary>
        public static string CodeFavoritesIE
        {
            get { return Properties.Settings.Default.CodeFavoritesIE; }
            set
            {
                Properties.Settings.Default.CodeFavoritesIE = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// Set to true once the first-launch wizard has been shown; like the other setters, it
        /// saves immediately unless saving is delayed.
        /// </summary>
        public static bool IsFirstLaunchWizardBeenDisplayed
        {
            get { return Properties.Settings.Default.IsFirstLaunchWizardBeenDisplayed; }
            set
            {
                Properties.Settings.Default.IsFirstLaunchWizardBeenDisplayed = value;
                SaveSettings();
            }
        }
        #endregion

    }
}
