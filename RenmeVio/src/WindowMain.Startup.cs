/*
 * Starts the main window: the constructor joins the data events, runs the splash's initialization,
 * then sets up skins and the panel; Window_Loaded places the panel, may show the first-start
 * wizard and the drop spot, and starts the services, sign-in and a version check. PlaceMainPanel
 * puts the window at its docked edge according to _isMainPanelDisplayed, and one DispatcherTimer,
 * started from the mouse handlers, decides at each tick whether to show or hide. While
 * _propertiesDialog is set, dock changes move the panel without being stored. A found update is
 * kept in _updateAvailable and downloaded by a BackgroundWorker behind a modal progress dialog;
 * its installer then starts as the program ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using TorroRo.Settings;
using RenmeVio.Communication.WCFClient;
using RenmeVio.Communication.WCFClient.Update;
using RenmeVio.Core;
using RenmeVio.Core.Skinning;
using RenmeVio.Data;
using RenmeVio.Data.Events;
using RenmeVio.Data.Exceptions;
using RenmeVio.ImportExport;
using RenmeVio.Localization;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Faults;
using RenmeVio.Tools;
using RenmeVio.UI;
using RenmeVio.UI.Controls;
using RenmeVio.Utilities;
using RenmeVio.Wizards;
using Forms = System.Windows.Forms;
using MessageType = RenmeVio.Tools.LTEventLog.MessageType;

namespace RenmeVio
{
    /// <summary>
    /// The start of the main window, and what its other parts use: the fields, the panel's place
    /// at a screen edge and its autohide, the drop spot, sign-in, auto start and updates.
    /// </summary>
    public partial class WindowMain : Window, ITopMostWindow
    {
        #region Fields

        /// <summary>
        /// Put in the tray icon's Tag when a balloon is shown (OnUpdateAvailable sets the first),
        /// so the Tag marks which message the balloon carries.
        /// </summary>
        private const string NOTIFY_ICON_UPDATE_AVAILABLE = "NOTIFY_ICON_UPDATE_AVAILABLE";
        private const string NOTIFY_ICON_LINKS_UPDATED = "NOTIFY_ICON_LINKS_UPDATED";
        private const int MAX_IMPORTED_FAVORITES = 1000;

        /// <summary>
        /// How much of a hidden panel stays on the screen, for the mouse to bring it back.
        /// </summary>
        private const double AUTOHIDE_VISIBLE_EDGE = 3d;

        /// <summary>
        /// Opened under HKEY_CURRENT_USER by SetupApplicationAutoStart, so the start with Windows
        /// is set for the current user only.
        /// </summary>
        private const string STR_AUTO_START_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// The value name that holds the program's quoted path; turning auto start off deletes this
        /// same name.
        /// </summary>
        private const string STR_AUTO_START_NAME = "RenmeVio";

        /// <summary>
        /// Holds the last WindowMain built; the constructor sets it before anything else runs.
        /// </summary>
        private static WindowMain _window_main;

        /// <summary>
        /// Set to null by DoCloseApplicationNicely once disposed, so null means ending has begun;
        /// OnUpdateAvailable and DoCloseApplicationNicely both check for it.
        /// </summary>
        private Forms.NotifyIcon _notifyIcon;
        private ContextMenu _contextMenu_Tray;
        private BackgroundWorker _backgroundWorker_SignIn;
        private BackgroundWorker _bwBuildFavoritesList;
        private Dictionary<Guid, Dictionary<string, bool>> _dictSkinsToUsers = new Dictionary<Guid, Dictionary<string, bool>>();
        /// <summary>
        /// The skins the properties dialog offers.
        /// </summary>
        private List<Skin> _listSkins = new List<Skin>();
        /// <summary>
        /// Starts true, so the first PlaceMainPanel puts the panel inside the work area.
        /// </summary>
        private bool _isMainPanelDisplayed = true;
        /// <summary>
        /// Null whenever no drop spot window is open; IsDropSpotDisplayed reads this field, not the
        /// setting.
        /// </summary>
        private WindowDropSpot _windowDropSpot;
        private bool _isNeedToCopyShortcuts;
        private double _panelOpacity;
        private bool _bTryingRegister;
        /// <summary>
        /// The result of the last version check, read by DoStartUpdateApplication. The manual check
        /// overwrites it, with null too; the background check writes it only when it found a newer
        /// version.
        /// </summary>
        private UpdateAvailableEventArgs _updateAvailable;
        /// <summary>
        /// Not null only while the properties dialog is open; PinButton_DockedToChanged stops
        /// storing the side while it is set.
        /// </summary>
        private PropertiesDialog _propertiesDialog;
        /// <summary>
        /// One timer serves both the show and the hide delay; each start stops it first, so only
        /// the latest delay counts.
        /// </summary>
        private readonly DispatcherTimer _autohideTimer = new DispatcherTimer();

        private delegate void NetworkEventDelegate();
        /// <summary>
        /// Typed delegates for Dispatcher.BeginInvoke; DataUpdateDelegate queues OnDataUpdated onto
        /// the window's thread whatever thread raises SkinCare.
        /// </summary>
        private delegate void DataUpdateDelegate();
        private delegate void CommonLinksUpdateDelegate(List<Guid> aLinkIDs);

        #endregion

        #region Start

        public WindowMain()
        {
            _window_main = this;
            InitializeComponent();

            // The culture is set first, so every string CulturedStringManager gives after this
            // point is in the stored culture, and help uses the same culture name.
            CulturedStringManager.SetCurrentCulture(UserSettings.CurrentCulture);
            HelpUtilities.CurrentUICultureName = UserSettings.CurrentCulture.Name;

            _notifyIcon = new Forms.NotifyIcon();
            CreateNotifyIcon();

            // Subscribed before the splash, which reads the data file and registers.
            DataManager.WorkStarted += DataManager_WorkStarted;
            DataManager.WorkFinished += DataManager_WorkFinished;
            DataManager.DataUpdated += DataManager_DataUpdated;
            DataManager.DataFileReadFailed += DataManager_DataFileReadFailed;
            DataManager.VerifyUser += DataManager_VerifyUser;
            DataManager.RegistrationFailed += DataManager_RegistrationFailed;
            DataManager.CommonShortcutsUpdated += DataManager_CommonShortcutsUpdated;
            // The stored location and language reach DataManager before the splash runs;
            // InitializeMainPanel sets the location again, to the location bar's, once the panel
            // exists.
            DataManager.SetCurrentLocation(UserSettings.CurrentLocationId);
            DataManager.SetCurrentLanguage(UserSettings.CurrentLanguageId);

            InitializeSplashWindow splash = new InitializeSplashWindow();
            splash.RunInitialization += InitializeSplashWindow_RunInitialization;
            splash.DoInitialization();

            // Skins and the panel are set up only after DoInitialization returns, and the panel
            // then reads the location, the stored users and DataManager.Banners.
            InitializeSkins();
            InitializeMainPanel();
            // The timer is not started here; StartAutohideTimer starts it, from the mouse
            // handlers, DoShowMainPanel and the tick itself.
            _autohideTimer.Tick += AutohideTimer_Tick;
        }

        /// <summary>
        /// Gives the panel its stored settings and the data, then joins its events to the handlers.
        /// The values are set before the events are joined, so that setting them saves nothing.
        /// </summary>
        private void InitializeMainPanel()
        {
            UserSettings.LoadDontShowAgainFlags();
            _panelOpacity = UserSettings.PanelOpacity;
            _mainPanelL.Opacity = UserSettings.PanelOpacity;
            _mainPanelL.Zoom = UserSettings.PanelZoom;
            _mainPanelL.PinButton.DockedTo = UserSettings.DockTo;
            _mainPanelL.PinButton.IsAutohide = UserSettings.IsAutohidePanel;
            _mainPanelL.PinButton.IsDropSpotDisplayed = UserSettings.IsDropSpotDisplayed;
            _mainPanelL.IsAdBarVisible = UserSettings.VisibilityAdBar;
            _mainPanelL.IsAddressBarVisible = UserSettings.VisibilityAddressBar;
            _mainPanelL.IsLocationBarVisible = UserSettings.VisibilityLocationBar;
            _mainPanelL.IsLoginBarVisible = UserSettings.VisibilityLoginBar;
            _mainPanelL.IsSearchBarVisible = UserSettings.VisibilitySearchBar;
            _mainPanelL.AddressBar.ExistingUrls = UserSettings.GetRecentlyVisitedWebsites();
            _mainPanelL.SearchBar.SearchQueries = UserSettings.GetRecentSearchQueries();
            _mainPanelL.LocationBar.Location = LocationManager.GetLocation(UserSettings.CurrentLocationId);
            // The letters are those of the bar's location: the root of the data when the setting
            // names none (a new installation). It is stored once chosen, or with the first update.
            DataManager.SetCurrentLocation(_mainPanelL.LocationBar.Location.Id);
            // The shield stays until SetSignedUser hides it after a sign-in.
            _mainPanelL.ShowLoginShield();
            // Search providers, letters and banners are set here for the signed-out panel;
            // SetSignedUser takes them again from DataManager after a sign-in.
            AssignSearchProviders();
            AssignMergedShortcutsToLetters();
            _mainPanelL.AdBar.ItemsSource = DataManager.Banners;

            // Handlers joined from here on see only later changes; the pin button handlers below
            // write those changes to UserSettings.
            _mainPanelL.ShortcutClick += MainPanel_ShortcutClick;
            _mainPanelL.ShortcutCreate += MainPanel_ShortcutCreate;
            _mainPanelL.ShortcutEdit += MainPanel_ShortcutEdit;
            _mainPanelL.AddNewShortcut += MainPanel_AddNewShortcut;
            _mainPanelL.AddressBarGoClick += MainPanel_AddressBarGoClick;
            _mainPanelL.AddressBarDoSearch += MainPanel_AddressBarDoSearch;
            _mainPanelL.ExecuteSearch += MainPanel_ExecuteSearch;
            _mainPanelL.SearchProviderChanged += MainPanel_SearchProviderChanged;
            _mainPanelL.AddSearchProvider += MainPanel_AddSearchProvider;
            _mainPanelL.EditDeleteSearchProvider += MainPanel_EditDeleteSearchProvider;
            _mainPanelL.LocationChanged += MainPanel_LocationChanged;
            // Its handler needs the bar as sender, so it is joined on the bar.
            _mainPanelL.LocationBar.CallLocationDialog += MainPanel_CallLocationDialog;
            _mainPanelL.BannerClick += MainPanel_BannerClick;
            _mainPanelL.AddBanner += MainPanel_AddBanner;
            _mainPanelL.EditDeleteBanner += MainPanel_EditDeleteBanner;
            _mainPanelL.BannerDisplayed += MainPanel_BannerDisplayed;
            _mainPanelL.CallLoginDialog += MainPanel_CallLoginDialog;
            _mainPanelL.ClickProperties += MainPanel_ClickProperties;
            _mainPanelL.CallHelp += MainPanel_CallHelp;
            _mainPanelL.ImportFavorites += MainPanel_ImportFavorites;
            _mainPanelL.CheckForUpdate += MainPanel_CheckForUpdate;
            _mainPanelL.CallAboutDialog += MainPanel_CallAboutDialog;
            _mainPanelL.VisibilityAdBarChanged += MainPanel_VisibilityAdBarChanged;
            _mainPanelL.VisibilityAddressBarChanged += MainPanel_VisibilityAddressBarChanged;
            _mainPanelL.VisibilityLocationBarChanged += MainPanel_VisibilityLocationBarChanged;
            _mainPanelL.VisibilityLoginBarChanged += MainPanel_VisibilityLoginBarChanged;
            _mainPanelL.VisibilitySearchBarChanged += MainPanel_VisibilitySearchBarChanged;
            _mainPanelL.PinButton.IsAutohideChanged += PinButton_IsAutohideChanged;
            _mainPanelL.PinButton.DockedToChanged += PinButton_DockedToChanged;
            _mainPanelL.PinButton.ClickExit += PinButton_ClickExit;
            _mainPanelL.PinButton.IsDropSpotDisplayedChanged += PinButton_IsDropSpotDisplayedChanged;

            // Raised by name from the templates of the search bar.
            WHEventManager.AddHandler("SearchProvider_IsQuickyChanged", SearchProvider_IsQuickyChangedHandler);
            WHEventManager.AddHandler("SearchProvider_SelectedFromDropDownList", SearchProvider_SelectedFromDropDownListHandler);
        }

        /// <summary>
        /// Runs once the window has a size: PlaceMainPanel uses ActualWidth and ActualHeight, which
        /// are zero before the first layout.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PlaceMainPanel();
            if (UserSettings.IsDropSpotDisplayed)
            {
                // Made only when the stored setting asks for it; otherwise _windowDropSpot stays
                // null until the pin button turns it on.
                CreateAndInitializeWindowDropSpot();
            }
            if (!UserSettings.IsFirstLaunchWizardBeenDisplayed)
            {
                // ShowDialog blocks here until the wizard closes, so network watching, sign-in and
                // the version check all start after it.
                ShowFirstLaunchWizard();
            }

            InitializeNetworkWatching();
            // The handler is joined before StartSkinCare, so the first SkinCare event already
            // reaches the window, through BeginInvoke onto its thread.
            SkinCareService.SkinCare += delegate { Dispatcher.BeginInvoke(new DataUpdateDelegate(OnDataUpdated)); };
            SkinCareService.StartSkinCare();
            try
            {
                // A failure to start the receiver is only logged, and the start goes on.
                BrowserButtonReciever.StartListening();
            }
            catch (Exception ex)
            {
                LTEventLog.Write(MessageType.Error, "The receiver of the browser add-on cannot start: " + ex.Message);
            }

            // What a reconnection does (OnNetworkConnected), but for the registration, which the
            // splash has tried.
            _mainPanelL.LoginBar.ConnectionState = IsNetworkAvailable() ? ConnectionState.Connected : ConnectionState.Offline;
            // Only a registered installation signs in and starts a background update; the version
            // check below also returns null when not registered.
            if (DataManager.IsRegistered)
            {
                PerformAutoLogin();
                DataManager.PerformBackgroundUpdate();
            }
            // The check runs on a pool thread and does not hold up the load.
            CheckForNewVersions_InBackground();
        }

        /// <summary>
        /// Closing the window ends the program; the null check in DoCloseApplicationNicely stops
        /// the second call that Shutdown causes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            DoCloseApplicationNicely();
        }

        /// <summary>
        /// The wizard of the first start: the panel follows each choice while it is open.
        /// </summary>
        private void ShowFirstLaunchWizard()
        {
            // Each choice sets the pin button rather than UserSettings, so storing and moving the
            // panel are left to the pin button's change handlers joined in InitializeMainPanel.
            PinButtonL pinButton = _mainPanelL.PinButton;
            FirstLaunchWizard wizard = new FirstLaunchWizard();
            // The wizard opens showing the panel's current side, hide mode and drop spot state.
            wizard.AttachTo = pinButton.DockedTo;
            wizard.IsAutohide = pinButton.IsAutohide;
            wizard.IsDropSpotDisplayed = pinButton.IsDropSpotDisplayed;
            wizard.AttachedToTop += delegate { pinButton.DockedTo = Dock.Top; };
            wizard.AttachedToBottom += delegate { pinButton.DockedTo = Dock.Bottom; };
            wizard.AttachedToLeft += delegate { pinButton.DockedTo = Dock.Left; };
            wizard.AttachedToRight += delegate { pinButton.DockedTo = Dock.Right; };
            wizard.SetAutohideMode += delegate { pinButton.IsAutohide = true; };
            wizard.SetAlwaysVisibleMode += delegate { pinButton.IsAutohide = false; };
            wizard.SetDropSpotDisplayed += delegate { pinButton.IsDropSpotDisplayed = true; };
            wizard.SetDropSpotHided += delegate { pinButton.IsDropSpotDisplayed = false; };
            // The bool from ExecuteLoginDialog is passed as aIsSigned; the wizard moves on only
            // when it is true.
            wizard.SignIn += delegate { FirstLaunchWizard_Signed(wizard, ExecuteLoginDialog(false)); };
            wizard.SignUp += delegate { FirstLaunchWizard_Signed(wizard, ExecuteLoginDialog(true)); };
            wizard.ImportFavorites += delegate { DoImportFavorites(); };
            wizard.ShowDialog();
            // Set after the modal wizard has closed, however it was closed, so it is not shown on
            // the next start.
            UserSettings.IsFirstLaunchWizardBeenDisplayed = true;
        }

        /// <summary>
        /// A user who has signed in (or up) may go on, to the import of favourites.
        /// </summary>
        private static void FirstLaunchWizard_Signed(FirstLaunchWizard aWizard, bool aIsSigned)
        {
            // When the sign-in fails or is cancelled, the wizard stays on its page with its Next
            // button as it was.
            if (aIsSigned)
            {
                aWizard.IsNextButton_SignIn_Enabled = true;
                aWizard.GoToImportPage();
            }
        }

        /// <summary>
        /// Registers the installation if it is not registered yet.
        /// </summary>
        private void CheckFirstTimeInitialization()
        {
            // && short-circuits: RegisterApplication is called only when not registered, and the
            // flag is set only for Succeed; any other result leaves it as it was.
            if (!DataManager.IsRegistered && (DataManager.RegisterApplication() == RegistrationResult.Succeed))
            {
                UserSettings.IsApplicationRegisteredFirstTime = true;
            }
        }

        /// <summary>
        /// Signs in the user chosen for auto-login, when that user's password is stored.
        /// </summary>
        private void PerformAutoLogin()
        {
            // An empty name means auto-login is off; LoginDialog_Signed stores the empty string
            // when auto-login is not chosen.
            string userName = UserSettings.CurrentAutologinUserName;
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }
            // Names match without regard to case, so "ADMIN" finds a stored "admin"; Find gives
            // the first match, or null when there is none.
            User user = UserSettings.GetListStoredUsers().Find(u => userName.Equals(u.UserName, StringComparison.InvariantCultureIgnoreCase));
            // A stored user without a password is not signed in, and the login shield stays.
            if ((user == null) || string.IsNullOrEmpty(user.Password))
            {
                return;
            }
            // SetSignedUser runs only when PerformLogin returns without throwing; a failure is
            // logged and the panel stays signed out.
            try
            {
                DataManager.PerformLogin(user);
                SetSignedUser(user);
            }
            catch (Exception ex)
            {
                LTEventLog.Write(MessageType.Error, "Auto-login failed: " + ex.Message);
            }
        }

        #endregion

        #region Close, auto start, properties

        /// <summary>
        /// Takes the icon out of the tray and ends the program.
        /// </summary>
        private void DoCloseApplicationNicely()
        {
            // Ending closes the windows, which calls this again.
            if (_notifyIcon == null)
            {
                return;
            }
            // The icon is disposed so it leaves the tray at once, and nulled as the mark that
            // ending has begun; skin care stops before Shutdown.
            _notifyIcon.Dispose();
            _notifyIcon = null;
            SkinCareService.StopSkinCare();
            // Shutdown closes the windows, which raises Window_Closed and calls this again; the
            // null check above returns.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Starts the program with Windows (the user's Run key), or no longer.
        /// </summary>
        private void SetupApplicationAutoStart(bool aIsAutoStart)
        {
            try
            {
                // CreateSubKey opens the key, or creates it when missing; using closes it either
                // way.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(STR_AUTO_START_KEY))
                {
                    if (aIsAutoStart)
                    {
                        // The path is quoted so that a path with spaces is read as one program.
                        key.SetValue(STR_AUTO_START_NAME, "\"" + Assembly.GetEntryAssembly().Location + "\"");
                    }
                    else
                    {
                        // false: no exception when the value is not there, so turning auto start
                        // off twice does not throw.
                        key.DeleteValue(STR_AUTO_START_NAME, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and not shown to the user.
                LTEventLog.Write(MessageType.Error, "Cannot set up the start with Windows: " + ex.Message);
            }
        }

        /// <summary>
        /// The properties dialog with the stored settings. It tries opacity, zoom and docking out
        /// on the panel, and the skin and the alphabet through its events.
        /// </summary>
        private PropertiesDialog CreateAndSetupPropertiesDialog()
        {
            PropertiesDialog dialog = new PropertiesDialog();
            SubwindowsManager.RegisterSubWindow(dialog);
            dialog.MainPanel = _mainPanelL;
            dialog.Skins = _listSkins;
            dialog.CurrentSkin = FindSkin(UserSettings.CurrentSkinId);
            // Each value comes from UserSettings, not from the panel, but for IsAutohidePanel,
            // which is read from the pin button.
            dialog.PanelOpacity = UserSettings.PanelOpacity;
            dialog.PanelZoom = UserSettings.PanelZoom;
            dialog.DockTo = UserSettings.DockTo;
            dialog.IsAutohidePanel = _mainPanelL.PinButton.IsAutohide;
            dialog.DelayBeforeHide = UserSettings.DelayBeforeHidePanel;
            dialog.DelayBeforeShow = UserSettings.DelayBeforeShowPanel;
            dialog.IsRunWhenWindowsStarts = UserSettings.IsRunWhenWindowsStarts;
            dialog.CurrentCulture = UserSettings.CurrentCulture;
            dialog.AlphabetLanguages = DataManager.Languages;
            dialog.CurrentAlphabetLanguage = LanguageManager.GetLanguage(UserSettings.CurrentLanguageId);
            // ApplySkin takes the dialog's CurrentSkin at the time of the event, so each choice
            // shows at once.
            dialog.SkinChanged += delegate { ApplySkin(dialog.CurrentSkin); };
            dialog.AlphabetLanguageChanged += delegate
            {
                // The letters are reassigned after DataManager has the new language; the choice is
                // not written to UserSettings here.
                DataManager.SetCurrentLanguage(dialog.CurrentAlphabetLanguage.Id);
                AssignMergedShortcutsToLetters();
            };
            // While this field holds the dialog, dock changes are not stored; Closed clears it
            // whether the dialog ended with OK or cancel.
            _propertiesDialog = dialog;
            dialog.Closed += delegate { _propertiesDialog = null; };
            return dialog;
        }

        #endregion

        #region Sign in

        private LoginDialog CreateAndSetup_LoginDialog(bool aIsAutoOpenNewUserDialog)
        {
            // The same handlers serve each login dialog; they find the dialog through sender.
            LoginDialog dialog = new LoginDialog();
            SubwindowsManager.RegisterSubWindow(dialog);
            dialog.Signing += LoginDilaog_UserSigning;
            dialog.Signed += LoginDialog_Signed;
            dialog.SignOut += LoginDialog_SignOut;
            dialog.CancelSign += LoginDialog_CancelSign;
            dialog.NewUserCreating += LoginDilaog_NewUserCreating;
            dialog.CallHelp += LoginDialog_CallHelp;
            // The dialog starts from the stored users and the user the login bar shows; auto-login
            // is ticked when any auto-login name is stored.
            dialog.StoredUsers = UserSettings.GetListStoredUsers();
            dialog.CurrentUser = _mainPanelL.LoginBar.CurrentUser;
            dialog.IsAutologin = !string.IsNullOrEmpty(UserSettings.CurrentAutologinUserName);
            dialog.IsAutoOpenNewUserDialog = aIsAutoOpenNewUserDialog;
            return dialog;
        }

        /// <summary>
        /// The user has signed in through the dialog (the dialog's CurrentUser).
        /// </summary>
        private void LoginDialog_Signed(object sender, RoutedEventArgs e)
        {
            // For any other sender the event is left unhandled.
            LoginDialog loginDialog = sender as LoginDialog;
            if (loginDialog != null)
            {
                User user = loginDialog.CurrentUser;
                // With auto-login the user's name is stored, else the empty string, which
                // PerformAutoLogin takes as off on the next start.
                UserSettings.CurrentAutologinUserName = loginDialog.IsAutologin ? user.UserName : string.Empty;
                SetSignedUser(user);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows the panel for aUser, whom DataManager has signed in, and fetches the user's data.
        /// </summary>
        private void SetSignedUser(User aUser)
        {
            LTEventLog.Write(MessageType.Session, "Successfully signed in user: " + aUser.Id);
            // Providers, letters and banners are taken again from DataManager after the sign-in,
            // replacing the signed-out ones InitializeMainPanel set, and a background update
            // follows.
            _mainPanelL.LoginBar.CurrentUser = aUser;
            _mainPanelL.IsLoginShieldVisible = false;
            AssignSearchProviders();
            AssignMergedShortcutsToLetters();
            _mainPanelL.AdBar.ItemsSource = DataManager.Banners;
            DataManager.PerformBackgroundUpdate();
        }

        private void LoginDialog_CallHelp(object sender, RoutedEventArgs e)
        {
            HelpUtilities.CallHelp("Files/RenmeVioHelp_Contents_en.htm");
            e.Handled = true;
        }

        private void MainPanel_CallLoginDialog(object sender, RoutedEventArgs e)
        {
            ExecuteLoginDialog(false);
            e.Handled = true;
        }

        #endregion

        #region The panel at a screen edge, autohide

        /// <summary>
        /// Tells whether the panel is inside the work area or pushed out to its edge; it changes
        /// only in DoShowMainPanel and DoHideMainPanel.
        /// </summary>
        public bool IsMainPanelDisplayed
        {
            get { return _isMainPanelDisplayed; }
        }

        private void DoShowMainPanel()
        {
            // Stopped first, so a pending show or hide cannot fire just after the panel comes in.
            _autohideTimer.Stop();
            _isMainPanelDisplayed = true;
            PlaceMainPanel();
            // With autohide on and the mouse elsewhere, the hide delay starts at once, so a panel
            // brought in by the drop spot or a setting goes away by itself.
            if (_mainPanelL.PinButton.IsAutohide && !IsMouseOver)
            {
                StartAutohideTimer(UserSettings.DelayBeforeHidePanel);
            }
        }

        private void DoHideMainPanel()
        {
            // The timer is not touched: the tick that calls this has already stopped it.
            _isMainPanelDisplayed = false;
            PlaceMainPanel();
        }

        /// <summary>
        /// Puts the window in the middle of the edge it is docked to, inside the work area when the
        /// panel is displayed, else outside but for AUTOHIDE_VISIBLE_EDGE.
        /// </summary>
        private void PlaceMainPanel()
        {
            Rect area = SystemParameters.WorkArea;
            // Centred on both axes first; the switch then overwrites only the axis of the docked
            // edge.
            double left = area.Left + (area.Width - ActualWidth) / 2;
            double top = area.Top + (area.Height - ActualHeight) / 2;
            // Example: work area 0,0 to 1920 by 1040, window 300 wide and 600 high, docked right.
            // Shown: left = 1920 - 300 = 1620, top = (1040 - 600) / 2 = 220. Hidden: left = 1920 -
            // 3 = 1917, so a 3-unit strip stays on the screen.
            double hidden = _isMainPanelDisplayed ? 0d : AUTOHIDE_VISIBLE_EDGE;
            switch (_mainPanelL.PinButton.DockedTo)
            {
                case Dock.Left:
                    left = _isMainPanelDisplayed ? area.Left : area.Left - ActualWidth + hidden;
                    break;
                case Dock.Right:
                    left = _isMainPanelDisplayed ? area.Right - ActualWidth : area.Right - hidden;
                    break;
                case Dock.Bottom:
                    top = _isMainPanelDisplayed ? area.Bottom - ActualHeight : area.Bottom - hidden;
                    break;
                // Top, and any other value, falls here: the panel sits at the top edge.
                default:
                    top = _isMainPanelDisplayed ? area.Top : area.Top - ActualHeight + hidden;
                    break;
            }
            Left = left;
            Top = top;
        }

        /// <summary>
        /// Stopped before the new interval is set, so the delay counts from now; the setting is in
        /// seconds, so 1.5 gives 1500 ms.
        /// </summary>
        private void StartAutohideTimer(double aSeconds)
        {
            _autohideTimer.Stop();
            _autohideTimer.Interval = TimeSpan.FromSeconds(aSeconds);
            _autohideTimer.Start();
        }

        /// <summary>
        /// Shows the panel the mouse rests on, or hides the panel the mouse has left, except while
        /// one of its menus (which holds the mouse) or a dialog is open: then it tries again later.
        /// </summary>
        private void AutohideTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: stopped at each tick and started again only where a delay is needed.
            _autohideTimer.Stop();
            // IsMouseOver is read at tick time, so a mouse that left during the show delay does
            // not bring the panel in.
            if (IsMouseOver)
            {
                if (!_isMainPanelDisplayed)
                {
                    DoShowMainPanel();
                }
            }
            else if (_mainPanelL.PinButton.IsAutohide && _isMainPanelDisplayed)
            {
                // When a captured mouse or a modal dialog holds on, the hide is put off by another
                // full hide delay and checked again then.
                if ((Mouse.Captured == null) && !ComponentDispatcher.IsThreadModal)
                {
                    DoHideMainPanel();
                }
                else
                {
                    StartAutohideTimer(UserSettings.DelayBeforeHidePanel);
                }
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            // Entering a shown panel cancels a pending hide; entering the visible strip of a
            // hidden one starts the show delay, which the tick confirms with IsMouseOver.
            if (_isMainPanelDisplayed)
            {
                _autohideTimer.Stop();
            }
            else
            {
                StartAutohideTimer(UserSettings.DelayBeforeShowPanel);
            }
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // Without autohide the panel stays when the mouse leaves.
            if (_mainPanelL.PinButton.IsAutohide)
            {
                StartAutohideTimer(UserSettings.DelayBeforeHidePanel);
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The centre and the hidden offset both depend on ActualWidth and ActualHeight, so a
            // new size moves the window too.
            PlaceMainPanel();
        }

        private void PinButton_IsAutohideChanged(object sender, RoutedEventArgs e)
        {
            // The new mode is stored and the panel shown at once; with autohide on,
            // DoShowMainPanel also starts the hide delay.
            UserSettings.IsAutohidePanel = _mainPanelL.PinButton.IsAutohide;
            DoShowMainPanel();
        }

        /// <summary>
        /// The side is stored, but not while the properties dialog tries it out: that dialog
        /// stores it on OK, and puts the stored one back on cancel.
        /// </summary>
        private void PinButton_DockedToChanged(object sender, RoutedEventArgs e)
        {
            if (_propertiesDialog == null)
            {
                UserSettings.DockTo = _mainPanelL.PinButton.DockedTo;
            }
            // The panel moves to the new edge whether or not the side was stored.
            PlaceMainPanel();
        }

        private void PinButton_ClickExit(object sender, RoutedEventArgs e)
        {
            // The exit button takes the same path as closing the window.
            DoCloseApplicationNicely();
        }

        #endregion

        #region Drop spot

        private bool IsDropSpotDisplayed
        {
            get { return _windowDropSpot != null; }
        }

        /// <summary>
        /// Closes the drop spot, leaving the setting as it is.
        /// </summary>
        private void HideDropSpot()
        {
            // Does nothing when no drop spot is open, so it may be called twice.
            if (_windowDropSpot != null)
            {
                _windowDropSpot.Close();
                _windowDropSpot = null;
            }
        }

        private void PinButton_IsDropSpotDisplayedChanged(object sender, RoutedEventArgs e)
        {
            // The setting is stored first, then the window is made or closed to match it.
            UserSettings.IsDropSpotDisplayed = _mainPanelL.PinButton.IsDropSpotDisplayed;
            if (UserSettings.IsDropSpotDisplayed)
            {
                CreateAndInitializeWindowDropSpot();
            }
            else
            {
                HideDropSpot();
            }
        }

        /// <summary>
        /// A press on the drop spot brings the panel in.
        /// </summary>
        void windowDropSpot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the panel at once, without the show delay.
            DoShowMainPanel();
        }

        /// <summary>
        /// The drop spot's Hide: as the pin button's drop spot switch.
        /// </summary>
        void windowDropSpot_HideDropSpot(object sender, RoutedEventArgs e)
        {
            _mainPanelL.PinButton.IsDropSpotDisplayed = false;
        }

        void windowDropSpot_DropSpotPositionChanged(object sender, RoutedEventArgs e)
        {
            if (_windowDropSpot != null)
            {
                // Stored on each move; when no drop spot is open the event is ignored.
                UserSettings.DropSpotPosition = _windowDropSpot.DropSpotPosition;
            }
        }

        #endregion

        #region Update, about

        /// <summary>
        /// Asks the server on a worker thread for a newer version; when there is one, the tray
        /// tells so, and a click on its balloon starts the update.
        /// </summary>
        private void CheckForNewVersions_InBackground()
        {
            // The pool thread does not touch the window: a result goes back through
            // Dispatcher.BeginInvoke, and errors, such as a missing connection, are logged here,
            // since an exception left unhandled on a pool thread would end the process.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    UpdateAvailableEventArgs update = CheckForNewVersion();
                    if (update != null)
                    {
                        // Queued only when a newer version was found; no result leaves the tray
                        // quiet.
                        Dispatcher.BeginInvoke(new Action(() => OnUpdateAvailable(update)));
                    }
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(MessageType.Error, "Cannot check for a new version: " + ex.Message);
                }
            });
        }

        private void OnUpdateAvailable(UpdateAvailableEventArgs aUpdate)
        {
            // Stored first, so that DoStartUpdateApplication can use it; the icon is null once
            // ending has begun, and then no balloon is shown.
            _updateAvailable = aUpdate;
            if (_notifyIcon != null)
            {
                _notifyIcon.Tag = NOTIFY_ICON_UPDATE_AVAILABLE;
                // The first argument is the balloon's timeout in milliseconds; the new version is
                // the format argument of Update_Available.
                _notifyIcon.ShowBalloonTip(120, CulturedStringManager.Source.Update_Caption,
                    string.Format(CulturedStringManager.Source.Update_Available, aUpdate.NewVersion),
                    Forms.ToolTipIcon.Info);
            }
        }

        /// <summary>
        /// The newest version the server offers, if it is newer than this program; else null.
        /// </summary>
        private static UpdateAvailableEventArgs CheckForNewVersion()
        {
            // Without registration no call is made, and null means no update.
            if (!DataManager.IsRegistered)
            {
                return null;
            }
            Registrations ticket = DataManager.Ticket;
            Versions version = CallUpdateService(c => c.CheckForUpdate(ticket, null));
            Version curVersion = Assembly.GetEntryAssembly().GetName().Version;
            if ((version == null) || (new Version(version.VersionsNumber) <= curVersion))
            {
                return null;
            }
            return new UpdateAvailableEventArgs(curVersion, new Version(version.VersionsNumber), version.ObjectID);
        }

        private void MainPanel_CheckForUpdate(object sender, RoutedEventArgs e)
        {
            // Marked handled first, so the early return on error still handles the event.
            e.Handled = true;
            try
            {
                // Runs on the window's thread, so the window waits for the server; the result
                // replaces any earlier one, null included.
                _updateAvailable = CheckForNewVersion();
            }
            catch (Exception ex)
            {
                LTEventLog.Write(MessageType.Error, "Cannot check for a new version: " + ex.Message);
                MessageBox.Show(CulturedStringManager.Source.Communication_Err_CannotConnectToServer,
                    CulturedStringManager.Source.Update_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (_updateAvailable == null)
            {
                MessageBox.Show(CulturedStringManager.Source.Update_NoNewVersion,
                    CulturedStringManager.Source.Update_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (MessageBox.Show(string.Format(CulturedStringManager.Source.Update_Available, _updateAvailable.NewVersion),
                CulturedStringManager.Source.Update_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Only Yes starts the download; No leaves _updateAvailable set.
                DoStartUpdateApplication();
            }
        }

        /// <summary>
        /// Downloads the version found by the last check, showing the progress, then starts its
        /// installation and ends the program, so that the installer can replace it.
        /// </summary>
        private void DoStartUpdateApplication()
        {
            // Nothing to download until a check has found a version.
            if (_updateAvailable == null)
            {
                return;
            }
            UpdateProgressDialog dialog = new UpdateProgressDialog();
            dialog.DownloadVersion = _updateAvailable.NewVersion;
            // The worker gets the id through this local, not through the field, which the window's
            // thread may change meanwhile.
            Guid versionID = _updateAvailable.NewVersionID;
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            // DoWork runs on a pool thread; the file path it returns becomes e.Result, and an
            // exception it throws becomes e.Error in RunWorkerCompleted.
            worker.DoWork += (s, e) => e.Result = DownloadUpdate(versionID, worker);
            worker.ProgressChanged += (s, e) =>
            {
                // UserState comes in two kinds: first one record with the total length, then one
                // per buffer with the bytes so far; the percentage argument is always 0.
                UpdateInformationReceivedEventArgs info = e.UserState as UpdateInformationReceivedEventArgs;
                UpdateDownloadProgressEventArgs progress = e.UserState as UpdateDownloadProgressEventArgs;
                if (info != null)
                {
                    dialog.DownloadLength = info.Length;
                }
                else if (progress != null)
                {
                    dialog.DownloadProgress = progress.Progress;
                }
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                // RunWorkerCompleted runs on the thread that started the worker, the window's
                // thread here, so it can close the dialog, which also ends the ShowDialog below.
                dialog.CloseForced();
                // On an error the error's type and message are logged, the user sees a general
                // warning, and the program keeps running.
                if (e.Error != null)
                {
                    LTEventLog.Write(MessageType.Error, "The update cannot be downloaded: " + e.Error.GetType().Name + " " + e.Error.Message);
                    MessageBox.Show(CulturedStringManager.Source.Err_UnknownProblem, CulturedStringManager.Source.Update_Caption,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                Process.Start((string)e.Result);
                DoCloseApplicationNicely();
            };
            // The worker starts before ShowDialog, which blocks until RunWorkerCompleted calls
            // CloseForced.
            worker.RunWorkerAsync();
            dialog.ShowDialog();
        }

        /// <summary>
        /// Asks the server where the installation of aVersionID is, and downloads it into the
        /// temporary folder; returns the file.
        /// </summary>
        private static string DownloadUpdate(Guid aVersionID, BackgroundWorker aWorker)
        {
            // Runs on the worker's thread; the ticket is read once for the service call.
            Registrations ticket = DataManager.Ticket;
            DownloadInstallationInfo info;
            try
            {
                info = CallUpdateService(c => c.DownloadUpdate(ticket, aVersionID));
            }
            catch (FaultException<InstallationFault> ex)
            {
                // A server fault becomes the exception DownloadInstallationExceptionsFactory gives
                // for its detail, which reaches RunWorkerCompleted as e.Error.
                throw DownloadInstallationExceptionsFactory.GetException(ex.Detail);
            }
            // The total length is reported once, before any bytes arrive.
            aWorker.ReportProgress(0, new UpdateInformationReceivedEventArgs(info.InstallationLength));

            // The file takes the last segment of the URL's path and goes into the temporary
            // folder, replacing any file of that name; a URL ending in /files/setup.exe gives
            // setup.exe there.
            string file = Path.Combine(Path.GetTempPath(), Path.GetFileName(info.DownloadURL.LocalPath));
            using (WebResponse response = WebRequest.Create(info.DownloadURL).GetResponse())
            using (Stream input = response.GetResponseStream())
            using (Stream output = File.Create(file))
            {
                // Each Read may return fewer bytes than the buffer holds, so only the bytes read
                // are written and counted. Example: reads of 65536 then 1000 report totals 65536
                // and 66536, and a Read of 0 ends the loop.
                byte[] buffer = new byte[65536];
                long total = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    total += read;
                    // The total is bytes so far, not a percentage.
                    aWorker.ReportProgress(0, new UpdateDownloadProgressEventArgs(total));
                }
            }
            return file;
        }

        /// <summary>
        /// One call on a new client of the update service, closed after it (aborted when it failed).
        /// </summary>
        private static TResult CallUpdateService<TResult>(Func<WHUpdateClient, TResult> aCall)
        {
            // A new client for each call; Close is inside the try, so a failed call or a Close
            // that throws leads to Abort, and the exception goes on to the caller.
            WHUpdateClient client = WCFClient.GetUpdateClient();
            try
            {
                TResult result = aCall(client);
                client.Close();
                return result;
            }
            catch
            {
                client.Abort();
                throw;
            }
        }

        private void MainPanel_CallAboutDialog(object sender, RoutedEventArgs e)
        {
            // The format gets the program's version, a line break and the motto; the window's
            // title is the caption.
            MessageBox.Show(string.Format(CulturedStringManager.Source.AboutDialog_Text,
                    Assembly.GetEntryAssembly().GetName().Version, Environment.NewLine, CulturedStringManager.Source.Motto),
                Title, MessageBoxButton.OK, MessageBoxImage.Information);
            e.Handled = true;
        }

        #endregion

        #region Import favourites (the worker's data)

        /// <summary>
        /// What the worker that lists the favourites' sources takes and gives back. The choices are
        /// copied from the dialog here, on the dialog's thread: the worker must not touch it.
        /// </summary>
        private class ImportFavoritesAux
        {
            public ImportFavoritesAux(PreImportDialog aPreImportDialog)
            {
                PreImpDialog = aPreImportDialog;
                ImpFavParams = new ImportFavoritesParameters();
                ImpFavParams.IsImportRecommended = aPreImportDialog.IsImportRecommended;
                ImpFavParams.IsImportFavoritesIE = aPreImportDialog.IsImportIEFavorites;
                ImpFavParams.IsImportFavoritesFirefox = aPreImportDialog.IsImportFirefoxFavorites;
                ImpFavParams.IsImportFavoritesOpera = aPreImportDialog.IsImportOperaFavorites;
                ImpFavParams.IsImportProgramFiles = aPreImportDialog.IsImportAllPrograms;
                ImpFavParams.IsImportDesktopShortcuts = aPreImportDialog.IsImportDesktopShortcuts;
                ImpFavParams.IsImportFolder = aPreImportDialog.IsImportFolder;
                ImpFavParams.FolderPath = aPreImportDialog.FolderToImport;
                ImpFavParams.IsImportSkypeCall = aPreImportDialog.IsImportSkypeCallContacts;
                ImpFavParams.IsImportSkypeChat = aPreImportDialog.IsImportSkypeChatContacts;
                ImpFavParams.IsImportContactsOutlook = aPreImportDialog.IsImportOutlookContacts;
                ImpFavParams.IsImportWindowsContacts = aPreImportDialog.IsImportWindowsContacts;
                ImpFavParams.IsImportContactsGoogle = aPreImportDialog.IsImportGoogleContacts;
                ImpFavParams.IsImportGoogleCall = aPreImportDialog.IsImportGoogleCall;
                ImpFavParams.IsImportGoogleChat = aPreImportDialog.IsImportGoogleChat;
                ImpFavParams.LoginGoogle = aPreImportDialog.GoogleLogin;
                ImpFavParams.PasswordGoogle = aPreImportDialog.GooglePassword;
            }

            /// <summary>
            /// The dialog the choices were read from.
            /// </summary>
            public PreImportDialog PreImpDialog { get; private set; }

            public ImportFavoritesParameters ImpFavParams { get; private set; }

            /// <summary>
            /// Null until set; nothing in this class sets it.
            /// </summary>
            public List<FavoritesSource> Result { get; set; }
        }

        #endregion
    }
}
