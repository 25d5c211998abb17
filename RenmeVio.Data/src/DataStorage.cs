/*
 * Keeps the locally cached data (banners, users, shortcuts, locations, languages, search
 * providers, labels, icons) together with a queue of edited objects waiting to be sent, and
 * persists the whole graph as compressed DataContract XML. Load reads the main data file and falls
 * back to the backup file, then repairs fields that deserialization leaves null. Save writes the
 * backup file first and calls Infrastructure.SaveDataFromBackup only after that write succeeds.
 * The Update*FromServer methods merge incoming lists by ObjectID, while the Add, Modify and Remove
 * methods change a list and queue the object through CommitObject. ExtractCommitedObjects drains
 * the queue into groups of objects linked by references, and _hasChanged tracks whether anything
 * changed since the last load or save.
 */
using RenmeVio.Tools.CommonUtilities;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using RenmeVio.LORRAVAN;
using RenmeVio.Core;
using RenmeVio.Data.Utilities;
using RenmeVio.Tools;

namespace RenmeVio.Data
{
    /// <summary>
    /// The contract name "ds" with an empty namespace becomes the root element name; LoadFromStream
    /// asks the serializer to verify it, so a stream whose root differs fails to load.
    /// </summary>
    [DataContract(Name = "ds", Namespace = "")]
    public class DataStorage 
    {
        /// <summary>
        /// This field has no DataMember, so it is never persisted; SetModified sets it, and loading
        /// or a successful SaveToStream clears it.
        /// </summary>
        private bool _hasChanged;
		/// <summary>
		/// The short Name values are the XML element names in stored files, so changing one stops
		/// existing files from filling that member.
		/// </summary>
		[DataMember(Name = "CrVr")]
        private Versions _curVersion;
        [DataMember(Name = "DefLn")]
        private Guid _defaultLanguageID;
        [DataMember(Name = "BanL")]
        private List<Banners> _banners;
        [DataMember(Name = "UsDc")]
        private Dictionary<string, Users> _userDic;
        [DataMember(Name = "ChOb")]
        private Dictionary<Guid, BaseObject> _objectsToCommit;
        [DataMember(Name = "ct")]
        private Registrations _regTicket;
        [DataMember(Name = "udu")]
        private UpdateDatesStorage _updateDatesUtility;
        /// <summary>
        /// Not marked itself; it is persisted through the ShortcutsList property, and the same
        /// holds for _langs, _searchProviders, _labels and _icons.
        /// </summary>
        private List<Shortcuts> _shortcuts;
        [DataMember(Name = "loc")]
        private List<Locations> _locations;
        private List<Languages> _langs;
        private List<SearchProviders> _searchProviders;
        private List<Labels> _labels;
        private List<Icons> _icons;
        /// <summary>
        /// True after any SetModified call until a load or a successful SaveToStream resets it.
        /// </summary>
        public bool HasUnsavedData { get { return _hasChanged; } }
        public Versions CurrentVersion { get { return _curVersion; } set { _curVersion = value; } }
        public Guid DefaultLanguageID { get { return _defaultLanguageID; } set { _defaultLanguageID = value; } }
        public List<Banners> BannersList { get { return _banners; } set { _banners = value; } }
        public Registrations Ticket { get { return _regTicket; } set { _regTicket = value; } }
        public UpdateDatesStorage DatesOfUpdate { get { return _updateDatesUtility; } set { _updateDatesUtility = value; } }
        [DataMember(Name = "shL")]
        public List<Shortcuts> ShortcutsList 
        { 
            get { return _shortcuts; } 
            set { _shortcuts = value; }
        }
        public List<Locations> LocationsList { get { return _locations; } set { _locations = value; } }
        [DataMember(Name = "langL")]
        public List<Languages> LanguagesList 
        {
            get { return _langs; } 
            set { _langs = value; }
        }
        [DataMember(Name = "srchProvL")]
        public List<SearchProviders> SearchProvidersList 
        { 
            get { return _searchProviders; }
            set { _searchProviders = value; }
        }
        [DataMember(Name = "lblL")]
        public List<Labels> LabelsList
        {
            get { return _labels; }
            set { _labels = value; }
        }
        [DataMember(Name = "icnL")]
        public List<Icons>IconsList
        {
            get { return _icons; }
            set { _icons = value; }
        }

