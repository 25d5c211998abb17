using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using RenmeVio.Communication.ServiceModel;
using RenmeVio.Communication.ServiceModel.Utilities;
using RenmeVio.Communication.WCFClient;
using RenmeVio.Communication.WCFClient.Register;
using RenmeVio.Communication.WCFClient.UserRelated;
using RenmeVio.Core;
using RenmeVio.Data.Events;
using RenmeVio.Data.Exceptions;
using RenmeVio.Data.Utilities;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Faults;
using RenmeVio.Tools;

namespace RenmeVio.Data
{
    /// <summary>
    /// The program's way to its data: it holds the local data storage, the current user, location
    /// and language, builds the view objects through the managers, turns view edits into queued
    /// records, and talks to the server (registration, accounts, updates, commits).
    /// </summary>
    public static class DataManager
    {
        #region Events
        /// <summary>
        /// Raised on the worker thread before and after each background job.
        /// </summary>
        public static event EventHandler WorkStarted;
        public static event EventHandler WorkFinished;
        /// <summary>
        /// Raised on the worker thread after an update has been merged and the views rebuilt.
        /// </summary>
        public static event EventHandler DataUpdated;
        /// <summary>
        /// Raised when neither the data file nor its backup can be read. A handler may restore the
        /// file; it is read once more afterwards, and an empty storage is used if that fails too.
        /// </summary>
        public static event EventHandler DataFileReadFailed;
        /// <summary>
        /// Raised when the server cannot be reached at login: a handler that recognises the name
        /// and password sets IsVerified, and the user is then signed in with the stored account.
        /// </summary>
        public static event VerifyUserEventHandler VerifyUser;
        public static event RegistrationFailedEventHandler RegistrationFailed;
        /// <summary>
        /// Raised after an update that brought common shortcuts not stored before, with their ids.
        /// </summary>
        public static event CommonShortcutsUpdatedEventHandler CommonShortcutsUpdated;
        #endregion

        /// <summary>
        /// The LORRAVAN class names asked of the server (the common package and the user's own
        /// objects).
        /// </summary>
        private static readonly List<string> CommonTypes = new List<string> { "Languages", "Locations", "Banners", "SearchProviders", "Labels", "Icons", "Shortcuts" };
        private static readonly List<string> UserTypes = new List<string> { "Banners", "SearchProviders", "Labels", "Icons", "Shortcuts" };

        /// <summary>
        /// Guards the storage and the views; background jobs take _workSync so they run one at a
        /// time.
        /// </summary>
        private static readonly object _sync = new object();
        private static readonly object _workSync = new object();

        private static DataStorage _ds = new DataStorage();
        private static readonly Users _anonymousUser = new Users();
        private static Users _curUser = _anonymousUser;
        private static string _userName;
        private static string _password;
        private static Guid _locationID;
        private static Guid _languageID;

        #region Properties
        public static bool IsRegistered
        {
            get { return Ticket != null; }
        }

        /// <summary>
        /// The registration ticket every server call carries (the program's update check too).
        /// </summary>
        public static Registrations Ticket
        {
            get { return _ds.Ticket; }
        }

        /// <summary>
        /// The owner the server gave this installation at registration (Guid.Empty before). Objects
        /// it created are visible to every user of the installation.
        /// </summary>
        public static Guid InstallationOwnerID
        {
            get { Registrations ticket = Ticket; return ticket != null ? ticket.RegistrationsUserID : Guid.Empty; }
        }

        public static IEnumerable<Shortcut> ShortcutRoots
        {
            get { return ShortcutManager.Current.AllShortcutRoots.Values; }
        }

        public static IEnumerable<SearchProvider> SearchProviders
        {
            get { return SearchProviderManager.Current.AllSearchProviders.Values; }
        }

        /// <summary>
        /// The banners in their display order.
        /// </summary>
        public static IEnumerable<Banner> Banners
        {
            get { return BannerManager.Current.AllBanners.Values.OrderBy(b => b.Order).ToList(); }
        }

        public static IEnumerable<Icon> Icons
        {
            get { return IconManager.Current.AllIcons.Values; }
        }

        public static IEnumerable<Language> Languages
        {
            get { return LanguageManager.AllLanguages.Values; }
        }

        public static Location LocationsRoot
        {
            get { return LocationManager.LocationRoot; }
        }
        #endregion

