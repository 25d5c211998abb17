using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using TorroRo.Settings;
using RenmeVio.Core;
using RenmeVio.Data;
using RenmeVio.Data.Events;
using RenmeVio.ImportExport;
using RenmeVio.Localization;
using RenmeVio.Tools;
using RenmeVio.Tools.CommonUtilities;
using RenmeVio.Utilities;
using System.Net.NetworkInformation;
using RenmeVio.UI;
using RenmeVio.UI.Notifications;
using RenmeVio.UI.Controls;
using MessageType = RenmeVio.Tools.LTEventLog.MessageType;

namespace RenmeVio
{
    /// <summary>
    /// Main application window.
    /// </summary>
    public partial class WindowMain : Window, ITopMostWindow
    {
        #region Application registration process

            /// <summary>
            /// Handles run initialization of the application in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void InitializeSplashWindow_RunInitialization
                (Object sender, RoutedEventArgs e)
            {
                // Any exception here is only logged, so a failure never stops the splash sequence,
                // and the first-time registration flag is then left unset.
                try
                {
                    // Storages are checked before registration, so that registration and later
                    // reads find the data storages in place.
                    DataManager.CheckDataStorages();
                    // An empty string means "no error". Both the error branch and the first-time
                    // flag below test it.
                    string strError = String.Empty;

                    // Register application if need
                    if (!DataManager.IsRegistered)
                    {
                        // Every failure value listed below is turned into its enum name as the
                        // message text. A result not listed, such as success, leaves strError
                        // empty.
                        RegistrationResult regResult = DataManager.RegisterApplication();
                        switch (regResult)
                        {
                            case RegistrationResult.UnknownErrorOnClient:
                                strError = regResult.ToString();
                                break;
                            case RegistrationResult.ServerInaccessible:
                                strError = regResult.ToString();
                                break;
                            case RegistrationResult.ConnectionError:
                                strError = regResult.ToString();
                                break;
                            case RegistrationResult.WrongRegistrationTicket:
                                strError = regResult.ToString();
                                break;
                            case RegistrationResult.UnknownErrorOnServer:
                                strError = regResult.ToString();
                                break;
                        }
                        // The message tells the user the application goes on offline. It is shown
                        // as a warning, not an error, and startup continues.
                        if (!String.IsNullOrEmpty(strError))
                        {
                            strError += Environment.NewLine + CulturedStringManager.Source.InitializeApplication_ErrMessage_ProceedOffline;
                            LTEventLog.Write(MessageType.Error,
                                           "Error occured while application initializing: " + strError);
                            MessageBox.Show(strError,
                                CulturedStringManager.Source.InitializeApplication_Caption,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }

                    // This also runs when the application was already registered, because strError
                    // stays empty then. So the flag marks "registration is in place", not only a
                    // registration that succeeded just now.
                    if (String.IsNullOrEmpty(strError))
                    {
                        UserSettings.IsApplicationRegisteredFirstTime = true;
                    }
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(MessageType.Error,
                                     "Run initialozation has failed: " + ex.Message);
                }

            }

        #endregion

        #region Handling network events

            /// <summary>
            /// Performs initialization to watching network events.
            /// </summary>
            private void InitializeNetworkWatching()
            {
                // Add the event handler to handle the NetworkAvailabilityChanged event.
                 NetworkChange.NetworkAvailabilityChanged +=
                     new NetworkAvailabilityChangedEventHandler(
                        NetworkChange_NetworkAvailabilityChanged);
            }

            /// <summary>
            /// Verifies if there is a network access.
            /// </summary>
            /// <returns>Returns true if there is a network access.</returns>
            private static bool IsNetworkAvailable()
            {
                // This stays false when there are no interfaces or when enumerating them throws.
                // In those cases the caller treats the network as disconnected.
                bool bRes = false;
                try
                {
                    // check & action when no Internet connection is failed.
                    NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    // The loop does not stop at the first match. Any single non-loopback interface
                    // that is Up is enough to make the result true.
                    foreach (NetworkInterface networkInterface in networkInterfaces)
                    {
                        // Loopback is always Up, so counting it would report the network as
                        // available with no real connection.
                        if ((networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback) &&
                            (networkInterface.OperationalStatus == OperationalStatus.Up))
                        {
                            bRes = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    LTEventLog.Write(MessageType.Error,
                                     "Error occured while identifying network connections: " + e.Message);
                }
                return (bRes);
            }

            /// <summary>
            /// Handles network availability change event.
            /// </summary>
            private void NetworkChange_NetworkAvailabilityChanged(object sender,
                NetworkAvailabilityEventArgs e)
            {
                // The event argument's own availability flag is not used. Availability is measured
                // again here, so the decision rests on the interface scan.
                bool bNetworkAvailable = IsNetworkAvailable();
                // NetworkAvailabilityChanged is raised on a thread-pool thread. Each branch sends
                // its UI work through the Dispatcher, because LoginBar may only be touched on the
                // UI thread.
                if (bNetworkAvailable == true)
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                        new NetworkEventDelegate(this.OnNetworkConnected));
                    // Without this return, the disconnected handler would also be queued right
                    // after the connected one.
                    return;
                }
                // This is reached only when no usable interface was found.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new NetworkEventDelegate(this.OnNetworkDisconected));
            }

            /// <summary>
            /// Handles event when network has been connected back.
            /// </summary>
            private void OnNetworkConnected()
            {
                // Errors in any step are logged here, and the remaining steps for this reconnect
                // are skipped.
                try
                {
                    // Reflect connection state
                    _mainPanelL.LoginBar.ConnectionState = ConnectionState.Connected;

                    // Try to register application (if not yet)
                    if (!_bTryingRegister)
                    {
                        // The flag is set before the call and is never cleared in this method. So
                        // later reconnects do not try first-time initialization again.
                        _bTryingRegister = true;
                        CheckFirstTimeInitialization();
                    }

                    // If there already was a registration the continue All data updating procedure.
                    if (DataManager.IsRegistered)
                    {
                        // Restore loggining state?
                        if (IsLoggedIn == false)
                        {
                            // Auto-login runs before the background update, so the update can
                            // proceed as the restored user.
                            PerformAutoLogin();
                        }
                        DataManager.PerformBackgroundUpdate();
                    }

                    // Fires as a background process to not disturb user.
                    CheckForNewVersions_InBackground();
                }
                catch (Exception e)
                {
                    LTEventLog.Write(MessageType.Error,
                                     "Failed on network connected: " + e.Message);
                }
            }

            /// <summary>
            /// Handles event when network has been disconnected.
            /// </summary>
            private void OnNetworkDisconected()
            {
                // Only the indicator changes. Any updates already running are not cancelled here.
                _mainPanelL.LoginBar.ConnectionState = ConnectionState.Offline;
            }

        #endregion
        
        #region Performing location events

            /// <summary>
            /// Handles location event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_LocationChanged(Object sender, RoutedEventArgs e)
            {
                // Failures are logged and swallowed, so a bad location selection never reaches the
                // UI.
                try
                {
                    // This is a routed event. OriginalSource is the LocationBarL that raised it,
                    // while sender is the panel that handles it.
                    LocationBarL locationBarL = e.OriginalSource as LocationBarL;
                    if ((locationBarL != null) &&
                        (locationBarL.Location != null))
                    {
                        // The current location is set before the update check, so any update is
                        // decided for the newly chosen location.
                        DataManager.SetCurrentLocation(locationBarL.Location.Id);
                        DataManager.PerformBackgroundUpdateIfNeeded();

                        // It's enough to have done it only when user choosed manually
                        // its Location, because merged shortcut letters has been
                        // assigned already when user choosed its Source manually.
                        AssignMergedShortcutsToLetters();

                        // One more time, user should been identified his defaults.
                        // However, for the first time DataManager.UserID won't be
                        // set until user will be registered application.
                        UserSettings.CurrentLocationId = locationBarL.Location.Id;
                    }
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(MessageType.Error,
                                 "Error in 'MainPanel_LocationChanged': " + ex.Message);
                }
            }

            /// <summary>
            /// Handles another location call from MainPanelL in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_CallLocationDialog(Object sender, RoutedEventArgs e)
            {
                // This is a routed event. OriginalSource is the LocationBarL that raised it. If it
                // is anything else, no dialog opens.
                LocationBarL locationBar = e.OriginalSource as LocationBarL;
                if (locationBar != null)
                {
                    LocationDialog locationDialog = CreateAndSetup_LocationDialog();
                    locationDialog.CurrentLocation = locationBar.Location;
                    bool? bRes = locationDialog.ShowDialog();
                    // ShowDialog returns null or false when the dialog is cancelled. In that case
                    // the bar keeps its previous location.
                    if (bRes == true)
                    {
                        // Setting the bar's Location presumably raises the location-changed event
                        // handled in MainPanel_LocationChanged, which then stores and applies it.
                        locationBar.Location = locationDialog.CurrentLocation;
                    }
                }
            }

            /// <summary>
            /// Creates and setup a location dialog.
            /// </summary>
            /// <returns>Returns the created location dialog.</returns>
            private LocationDialog CreateAndSetup_LocationDialog()
            {
                LocationDialog result = new LocationDialog();
                // The dialog is registered so it appears in SubwindowsManager.OpenedSubWindows,
                // which OnDataUpdated walks through.
                SubwindowsManager.RegisterSubWindow(result);
                result.LocationSource = DataManager.LocationsRoot;
                result.CallHelp += new RoutedEventHandler(LocationDialog_CallHelp);
                return (result);
            }

            /// <summary>
            /// Handles location dialog help calling in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void LocationDialog_CallHelp(Object sender, RoutedEventArgs e)
            {
                HelpUtilities.CallHelp("Files/RenmeVioHelp_Contents_en.htm");
                // The event is marked handled so it does not bubble on to other help handlers.
                e.Handled = true;
            }

        #endregion

        #region Banner events

            /// <summary>
            /// Handles the event of a click on banner.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_BannerClick(Object sender, RoutedEventArgs e)
            {
                // Failures while opening the URL or recording statistics are logged only. The
                // click never throws into the UI.
                try
                {
                    // The banner comes from the AdBar's current selection, not from the event
                    // arguments.
                    AdBar adBar = e.OriginalSource as AdBar;
                    if (adBar != null)
                    {
                        Banner banner = adBar.SelectedValue as Banner;
                        if (banner != null)
                        {
                            // The log entries between steps show how far the click got if a later
                            // step fails.
                            LTEventLog.Write(MessageType.Info, "Click on Banner");
                            // Open URL as new thread
                            UrlUtility.RunUrlAsync(banner.Url);
                            // The URL is opened asynchronously, so the click is counted in
                            // statistics even before the page opens.
                            LTEventLog.Write(MessageType.Info, "Run Url launched");
                            // Check statistics
                            Statistics.CheckBannerClick(banner.Id);
                            LTEventLog.Write(MessageType.Info, "Statistics checked");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(MessageType.Error,
                                     "Error in 'MainPanel_BannerClick': " + ex.Message);
                }
            }

            /// <summary>
            /// Handles the event to add new banner.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_AddBanner(Object sender, RoutedEventArgs e)
            {
                // Adding a banner requires a logged-in user. If the user cancels or fails the
                // login dialog, nothing is added.
                AdBar adBar = e.OriginalSource as AdBar;
                if (adBar != null)
                {
                    // Should user be logged?
                    if (IsLoggedIn == false)
                    {
                        bool bRes = ExecuteLoginDialog(false);
                        if (bRes == false)
                        {
                            return;
                        }
                    }

                    // The dialog's BannerAdded event, wired up in CreateAndSetup_BannerDialog,
                    // does the actual work, not the return value of ShowDialog.
                    BannerDialog dialog = CreateAndSetup_BannerDialog();
                    dialog.ShowDialog();
                }
            }

            /// <summary>
            /// Handles the event to edit or delete banner.
            /// </summary>
            /// <param name="source">Event invoker (main panel).</param>
            /// <param name="e">Event arguments with current banner.</param>
            private void MainPanel_EditDeleteBanner(object source, BannerContainedEventArgs e)
            {
                // This is the same login gate as for adding a banner.
                AdBar adBar = e.OriginalSource as AdBar;
                if (adBar != null)
                {
                    // Should user be logged?
                    if (IsLoggedIn == false)
                    {
                        bool bRes = ExecuteLoginDialog(false);
                        if (bRes == false)
                        {
                            return;
                        }
                    }

                    // With CurrentBanner set, the dialog's changed and deleted events act on this
                    // banner.
                    BannerDialog dialog = CreateAndSetup_BannerDialog();
                    dialog.CurrentBanner = e.Banner;
                    dialog.ShowDialog();
                }
            }

            /// <summary>
            /// Handles the event when banner to be displayed for user.
            /// </summary>
            /// <param name="source">Event invoker (main panel).</param>
            /// <param name="e">Event arguments with current banner.</param>
            private void MainPanel_BannerDisplayed(object source, BannerContainedEventArgs e)
            {
                // An impression is counted only when the main panel and the ad bar are really
                // visible. Banners rotated while hidden are not counted.
                AdBar adBar = e.OriginalSource as AdBar;
                if (adBar != null)
                {
                    // This assumes e.Banner is not null whenever the guards pass.
                    if (IsMainPanelDisplayed &&
                        (_mainPanelL.AdBar != null) &&
                        _mainPanelL.IsAdBarVisible)
                    {
                        // Check statistics
                        Statistics.CheckBannerImpression(e.Banner.Id);
                    }
                }
            }

            /// <summary>
            /// Creates and setup a banner dialog.
            /// </summary>
            /// <returns>Returns the created banner dialog.</returns>
            private BannerDialog CreateAndSetup_BannerDialog()
            {
                // Each creation adds new handlers to a new dialog, so handlers do not pile up
                // across dialog uses.
                BannerDialog result = new BannerDialog();
                // The dialog is registered before the handlers are wired. Either order works,
                // because the dialog is not shown until later.
                SubwindowsManager.RegisterSubWindow(result);
                result.BannerAdded += new RoutedEventHandler(BannerDialog_BannerAdded);
                result.BannerChanged += new RoutedEventHandler(BannerDialog_BannerChanged);
                result.BannerDeleted += new RoutedEventHandler(BannerDialog_BannerDeleted);
                result.SelectBannerImage += new RoutedEventHandler(BannerDialog_SelectBannerImage);
                result.CallHelp += new RoutedEventHandler(BannerDialog_CallHelp);
                return (result);
            }

            /// <summary>
            /// Handles banner dialog help calling in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void BannerDialog_CallHelp(Object sender, RoutedEventArgs e)
            {
                HelpUtilities.CallHelp("Files/RenmeVioHelp_Contents_en.htm");
                e.Handled = true;
            }

            /// <summary>
            /// Handles selecting banner image event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void BannerDialog_SelectBannerImage(Object sender, RoutedEventArgs e)
            {
                // Returning early leaves the event unhandled, which happens when the file dialog
                // is cancelled.
                BannerDialog bannerDialog = sender as BannerDialog;
                if (bannerDialog != null)
                {
                    // This is the Win32 OpenFileDialog, so ShowDialog returns bool?. Null and
                    // false both count as cancel.
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Filter = "Image files (*.bmp, *.jpg, *.png, *.gif)|*.bmp;*.jpg;*.png;*.gif|All files (*.*)|*.*";
                    bool? bRes = openFileDialog.ShowDialog();
                    // The picked image is loaded and scaled to the fixed banner size of 234 by 60.
                    if ((bRes == false) || (bRes == null))
                    {
                        return;
                    }

                    // Creates and assigns image after having passed scaling it.
                    bannerDialog.BannerImage = ImageUtility.CreateBitmapSourceFromFile(
                        openFileDialog.FileName, 234, 60);

                    e.Handled = true;
                }
            }

            /// <summary>
            /// Handles deleting banner event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void BannerDialog_BannerDeleted(Object sender, RoutedEventArgs e)
            {
                // The sequence is remove, save to disk, rebuild the banner list, then send the
                // change in the background. Rebinding ItemsSource afterwards picks up the rebuilt
                // collection.
                BannerDialog bannerDialog = sender as BannerDialog;
                if (bannerDialog != null)
                {
                    Banner banner = bannerDialog.CurrentBanner;
                    if (banner != null)
                    {
                        // With no current banner there is nothing to delete. The event is still
                        // marked handled.
                        DataManager.RemoveBanner(banner);
                        DataManager.SaveData();
                        DataManager.RefreshBanners();
                        DataManager.PerformBackgroundCommit();
                        // ItemsSource is assigned again because RefreshBanners may produce a new
                        // collection instance.
                        _mainPanelL.AdBar.ItemsSource = DataManager.Banners;
                        MessageBox.Show(CulturedStringManager.Source.BannerDialog_Result_DeletedSuccess,
                            bannerDialog.Caption, 
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Handles changing banner event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void BannerDialog_BannerChanged(Object sender, RoutedEventArgs e)
            {
                // The dialog values are copied onto the existing object so that its Id stays the
                // same. ModifyBanner then finds the stored entry by that Id.
                BannerDialog bannerDialog = sender as BannerDialog;
                if (bannerDialog != null)
                {
                    Banner banner = bannerDialog.CurrentBanner;
                    if (banner != null)
                    {
                        banner.DisplaySeconds = bannerDialog.BannerDisplayTime;
                        banner.Image = bannerDialog.BannerImage;
                        banner.Order = bannerDialog.BannerOrder;
                        banner.ToolTip = bannerDialog.BannerToolTip;
                        banner.Url = bannerDialog.BannerUrl;

                        // The save, refresh, commit and rebind steps run in the same order as for
                        // deleting a banner.
                        DataManager.ModifyBanner(banner);
                        DataManager.SaveData();
                        DataManager.RefreshBanners();
                        DataManager.PerformBackgroundCommit();
                        _mainPanelL.AdBar.ItemsSource = DataManager.Banners;
                        MessageBox.Show(CulturedStringManager.Source.BannerDialog_Result_ChangedSuccess,
                            bannerDialog.Caption,  
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Handles adding banner event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void BannerDialog_BannerAdded(Object sender, RoutedEventArgs e)
            {
                // Each added banner gets a new Guid, so adding the same banner twice creates two
                // separate entries.
                BannerDialog bannerDialog = sender as BannerDialog;
                if (bannerDialog != null)
                {
                    Banner banner = new Banner(Guid.NewGuid(), bannerDialog.BannerImage,
                        bannerDialog.BannerUrl, bannerDialog.BannerToolTip,
                        bannerDialog.BannerDisplayTime, bannerDialog.BannerOrder);
                    // The save, refresh, commit and rebind steps run in the same order as for
                    // deleting a banner.
                    DataManager.AddBanner(banner);
                    DataManager.SaveData();
                    DataManager.RefreshBanners();
                    DataManager.PerformBackgroundCommit();
                    _mainPanelL.AdBar.ItemsSource = DataManager.Banners;
                    MessageBox.Show(CulturedStringManager.Source.BannerDialog_Result_AddedSuccess,
                        bannerDialog.Caption, 
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    e.Handled = true;
                }
            }
            
        #endregion

        #region Search providers, languages & shortcuts events

            /// <summary>
            /// Handles 'work finished' event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_WorkFinished(Object sender, EventArgs e)
            {
                // DataManager raises this from its worker, so the LoginBar update is sent to the
                // UI thread.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new DataUpdateDelegate(this.OnEndDataUpdating));
            }

            /// <summary>
            /// Handles 'end data updating' procedure in a receiver.
            /// </summary>
            private void OnEndDataUpdating()
            {
                // The LoginBar may not exist yet when an update starts or ends early, so these
                // handlers check for null.
                if (_mainPanelL.LoginBar != null)
                {
                    _mainPanelL.LoginBar.OnEndDataUpdating();
                }
            }

            /// <summary>
            /// Handles 'work started' event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_WorkStarted(Object sender, EventArgs e)
            {
                // DataManager raises this from its worker, so the LoginBar update is sent to the
                // UI thread.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new DataUpdateDelegate(this.OnBeginDataUpdating));
            }

            /// <summary>
            /// Handles 'begin data updating' procedure in a receiver.
            /// </summary>
            private void OnBeginDataUpdating()
            {
                if (_mainPanelL.LoginBar != null)
                {
                    _mainPanelL.LoginBar.OnBeginDataUpdating();
                }
            }

            /// <summary>
            /// Handles user's verifying event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_VerifyUser(Object sender, VerifyUserEventArgs e)
            {
                // Check the name/password with stored
                List<User> storedUsers = UserSettings.GetListStoredUsers();
                // The name and password must both match exactly, by ordinal string equality. An
                // empty stored list means the user is never verified.
                User user = storedUsers.Find(u => 
                    (u.UserName == e.UserName) && 
                    (u.Password == e.Password));
                e.IsVerified = (user != null);
            }

            /// <summary>
            /// Handles updating of the source of data in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_DataUpdated(Object sender, EventArgs e)
            {
                // The data-updated event arrives off the UI thread, so the whole refresh below
                // runs later on the Dispatcher.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new DataUpdateDelegate(this.OnDataUpdated));
            }

            /// <summary>
            /// Handles data updating in asynchronous operation.
            /// </summary>
            private void OnDataUpdated()
            {
                // Load Language from settings before update providers.
                Language curLanguage =
                    LanguageManager.GetLanguage(TorroRo.Settings.UserSettings.CurrentLanguageId);

                // Refills search providers.
                AssignSearchProviders();

                // Make sure if location wasn't deleted
                if ((_mainPanelL.LocationBar != null) &&
                    ((_mainPanelL.LocationBar.Location == null) ||
                     (_mainPanelL.LocationBar.Location.Id == Guid.Empty) ||
                     (_mainPanelL.LocationBar.Location.Id != TorroRo.Settings.UserSettings.CurrentLocationId)))
                {
                    // If the bar has no location yet (only the empty root that GetLocation gives
                    // while there are no locations: the first data came with this update) or the
                    // stored location id now differs from the bar, the bar is reset from settings.
                    _mainPanelL.LocationBar.Location = LocationManager.GetLocation(TorroRo.Settings.UserSettings.CurrentLocationId);
                }

                // Refills shortcuts by appropriate items
                AssignMergedShortcutsToLetters();

                // Refills banners panel
                _mainPanelL.AdBar.ItemsSource = DataManager.Banners;

                // Refills shortcut dialogs (needed when dialog has been opened).
                foreach (Window win in SubwindowsManager.OpenedSubWindows)
                {
                    // Open shortcut dialogs still hold shortcut objects from the old data. Each
                    // one is re-anchored by Id in the new tree.
                    ShortcutDialog shortcutDialog = win as ShortcutDialog;
                    if (shortcutDialog != null)
                    {
                        // Items (shortcuts) will be replaced by another instance,
                        // so we have to save the whole structure by IDs and to find it
                        // after loading another instance of data source.
                        List<Guid> backupShortcutIDs = new List<Guid>();
                        // The parent path is evaluated before the Languages reassignment, which
                        // could otherwise change what the dialog reports.
                        shortcutDialog.EvaluateParentShortcut();
                        for (Shortcut s = shortcutDialog.ParentShortcut;
                             s != null;
                             s = s.Parent)
                        {
                            // Inserting at the front builds the path from the root down. For
                            // example, with parent C under B under A, the list becomes [A, B, C].
                            backupShortcutIDs.Insert(0, s.Id);
                        }

                        // Update parameters.
                        shortcutDialog.Languages = DataManager.Languages;
                        shortcutDialog.CurrentLanguage = curLanguage;

                        // All further generated changes is forcing.
                        Shortcut foundParentShortcut = null;
                        // The path is walked one level at a time. Each Id is looked up only among
                        // the children of the previous match.
                        IEnumerable<Shortcut> shortcutRoots = DataManager.ShortcutRoots;
                        foreach (Guid id in backupShortcutIDs)
                        {
                            Shortcut curShortcut = null;
                            foreach (Shortcut s in shortcutRoots)
                            {
                                if (s.Id.Equals(id))
                                {
                                    curShortcut = s;
                                    break;
                                }
                            }
                            if (curShortcut == null)
                            {
                                // If an ancestor was deleted, the walk stops at the deepest level
                                // still found. If the root is gone, the parent becomes null.
                                break;
                            }
                            foundParentShortcut = curShortcut;
                            shortcutRoots = curShortcut.Children;
                        }
                        // The parent is set with the forced setter because the dialog holds stale
                        // data, even when the parent is null.
                        shortcutDialog.SetParentShortcutForced(foundParentShortcut);
                    }
                }
            }

            /// <summary>
            /// Handles restoring reserve file in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_DataFileReadFailed(Object sender, EventArgs e)
            {
                // A failed read of the data file is recovered by restoring from the initial data
                // source.
                Infrastructure.RestoreDataFromInitialSource();
            }

            /// <summary>
            /// Handles registration failed event in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_RegistrationFailed(Object sender, RegistrationFailedEventArgs e)
            {
                // The notification is shown only in the tray. When there is no tray icon, a failed
                // registration passes silently.
                if (_notifyIcon != null)
                {
                    _notifyIcon.ShowBalloonTip(20, 
                        CulturedStringManager.Source.InitializeApplication_Caption,
                        CulturedStringManager.Source.InitializeApplication_ErrMessage_Failed,
                        System.Windows.Forms.ToolTipIcon.Info);
                }
            }

            /// <summary>
            /// Handles 'common shortcuts updated' event in a receiver.
            /// </summary>
            /// <param name="e">Message event arguments.</param>
            private void DataManager_CommonShortcutsUpdated(CommonShortcutsUpdatedEventArgs e)
            {
                // The updated IDs are passed through BeginInvoke as an argument, so the UI thread
                // receives them with the call.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new CommonLinksUpdateDelegate(this.OnCommonLinksUpdated), e.IDs);
            }

            /// <summary>
            /// Handles 'common shortcuts updated' event in a receiver.
            /// </summary>
            /// <param name="aLinkIDs">List of identifiers which have been updated.</param>
            private void OnCommonLinksUpdated(List<Guid> aLinkIDs)
            {
                try
                {
                    // The user can switch this balloon off permanently. Other code checks the same
                    // key, so it must match exactly.
                    if (NotifyDialogInfoManager.IsDontShowDialog("COMMON_LINKS_UPDATED_KEY"))
                    {
                        return; // user switched off the dialog by oneself
                    }

                    // The Tag tells a later balloon click that this balloon is about updated
                    // links.
                    if ((_notifyIcon != null) && (aLinkIDs != null))
                    {
                        // The format string receives the count of updated links and a line break.
                        string strMessage = String.Format(
                            CulturedStringManager.Source.CommonLinksUpdated_Description, 
                            aLinkIDs.Count, Environment.NewLine);
                        _notifyIcon.Tag = NOTIFY_ICON_LINKS_UPDATED;
                        _notifyIcon.ShowBalloonTip(120,
                            CulturedStringManager.Source.CommonLinksUpdated_Caption,
                            strMessage,
                            System.Windows.Forms.ToolTipIcon.Info);
                        // The IDs are stored so that the common-favorites importer can preselect
                        // exactly these links.
                        CommonFavoritesImporter.ListSelectedIDs = aLinkIDs;
                    }
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(MessageType.Error,
                        "Unable to display tray icon when common links has been updated. " + ex.Message);
                }
            }

        #endregion

        #region Importing favorites

            /// <summary>
            /// Handles the call for help in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_CallHelp(Object sender, RoutedEventArgs e)
            {
                HelpUtilities.CallHelp("Files/RenmeVioHelp_Contents_en.htm");
                e.Handled = true;
            }

            /// <summary>
            /// Handles the call to import extensions from favorites.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void MainPanel_ImportFavorites(Object sender, RoutedEventArgs e)
            {
                DoImportFavorites();
            }

            /// <summary>
            /// Starts to import favorites.
            /// Before real importing occurs, PreImportDialog progress window will be shown to user.
            /// </summary>
            private void DoImportFavorites()
            {
                // Any failure across login, building the list, or importing is only logged.
                try
                {
                    // Ask if the user was logged in
                    if (IsLoggedIn == false)
                    {
                        bool bRes = ExecuteLoginDialog(false);
                        if (bRes == false)
                        {
                            return;
                        }
                    }
                    // The import dialog opens only after the pre-import step reports success,
                    // meaning it closed with true.
                    PreImportDialog preImportDialog = CreateAndSetup_PreImportFavoritesDialog();
                    bool? preImportResult = preImportDialog.ShowDialog();
                    if (preImportResult == true)
                    {
                        ImportFavoritesDialog importFavoritesDialog = 
                            CreateAndSetup_ImportFavoritesDialog(preImportDialog.AvailableFavoritesSources);
                        importFavoritesDialog.ShowDialog();
                    }
                }
                catch (Exception e)
                {
                    LTEventLog.Write(MessageType.Error,
                        "Error occured in 'MainPanel_ImportFavorites': " + e.Message);
                }
            }

            /// <summary>
            /// Creates and setup 'pre-import' favorites dialog.
            /// </summary>
            /// <returns>Returns the created pre-import favorites dialog.</returns>
            private PreImportDialog CreateAndSetup_PreImportFavoritesDialog()
            {
                // The worker from any earlier run is dropped, so cancelling in this dialog never
                // reaches a stale worker.
                _bwBuildFavoritesList = null;
                PreImportDialog result = new PreImportDialog();
                result.DoBuildFavoritesList += new RoutedEventHandler(preImportDialog_DoBuildFavoritesList);
                result.CancelBuildFavoritesList += new RoutedEventHandler(preImportDialog_CancelBuildFavoritesList);

                // Which of application are installed from which we could import contacts?
                result.IsAvailableImportGoogleCall    = ContactsImporter.IsGoogleTalkInstalled;
                // Both the call and chat options depend on the same installation check, and the
                // Skype pair works the same way.
                result.IsAvailableImportGoogleChat    = ContactsImporter.IsGoogleTalkInstalled;
                result.IsAvailableImportSkypeCallContacts = ContactsImporter.IsSkypeInstalled;
                result.IsAvailableImportSkypeChatContacts = ContactsImporter.IsSkypeInstalled;
                // A major version greater than 5 means Windows Vista or later. Windows Contacts is
                // not offered on XP and earlier.
                result.IsAvailableImportWindowsContacts = (Environment.OSVersion.Version.Major > 5); // <- for vista and later

                SubwindowsManager.RegisterSubWindow(result);
                return (result);
            }

            /// <summary>
            /// Handles the cancelling of asynchronous building of favorites list in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void preImportDialog_CancelBuildFavoritesList(Object sender, RoutedEventArgs e)
            {
                // The worker is null until building starts, so cancelling before that does
                // nothing.
                if (_bwBuildFavoritesList != null)
                {
                    // Cancellation is cooperative. DoWork checks it only once all sources have
                    // been gathered, so the slow work is not interrupted.
                    _bwBuildFavoritesList.CancelAsync();
                }
            }

            /// <summary>
            /// Handles the asynchronous building of favorites list in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void preImportDialog_DoBuildFavoritesList(Object sender, RoutedEventArgs e)
            {
                PreImportDialog preImportDialog = sender as PreImportDialog;
                if (preImportDialog != null)
                {
                    // A new worker is created for each request, so a previous run is not reused.
                    _bwBuildFavoritesList = new BackgroundWorker();
                    _bwBuildFavoritesList.WorkerSupportsCancellation = true;
                    _bwBuildFavoritesList.DoWork +=
                        new DoWorkEventHandler(bwBuildFavoritesList_DoWork);
                    _bwBuildFavoritesList.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(bwBuildFavoritesList_RunWorkerCompleted);

                    // Starts runs building operation
                    ImportFavoritesAux buildAux = new ImportFavoritesAux(preImportDialog);
                    // The aux object carries the dialog through to the worker and back through
                    // e.Result.
                    _bwBuildFavoritesList.RunWorkerAsync(buildAux);
                }
            }

            /// <summary>
            /// Handles building favorites being completed in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void bwBuildFavoritesList_RunWorkerCompleted(
                Object sender, RunWorkerCompletedEventArgs e)
            {
                // After cancellation the dialog is left open and gets no sources.
                if (e.Cancelled)
                {
                    return; // no further actions needed
                }
                // e.Result throws if DoWork threw, so a worker error is handled before reading it,
                // and the open pre-import dialog is closed as failed.
                if (e.Error != null)
                {
                    LTEventLog.Write(MessageType.Error,
                        "Error occured while building favorites list: " + e.Error.Message);
                    PreImportDialog failedDialog = null;
                    foreach (Window win in SubwindowsManager.OpenedSubWindows)
                    {
                        failedDialog = win as PreImportDialog;
                        if (failedDialog != null)
                        {
                            break;
                        }
                    }
                    if (failedDialog != null)
                    {
                        failedDialog.DoClose(false);
                    }
                    return;
                }
                ImportFavoritesAux buildAux = e.Result as ImportFavoritesAux;
                if ((buildAux != null) &&
                    (buildAux.PreImpDialog != null))
                {
                    // The value is passed to DoClose as the success flag.
                    bool isSucceeded = (e.Error == null);
                    buildAux.PreImpDialog.AvailableFavoritesSources = buildAux.Result;
                    buildAux.PreImpDialog.DoClose(isSucceeded);
                }
            }

            /// <summary>
            /// Handles building favorites work execution in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void bwBuildFavoritesList_DoWork(Object sender, DoWorkEventArgs e)
            {
                // This runs on a worker thread. It must not touch the dialog's UI beyond what the
                // aux object already captured.
                ImportFavoritesAux buildAux = e.Argument as ImportFavoritesAux;
                if ((buildAux != null) &&
                    (buildAux.ImpFavParams != null))
                {
                    // Takes all sources of favorites
                    buildAux.Result = FavoritesImporter.GetAllFavoriteSources(buildAux.ImpFavParams);

                    // Adds common & others recommended links
                    if (buildAux.ImpFavParams.IsImportRecommended)
                    {
                        FavoritesSource cmSources = 
                            CommonFavoritesImporter.ImportCommonFavorites();
                        cmSources.IsSelected = true;
                        // Recommended links are put first and preselected, so they appear at the
                        // top of the list.
                        buildAux.Result.Insert(0, cmSources);
                    }
                    // The result is set before checking cancellation, so a cancelled run still
                    // carries its data, but the completed handler ignores it.
                    e.Result = buildAux; // restores

                    // Check cancelling
                    BackgroundWorker bw = sender as BackgroundWorker;
                    if ((bw != null) &&
                        (bw.CancellationPending == true))
                    {
                        // The cancel flag is raised only after the work finished. It only decides
                        // how the completion is reported.
                        e.Cancel = true;
                    }
                }
            }

            /// <summary>
            /// Creates and setup favorites dialog.
            /// </summary>
            /// <param name="aFavoriteSources">List of sources of favorites.</param>
            /// <returns>Returns the created favorites dialog.</returns>
            private ImportFavoritesDialog CreateAndSetup_ImportFavoritesDialog(
                List<FavoritesSource> aFavoriteSources)
            {
                ImportFavoritesDialog result = new ImportFavoritesDialog();
                result.FavoritesSources = aFavoriteSources;
                result.Languages = DataManager.Languages;
                result.PreferrableLanguage = LanguageManager.GetLanguageByCulture(
                    TorroRo.Settings.UserSettings.CurrentCulture);
                result.ImportFavorites += new RoutedEventHandler(ImportFavoritesDialog_ImportFavorites);
                result.CallHelp += new RoutedEventHandler(ImportFavoritesDialog_CallHelp);
                result.ClickLink += new RoutedEventHandler(ImportFavoritesDialog_ClickLink);
                SubwindowsManager.RegisterSubWindow(result);
                return (result);
            }

            /// <summary>
            /// Handles selecting any link in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void ImportFavoritesDialog_ClickLink(Object sender, RoutedEventArgs e)
            {
                Hyperlink hyperlink = e.OriginalSource as Hyperlink;
                if (hyperlink != null)
                {
                    Favorite favorite = hyperlink.DataContext as Favorite;
                    if (favorite != null)
                    {
                        // A favorite matched to an existing shortcut opens that shortcut's URL and
                        // is counted in statistics. An unmatched favorite opens its own URL and is
                        // not counted.
                        if ((favorite.ShortcutBase != null) &&
                            (!String.IsNullOrEmpty(favorite.ShortcutBase.Url)))
                        {
                            // Open URL
                            UrlUtility.RunUrl(favorite.ShortcutBase.Url);

                            // Check statistics
                            Statistics.CheckShortcutClick(favorite.ShortcutBase.Id);
                        }
                        else if (!String.IsNullOrEmpty(favorite.Url))
                        {
                            UrlUtility.RunUrl(favorite.Url);
                        }
                    }
                }
            }

            /// <summary>
            /// Handles help calling for importing favorites in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void ImportFavoritesDialog_CallHelp(Object sender, RoutedEventArgs e)
            {
                HelpUtilities.CallHelp("Files/RenmeVioHelp_Extensions_ImportFavorites_en.htm");
                e.Handled = true;
            }

            /// <summary>
            /// Handles importing favorites in a receiver.
            /// </summary>
            /// <param name="sender">Message sender.</param>
            /// <param name="e">Message event arguments.</param>
            private void ImportFavoritesDialog_ImportFavorites(Object sender, RoutedEventArgs e)
            {
                ImportFavoritesDialog importFavoritesDialog = sender as ImportFavoritesDialog;
                if (importFavoritesDialog != null)
                {
                    // Builds list of all user's shortcuts
                    List<Shortcut> allUsersShortcuts = DataManager.GetAllUsersShortcutRoots();

                    // Builds dictionary of letters <-> shortcuts (first installed shortcut will have been kept)
                    Dictionary<String, Shortcut> userUsersShortcuts =
                        FavoritesImporter.GetPrioritizedUserLetterShortcuts(
                            importFavoritesDialog.PreferrableLanguage, allUsersShortcuts);

                    // Builds the importer using dictionary previously created
                    ShortcutsFromFavoritesBuilder sffBuilder =
                        new ShortcutsFromFavoritesBuilder(userUsersShortcuts);
                    sffBuilder.ShortcutAdded += new ImportShortcutEventHandler(SFFBuilder_ShortcutAdded);
                    sffBuilder.ShortcutModified += new ImportShortcutEventHandler(SFFBuilder_ShortcutModified);
                    sffBuilder.ResolveConflict += new ImportShortcutEventHandler(SFFBuilder_ResolveConflict);
                    sffBuilder.IconAdded += new ImportIconEventHandler(SFFBuilder_IconAdded);

                    // The selected favorites are collected before the count check, but nothing is
                    // imported when the limit is exceeded.
                    List<Favorite> selFavorites = importFavoritesDialog.GetSelectedFavorites();
                    string strResponse;
                    // If the selection is over the limit, the whole import is refused rather than
                    // cut short.
                    if (importFavoritesDialog.NumberOfSelected > MAX_IMPORTED_FAVORITES)
                    {
                        strResponse = String.Format(
                            CulturedStringManager.Source.ImportFavorites_ErrTooMany, MAX_IMPORTED_FAVORITES);
                        MessageBox.Show(strResponse,
                            CulturedStringManager.Source.IconsLibraryDialog_Caption,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // The builder's events fire while it works, and its counters hold the totals
                    // afterwards.
                    sffBuilder.DoImportFavorites(selFavorites);
                    // A commit runs right after the import and again after the refresh below, so
                    // changes are sent out twice.
                    DataManager.PerformBackgroundCommit();
                    strResponse = String.Format(CulturedStringManager.Source.ImportFavorites_ResultMessage,
                        Environment.NewLine, sffBuilder.CountAddedShortcuts,
                        sffBuilder.CountModifiedShortcuts, sffBuilder.CountSkippedShortcuts,
                        sffBuilder.CountMatchedShortcuts,
                        sffBuilder.CountKeptExistingShortcuts);
                    MessageBox.Show(strResponse,
                        CulturedStringManager.Source.ImportFavoritesDialog_Caption,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    // Data is saved only when shortcuts were added or changed. Runs that only skip
                    // or match write nothing.
                    if ((sffBuilder.CountAddedShortcuts > 0) ||
                        (sffBuilder.CountModifiedShortcuts > 0))
                    {
                        DataManager.SaveData();
                    }
                    // The shortcuts are refreshed before reassigning letters, so the letters come
                    // from the reloaded tree.
                    DataManager.RefreshShortcuts();
                    AssignMergedShortcutsToLetters();
                    DataManager.PerformBackgroundCommit();
                }
            }
        #endregion
    }
}