        /// <summary>
        /// Not a data member, and DataContractSerializer runs no constructors or field
        /// initializers, so a deserialized instance has this lock null until
        /// FixNullReferenceAfterLoad recreates it.
        /// </summary>
        private object _commitLock = new object();

        /// <summary>
        /// Only newly created storage passes through here; loaded instances get their collections
        /// from the stream or from FixNullReferenceAfterLoad.
        /// </summary>
        public DataStorage()
        {
            _banners = new List<Banners>();
            _userDic = new Dictionary<string, Users>();
            _objectsToCommit = new Dictionary<Guid, BaseObject>();
            _updateDatesUtility = new UpdateDatesStorage();
            _shortcuts = new List<Shortcuts>();
            _locations = new List<Locations>();
            _langs = new List<Languages>();
            _searchProviders = new List<SearchProviders>();
            _labels = new List<Labels>();
            _icons = new List<Icons>();
        }
        /// <summary>
        /// Recreates the two dictionaries, the lock and the banner list when the loaded data left
        /// them null; the other lists keep whatever the stream held.
        /// </summary>
        private void FixNullReferenceAfterLoad()
        {
            if (_userDic == null)
            {
                _userDic = new Dictionary<string, Users>();
            }
            if (_objectsToCommit == null)
            {
                _objectsToCommit = new Dictionary<Guid, BaseObject>();
            }
            if (_commitLock == null)
            {
                _commitLock = new object();
            }
            if (_banners == null)
            {
                _banners = new List<Banners>();
            }
        }
        /// <summary>
        /// Marks the storage as having unsaved data; every mutating method calls it, and nothing
        /// saves automatically.
        /// </summary>
        public void SetModified()
        {
            _hasChanged = true;
        }