        #region Data file and views
        /// <summary>
        /// Loads the data file (DataStorage.Load falls back to the backup) and builds the views.
        /// </summary>
        public static void CheckDataStorages()
        {
            DataStorage ds = LoadDataStorage();
            if (ds == null)
            {
                Raise(DataFileReadFailed);
                ds = LoadDataStorage() ?? new DataStorage();
            }
            lock (_sync)
            {
                _ds = ds;
                if (_languageID == Guid.Empty)
                    _languageID = ds.DefaultLanguageID;
            }
            RefreshAll();
        }

        private static DataStorage LoadDataStorage()
        {
            try
            {
                return DataStorage.Load();
            }
            catch (Exception)
            {
                // DataStorage.Load has logged the reason.
                return null;
            }
        }

        public static void SaveData()
        {
            lock (_sync)
                DataStorage.Save(_ds);
        }

        public static void SetCurrentLocation(Guid aLocationID)
        {
            _locationID = aLocationID;
            RefreshShortcuts();
        }

        public static void SetCurrentLanguage(Guid aLanguageID)
        {
            _languageID = aLanguageID;
            RefreshShortcuts();
        }

        /// <summary>
        /// Rebuilds every view, the ones others refer to first.
        /// </summary>
        private static void RefreshAll()
        {
            lock (_sync)
            {
                LanguageManager.CreateViewLanguages(_ds.LanguagesList);
                LocationManager.CreateViewLocations(_ds.LocationsList);
                LabelManager.Current.CreateViewLabels(_ds.LabelsList, _curUser, InstallationOwnerID);
                RefreshIcons();
                RefreshBanners();
                RefreshSearchProviders();
                RefreshShortcuts();
            }
        }

        public static void RefreshShortcuts()
        {
            lock (_sync)
                ShortcutManager.Current.CreateViewShortcuts(_ds.ShortcutsList, _curUser, InstallationOwnerID, ref _locationID, ref _languageID, LabelManager.Current, IconManager.Current);
        }

        public static void RefreshSearchProviders()
        {
            lock (_sync)
                SearchProviderManager.Current.AllSearchProviders = SearchProvidersUtilities.CreateViewSearchProviders(_ds.SearchProvidersList, _curUser, InstallationOwnerID, IconManager.Current);
        }

        public static void RefreshBanners()
        {
            lock (_sync)
                BannerManager.Current.CreateViewBanners(_ds.BannersList, _curUser, InstallationOwnerID);
        }

        public static void RefreshIcons()
        {
            lock (_sync)
                IconManager.Current.CreateViewIcons(_ds.IconsList, _curUser, InstallationOwnerID);
        }

        /// <summary>
        /// The shortcut roots for a location and language other than the current ones.
        /// </summary>
        public static List<Shortcut> GetShortcutsRoots(Location aLocation, Language aLanguage)
        {
            Dictionary<Guid, Shortcut> all;
            lock (_sync)
                return ShortcutManager.GetShortcutRoots(_ds.ShortcutsList, _curUser, InstallationOwnerID,
                    aLocation == null ? Guid.Empty : aLocation.Id, aLanguage == null ? Guid.Empty : aLanguage.Id,
                    LabelManager.Current, IconManager.Current, out all);
        }

        /// <summary>
        /// The roots of every shortcut the current user may see, whatever their location or language.
        /// </summary>
        public static List<Shortcut> GetAllUsersShortcutRoots()
        {
            lock (_sync)
                return ShortcutManager.GetShortcutsForUser(_ds.ShortcutsList, _curUser, InstallationOwnerID, LabelManager.Current, IconManager.Current);
        }
        #endregion

        #region User's objects
        // Each edit is copied into its record (a new one, or the stored one) as the current user's,
        // and the storage queues it for the next commit.

        public static void AddUserShortcut(Shortcut aShortcut)
        {
            Shortcuts rec = new Shortcuts();
            rec.DateCreate = aShortcut.DateCreate;
            lock (_sync)
            {
                ShortcutUtilities.FillData(aShortcut, ref rec, _curUser);
                _ds.AddShortcut(rec);
            }
        }

        public static void ModifyUserShortcut(Shortcut aShortcut)
        {
            lock (_sync)
                _ds.ModifyShortcut(StoredShortcut(aShortcut));
        }

        public static void RemoveUserShortcut(Shortcut aShortcut)
        {
            lock (_sync)
                _ds.RemoveShortcut(StoredShortcut(aShortcut));
        }

        /// <summary>
        /// The stored record refilled from the view.
        /// </summary>
        private static Shortcuts StoredShortcut(Shortcut aShortcut)
        {
            Shortcuts rec = _ds.GetShortcut(aShortcut.Id) ?? new Shortcuts();
            ShortcutUtilities.FillData(aShortcut, ref rec, _curUser);
            return rec;
        }

