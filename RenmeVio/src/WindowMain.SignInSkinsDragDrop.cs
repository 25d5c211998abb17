/*
 * Handles sign-in, sign-out and account creation for the main window, loads and applies skins,
 * saves panel-bar visibility, drives the tray icon and turns dropped links and files into shortcut
 * requests. Sign-in runs PerformLogin on a BackgroundWorker, and the _backgroundWorker_SignIn
 * field doubles as the in-progress flag. The worker hands any error back through a
 * UserSignInDialogData object, and the completion handler maps it to a localized message before
 * telling the LoginDialog the outcome. Skins come from an embedded XML map of owners to skin ids;
 * this map must be built before LoadSkins scans plug-in DLLs, which keeps only skins mapped to the
 * installation owner and always puts a built-in default first. Drops on the main window and on the
 * separate drop spot window share one pair of drag handlers that try several data formats in
 * order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using Forms = System.Windows.Forms;
using System.Windows.Threading;
using System.ServiceModel;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

using TorroRo.Settings;

using RenmeVio.Core;
using RenmeVio.Core.Skinning;
using RenmeVio.Data;
using RenmeVio.Localization;
using RenmeVio.Tools;
using RenmeVio.Utilities;
using RenmeVio.UI;
using RenmeVio.UI.Controls;
using RenmeVio.Data.Exceptions;

using Image = System.Windows.Controls.Image;

#endregion

namespace RenmeVio {
    #region WindowMain

    /// <summary>
    /// Implementation of RenmeVio Widget window.
    /// </summary>
    public partial class WindowMain : Window, ITopMostWindow {


        #region Helpers - Login

        /// <summary>
        /// Executes login dialog.
        /// </summary>
        /// <returns>true if user was logged in</returns>
        private bool ExecuteLoginDialog(bool aAutoIsOpenNewUserDialog)
        {
            // The dialog's stored-user list is persisted only when ShowDialog returns true. A
            // false or null result leaves saved users untouched and reports that nobody logged in.
            LoginDialog dialog = CreateAndSetup_LoginDialog(aAutoIsOpenNewUserDialog);
            bool? dialogResult = dialog.ShowDialog();
            if ((dialogResult.HasValue == true) && (dialogResult.Value == true)) {
                UserSettings.SaveListStoredUsers(dialog.StoredUsers);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// When the user chose not to save the password, the stored entry whose name matches the
        /// dialog's user name, ignoring case, has its password blanked before the list is saved.
        /// The handler then logs out on the data side, clears autologin, resets the login bar to
        /// the default user and returns the UI to its signed-out state.
        /// </summary>
        void LoginDialog_SignOut(object sender, RoutedEventArgs e)
        {
            LTEventLog.Write(LTEventLog.MessageType.Method);
            LoginDialog senderLoginDialog = sender as LoginDialog;
            if (senderLoginDialog != null) {
                try {
                    if (!senderLoginDialog.IsSavePassword) {
                        foreach (User storedUser in senderLoginDialog.StoredUsers) {
                            if (storedUser.UserName.Equals(senderLoginDialog.UserName, StringComparison.InvariantCultureIgnoreCase)) {
                                // Only the first matching entry is cleared; the break stops the
                                // scan.
                                storedUser.Password = string.Empty;
                                break;
                            }
                        }
                        UserSettings.SaveListStoredUsers(senderLoginDialog.StoredUsers);
                    }
                    DataManager.PerformLogout();
                    UserSettings.CurrentAutologinUserName = String.Empty;
                    if (_mainPanelL.LoginBar.CurrentUser != null) {
                        LTEventLog.Write(LTEventLog.MessageType.Session, "Successfully logout user: " + _mainPanelL.LoginBar.CurrentUser.Id);
                    }
                    // Setting DefaultUser is what makes IsLoggedIn false from here on. The calls
                    // that follow rebuild shortcuts, the search provider and the drop spot for
                    // that signed-out state.
                    _mainPanelL.LoginBar.CurrentUser = User.DefaultUser;
                    _mainPanelL.ShowLoginShield();
                    AssignMergedShortcutsToLetters();
                    SetSearchProviderForUnauthorized();
                    HideDropSpot();
                    e.Handled = true;
                } catch (Exception ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Error while trying to sign out: " + ex.Message);
                }
            }
        }

        void LoginDilaog_UserSigning(object sender, RoutedEventArgs e)
        {
            // A non-null worker means a sign-in is already running, so a second request is
            // ignored. The field is cleared by the completion handler or by
            // LoginDialog_CancelSign.
            if (_backgroundWorker_SignIn != null) return;
            LoginDialog loginDialog = e.OriginalSource as LoginDialog;
            if (loginDialog != null) {
                User currentUser = loginDialog.CurrentUser;
                if (currentUser != null) {
                    LTEventLog.Write(LTEventLog.MessageType.Session, "Sign in user :" + currentUser.Id);
                }
                // The DefaultUser placeholder is logged but never sent to PerformLogin.
                if ((currentUser != null) && (currentUser != User.DefaultUser)) {
                    _backgroundWorker_SignIn = new BackgroundWorker();
                    _backgroundWorker_SignIn.DoWork += BackgroundWorker_SignIn_DoWork;
                    _backgroundWorker_SignIn.RunWorkerCompleted += BackgroundWorker_SignIn_RunWorkerCompleted;
                    _backgroundWorker_SignIn.WorkerSupportsCancellation = true;
                    // The wrapper carries the user and dialog to the worker and brings back any
                    // error, so the completion handler knows which dialog to notify.
                    UserSignInDialogData argument = new UserSignInDialogData(currentUser, loginDialog);
                    _backgroundWorker_SignIn.RunWorkerAsync(argument);
                    e.Handled = true;
                }
            }
        }

        void LoginDialog_CancelSign(object sender, RoutedEventArgs e)
        {
            // Nulling the field right after CancelAsync makes
            // BackgroundWorker_SignIn_RunWorkerCompleted return at its first check. For a
            // cancelled attempt the dialog therefore gets no CompleteUserSigned call, and a new
            // sign-in may start at once.
            if (_backgroundWorker_SignIn != null) {
                _backgroundWorker_SignIn.CancelAsync();
                _backgroundWorker_SignIn = null;
                LTEventLog.Write(LTEventLog.MessageType.Session, "Cancel user signing-in.");
            }
        }

        /// <summary>
        /// Runs on a worker thread. Exceptions from PerformLogin are caught and stored on the
        /// argument instead of propagating, so RunWorkerCompleted sees no e.Error for them and maps
        /// them to messages itself.
        /// </summary>
        void BackgroundWorker_SignIn_DoWork(object sender, DoWorkEventArgs e)
        {
            UserSignInDialogData argument = e.Argument as UserSignInDialogData;
            if (argument != null) {
                try {
                    DataManager.PerformLogin(argument.User);
                } catch (Exception ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, ": " + ex.Message );
                    argument.Error = ex;
                }
                // Handing the argument back as the result is how the completion handler gets both
                // the dialog and any stored error.
                e.Result = e.Argument;
            }
        }

        void BackgroundWorker_SignIn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Returns early for a cancelled sign-in, because LoginDialog_CancelSign has already
            // cleared the field.
            if (_backgroundWorker_SignIn == null) return;
            try {
                bool isSignedSuccessfully = true;

                if (e.Error != null) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Error occured while signing-in.");
                    isSignedSuccessfully = false;
                }
                if (e.Cancelled) {
                    isSignedSuccessfully = false;
                }
                
                UserSignInDialogData argument = e.Result as UserSignInDialogData;
                if (argument != null) {

                    if (argument.Error != null) {
                        isSignedSuccessfully = false;

                        // These defaults apply to any exception type not matched below: an
                        // unknown-problem title paired with the raw exception message.
                        string errTitle = CulturedStringManager.Source.Err_UnknownProblem;
                        string errText = argument.Error.Message;

                        // The checks run in order and the first matching type wins. For a
                        // CommunicationException other than the two subtypes tested, the title
                        // changes but the text stays the raw message.
                        if (argument.Error is TimeoutException) {
                            errTitle = CulturedStringManager.Source.Communication_Err_ServerBusy;
                            errText = CulturedStringManager.Source.Communication_Err_ServerBusy;
                        } else if (argument.Error is UnexistingUserNameException) {
                            errTitle = CulturedStringManager.Source.Err_Login;
                            errText = string.Format(CulturedStringManager.Source.Communication_Err_InvalidUserName, Environment.NewLine);
                        } else if (argument.Error is WrongUserNameOrPasswordException) {
                            errTitle = CulturedStringManager.Source.Err_Login;
                            errText = CulturedStringManager.Source.Communication_Err_InvalidUserNameOrRassword;
                        } else if (argument.Error is UserAuthenticationExceptions) {
                            errTitle = CulturedStringManager.Source.Err_Login;
                            errText = string.Format(CulturedStringManager.Source.Communication_Err_UserAccountProblem, Environment.NewLine);
                        } else if (argument.Error is GeneralException) {
                            errTitle = CulturedStringManager.Source.Err_Login;
                            errText = CulturedStringManager.Source.Err_UnknownProblem;
                        } else if (argument.Error is CommunicationException) {
                            errTitle = CulturedStringManager.Source.Communication_Err_CommunicationProblem;
                            // MessageSecurityException and EndpointNotFoundException derive from
                            // CommunicationException in WCF, so they are refined inside this
                            // branch.
                            if (argument.Error is System.ServiceModel.Security.MessageSecurityException) {
                                errText = CulturedStringManager.Source.Communication_Err_InvalidUserNameOrRassword;
                            } else if (argument.Error is EndpointNotFoundException) {
                                errText = CulturedStringManager.Source.Communication_Err_CannotConnectToServer;
                            }
                        }
                        LTEventLog.Write(LTEventLog.MessageType.Error, errTitle + ": " + errText);
                        MessageBox.Show(errText, errTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    // Whenever the argument is present, the dialog is told the outcome, whether
                    // the sign-in succeeded or failed.
                    argument.LoginDialog.CompleteUserSigned(isSignedSuccessfully); 
                }

            } finally {
                // Clearing the field in finally lets a later LoginDilaog_UserSigning call start a
                // new worker, even if the reporting above throws.
                _backgroundWorker_SignIn = null;
            }
        }

        void LoginDilaog_NewUserCreating(object sender, RoutedEventArgs e)
        {
            // Runs NewUserDialog modally over the login dialog. On OK, the new account's name,
            // password, autologin and save-password flags are copied into the login dialog.
            // Cancelling leaves the login dialog as it was and the event unhandled.
            LoginDialog loginDialog = sender as LoginDialog;
            if (loginDialog != null) {
                NewUserDialog newUserDialog = CreateAndSetup_NewUserDialog();
                bool? dialogResult = newUserDialog.ShowDialog();
                if ((dialogResult.HasValue == true) && (dialogResult.Value == true)) {
                    loginDialog.UserName = newUserDialog.UserName;
                    loginDialog.UserPassword = newUserDialog.Password;
                    loginDialog.IsAutologin = newUserDialog.IsAutologin;
                    loginDialog.IsSavePassword = newUserDialog.IsSavePassword;

                    e.Handled = true;
                }
            }
        }

        NewUserDialog CreateAndSetup_NewUserDialog()
        {
            // Registers the dialog with SubwindowsManager and wires account creation, location
            // selection and help before the caller shows it.
            NewUserDialog dialog = new NewUserDialog();
            SubwindowsManager.RegisterSubWindow(dialog);
            dialog.NewUserCreating += NewUserDialog_NewUserCreating;
            dialog.UserDefaultLocationSelecting += NewUserDialog_UserDefaultLocationSelecting;
            dialog.CallHelp += NewUserDialog_CallHelp;
            dialog.IsAutologin = true;
            
            // The suggested location is the signed-in user's default location. When only the
            // placeholder user is set, it is the saved current location instead.
            if (IsLoggedIn) {
                dialog.DefaultLocation = LocationManager.GetLocation(_mainPanelL.LoginBar.CurrentUser.DefaultLocationId);
            } else {
                dialog.DefaultLocation = LocationManager.GetLocation(UserSettings.CurrentLocationId);
            }
            return dialog;
        }

        void NewUserDialog_CallHelp(object sender, RoutedEventArgs e)
        {
            HelpUtilities.CallHelp("Files/RenmeVioHelp_UserAccount_CreateNewAccount_en.htm");
            e.Handled = true;
        }

        void NewUserDialog_NewUserCreating(object sender, RoutedEventArgs e)
        {
            NewUserDialog dialog = e.OriginalSource as NewUserDialog;
            if (dialog != null) {
                try {
                    // The user's current culture setting is passed along with the form fields. The
                    // event is marked handled and _isNeedToCopyShortcuts is set only when this
                    // call returns without throwing.
                    DataManager.TryCreateNewUser(dialog.UserName, dialog.Password, dialog.EMail, dialog.DefaultLocation.Id, UserSettings.CurrentCulture);
                    e.Handled = true;
                    _isNeedToCopyShortcuts = true;
                }catch (TimeoutException ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Timeout error ocured in 'NewUserDialog_NewUserCreating': " + ex.Message);
                    MessageBox.Show(CulturedStringManager.Source.Communication_Err_ServerBusy, CulturedStringManager.Source.Err_CreateNewUser, MessageBoxButton.OK, MessageBoxImage.Warning);
                } catch (UserCreateException ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "UserCreateException error ocured in 'NewUserDialog_NewUserCreating': " + ex.Message);
                    // MembershipFaultToStringConverter picks a message for the fault status, and
                    // the format call fills its placeholder with a newline.
                    MessageBox.Show(string.Format(MembershipFaultToStringConverter.GetErrorMessage(ex.Status), System.Environment.NewLine), CulturedStringManager.Source.Err_CreateNewUser, MessageBoxButton.OK, MessageBoxImage.Warning);
                } catch (GeneralException ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "GeneralException error ocured in 'NewUserDialog_NewUserCreating': " + ex.Message);
                    MessageBox.Show(CulturedStringManager.Source.Err_UnknownProblem, CulturedStringManager.Source.Err_CreateNewUser, MessageBoxButton.OK, MessageBoxImage.Warning);
                } catch (CommunicationException ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Communication exception error ocured in 'NewUserDialog_NewUserCreating': " + ex.Message);
                    MessageBox.Show(CulturedStringManager.Source.Communication_Err_CommunicationProblem, CulturedStringManager.Source.Err_CreateNewUser, MessageBoxButton.OK, MessageBoxImage.Warning);
                } catch(Exception ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Error ocured in 'NewUserDialog_NewUserCreating': " + ex.Message);
                    MessageBox.Show(CulturedStringManager.Source.Err_UnknownProblem, CulturedStringManager.Source.Err_CreateNewUser, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        void NewUserDialog_UserDefaultLocationSelecting(object sender, RoutedEventArgs e)
        {
            NewUserDialog newUserDialog = sender as NewUserDialog;
            if (newUserDialog != null) {
                // The location picker is seeded with the whole location tree and the dialog's
                // current choice. Only an OK result replaces DefaultLocation.
                LocationDialog locationDialog = new LocationDialog();
                locationDialog.LocationSource = DataManager.LocationsRoot;
                locationDialog.CurrentLocation = newUserDialog.DefaultLocation;
                bool? dialogResult = locationDialog.ShowDialog();
                if ((dialogResult.HasValue == true) && (dialogResult.Value == true)) {
                    newUserDialog.DefaultLocation = locationDialog.CurrentLocation;
                }
            }
        }

        bool IsLoggedIn
        {
            get
            {
                // This is a reference comparison with the shared DefaultUser placeholder, so any
                // other User object counts as logged in, even one holding the same data.
                if (_mainPanelL.LoginBar.CurrentUser == User.DefaultUser) {
                    return false;
                } else {
                    return true;
                }
            }
        }


        #region UserSigningObject

        /// <summary>
        /// Carries sign-in state between the UI thread and the worker. User and LoginDialog are set
        /// at construction; Error is filled by BackgroundWorker_SignIn_DoWork when the login call
        /// throws.
        /// </summary>
        class UserSignInDialogData
        {
            public UserSignInDialogData(User aUser, LoginDialog aLoginDialog)
            {
                User = aUser;
                LoginDialog = aLoginDialog;
            }

            public User User { get; set; }
            public LoginDialog LoginDialog { get; set; }

            public Exception Error { get; set; }
        }

        #endregion

        #endregion // Helpers - Login


        #region Helpers - Skins

        /// <summary>
        /// All DLL files are analysis, and find only these ones, which
        /// has skin id specified in xml settings of skins mapping,
        /// and owner of skins has appropriate owner ID.
        /// </summary>
        private void BuildSkinsToUsersMapping()
        {
            // Reads the embedded SkinUsers.xml resource into _dictSkinsToUsers. Each key is an
            // owner GUID, and each value maps a skin id string to whether that skin is the owner's
            // default.
            try {
                Uri uri = new Uri(@"Resources/SkinUsers.xml", UriKind.Relative);
                System.Windows.Resources.StreamResourceInfo info = Application.GetResourceStream(uri);

                XmlDocument doc = new XmlDocument();
                doc.Load(info.Stream);

                /*
                 * <owner id="{GUID}">
                 *   <skin id="{GUID}" def="1" />
                 */
            
                foreach(XmlNode ownerNode in doc.DocumentElement.ChildNodes) {
                    Dictionary<string, bool> mapSkinToIsDef = new Dictionary<string, bool>();
                    // A missing id attribute or a non-GUID value throws, and so does Add for an
                    // owner already present. The outer catch then stops parsing but keeps the
                    // owners read so far.
                    Guid ownerId = new Guid(ownerNode.Attributes["id"].Value);
                    // The inner map is registered before it is filled, so an error while reading
                    // skins leaves that owner with a partial map.
                    _dictSkinsToUsers.Add(ownerId, mapSkinToIsDef);
                    foreach (XmlNode skinNode in ownerNode.ChildNodes) {
                        string skinId = skinNode.Attributes["id"].Value;
                        // Only the exact text "1" marks a default skin; a missing def attribute
                        // throws.
                        bool isDef = skinNode.Attributes["def"].Value.Equals("1");

                        // A duplicate skin id under one owner throws here and ends parsing.
                        mapSkinToIsDef.Add(skinId, isDef);
                    }
                }
            } catch (Exception ex) {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Error occured while building skins mapping: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads all available skins and applys current skin.
        /// </summary>
        private void InitializeSkins()
        {
            try {
                // Order matters here. LoadSkins filters plug-in skins by the mapping, so the
                // mapping must exist first, and localized names are applied to the loaded list
                // before a skin is chosen.
                BuildSkinsToUsersMapping();
                _listSkins = LoadSkins(DataManager.InstallationOwnerID);
                SetCurrentCultureToSkins(UserSettings.CurrentCulture);
                try {
                    if (_dictSkinsToUsers.ContainsKey(DataManager.InstallationOwnerID)) {
                        // Parsing the saved id as a GUID throws for any non-GUID value, including
                        // the built-in "DEFAULT" id. The inner catch logs it, and SetCurrentSkin
                        // still runs with the saved id.
                        Guid skinId = new Guid(UserSettings.CurrentSkinId);

                        // An empty GUID means no skin has been chosen yet. In that case the first
                        // skin flagged as default for the installation owner, in dictionary
                        // enumeration order, becomes the saved choice.
                        if (Guid.Empty.Equals(skinId)) {
                            Dictionary<string, bool> mapSkinToIsDef = _dictSkinsToUsers[DataManager.InstallationOwnerID];
                            foreach (string strSkinId in mapSkinToIsDef.Keys) {
                                if (mapSkinToIsDef[strSkinId]) {
                                    UserSettings.CurrentSkinId = strSkinId;
                                    break;
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot process special skin settings: " + ex.Message);
                }
                SetCurrentSkin();
            } catch (Exception ex) {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot initialize skins: " + ex.Message);
            }
        }

        private void SetCurrentSkin()
        {
            Skin currSkin = FindSkin(UserSettings.CurrentSkinId);
            if (currSkin != null) {
                ApplySkin(currSkin);
            }
        }

        private Skin FindSkin(string aSkinId)
        {
            // Matches Id exactly, case-sensitive. When nothing matches, the first list entry is
            // returned, which LoadSkins always makes the built-in default skin; null comes back
            // only for an empty list.
            Skin skin = _listSkins.Find(delegate(Skin candidate) { return candidate.Id.Equals(aSkinId); });
            if ((skin == null) && (_listSkins.Count > 0)) {
                skin = _listSkins[0]; 
            }
            return skin;
        }

        /// <summary>
        /// Applies skin. If passed skin is null - nothing happens.
        /// </summary>
        /// <param name="aSkin">The skin.</param>
        private void ApplySkin(Skin aSkin)
        {
            try {
                if (aSkin == null) {
                    return;
                }
                // The skin builds its resource dictionary here. A failure is logged together with
                // the skin's display name.
                ApplySkin(aSkin.GetSkinResourceDictionary());
            } catch (Exception ex) {
                string msg = "Cannot apply skin: " + aSkin.HumanReadableName + ": " + ex.Message;
                LTEventLog.Write(LTEventLog.MessageType.Error, msg);
            }
        }
        
        private void ApplySkin(ResourceDictionary aResourceDictionary)
        {
            // Skins are applied application-wide through App. When the running Application is not
            // an App, the call does nothing.
            App app = Application.Current as App;
            if (app != null) {
                app.ApplySkin(aResourceDictionary);
            }
        }
                
        /// <summary>
        /// Loads skins for specified distributor.
        /// </summary>
        /// <param name="aDistributorId"></param>
        /// <returns></returns>
        private List<Skin> LoadSkins(Guid aDistributorId)
        {
            // The built-in default skin always comes first, so FindSkin's fallback lands on it. An
            // owner absent from the mapping gets only this skin.
            List<Skin> result = new List<Skin>();

            Skin defaultSkin = CreateDefaultSkin();
            result.Add(defaultSkin);

            if (!_dictSkinsToUsers.ContainsKey(aDistributorId)) {
                return result;
            }
            
            Dictionary<string, bool> mapSkinToIsDef = _dictSkinsToUsers[aDistributorId];
            
            // GetFiles sits outside the per-file try, so a missing skins directory throws out to
            // InitializeSkins' handler and _listSkins is not assigned.
            DirectoryInfo directory = new DirectoryInfo(Infrastructure.SkinsDirectory);
            foreach (FileInfo fileInfoRD in directory.GetFiles("*.dll")) {
                // Each DLL is handled in its own try, so a failing assembly is logged and skipped
                // without stopping the scan.
                try {
                    Assembly assembly = Assembly.LoadFrom(fileInfoRD.FullName);

                    Type[] types = assembly.GetTypes();
                    
                    Type skinDefaultScheme = null;
                    // The first type whose direct base is ResourceDictionary becomes the skin's
                    // scheme. Types that derive from ResourceDictionary further down are not
                    // matched.
                    foreach (Type type in types) {
                        if (type.BaseType.Equals(typeof(ResourceDictionary))) {
                            skinDefaultScheme = type;
                            break;
                        }
                    }
                    
                    if (skinDefaultScheme == null) {
                        throw new Exception("Assembly does not contain any resource dictionary.");
                    }

                    object[] skinIdAttributes = assembly.GetCustomAttributes(typeof(SkinIdentifierAttribute), true);
                    string skinId = string.Empty;
                    // If several identifier attributes are present, the last one read wins.
                    foreach (object skinIdAttr in skinIdAttributes) {
                        SkinIdentifierAttribute skinIdAttrib = skinIdAttr as SkinIdentifierAttribute;
                        if (skinIdAttrib != null) {
                            skinId = skinIdAttrib.Id;
                        }
                    }
                    if (string.IsNullOrEmpty(skinId)) {
                        throw new Exception("Assembly does not contain skin identifier.");
                    }

                    // Skins not listed for this owner are dropped silently, without a log entry.
                    if (!mapSkinToIsDef.ContainsKey(skinId)) {
                        continue;
                    }

                    Dictionary<string, string> mapCultToSkinName = new Dictionary<string, string>();

                    object[] skinLocalizedNames = assembly.GetCustomAttributes(typeof(SkinLocalizedNameAttribute), true);
                    foreach (object skinLocNameAttr in skinLocalizedNames) {
                        SkinLocalizedNameAttribute skinLocNameAttrib = skinLocNameAttr as SkinLocalizedNameAttribute;
                        if (skinLocNameAttrib != null) {
                            // A second name for the same culture makes Add throw, which skips the
                            // whole assembly.
                            mapCultToSkinName.Add(skinLocNameAttrib.CultureName, skinLocNameAttrib.HumanReadableName);
                        }
                    }
                    
                    Skin skin = new Skin(skinDefaultScheme);
                    result.Add(skin);

                    skin.CulturedSkinNames = mapCultToSkinName;
                    skin.Id = skinId;
                    
                } catch (Exception ex) {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Skin cannot be loaded: " + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the default skin.
        /// </summary>
        /// <returns></returns>
        private Skin CreateDefaultSkin()
        {
            // Display names for three culture codes. The Id "DEFAULT" is what FindSkin and the
            // saved skin setting use to select this built-in skin.
            Dictionary<string, string> mapCultToSkinName = new Dictionary<string, string>();

            mapCultToSkinName.Add("en", "Default");
            mapCultToSkinName.Add("ru", "Основной");
            mapCultToSkinName.Add("pl", "Default");

            Skin result = new Skin() { Id = "DEFAULT", CulturedSkinNames = mapCultToSkinName };
            return result;
        }

        /// <summary>
        /// Sets as the current culture the localized skin names.
        /// </summary>
        private void SetCurrentCultureToSkins(CultureInfo aCulture)
        {
            string strCultureName, strErrMsg;
            try {
                strCultureName = aCulture.Name;

                // Each skin receives the culture's full Name, for example "en-US". An exception
                // from one skin stops the loop and leaves the later skins unchanged.
                foreach (Skin skin in _listSkins) {
                    skin.SetCulture(strCultureName);
                }


            } catch(Exception ex) {
                strErrMsg = "Cannot set culture for skin" + aCulture.EnglishName + ": " + ex.Message;
                LTEventLog.Write(LTEventLog.MessageType.Error, strErrMsg);
            }
        }

        #endregion // Helpers - Skins

        #region Panel settings saving

        private void MainPanel_VisibilityAdBarChanged(object sender, RoutedEventArgs e)
        {
            // Each handler below copies one bar's current visibility from the main panel into
            // UserSettings as soon as it changes.
            UserSettings.VisibilityAdBar = _mainPanelL.IsAdBarVisible;
        }

        private void MainPanel_VisibilityAddressBarChanged(object sender, RoutedEventArgs e)
        {
            UserSettings.VisibilityAddressBar = _mainPanelL.IsAddressBarVisible;
        }

        private void MainPanel_VisibilityLocationBarChanged(object sender, RoutedEventArgs e)
        {
            UserSettings.VisibilityLocationBar = _mainPanelL.IsLocationBarVisible;
        }

        private void MainPanel_VisibilityLoginBarChanged(object sender, RoutedEventArgs e)
        {
            UserSettings.VisibilityLoginBar = _mainPanelL.IsLoginBarVisible;
        }

        private void MainPanel_VisibilitySearchBarChanged(object sender, RoutedEventArgs e)
        {
            UserSettings.VisibilitySearchBar = _mainPanelL.IsSearchBarVisible;
        }

        #endregion // Panel settings saving


        #region Logic - Notify Icon

        void CreateNotifyIcon()
        {
            // Wires mouse and balloon handling, the icon and the tooltip text before making the
            // icon visible.
            _notifyIcon.MouseUp += NotifyIcon_MouseUp;
            _notifyIcon.Icon = Properties.Resources.TrayIcon;
            _notifyIcon.Text = CulturedStringManager.Source.Motto;
            _notifyIcon.BalloonTipClicked += NotifyIcon_BalloonTipClicked;   
            _notifyIcon.Visible = true;
        }

        void NotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // The tag, set when a balloon is shown, selects the action. A missing tag or any other
            // value does nothing.
            string balloonTipTag = _notifyIcon.Tag as string;
            if (balloonTipTag != null) {
                switch (balloonTipTag) {
                    case NOTIFY_ICON_UPDATE_AVAILABLE:
                        DoStartUpdateApplication();
                        break;
                    case NOTIFY_ICON_LINKS_UPDATED:
                        DoDisplayImportCommonLinksDialog();
                        break;
                }
            }
        }

        void NotifyIcon_MouseUp(object sender, Forms.MouseEventArgs e)
        {
            // Any button brings the window forward and shows the main panel. The right button also
            // opens the tray menu, which is looked up once from resources and then cached in
            // _contextMenu_Tray.
            this.Activate();
            DoShowMainPanel();

            if (e.Button == Forms.MouseButtons.Right) {
                if (_contextMenu_Tray == null) {
                    _contextMenu_Tray = (ContextMenu)this.FindResource("contextMenuKey_TrayIconMenu");
                }
                if (_contextMenu_Tray != null) {
                    _contextMenu_Tray.IsOpen = true;
                }
            }
        }

        void ContextMenuItem_Exit_Click(object sender, RoutedEventArgs e)
        {
            DoCloseApplicationNicely();
        }

        #endregion


        #region Logic - Drag & Drop and Drop Spot

        void Window_DragEnter(object sender, DragEventArgs e)
        {
            // Only text that passes UrlUtility.IsUrlCorrectDummy gets the Link effect; other data
            // keeps whatever effects the event arrived with. The main panel is shown on every drag
            // entry.
            if (e.Data.GetDataPresent(DataFormats.Text, true)) {
                string dataContent = e.Data.GetData(DataFormats.Text, true) as string;
                if (UrlUtility.IsUrlCorrectDummy(dataContent)) {
                    e.Effects = DragDropEffects.Link;
                }
            }

            if (_isMainPanelDisplayed == false) {
                DoShowMainPanel();
            }
        }

        void Window_Drop(object sender, DragEventArgs e)
        {
            // Formats are checked in a fixed order, and each later match overwrites url and name
            // from earlier ones. File names therefore beat Mozilla URLs, which beat Unicode text,
            // which beats both text forms.
            List<string> formats = new List<string>(e.Data.GetFormats());
            System.Diagnostics.Debug.WriteLine("Drop formats:");

            string url = string.Empty;
            string name = string.Empty;

            if (formats.Contains("Text")) {
                System.Diagnostics.Debug.WriteLine("\tText");
                url = e.Data.GetData("Text") as string;
            }

            if (formats.Contains("UniformResourceLocator")) {
                System.Diagnostics.Debug.WriteLine("\tuniformResourceLocator");
                try {
                    url = e.Data.GetData(DataFormats.Text, true) as string;
                    Uri u;
                    // TryCreate leaves u null when the text is not a URI, so name stays as it was.
                    Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out u);

                    if (u != null) {
                        name = u.DnsSafeHost;
                        if (name.StartsWith("www")) {
                            name = name.Remove(0, name.IndexOf('.') + 1);
                        }
                    }
                }
                catch {
                }
            }

            if (formats.Contains("UnicodeText")) {
                System.Diagnostics.Debug.WriteLine("\tUnicodeText");
                try {
                    // Expects "url\nname". Because url is first set to the whole text, a
                    // single-line value makes the [1] index throw; the catch swallows it, url
                    // keeps the full text and name is unchanged.
                    url = e.Data.GetData("UnicodeText") as string;
                    name = url.Split(new char[] { '\n' })[1];
                    url = url.Split(new char[] { '\n' })[0];
                }
                catch {
                }
            }

            if (formats.Contains("text/x-moz-url")) {
                System.Diagnostics.Debug.WriteLine("\ttext/x-moz-url");
                try {
                    using (System.IO.Stream stream = (System.IO.Stream)e.Data.GetData("text/x-moz-url")) {
                        if (stream.Length < 1024 * 10) //just in case user drags large binary stream
                        {
                            // Mozilla link data is UTF-16 with trailing null characters. These are
                            // trimmed before the text is split into a URL line and a title line.
                            System.IO.StreamReader r = new System.IO.StreamReader(stream, System.Text.Encoding.Unicode);
                            string outContent = r.ReadToEnd().Trim(new char[] { '\0' });

                            name = outContent.Split(new char[] { '\n' })[1];
                            url = outContent.Split(new char[] { '\n' })[0];
                        }
                    }
                }
                catch {
                }
            }

            if (formats.Contains("FileName") || formats.Contains("FileNameW")) {
                System.Diagnostics.Debug.WriteLine("\tFileNamen");
                // The Unicode FileNameW list is preferred, and only the first dropped file is
                // used. This read sits outside the try below.
                url = formats.Contains("FileNameW")
                    ? (e.Data.GetData("FileNameW") as string[])[0]
                    : (e.Data.GetData("FileName") as string[])[0];
                try {
                    FileInfo file = new FileInfo(url);
                    name = file.Name;
                    // Only the last extension is stripped, and a leading dot is kept:
                    // "report.final.docx" gives "report.final", while ".profile" stays whole.
                    int dotIndex = name.LastIndexOf('.');
                    if (dotIndex > 0) {
                        name = name.Substring(0, dotIndex);
                    }

                    if (file.Extension == ".lnk") {
                        // Shortcut files are resolved through Windows Script Host. The target path
                        // is quoted and its arguments appended, so target app.exe with argument -x
                        // gives "\"app.exe\" -x".
                        IWshRuntimeLibrary.WshShell wshShell = new IWshRuntimeLibrary.WshShellClass();
                        IWshRuntimeLibrary.IWshShortcut wshShortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(url);

                        string targetPath = wshShortcut.TargetPath;
                        if (!string.IsNullOrEmpty(targetPath)) {
                            if (!string.IsNullOrEmpty(wshShortcut.Arguments)) {
                                url = string.Format("\"{0}\" {1}", targetPath, wshShortcut.Arguments);
                            } else {
                                url = string.Format("\"{0}\"", targetPath);
                            }
                        } else {
                            // A shortcut with no target path keeps the .lnk path itself, quoted
                            // when it contains a space.
                            if (url.Contains(" ")) {
                                url = string.Format("\"{0}\"", url);
                            }
                        }
                    } else {
                        if (file.Extension == ".url") {
                            string strCurLine = string.Empty;
                            using (StreamReader strReader = file.OpenText()) {
                                // Internet shortcut files are read line by line until the first
                                // empty line or the end of the file. The last URL= line seen
                                // before that replaces url.
                                while (!string.IsNullOrEmpty(strCurLine = strReader.ReadLine())) {
                                    if (strCurLine.StartsWith("URL="))
                                    {
                                        url = strCurLine.Remove(0, 4).Trim();
                                    }
                                }
                            }
                        } else if ((url.IndexOf( ' ' ) > -1) && !url.StartsWith("\"")) {
                            // Any other path containing a space is wrapped in quotes unless it
                            // already starts with one.
                            url = string.Format("\"{0}\"", url);
                        }
                    }
                }
                catch {
                }
            }

            // Any non-empty url opens the shortcut dialog, passing the derived name when there is
            // one. The window takes focus first.
            if (!string.IsNullOrEmpty(url)) {
                this.Focus();
                if (string.IsNullOrEmpty(name))
                {
                    CallShortcutDialog(url, null);
                    return;
                }
                CallShortcutDialog(url, null, name);
            }
        }

        void CreateAndInitializeWindowDropSpot()
        {
            // An existing drop spot is hidden before a new one replaces it.
            if (IsDropSpotDisplayed) {
                HideDropSpot();
            }
            // The new window is owned by this one and takes its size and position from saved
            // settings. Drags and drops on it go to the same Window_DragEnter and Window_Drop
            // handlers as the main window.
            _windowDropSpot = new WindowDropSpot();
            _windowDropSpot.Owner = this;
            _windowDropSpot.DropSpotScale = UserSettings.DropSpotSize;
            _windowDropSpot.DropSpotPosition = UserSettings.DropSpotPosition;

            _windowDropSpot.DragEnter += new DragEventHandler(Window_DragEnter);
            _windowDropSpot.Drop += new DragEventHandler(Window_Drop);
            _windowDropSpot.MouseDown += new MouseButtonEventHandler(windowDropSpot_MouseLeftButtonDown);

            _windowDropSpot.HideDropSpot += new RoutedEventHandler(windowDropSpot_HideDropSpot);
            _windowDropSpot.DropSpotPositionChanged += new RoutedEventHandler(windowDropSpot_DropSpotPositionChanged);
            _windowDropSpot.DropSpotScaleChanged += new RoutedEventHandler(windowDropSpot_DropSpotScaleChanged);
            _windowDropSpot.Show();
        }
 
        #region WindowDropSpot messages handlers

        void windowDropSpot_DropSpotScaleChanged(object sender, RoutedEventArgs e)
        {
            // Persists the new scale only while a drop spot window exists.
            if (_windowDropSpot != null) {
                UserSettings.DropSpotSize = _windowDropSpot.DropSpotScale;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