        /// <summary>
        /// Function loads data storage from stream provided
        /// </summary>
        /// <param name="aStream">Stream to load from. Typically MemoryStream</param>
        /// <returns>DataStorage if succeeded or null</returns>
        public static DataStorage LoadFromStream(Stream aStream)
        {
            // Decompresses the whole input into memory, rewinds it, and deserializes a DataStorage
            // from it; any failure is logged and turned into a null result, which Load relies on
            // to try the backup.
            try
            {
                // This instance is used only for GetType(); the returned object is the one the
                // serializer builds.
                DataStorage ds = new DataStorage();
                using (MemoryStream ms = new MemoryStream())
                {
                    CompressionUtility.DeCompress(aStream, ms);
                    // Rewinds after decompression, since the reader would otherwise start at the
                    // end of the buffer and find nothing.
                    ms.Position = 0;
                    XmlDictionaryReaderQuotas InnerDictionaryReaderQuotas = new XmlDictionaryReaderQuotas();
                    // Caps array lengths the reader accepts at 65536; a stored array larger than
                    // that makes ReadObject throw, and the method returns null.
                    InnerDictionaryReaderQuotas.MaxArrayLength = 65536;
                    using (var reader = XmlDictionaryReader.CreateTextReader(ms, InnerDictionaryReaderQuotas))
                    {
                        // Known types let the serializer resolve derived types stored in fields of
                        // base type, such as the BaseObject values in the commit queue.
                        List<Type> knw = GeneralUtility.GetKnownTypes();
                        var ser = new DataContractSerializer(ds.GetType(), knw);
                        // Passing true makes the reader check that the root element matches the
                        // contract name "ds".
                        var obj = ser.ReadObject(reader, true);
                        DataStorage loadedDs = (DataStorage)obj;
                        reader.Close();
                        // A freshly loaded storage starts with no unsaved changes.
                        loadedDs._hasChanged = false;
                        return loadedDs;
                    }
                }  
            }
            catch (Exception ex)
            {
                // Swallowing the exception here means callers see only null and must check for it.
                string msg = "Exception occured while loading data from stream: " + ex.Message;
                LTEventLog.Write(LTEventLog.MessageType.ERROR, msg);
                return null;
            }
        }
        /// <summary>
        /// Function loads data from local storage
        /// </summary>
        public static DataStorage Load()
        {
            // Tries the main file, then the backup file, and either returns a repaired storage or
            // logs and rethrows; unlike Save, it never returns without data.
            try
            {
                DataStorage ds = null;
                try
                {
                    using (FileStream fs = Infrastructure.GetIsolatesStorageFileStream_Data(FileMode.Open))
                    {
                        ds = LoadFromStream(fs);
                        // Closing explicitly is harmless; the using block disposes the
                        // stream again.
                        fs.Close();
                    }
                }
                catch (Exception exMain)
                {
                    // A failure to open the main file is only logged, so control falls through to
                    // the backup attempt below.
                    LTEventLog.Write(LTEventLog.MessageType.ERROR, "Unable to open data file: " + exMain.Message);
                }
                {
                    // Reached with ds null either when the main file could not be opened or when
                    // LoadFromStream returned null for it.
                    if (ds == null)
                    {
                        // If the backup file cannot be opened, the exception goes straight to the
                        // outer catch and is rethrown.
                        using (FileStream fs2 = Infrastructure.GetIsolatesStorageFileStream_DataBackup(FileMode.Open))
                        {
                            ds = LoadFromStream(fs2);
                            fs2.Close();
                        }
                    }
                    if (ds != null)
                    {
                        // Must run before the storage is used, because the deserialized instance
                        // has a null _commitLock and may have null collections.
                        ds.FixNullReferenceAfterLoad();
                        ds._hasChanged = false;
                        return ds;
                    }
                    else
                    {
                        // Reached only when both files opened but neither deserialized.
                        throw new Exception("Can not load DataFile");
                    }
                }
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.ERROR, "Unable to load data file: " + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Function saves data storage to local file
        /// </summary>
        public static void Save(DataStorage ds)
        {
            // Writes to the backup file with FileMode.Create, replacing any previous backup, and
            // moves on to SaveDataFromBackup only after that write succeeds; all errors are logged
            // and not thrown.
            try
            {
                using (FileStream fs = Infrastructure.GetIsolatesStorageFileStream_DataBackup(FileMode.Create))
                {
                    // Sets the flag to true as a success marker: SaveToStream swallows its own
                    // errors and clears the flag only on success, so a flag still true afterwards
                    // means the backup write failed.
                    ds._hasChanged = true;
                    SaveToStream(ds, fs);
                    fs.Close();
                }
                // After a failed backup write the flag stays true, so HasUnsavedData still reports
                // the unsaved data after this exception is caught below.
                if (ds._hasChanged)
                {
                    throw new Exception("Can not write backup data file");
                }
                Infrastructure.SaveDataFromBackup();
                // Cleared again here because SaveToStream succeeded; if SaveDataFromBackup throws,
                // the flag was already cleared by SaveToStream.
                ds._hasChanged = false;
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.ERROR, "Unable to save data file: " + ex.Message);
            }
        }
        /// <summary>
        /// saves this object to stream
        /// </summary>
        /// <param name="aStream"></param>
        public static void SaveToStream(DataStorage ds, Stream aStream)
        {
            // Serializes into a memory buffer, rewinds it, and compresses it into aStream; the
            // flag is cleared only when every step succeeds, and failures are logged rather than
            // thrown.
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    List<Type> knw = GeneralUtility.GetKnownTypes();
                    DataContractSerializer ser = new DataContractSerializer(ds.GetType(), knw);
                    ser.WriteObject(ms, ds);
                    // Rewinds so that Compress reads the serialized XML from its start.
                    ms.Position = 0;

                    CompressionUtility.Compress(ms, aStream);
                    ms.Close();
                }
                ds._hasChanged = false;
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.ERROR, "Unable to save into stream: " + ex.Message);
            }
        }
        /// <summary>
        /// Replaces each local language whose ObjectID matches an incoming one, or appends it, with
        /// no date comparison; incoming items are not queued for commit.
        /// </summary>
        public void UpdateLanguagesFromServer(List<Languages> langList)
        {
            foreach (Languages upd_lang in langList)
            {
                int index = LanguagesList.FindIndex(aLanguage => upd_lang.ObjectID.Equals(aLanguage.ObjectID));
                if (index != -1)
                {
                    LanguagesList[index] = upd_lang;
                }
                else
                {
                    LanguagesList.Add(upd_lang);
                }
            }
            // Marks the storage modified whenever the incoming list is non-empty, even if every
            // item matched an identical local one.
            if (langList.Count > 0)
            {
                SetModified();
            }
        }
        /// <summary>
        /// Returns null when no language has that ID.
        /// </summary>
        public Languages GetLanguage(Guid lngID)
        {
            Languages result = _langs.Find(a => a.ObjectID.Equals(lngID));
            return result;
        }
        /// <summary>
        /// Returns null if _defaultLanguageID matches no language in the list.
        /// </summary>
        public Languages GetDefaultLanguage()
        {
            return GetLanguage(_defaultLanguageID);
        }
        /// <summary>
        /// Same merge as for languages: match by ObjectID, replace or append, with no date check.
        /// </summary>
        public void UpdateLocationsFromServer(List<Locations> locList)
        {
            foreach (Locations upd_loc in locList)
            {
                int index = LocationsList.FindIndex(aLocation => upd_loc.ObjectID.Equals(aLocation.ObjectID));
                if (index != -1)
                {
                    LocationsList[index] = upd_loc;
                }
                else
                {
                    LocationsList.Add(upd_loc);
                }
            }
            if (locList.Count > 0)
            {
                SetModified();
            }
        }
        /// <summary>
        /// Same unconditional merge by ObjectID as for languages and locations.
        /// </summary>
        public void UpdateBannersFromServer(List<Banners> banList)
        {
            foreach (Banners upd_banner in banList)
            {
                int index = BannersList.FindIndex(aBanner => upd_banner.ObjectID.Equals(aBanner.ObjectID));
                if (index != -1)
                {
                    BannersList[index] = upd_banner;
                }
                else
                {
                    BannersList.Add(upd_banner);
                }
            }
            if (banList.Count > 0)
            {
                SetModified();
            }
        }
        /// <summary>
        /// Queues the banner and appends it without checking for an existing entry with the same
        /// ObjectID.
        /// </summary>
        public void AddBanner(Banners bnToAdd)
        {
            CommitObject(bnToAdd);
            _banners.Add(bnToAdd);
            SetModified();
        }
        /// <summary>
        /// Soft delete: the banner stays in the list with ObjectState -1 and is queued so the
        /// removal can be sent; if no banner has that ID, nothing is changed or queued.
        /// </summary>
        public void RemoveBanner(Banners bnToRemove)
        {
            int index = _banners.FindIndex(aBn => bnToRemove.ObjectID.Equals(aBn.ObjectID));
            if (index == -1)
            {
                return;
            }
            // Marking first means the queued object carries the removed state when CommitObject
            // stores it.
            bnToRemove.ObjectState = -1;
            bnToRemove.SetModified();
            CommitObject(bnToRemove);
            _banners[index] = bnToRemove;
            SetModified();
        }
        /// <summary>
        /// Replaces the stored entry with the given object and queues it; an unknown ID is ignored.
        /// </summary>
        public void ModifyBanner(Banners bnToModify)
        {
            int index = _banners.FindIndex(aBn => bnToModify.ObjectID.Equals(aBn.ObjectID));
            if (index == -1)
            {
                return;
            }
            CommitObject(bnToModify);
            _banners[index] = bnToModify;
            SetModified();
        }
        public Banners GetBanner(Guid bannerID)
        {
            Banners result = _banners.Find(a => a.ObjectID.Equals(bannerID));
            return result;
        }
        /// <summary>
        /// Unlike the language, location and banner merges, a matching local item is replaced only
        /// when its DateEdit is not later than the incoming one.
        /// </summary>
        public void UpdateSearchProvidersFromServer(List<SearchProviders> spList)
        {
            foreach (SearchProviders upd_searchProvider in spList)
            {
                int index = SearchProvidersList.FindIndex(aSearchProvider => upd_searchProvider.ObjectID.Equals(aSearchProvider.ObjectID));
                if (index != -1)
                {
                    SearchProviders cur_searchProvider = SearchProvidersList[index];
                    // Example: local DateEdit 10:05 and incoming 10:00 keeps the local item; equal
                    // times let the server copy win.
                    if (cur_searchProvider.DateEdit <= upd_searchProvider.DateEdit)
                    {
                        SearchProvidersList[index] = upd_searchProvider;
                    }
                }
                else
                {
                    SearchProvidersList.Add(upd_searchProvider);
                }
            }
            if (spList.Count > 0)
            {
                SetModified();
            }
        }
        /// <summary>
        /// Queues and appends with no duplicate check, as AddBanner does.
        /// </summary>
        public void AddSearchProvider(SearchProviders spToAdd)
        {
            CommitObject(spToAdd);
            _searchProviders.Add(spToAdd);
            SetModified();
        }
        /// <summary>
        /// Soft delete with ObjectState -1, in the same way as RemoveBanner.
        /// </summary>
        public void RemoveSearchProvider(SearchProviders spToRemove)
        {
            int index = _searchProviders.FindIndex(aSp => spToRemove.ObjectID.Equals(aSp.ObjectID));
            if (index == -1)
            {
                return;
            }
            spToRemove.ObjectState = -1;
            spToRemove.SetModified();
            CommitObject(spToRemove);
            _searchProviders[index] = spToRemove;
            SetModified();
        }
        /// <summary>
        /// Replaces and queues only when the ID already exists in the list.
        /// </summary>
        public void ModifySearchProvider(SearchProviders spToModify)
        {
            int index = _searchProviders.FindIndex(aSp => spToModify.ObjectID.Equals(aSp.ObjectID));
            if (index == -1)
            {
                return;
            }
            CommitObject(spToModify);
            _searchProviders[index] = spToModify;
            SetModified();
        }
        public SearchProviders GetSearchProvider(Guid spID)
        {
            SearchProviders result = _searchProviders.Find(a => a.ObjectID.Equals(spID));
            return result;
        }
        /// <summary>
        /// Date-guarded merge: the incoming label replaces a local one only when the local DateEdit
        /// is not later.
        /// </summary>
        public void UpdateLabelsFromServer(List<Labels> lbList)
        {
            foreach (Labels upd_lbl in lbList)
            {
                int index = LabelsList.FindIndex(aLabel => upd_lbl.ObjectID.Equals(aLabel.ObjectID));
                if (index != -1)
                {
                    Labels cur_lbl = LabelsList[index];
                    if (cur_lbl.DateEdit <= upd_lbl.DateEdit)
                    {
                        LabelsList[index] = upd_lbl;
                    }
                }
                else
                {
                    LabelsList.Add(upd_lbl);
                }
            }
            if (lbList.Count > 0)
            {
                SetModified();
            }
        }
        /// <summary>
        /// Queues and appends with no duplicate check.
        /// </summary>
        public void AddLabel(Labels lblToAdd)
        {
            CommitObject(lblToAdd);
            _labels.Add(lblToAdd);
            SetModified();
        }
        /// <summary>
        /// Soft delete with ObjectState -1, as for the other lists.
        /// </summary>
        public void RemoveLabel(Labels lblToRemove)
        {
            int index = _labels.FindIndex(aLbl => lblToRemove.ObjectID.Equals(aLbl.ObjectID));
            if (index == -1)
            {
                return;
            }
            lblToRemove.ObjectState = -1;
            lblToRemove.SetModified();
            CommitObject(lblToRemove);
            _labels[index] = lblToRemove;
            SetModified();
        }
        /// <summary>
        /// Replaces and queues only an existing label; unknown IDs are ignored.
        /// </summary>
        public void ModifyLabel(Labels lblToModify)
        {
            int index = _labels.FindIndex(aLbl => lblToModify.ObjectID.Equals(aLbl.ObjectID));
            if (index == -1)
            {
                return;
            }
            CommitObject(lblToModify);
            _labels[index] = lblToModify;
            SetModified();
        }
        public Labels GetLabel(Guid lblID)
        {
            Labels result = _labels.Find(a => a.ObjectID.Equals(lblID));
            return result;
        }
        /// <summary>
        /// Date-guarded merge in the same way as labels and search providers.
        /// </summary>
        public void UpdateIconsFromServer(List<Icons> icoList)
        {
            foreach (Icons upd_ico in icoList)
            {
                int index = IconsList.FindIndex(aIcon => upd_ico.ObjectID.Equals(aIcon.ObjectID));
                if (index != -1)
                {
                    Icons cur_ico = IconsList[index];
                    if (cur_ico.DateEdit <= upd_ico.DateEdit)
                    {
                        IconsList[index] = upd_ico;
                    }
                }
                else
                {
                    IconsList.Add(upd_ico);
                }
            }
            if (icoList.Count > 0)
            {
                SetModified();
            }
        }
        public void AddIcon(Icons icoToAdd)
        {
            CommitObject(icoToAdd);
            _icons.Add(icoToAdd);
            SetModified();
        }
        /// <summary>
        /// Soft delete with ObjectState -1; an unknown icon is left alone.
        /// </summary>
        public void RemoveIcon(Icons icoToRemove)
        {
            int index = _icons.FindIndex(aIco => icoToRemove.ObjectID.Equals(aIco.ObjectID));
            if (index == -1)
            {
                return;
            }
            icoToRemove.ObjectState = -1;
            icoToRemove.SetModified();
            CommitObject(icoToRemove);
            _icons[index] = icoToRemove;
            SetModified();
        }
        public void ModifyIcon(Icons icoToModify)
        {
            int index = _icons.FindIndex(aIco => icoToModify.ObjectID.Equals(aIco.ObjectID));
            if (index == -1)
            {
                return;
            }
            CommitObject(icoToModify);
            _icons[index] = icoToModify;
            SetModified();
        }
        public Icons GetIcon(Guid iconID)
        {
            Icons result = _icons.Find(a => a.ObjectID.Equals(iconID));
            return result;
        }
        /// <summary>
        /// Date-guarded merge: a local shortcut edited later than the incoming copy is kept.
        /// </summary>
        public void UpdateShortcutsFromServer(List<Shortcuts> shList)
        {
            foreach (Shortcuts upd_shortcut in shList)
            {
                int index = ShortcutsList.FindIndex(aShortcut => upd_shortcut.ObjectID.Equals(aShortcut.ObjectID));
                if (index != -1)
                {
                    Shortcuts cur_shortcut = ShortcutsList[index];
                    if (cur_shortcut.DateEdit <= upd_shortcut.DateEdit)
                    {
                        ShortcutsList[index] = upd_shortcut;
                    }
                }
                else
                {
                    ShortcutsList.Add(upd_shortcut);
                }
            }
            if (shList.Count > 0)
            {
                SetModified();
            }
        }
        public void AddShortcut(Shortcuts shAdd)
        {
            CommitObject(shAdd);
            _shortcuts.Add(shAdd);
            SetModified();
        }
        /// <summary>
        /// Soft delete with ObjectState -1; the shortcut stays in the list and is queued.
        /// </summary>
        public void RemoveShortcut(Shortcuts shToRemove)
        {
            int index = _shortcuts.FindIndex(aShortcut => shToRemove.ObjectID.Equals(aShortcut.ObjectID));
            if (index == -1)
            {
                return;
            }
            shToRemove.ObjectState = -1;
            shToRemove.SetModified();
            CommitObject(shToRemove);
            _shortcuts[index] = shToRemove;
            SetModified();
        }
        public void ModifyShortcut(Shortcuts shToModify)
        {
            int index = _shortcuts.FindIndex(aShortcut => shToModify.ObjectID.Equals(aShortcut.ObjectID));
            if (index == -1)
            {
                return;
            }
            CommitObject(shToModify);
            _shortcuts[index] = shToModify;
            SetModified();
        }
        public Shortcuts GetShortcut(Guid shID)
        {
            Shortcuts result = _shortcuts.Find(a => a.ObjectID.Equals(shID));
            return result;
        }
        /// <summary>
        /// Users are keyed by UserLogin, so storing a user whose login already exists replaces the
        /// earlier object.
        /// </summary>
        public void SetUser(Users usr)
        {
            if (_userDic.ContainsKey(usr.UserLogin))
            {
                _userDic[usr.UserLogin] = usr;
            }
            else
            {
                _userDic.Add(usr.UserLogin, usr);
            }
            SetModified();
        }
        /// <summary>
        /// Looks up by login and returns null when it is absent instead of throwing.
        /// </summary>
        public Users GetUser(string aStrUsername)
        {
            if (_userDic.ContainsKey(aStrUsername))
            {
                return _userDic[aStrUsername];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// True when any queued object has a UserCreate that is set and equal to Guid.Empty;
        /// objects with no UserCreate do not count.
        /// </summary>
        public bool HasAnonymousObjects()
        {
            lock(_commitLock)
            {
                foreach (BaseObject baseObj in _objectsToCommit.Values)
                {
                    if (baseObj.UserCreate != null && baseObj.UserCreate == Guid.Empty)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reports whether an object with this ID is still in the commit queue.
        /// </summary>
        public bool IsPendingToSend(Guid bObjID)
        {
            return _objectsToCommit.ContainsKey(bObjID);
        }
        /// <summary>
        /// Adds the object to the queue or replaces the pending entry with the same ID, then marks
        /// the storage modified.
        /// </summary>
        public void CommitObject(BaseObject bObj)
        {
            lock (_commitLock)
            {
                if (_objectsToCommit.ContainsKey(bObj.ObjectID))
                {
                    BaseObject dtobj = _objectsToCommit[bObj.ObjectID];
                    // A replacing object takes on the DateEdit of the entry already queued. For
                    // example, if X was queued with DateEdit 09:00 and is committed again carrying
                    // 09:30, the stored object ends up with 09:00.
                    if (dtobj.DateEdit != null)
                    {
                        bObj.DateEdit = dtobj.DateEdit;
                    }
                    _objectsToCommit[bObj.ObjectID] = bObj;
                }
                else
                {
                    _objectsToCommit.Add(bObj.ObjectID, bObj);
                }
            }
            SetModified();
        }
        /// <summary>
        /// Holding the lock across the loop keeps the batch together; the nested lock inside
        /// CommitObject is allowed because Monitor locks are re-entrant on the same thread.
        /// </summary>
        public void CommitObjects(List<BaseObject> bObjList)
        {
            lock (_commitLock)
            {
                foreach (BaseObject bObj in bObjList)
                {
                    CommitObject(bObj);
                }
            }
        }
        /// <summary>
        /// Removes from the queue every object that has a DateEdit and was created by curUser,
        /// grouping objects that reference one another into the same list; the other objects stay
        /// queued. Each inner list is one group, in reversed insertion order.
        /// </summary>
        public List<List<BaseObject>> ExtractCommitedObjects(Users curUser)
        {
            List<List<BaseObject>> result = new List<List<BaseObject>>();
            lock (_commitLock)
            {
                // Maps each ObjectID already placed in a group to the list currently holding it;
                // after a merge, all members point at the surviving list.
                Dictionary<Guid, List<BaseObject>> crossRefCheckDictionary = new Dictionary<Guid, List<BaseObject>>();
                // Holds the IDs of the entries that opened a group. An opener is dropped from here
                // once its group is absorbed by another, so each surviving group is emitted
                // once through its remaining key.
                Dictionary<Guid, List<BaseObject>> newGroups = new Dictionary<Guid, List<BaseObject>>();
                foreach (BaseObject bObj in _objectsToCommit.Values)
                {
                    List<BaseObject> currentResult = null;
                    // An object already reached through an earlier reference was checked when it
                    // was added, so it joins that group instead of opening a new one.
                    if (crossRefCheckDictionary.ContainsKey(bObj.ObjectID))
                    {
                        currentResult = crossRefCheckDictionary[bObj.ObjectID];

                    }
                    else
                    {
                        // An object with no DateEdit, no UserCreate, or a creator other than
                        // curUser opens no group and stays in the queue, unless a later group
                        // absorbs it through a reference.
                        if (bObj.DateEdit == null)
                        {
                            continue;
                        }
                        if (bObj.UserCreate == null)
                        {
                            continue;
                        }
                        if (!bObj.UserCreate.Value.Equals(curUser.ObjectID))
                        {
                            continue;
                        }
                        currentResult = new List<BaseObject>();
                        currentResult.Add(bObj);
                        crossRefCheckDictionary.Add(bObj.ObjectID, currentResult);
                        newGroups.Add(bObj.ObjectID, currentResult);
                    }
                    // Each reference either merges another group into this one or pulls in a
                    // queued object that is not yet grouped.
                    List<Guid> referencedObjectIDs = bObj.GetReferences();
                    foreach (Guid refObjID in referencedObjectIDs)
                    {
                        if (crossRefCheckDictionary.ContainsKey(refObjID))
                        {
                            List<BaseObject> anotherResult = crossRefCheckDictionary[refObjID];
                            // Skips references to objects already in this same group, so a list is
                            // never appended to itself.
                            if (anotherResult != currentResult)
                            {
                                currentResult.AddRange(anotherResult);
                                foreach (BaseObject xobj in anotherResult)
                                {
                                    crossRefCheckDictionary[xobj.ObjectID] = currentResult;
                                    // The current entry's group has absorbed another. Dropping
                                    // the absorbed opener's key from newGroups keeps the merged
                                    // list from being emitted twice. For example, if A opens a
                                    // group, B opens one, and B references A, only B's key
                                    // remains, and its list holds B and A.
                                    if (newGroups.ContainsKey(xobj.ObjectID))
                                    {
                                        newGroups.Remove(xobj.ObjectID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A referenced ID that is not in the queue, or that fails the date and
                            // creator checks, is ignored and does not block the group.
                            if (_objectsToCommit.ContainsKey(refObjID))
                            {
                                BaseObject refObj = _objectsToCommit[refObjID];
                                if (refObj.DateEdit != null)
                                {
                                    if (refObj.UserCreate != null)
                                    {
                                        if (refObj.UserCreate.Value.Equals(curUser.ObjectID))
                                        {
                                            // The referenced object enters this group without
                                            // opening its own, so newGroups never holds its key.
                                            currentResult.Add(refObj);
                                            crossRefCheckDictionary.Add(refObjID, currentResult);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Each remaining key in newGroups names one surviving group; its members leave the
                // queue here.
                foreach (Guid bObjID in newGroups.Keys)
                {
                    List<BaseObject> groupResult = crossRefCheckDictionary[bObjID];
                    foreach (BaseObject bObjInGroup in groupResult)
                    {
                        _objectsToCommit.Remove(bObjInGroup.ObjectID);
                    }
                    // Reversing puts objects added later first; in the example above, the emitted
                    // list becomes A then B, so the referenced object comes before the one that
                    // refers to it.
                    groupResult.Reverse();
                    result.Add(groupResult);
                }
            }
            // Only a non-empty extraction changes the queue, so only then is the storage marked
            // modified.
            if (result.Count > 0)
            {
                SetModified();
            }
            return result;
        }
    }
}