        public static void AddSearchProvider(SearchProvider aSearchProvider)
        {
            SearchProviders rec = new SearchProviders();
            lock (_sync)
            {
                SearchProvidersUtilities.FillData(aSearchProvider, ref rec, _curUser);
                _ds.AddSearchProvider(rec);
            }
        }

        public static void ModifySearchProvider(SearchProvider aSearchProvider)
        {
            lock (_sync)
                _ds.ModifySearchProvider(StoredSearchProvider(aSearchProvider));
        }

        public static void RemoveSearchProvider(SearchProvider aSearchProvider)
        {
            lock (_sync)
                _ds.RemoveSearchProvider(StoredSearchProvider(aSearchProvider));
        }

        private static SearchProviders StoredSearchProvider(SearchProvider aSearchProvider)
        {
            SearchProviders rec = _ds.GetSearchProvider(aSearchProvider.Id) ?? new SearchProviders();
            SearchProvidersUtilities.FillData(aSearchProvider, ref rec, _curUser);
            return rec;
        }

        public static void AddBanner(Banner aBanner)
        {
            Banners rec = new Banners();
            lock (_sync)
            {
                BannersUtilities.FillData(aBanner, ref rec, _curUser);
                _ds.AddBanner(rec);
            }
        }

        public static void ModifyBanner(Banner aBanner)
        {
            lock (_sync)
                _ds.ModifyBanner(StoredBanner(aBanner));
        }

        public static void RemoveBanner(Banner aBanner)
        {
            lock (_sync)
                _ds.RemoveBanner(StoredBanner(aBanner));
        }

        private static Banners StoredBanner(Banner aBanner)
        {
            Banners rec = _ds.GetBanner(aBanner.Id) ?? new Banners();
            BannersUtilities.FillData(aBanner, ref rec, _curUser);
            return rec;
        }

        public static void AddIcon(Icon aIcon)
        {
            Icons rec = new Icons();
            lock (_sync)
            {
                IconsUtilities.FillData(aIcon, ref rec, _curUser);
                _ds.AddIcon(rec);
            }
        }

        public static void RemoveIcon(Icon aIcon)
        {
            lock (_sync)
            {
                Icons rec = _ds.GetIcon(aIcon.Id) ?? new Icons();
                IconsUtilities.FillData(aIcon, ref rec, _curUser);
                _ds.RemoveIcon(rec);
            }
        }
        #endregion

        #region Registration and accounts
        /// <summary>
        /// Registers the installation with the server and keeps the ticket in the data file. Any
        /// failure is returned (and raised as RegistrationFailed) rather than thrown.
        /// </summary>
        public static RegistrationResult RegisterApplication()
        {
            RegistrationResult result = RegistrationResult.Succeed;
            try
            {
                Versions version = _ds.CurrentVersion ?? new Versions { VersionsNumber = typeof(DataManager).Assembly.GetName().Version.ToString() };
                Guid owner = InstallationOwnerID;
                Registrations ticket = Call(WCFClient.GetRegisterClient(), c => c.Register(owner, ref version));
                lock (_sync)
                {
                    _ds.Ticket = ticket;
                    _ds.CurrentVersion = version;
                    _ds.SetModified();
                    DataStorage.Save(_ds);
                }
            }
            catch (EndpointNotFoundException)
            {
                result = RegistrationResult.ServerInaccessible;
            }
            catch (FaultException<ApplicationRegistrationFault>)
            {
                result = RegistrationResult.WrongRegistrationTicket;
            }
            catch (FaultException)
            {
                result = RegistrationResult.UnknownErrorOnServer;
            }
            catch (Exception ex)
            {
                result = ex is CommunicationException || ex is TimeoutException
                    ? RegistrationResult.ConnectionError : RegistrationResult.UnknownErrorOnClient;
                LTEventLog.Write(LTEventLog.MessageType.Error, "Registration failed: " + ex.Message);
            }
            if (result != RegistrationResult.Succeed && RegistrationFailed != null)
                RegistrationFailed(null, new RegistrationFailedEventArgs(result));
            return result;
        }

        /// <summary>
        /// Creates an account on the server. The new user still has to log in.
        /// </summary>
        public static void TryCreateNewUser(string aUserName, string aPassword, string aEMail, Guid aDefaultLocationID, CultureInfo aCulture)
        {
            Language language = LanguageManager.GetLanguageByCulture(aCulture);
            UserAuthData data = new UserAuthData
            {
                UserName = aUserName,
                Password = aPassword,
                Email = aEMail,
                LocationID = aDefaultLocationID,
                LanguageID = language != null ? language.Id : Guid.Empty,
                Ticket = _ds.Ticket
            };
            try
            {
                Call(WCFClient.GetRegisterClient(), c => c.RegisterNewUser(data));
            }
            catch (FaultException<MembershipCreateFault> ex)
            {
                throw new UserCreateException(ex.Detail.CreateStatus);
            }
            catch (FaultException<GeneralFault>)
            {
                throw new GeneralException();
            }
        }

        /// <summary>
        /// Signs the user in, keeps the account in the data file for offline logins, fills in the
        /// user's id, e-mail and default location, and rebuilds the views for the user.
        /// </summary>
        public static void PerformLogin(User aUser)
        {
            Users account;
            try
            {
                byte[] token = GeneralUtility.CreateUserCredentialToken(aUser.UserName, aUser.Password);
                account = Call(WCFClient.GetAuthorizationClient(aUser.UserName, aUser.Password), c => c.Authenticate(_ds.Ticket, token));
            }
            catch (FaultException<UserAuthenticationFault> ex)
            {
                throw UserAuthenticationExceptionsFactory.GetException(ex.Detail);
            }
            catch (FaultException<GeneralFault>)
            {
                throw new GeneralException();
            }
            catch (Exception ex) when (ex is EndpointNotFoundException || ex is TimeoutException)
            {
                account = _ds.GetUser(aUser.UserName);
                VerifyUserEventArgs args = new VerifyUserEventArgs(aUser.UserName, aUser.Password);
                if (account != null && VerifyUser != null)
                    VerifyUser(null, args);
                if (!args.IsVerified)
                    throw;
            }

            lock (_sync)
            {
                _ds.SetUser(account);
                DataStorage.Save(_ds);
                _curUser = account;
                _userName = aUser.UserName;
                _password = aUser.Password;
            }
            aUser.Id = account.ObjectID;
            aUser.EMail = account.ContactEMail;
            if (account.UserDefaultLocationID != null)
                aUser.DefaultLocationId = account.UserDefaultLocationID.Value;
            RefreshAll();
        }

        public static void PerformLogout()
        {
            lock (_sync)
            {
                _curUser = _anonymousUser;
                _userName = null;
                _password = null;
            }
            RefreshAll();
        }
        #endregion

        #region Background work
        /// <summary>
        /// Fetches the common data for the current location and language and, when a user is
        /// signed in, that user's objects, each changed since the last update; merges them into the
        /// storage, saves it and rebuilds the views.
        /// </summary>
        public static void PerformBackgroundUpdate()
        {
            RunInBackground(UpdateFromServer);
        }

        /// <summary>
        /// Updates only when the shortcuts of the current location and language were never fetched.
        /// </summary>
        public static void PerformBackgroundUpdateIfNeeded()
        {
            bool isNeeded;
            lock (_sync)
                isNeeded = _ds.DatesOfUpdate.GetDateForShortcuts(_languageID, _locationID) == UpdateDatesStorage.MIN_DATE;
            if (isNeeded)
                PerformBackgroundUpdate();
        }

        /// <summary>
        /// Sends the signed-in user's queued objects, group by group. Groups not sent stay queued.
        /// </summary>
        public static void PerformBackgroundCommit()
        {
            RunInBackground(CommitToServer);
        }

        private static void RunInBackground(Action aWork)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                lock (_workSync)
                {
                    Raise(WorkStarted);
                    try
                    {
                        aWork();
                    }
                    catch (Exception ex)
                    {
                        LTEventLog.Write(LTEventLog.MessageType.Error, "Background work failed: " + ex.Message);
                    }
                    finally
                    {
                        Raise(WorkFinished);
                    }
                }
            });
        }

        private static void UpdateFromServer()
        {
            Registrations ticket;
            Users user;
            Guid locID, lngID;
            DateTime shortcutsSince, since, userSince;
            byte[] token = null;
            lock (_sync)
            {
                ticket = _ds.Ticket;
                user = _curUser;
                locID = _locationID;
                lngID = _languageID;
                shortcutsSince = _ds.DatesOfUpdate.GetDateForShortcuts(lngID, locID);
                since = _ds.DatesOfUpdate.LastUpdatedPackage;
                userSince = _ds.DatesOfUpdate.GetDateForUsersData(user.ObjectID);
                if (_userName != null)
                    token = GeneralUtility.CreateUserCredentialToken(_userName, _password);
            }
            if (ticket == null)
                return;

            DateTime requested = DateTime.UtcNow;
            List<BaseObject> common = Call(WCFClient.GetDataTransferClient(),
                c => Unpack(c.GetFullPackage(ticket, CommonTypes, locID, lngID, shortcutsSince, since)));
            List<BaseObject> own = token == null ? new List<BaseObject>() : Call(UserRelatedClient(),
                c => Unpack(c.GetUserObjects(ticket, UserTypes, userSince, token)));

            CommonShortcutsUpdatedEventArgs args = new CommonShortcutsUpdatedEventArgs();
            lock (_sync)
            {
                args.IDs = common.OfType<Shortcuts>().Where(s => _ds.GetShortcut(s.ObjectID) == null).Select(s => s.ObjectID).ToList();
                Merge(common);
                Merge(own);
                _ds.DatesOfUpdate.LastUpdatedPackage = requested;
                _ds.DatesOfUpdate.SetDateForShortcuts(lngID, locID, requested);
                if (token != null)
                    _ds.DatesOfUpdate.SetDateForUsersData(user.ObjectID, requested);
                _ds.SetModified();
                DataStorage.Save(_ds);
            }
            if (args.IDs.Count > 0 && CommonShortcutsUpdated != null)
                CommonShortcutsUpdated(args);
            RefreshAll();
            Raise(DataUpdated);
        }

        private static void Merge(List<BaseObject> aObjects)
        {
            _ds.UpdateLanguagesFromServer(aObjects.OfType<Languages>().ToList());
            _ds.UpdateLocationsFromServer(aObjects.OfType<Locations>().ToList());
            _ds.UpdateBannersFromServer(aObjects.OfType<Banners>().ToList());
            _ds.UpdateSearchProvidersFromServer(aObjects.OfType<SearchProviders>().ToList());
            _ds.UpdateLabelsFromServer(aObjects.OfType<Labels>().ToList());
            _ds.UpdateIconsFromServer(aObjects.OfType<Icons>().ToList());
            _ds.UpdateShortcutsFromServer(aObjects.OfType<Shortcuts>().ToList());
        }

        /// <summary>
        /// Reads a package: a List&lt;BaseObject&gt; written by SerializationUtility.Serialize with
        /// the LORRAVAN known types.
        /// </summary>
        private static List<BaseObject> Unpack(Stream aPackage)
        {
            return SerializationUtility.Deserialize<List<BaseObject>>(aPackage, GeneralUtility.GetKnownTypes()) ?? new List<BaseObject>();
        }

        private static void CommitToServer()
        {
            Registrations ticket;
            byte[] token;
            List<List<BaseObject>> groups;
            lock (_sync)
            {
                if (_ds.Ticket == null || _userName == null)
                    return;
                ticket = _ds.Ticket;
                token = GeneralUtility.CreateUserCredentialToken(_userName, _password);
                groups = _ds.ExtractCommitedObjects(_curUser);
            }
            if (groups.Count == 0)
                return;

            int sent = 0;
            try
            {
                Call(UserRelatedClient(), c =>
                {
                    for (; sent < groups.Count; sent++)
                        c.UpdateObjects(ticket, groups[sent], null, token);
                    return sent;
                });
            }
            finally
            {
                lock (_sync)
                {
                    // An object edited again meanwhile is queued already, with the newer data.
                    foreach (BaseObject obj in groups.Skip(sent).SelectMany(g => g))
                    {
                        if (!_ds.IsPendingToSend(obj.ObjectID))
                            _ds.CommitObject(obj);
                    }
                    DataStorage.Save(_ds);
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The user-related client with the known types its operations declare; see
        /// KnownTypesSerializerBehavior for why they are applied here.
        /// </summary>
        private static WHUserRelatedClient UserRelatedClient()
        {
            WHUserRelatedClient client = WCFClient.GetUserRelatedClient(_userName, _password);
            KnownTypesSerializerBehavior.Apply(client.Endpoint);
            return client;
        }

        /// <summary>
        /// Makes one call on a new client, then closes it, or aborts it when the call failed.
        /// </summary>
        internal static TResult Call<TClient, TResult>(TClient aClient, Func<TClient, TResult> aCall) where TClient : ICommunicationObject
        {
            try
            {
                TResult result = aCall(aClient);
                aClient.Close();
                return result;
            }
            catch
            {
                aClient.Abort();
                throw;
            }
        }

        private static void Raise(EventHandler aEvent)
        {
            if (aEvent != null)
                aEvent(null, EventArgs.Empty);
        }
        #endregion
    }
}
