/*
 * Main-window handlers that react to the import builder, to the search-provider dialogs, to the
 * search and address bars and to shortcut clicks. The dialog factories here attach this class's
 * handlers to each new dialog and register it with SubwindowsManager. The handlers then change
 * DataManager, save it, and push the result back into _mainPanelL. Search-provider changes follow
 * a fixed order: save, refresh the provider list, reassign providers to the search bar, then
 * commit in the background. Which provider is selected depends on login state: a logged-in user's
 * default lives in that user's settings, and otherwise UserSettings.CurrentSearchProviderId is
 * used. Recent search queries and visited URLs are kept most-recent-first and saved to
 * UserSettings each time they change.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Runtime.Remoting;
using System.Web.Configuration;
using System.Diagnostics;
using RenmeVio.Utilities;
using RenmeVio.UI;
using RenmeVio.Data;
using RenmeVio.Core;
using RenmeVio.ImportExport;
using RenmeVio.UI.Notifications;
using System.Windows.Controls;
using RenmeVio.Tools.IntegrationUtilities;

namespace RenmeVio
{
	public partial class WindowMain : Window, ITopMostWindow
	{
        #region Delegates
        /// <summary>
        /// Decides an import conflict by asking the user. Choosing "keep" sets IsApplyChanges to
        /// false and "overwrite" sets it to true. Choosing cancel, or closing the dialog without a
        /// true result, sets IsCancelImport, which applies to the whole import and not just this
        /// one shortcut.
        /// </summary>
        private void SFFBuilder_ResolveConflict(ImportShortcutEventArgs e)
        {
            NotifyDialog nd = new NotifyDialog();
            nd.Caption = RenmeVio.Localization.CulturedStringManager.Source.ResolveShortcutsConflict_Url_Caption;
            // Builds the shortcut's full path with "->" as the separator, so the user can see
            // where the conflicting shortcut sits.
            string url = ShortcutUtility.GetShortcutFullPath(e.Shortcut, "->");
            nd.Description = string.Format(RenmeVio.Localization.CulturedStringManager.Source.ImportFavorites_ResolveConflict_Description, Environment.NewLine, url);

            // The keep option shows the existing shortcut's URL and the overwrite option shows the
            // incoming favorite's URL, so the user can compare the two addresses before choosing.
            NotifyDialogOption optionKeepExisting = new NotifyDialogOption(RenmeVio.Localization.CulturedStringManager.Source.ResolveConflict_KeepExisting_Caption,
                RenmeVio.Localization.CulturedStringManager.Source.ResolveShortcutsConflict_KeepExistingUrlDescription + e.Shortcut.Url,
                new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Keep.png", UriKind.Relative)));

            NotifyDialogOption optionOverwriteExisting = new NotifyDialogOption(RenmeVio.Localization.CulturedStringManager.Source.ResolveConflict_OverwriteExisting_Caption,
                RenmeVio.Localization.CulturedStringManager.Source.ResolveShortcutsConflict_OverwriteExistingUrlDescription + e.Favorite.Url,
                new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Overwrite.png", UriKind.Relative)));

            NotifyDialogOption optionCancelImport = new NotifyDialogOption(RenmeVio.Localization.CulturedStringManager.Source.Button_Cancel,
                RenmeVio.Localization.CulturedStringManager.Source.ResolveConflict_Cancel_Description,
                new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Cancel.png", UriKind.Relative)));

            nd.Options = new List<NotifyDialogOption>() { optionKeepExisting, optionOverwriteExisting, optionCancelImport };
            nd.Details = RenmeVio.Localization.CulturedStringManager.Source.ImportFavorites_ResolveConflict_Details;

            bool? dialogRes = nd.ShowDialog();
            // A null result from ShowDialog counts as false, so closing the window goes to the
            // cancel branch below.
            if (dialogRes ?? false)
            {
                if (nd.SelectedOption == optionKeepExisting)
                {
                    e.IsApplyChanges = false;
                }
                else if (nd.SelectedOption == optionOverwriteExisting)
                {
                    e.IsApplyChanges = true;
                }
                else
                {
                    e.IsCancelImport = true;
                }
            }
            else
            {
                e.IsCancelImport = true;
            }
        }

        /// <summary>
        /// The modified, added and icon handlers pass each builder event straight on to
        /// DataManager; they do not save anything here.
        /// </summary>
        private void SFFBuilder_ShortcutModified(ImportShortcutEventArgs e)
        {
            DataManager.ModifyUserShortcut(e.Shortcut);
        }

        private void SFFBuilder_ShortcutAdded(ImportShortcutEventArgs e)
        {
            DataManager.AddUserShortcut(e.Shortcut);
        }

        private void SFFBuilder_IconAdded(ImportIconEventArgs e)
        {
            DataManager.AddIcon(e.Icon);
        }
        #endregion

        /// <summary>
        /// Loads the common favorites as one source and shows the import dialog for it.
        /// ListSelectedIDs is a shared static list, and clearing it first means the dialog starts
        /// with no IDs left over from an earlier run.
        /// </summary>
        private void DoDisplayImportCommonLinksDialog()
        {
            FavoritesSource fsFavoritesSource = CommonFavoritesImporter.ImportCommonFavorites();
            CommonFavoritesImporter.ListSelectedIDs.Clear();
            List<FavoritesSource> fssFavoritesSources = new List<FavoritesSource>() { fsFavoritesSource };

            var dialog = CreateAndSetup_ImportFavoritesDialog(fssFavoritesSources);
            dialog.ShowDialog();
        }

        #region SearchProviders methods

        /// <summary>
        /// Creates the dialog used both to add and to edit a search provider. Both entry points get
        /// the same five handlers; the edit path differs only in setting CurrentSearchProvider
        /// afterwards. The dialog is registered with SubwindowsManager.
        /// </summary>
        private AddSearchProviderDialog CreateAndSetup_AddSearchProviderDialog()
        {
            var dialog = new AddSearchProviderDialog();
            dialog.SelectIcon += new RoutedEventHandler(AddSearchProviderDialog_SelectIcon);
            dialog.SearchProviderAdded += new RoutedEventHandler(AddSearchProviderDialog_SearchProviderAdded);
            dialog.SearchProviderChanged += new RoutedEventHandler(AddSearchProviderDialog_SearchProviderChanged);
            dialog.SearchProviderDeleted += new RoutedEventHandler(AddSearchProviderDialog_SearchProviderDeleted);
            dialog.CallHelp += new RoutedEventHandler(AddSearchProviderDialog_CallHelp);

            SubwindowsManager.RegisterSubWindow(dialog);

            return dialog;
        }

        /// <summary>
        /// Reacts only when the event comes from a SearchProvidersComboBox. A logged-out user is
        /// asked to log in first, and the dialog is skipped if that login fails.
        /// </summary>
        private void MainPanel_AddSearchProvider(object sender, RoutedEventArgs e)
        {
            UI.Controls.SearchProvidersComboBox spc = e.OriginalSource as UI.Controls.SearchProvidersComboBox;
            if (spc != null)
            {
                if (!this.IsLoggedIn)
                {
                    bool isLoggedIn = this.ExecuteLoginDialog(false);
                    if (!isLoggedIn) return;
                }
                var dialog = CreateAndSetup_AddSearchProviderDialog();

                bool? dlgResult = dialog.ShowDialog();
                // The event is marked handled only when the dialog closes with a true result;
                // cancelling lets the event keep routing.
                if (dlgResult ?? false)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same flow as adding a provider, but the dialog is given the chosen provider, so it opens
        /// in edit mode and the changed and deleted handlers can act on that provider.
        /// </summary>
        private void MainPanel_EditDeleteSearchProvider(object sender, UI.Controls.SearchProviderContainedEventArgs e)
        {
            UI.Controls.SearchProvidersComboBox spc = e.OriginalSource as UI.Controls.SearchProvidersComboBox;
            if (spc != null)
            {
                if (!this.IsLoggedIn)
                {
                    bool isLoggedIn = this.ExecuteLoginDialog(false);
                    if (!isLoggedIn) return;
                }
                var dialog = CreateAndSetup_AddSearchProviderDialog();
                dialog.CurrentSearchProvider = e.SearchProvider;

                bool? dlgResult = dialog.ShowDialog();
                if (dlgResult ?? false)
                {
                    e.Handled = true;
                }
            }
            
        }

        /// <summary>
        /// Creates a provider under a fresh Guid from the dialog's fields, saves it, and refreshes
        /// and reassigns the list. It then selects the new provider and marks it as a quick
        /// provider.
        /// </summary>
        private void AddSearchProviderDialog_SearchProviderAdded(object sender, RoutedEventArgs e)
        {
            AddSearchProviderDialog dialog = sender as AddSearchProviderDialog;
            if (dialog != null)
            {
                Guid guid = Guid.NewGuid();
                SearchProvider sp = new SearchProvider(guid, dialog.SearchProviderName, dialog.SearchProviderUrl);
                sp.Icon = dialog.SearchProviderIcon;
                sp.UpdateIconAdvancedBitmapSource();
                DataManager.AddSearchProvider(sp);
                DataManager.SaveData();

                DataManager.RefreshSearchProviders();

                AssignSearchProviders();

                DataManager.PerformBackgroundCommit();

                // GetSearchProviderEnsured falls back to the first provider in the list, so if the
                // new Guid cannot be found, the first provider is selected and marked quick
                // instead.
                SearchProvider searchProvider = this.GetSearchProviderEnsured(guid);
                if (searchProvider != null)
                {
                    // The provider id is written to CurrentSearchProviderId even for a logged-in
                    // user. SaveQuickSearchProviders then stores the quick flag that was just set.
                    TorroRo.Settings.UserSettings.CurrentSearchProviderId = searchProvider.Id;
                    searchProvider.IsQuicky = true;
                    _mainPanelL.SearchBar.CurrentSearchProvider = searchProvider;
                    TorroRo.Settings.UserSettings.SaveQuickSearchProviders(DataManager.SearchProviders);
                }

                // Show successfull message
                MessageBox.Show(RenmeVio.Localization.CulturedStringManager.Source.AddSearchProvider_AddedSuccessfully, RenmeVio.Localization.CulturedStringManager.Source.AddSearchProviderDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Changes the provider object in place with the dialog's icon, name and URL before handing
        /// it to ModifySearchProvider. Without a current provider (add mode) it returns without
        /// marking the event handled.
        /// </summary>
        private void AddSearchProviderDialog_SearchProviderChanged(object sender, RoutedEventArgs e)
        {
            AddSearchProviderDialog dialog = sender as AddSearchProviderDialog;
            if (dialog != null)
            {
                if (dialog.CurrentSearchProvider == null) return;
                SearchProvider sp = dialog.CurrentSearchProvider;
                sp.Icon = dialog.SearchProviderIcon;
                sp.Name = dialog.SearchProviderName;
                sp.Url = dialog.SearchProviderUrl;
                DataManager.ModifySearchProvider(sp);
                DataManager.SaveData();

                DataManager.RefreshSearchProviders();

                AssignSearchProviders();

                DataManager.PerformBackgroundCommit();

                MessageBox.Show(RenmeVio.Localization.CulturedStringManager.Source.AddSearchProvider_ChangedSuccessfully, RenmeVio.Localization.CulturedStringManager.Source.EditSearchProviderDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Deletes only user-owned providers; for any other provider it returns silently and leaves
        /// the event unhandled. Once the confirmation box is shown, the event is marked handled
        /// whether the user answers Yes or No.
        /// </summary>
        private void AddSearchProviderDialog_SearchProviderDeleted(object sender, RoutedEventArgs e)
        {
            AddSearchProviderDialog dialog = sender as AddSearchProviderDialog;
            if (dialog != null)
            {
                SearchProvider sp = dialog.CurrentSearchProvider;
                if (sp != null)
                {
                    if (!sp.IsUserOwned) return;
                    string str = RenmeVio.Localization.CulturedStringManager.Source.DeleteSearchProvider_ConfirmDelete + Environment.NewLine + sp.Name + " ?";
                    MessageBoxResult mbres = MessageBox.Show(str, RenmeVio.Localization.CulturedStringManager.Source.DeleteSearchProvider_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (mbres == MessageBoxResult.Yes)
                    {
                        DataManager.RemoveSearchProvider(sp);
                        DataManager.SaveData();

                        DataManager.RefreshSearchProviders();

                        AssignSearchProviders();

                        DataManager.PerformBackgroundCommit();

                        MessageBox.Show(RenmeVio.Localization.CulturedStringManager.Source.AddSearchProvider_Deleted, RenmeVio.Localization.CulturedStringManager.Source.DeleteSearchProvider_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Opens the icon library with the dialog's current icon preselected. The icon is copied
        /// back only on a true result, so cancelling keeps the previous icon.
        /// </summary>
        private void AddSearchProviderDialog_SelectIcon(object sender, RoutedEventArgs e)
        {
            AddSearchProviderDialog dialog = sender as AddSearchProviderDialog;
            if (dialog != null)
            {
                IconsLibraryDialog iconsLibraryDialog = CreateAndSetup_IconsLibraryDialog();
                iconsLibraryDialog.SelectedIcon = dialog.SearchProviderIcon; 

                bool? dlgResult = iconsLibraryDialog.ShowDialog();
                if (dlgResult ?? false)
                {
                    dialog.SearchProviderIcon = iconsLibraryDialog.SelectedIcon;
                }
            }
        }

        /// <summary>
        /// Opens a fixed help page given as a relative path.
        /// </summary>
        private void AddSearchProviderDialog_CallHelp(object sender, RoutedEventArgs e)
        {
            HelpUtilities.CallHelp("Files/RenmeVioHelp_UsingSearch_AddNewSearchProvider_en.htm");
            e.Handled = true;
        }

        #region Search

        /// <summary>
        /// Records the provider the user picked in the search bar. For a logged-in user it becomes
        /// that user's saved default; otherwise it goes to the shared CurrentSearchProviderId
        /// setting.
        /// </summary>
        private void MainPanel_SearchProviderChanged(object sender, RoutedEventArgs e)
        {
            UI.Controls.SearchBarL searchBar = e.OriginalSource as UI.Controls.SearchBarL;
            if (searchBar != null)
            {
                SearchProvider searchProvider = searchBar.CurrentSearchProvider;
                if (searchProvider != null)
                {
                    if (IsLoggedIn)
                    {
                        User user = _mainPanelL.LoginBar.CurrentUser;
                        RememberSearchProviderForUser(searchProvider, user);
                    }
                    else
                    {
                        TorroRo.Settings.UserSettings.CurrentSearchProviderId = searchProvider.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a search only when there is both a provider and a non-empty query; otherwise the
        /// event stays unhandled.
        /// </summary>
        private void MainPanel_ExecuteSearch(object source, UI.Controls.ExecuteSearchEventArgs e)
        {
            if (e.SearchProvider != null && !string.IsNullOrEmpty(e.SearchQuery))
            {
                WindowMain.ExecuteSearch(e.SearchProvider, e.SearchQuery);

                // update UI timely
                e.SearchProvider.UpdateIconAdvancedBitmapSource();

                SaveSearchQueryToListOfSearchBar(e.SearchQuery);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Static so that the static drop-down handler can call it as well. The provider turns the
        /// query into a URL, the URL is opened asynchronously, and the search is counted in
        /// Statistics. It does not update the recent-query list.
        /// </summary>
        private static void ExecuteSearch(SearchProvider aSearchProvider, string aSearchQuery)
        {
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Main panel execute search");
            string url = aSearchProvider.GetSearchQuery(aSearchQuery);
            UrlUtility.RunUrlAsync(url);
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Run Url launched");

            Statistics.SearchQueryExecuted(aSearchQuery, aSearchProvider.Id);
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Statistics checked");
        }

        /// <summary>
        /// Keeps recent queries most-recent-first without case-insensitive duplicates. For example,
        /// with the list ["news", "Weather"] and the query "weather", the entry "Weather" is
        /// removed and the result is ["weather", "news"]: the new spelling wins.
        /// </summary>
        private void SaveSearchQueryToListOfSearchBar(string aSearchQuery)
        {
            UI.Controls.SearchBarL searchBar = _mainPanelL.SearchBar;
            if (searchBar != null)
            {
                List<string> listOfQueries = new List<string>(searchBar.SearchQueries);
                string existingQuery = listOfQueries.Find((a) => aSearchQuery.Equals(a, StringComparison.InvariantCultureIgnoreCase));
                // Find returns null when nothing matches, and the IsNullOrEmpty check covers that
                // case.
                if (!string.IsNullOrEmpty(existingQuery))
                {
                    listOfQueries.Remove(existingQuery);
                }
                listOfQueries.Insert(0, aSearchQuery);
                searchBar.SearchQueries = listOfQueries;
                TorroRo.Settings.UserSettings.SaveRecentSearchQueries(listOfQueries);
            }
        }

        /// <summary>
        /// Saves the user's info only when the default provider id actually changes, so selecting
        /// the same provider again causes no write.
        /// </summary>
        private void RememberSearchProviderForUser(SearchProvider aSearchProvider, User aUser)
        {
            if (aUser != null && aUser.UserAppSettings != null)
            {
                if (!aUser.UserAppSettings.DefaultSearchProviderId.Equals(aSearchProvider.Id))
                {
                    aUser.UserAppSettings.DefaultSearchProviderId = aSearchProvider.Id;
                    TorroRo.Settings.UserSettings.SaveUserInfo(aUser);
                }
            }
        }

        /// <summary>
        /// Selects the user's saved default provider. If that id is no longer known,
        /// GetSearchProviderEnsured supplies the first available provider. A null user or null
        /// settings leaves the selection unchanged.
        /// </summary>
        private void SetSearchProviderForUser(User aUser)
        {
            if (aUser != null && aUser.UserAppSettings != null)
            {
                SearchProvider searchProvider = this.GetSearchProviderEnsured(aUser.UserAppSettings.DefaultSearchProviderId);
                if (searchProvider != null)
                {
                    _mainPanelL.SearchBar.CurrentSearchProvider = searchProvider;
                }
            }
        }

        /// <summary>
        /// Logged-out version of the selection above; it reads the shared CurrentSearchProviderId
        /// setting.
        /// </summary>
        private void SetSearchProviderForUnauthorized()
        {
            SearchProvider searchProvider = this.GetSearchProviderEnsured(TorroRo.Settings.UserSettings.CurrentSearchProviderId);
            if (searchProvider != null)
            {
                _mainPanelL.SearchBar.CurrentSearchProvider = searchProvider;
            }
        }

        /// <summary>
        /// Reapplies the provider list to the search bar after any add, edit or delete. Quick flags
        /// are set up from settings before the list is handed to the bar, and the current provider
        /// is then picked according to login state.
        /// </summary>
        private void AssignSearchProviders()
        {
            TorroRo.Settings.UserSettings.SetupQuickSearchProviders(DataManager.SearchProviders);
            _mainPanelL.SearchBar.SearchProviders = DataManager.SearchProviders;

            if (this.IsLoggedIn)
            {
                this.SetSearchProviderForUser(_mainPanelL.LoginBar.CurrentUser);
            }
            else
            {
                this.SetSearchProviderForUnauthorized();
            }
        }

        /// <summary>
        /// Handles a quick-provider checkbox toggle. It saves the quick list first, then finds the
        /// owning search bar through the checkbox's visual parents. Checking a box selects that
        /// provider. Unchecking the current provider, or unchecking when nothing is selected, moves
        /// the selection to the first provider that is still quick; if no provider is quick, the
        /// selection stays as it is.
        /// </summary>
        static void SearchProvider_IsQuickyChangedHandler(object sender, EventArgs e)
        {
            TorroRo.Settings.UserSettings.SaveQuickSearchProviders(DataManager.SearchProviders);

            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                SearchProvider source = cb.DataContext as SearchProvider;
                if (source != null)
                {
                    var searchBar = RenmeVio.UI.UIUtilities.RobustFindParent<RenmeVio.UI.Controls.SearchBarL>(cb);
                    if (searchBar != null)
                    {
                        // This parses as (!cb.IsChecked) ?? false. Negating null yields null,
                        // which then becomes false, so only an explicit false takes this branch;
                        // an indeterminate box goes to the else branch and selects the provider.
                        if (!cb.IsChecked ?? false)
                        {
                            if (searchBar.CurrentSearchProvider == null || source.Id == searchBar.CurrentSearchProvider.Id)
                            {
                                foreach (SearchProvider sp in DataManager.SearchProviders)
                                {
                                    if (sp.IsQuicky)
                                    {
                                        searchBar.CurrentSearchProvider = sp;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            searchBar.CurrentSearchProvider = source;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the current search-bar text against the provider clicked in the drop-down. It does
        /// not change the bar's current provider or the recent-query list. An empty query does
        /// nothing.
        /// </summary>
        static void SearchProvider_SelectedFromDropDownListHandler(object sender, EventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid != null)
            {
                SearchProvider source = grid.DataContext as SearchProvider;
                if (source != null)
                {
                    var searchBar = RenmeVio.UI.UIUtilities.RobustFindParent<RenmeVio.UI.Controls.SearchBarL>(grid);
                    if (searchBar != null)
                    {
                        string searchQuery = searchBar.GetSearchQuery();
                        if (!string.IsNullOrEmpty(searchQuery))
                        {
                            WindowMain.ExecuteSearch(source, searchQuery);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a provider by id. If the id is unknown, it returns the first non-null provider
        /// in DataManager.SearchProviders instead. It returns null only when the lookup fails and
        /// the list holds no non-null provider.
        /// </summary>
        private SearchProvider GetSearchProviderEnsured(Guid aSearchProviderId)
        {
            SearchProvider sp = SearchProviderManager.Current.GetSearchProvider(aSearchProviderId);
            if (sp == null)
            {
                foreach (SearchProvider searchProvider in DataManager.SearchProviders)
                {
                    if (searchProvider != null)
                    {
                        return searchProvider;
                    }
                }
            }
            return sp;
        }

        #endregion

        #endregion

        #region Shortcuts methods

        /// <summary>
        /// Opens the clicked shortcut's URL asynchronously, refreshes its icon and counts the
        /// click, with a debug log line after each step.
        /// </summary>
        private void MainPanel_ShortcutClick(object source, UI.Controls.ShortcutContainedEventArgs e)
        {
            if (e.Shortcut != null)
            {
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "MainPanel_ShortcutClick");
                UrlUtility.RunUrlAsync(e.Shortcut.Url);
                e.Shortcut.UpdateIconAdvancedBitmapSource();
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Run Url launched");
                Statistics.CheckShortcutClick(e.Shortcut.Id);
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Statistics checked");
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the create dialog with an empty URL and the clicked shortcut as the parent of the
        /// new one.
        /// </summary>
        private void MainPanel_ShortcutCreate(object sender, UI.Controls.ShortcutContainedEventArgs e)
        {
            CallShortcutDialog(string.Empty, e.Shortcut);
        }

        /// <summary>
        /// Editing needs a resolvable language for the shortcut; if there is none, it returns
        /// before asking for a login. The dialog's language is set before the shortcut, and the
        /// link template is the exact match for the shortcut's URL.
        /// </summary>
        private void MainPanel_ShortcutEdit(object sender, UI.Controls.ShortcutContainedEventArgs e)
        {
            if (e.Shortcut == null) return;
            Language lng = e.Shortcut.GetLanguage();
            if (lng == null) return;
            if (!this.IsLoggedIn)
            {
                bool isLoggedIn = this.ExecuteLoginDialog(false);
                if (!isLoggedIn) return;
            }
            var dialog = CreateAndSetup_ShortcutDialog(true);
            dialog.CurrentLanguage = lng;
            dialog.CurrentShortcut = e.Shortcut;
            dialog.ShortcutIcon = e.Shortcut.Icon;
            dialog.CurrentLinkTemplate = LinkTemplatesManager.FindExactMatch(e.Shortcut.Url);

            dialog.ShowDialog();
        }

        #endregion

        #region AddressBar
        /// <summary>
        /// Takes the URL from the address bar when the event came from one, and otherwise starts
        /// with an empty URL. The new shortcut has no parent.
        /// </summary>
        private void MainPanel_AddNewShortcut(object sender, RoutedEventArgs e)
        {
            string url = string.Empty;
            UI.Controls.AddressBar ab = e.OriginalSource as UI.Controls.AddressBar;
            if (ab != null)
            {
                url = ab.WebAddress;
            }
            CallShortcutDialog(url, null);
        }

        /// <summary>
        /// Opens the typed address and moves it to the front of the recently visited list. IndexOf
        /// uses ordinal string equality, so unlike search queries the match is case-sensitive:
        /// ["a", "b"] followed by going to "b" gives ["b", "a"], but going to "B" gives ["B", "a",
        /// "b"].
        /// </summary>
        private void MainPanel_AddressBarGoClick(object sender, RoutedEventArgs e)
        {
            UI.Controls.AddressBar ab = e.OriginalSource as UI.Controls.AddressBar;
            if (ab != null)
            {
                if (string.IsNullOrEmpty(ab.WebAddress)) return;

                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "MainPanel_AddressBarGoClick");
                UrlUtility.RunUrlAsync(ab.WebAddress);
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Run Url launched");
                Statistics.GoUrlAddress(ab.WebAddress);
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Statistics checked");
                // handle success
                List<string> urls = new List<string>(_mainPanelL.AddressBar.ExistingUrls);
                int index = urls.IndexOf(ab.WebAddress);
                if (index >= 0)
                {
                    urls.RemoveAt(index);
                }
                urls.Insert(0, ab.WebAddress);
                _mainPanelL.AddressBar.ExistingUrls = urls;
                // save to settings
                TorroRo.Settings.UserSettings.SaveRecentlyVisitedWebsites(urls);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Treats the address-bar text as a search query for the search bar's current provider. It
        /// follows the same steps as ExecuteSearch but also adds the query to the search bar's
        /// recent list. It returns early when there is no address bar, no search bar or no current
        /// provider.
        /// </summary>
        private void MainPanel_AddressBarDoSearch(object sender, RoutedEventArgs e)
        {
            UI.Controls.AddressBar addressBar = e.OriginalSource as UI.Controls.AddressBar;
            if (addressBar == null) return;

            if (_mainPanelL.SearchBar == null) return;
            SearchProvider searchProvider = _mainPanelL.SearchBar.CurrentSearchProvider;
            if (searchProvider == null) return;

            string searchQuery = addressBar.WebAddress;
            string url = searchProvider.GetSearchQuery(searchQuery);
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Addres bar search executed");
            UrlUtility.RunUrlAsync(url);
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Run Url launched");

            Statistics.SearchQueryExecuted(searchQuery, searchProvider.Id);
            Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Debug, "Statistics checked");

            SaveSearchQueryToListOfSearchBar(searchQuery);

            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Gives the shortcuts menu a new list copied from DataManager.ShortcutRoots. When logging
        /// is enabled, an empty result is logged as a warning.
        /// </summary>
        public void AssignMergedShortcutsToLetters()
        {
            _mainPanelL.ShortcutsMenu.ShortcutLetters = new List<Shortcut>(DataManager.ShortcutRoots);

            if (Tools.LTEventLog.IsEnabled && _mainPanelL.ShortcutsMenu.ShortcutLetters.Count == 0)
            {
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Warning, "There are not letters in data file");
            }
        }

        /// <summary>
        /// Static entry point for callers that have no window reference; it acts on the
        /// _window_main instance. Trimming a null argument throws, and that exception, like any
        /// other here, is logged as an error and not rethrown.
        /// </summary>
        public static void CallShortcutDialogStatic(string aShortcutUrl, string suggestedName)
        {
            try
            {
                aShortcutUrl = aShortcutUrl.Trim();
                suggestedName = suggestedName.Trim();

                WindowMain wm = _window_main;
                if (wm != null)
                {
                    wm.Activate();                    
                    wm.CallShortcutDialog(aShortcutUrl, null, suggestedName);
                }
            }
            catch (Exception e)
            {
                Tools.LTEventLog.Write(Tools.LTEventLog.MessageType.Error, "Failed! CallShortcutDialogStatic() " + e.Message);
            }
        }

        /// <summary>
        /// Overload with no suggested name; passing an empty name skips language detection.
        /// </summary>
        private void CallShortcutDialog(string aShortcutUrl, Shortcut aParentShortcut)
        {
            CallShortcutDialog(aShortcutUrl, aParentShortcut, string.Empty);
        }

        /// <summary>
        /// If a modal window is already open on this thread, it activates every application window
        /// instead of opening a second dialog and returns. Otherwise it requires a login before
        /// creating the dialog.
        /// </summary>
        private void CallShortcutDialog(string aShortcutUrl, Shortcut aParentShortcut, string suggestedName)
        {
            if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
            {
                foreach (Window wnd in System.Windows.Application.Current.Windows)
                {
                    wnd.Activate();
                }
                return;
            }

            if (!this.IsLoggedIn)
            {
                bool isLoggedIn = this.ExecuteLoginDialog(false);
                if (!isLoggedIn) return;
            }

            var dialog = CreateAndSetup_ShortcutDialog(false);
            // With a suggested name, the name's culture is detected against the current language's
            // culture. The dialog's language is switched when the detected language differs from
            // the default language that the factory set.
            if (!string.IsNullOrEmpty(suggestedName))
            {
                Language curLang = LanguageManager.GetLanguage(TorroRo.Settings.UserSettings.CurrentLanguageId);
                string cultureDesignation = curLang.Culture.Name;
                string cultureName = LanguageRecognizer.GetCultureName(suggestedName, cultureDesignation);
                
                Language lng = LanguageManager.GetLanguageByCulture(new System.Globalization.CultureInfo(cultureName));
                if (dialog.CurrentLanguage.Id != lng.Id)
                {
                    dialog.CurrentLanguage = lng;
                }
            }
            // Parent, URL and name are set after the language, so they are the last values the
            // dialog receives before it is shown.
            dialog.ParentShortcut = aParentShortcut;
            dialog.ShortcutUrl = aShortcutUrl;
            dialog.ShortcutName = suggestedName;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Creates the shortcut dialog used for both creating and editing shortcuts. It registers
        /// the window, attaches eight handlers, fills in the languages with the current setting as
        /// the default, and starts with no link template. The edit path overrides the language, the
        /// template and the shortcut afterwards.
        /// </summary>
        private ShortcutDialog CreateAndSetup_ShortcutDialog(bool aIsEditMode)
        {
            var dialog = new ShortcutDialog();
            SubwindowsManager.RegisterSubWindow(dialog);

            // Handlers to create new shortcut
            dialog.CurrentLanguageChanged += new RoutedEventHandler(ShortcutDialog_CurrentLanguageChanged);
            dialog.ShortcutCreating += new RoutedEventHandler(ShortcutDialog_ShortcutCreating);
            dialog.ShortcutDelete += new RoutedEventHandler(ShortcutDialog_ShortcutDelete);
            dialog.ShortcutChange += new RoutedEventHandler(ShortcutDialog_ShortcutChange);
            dialog.SelectIcon += new RoutedEventHandler(ShortcutDialog_SelectIcon);
            dialog.CallHelp += new RoutedEventHandler(ShortcutDialog_CallHelp);
            dialog.AddNewCategoryQuickly += new RoutedEventHandler(ShortcutDialog_AddNewCategoryQuickly);
            dialog.CallImportDialog += new RoutedEventHandler(ShortcutDialog_CallImportDialog);

            dialog.Languages = DataManager.Languages;
            dialog.CurrentLanguage = LanguageManager.GetLanguage(TorroRo.Settings.UserSettings.CurrentLanguageId);

            dialog.IsEditShortcutMode = aIsEditMode;

            // The user name comes from the login bar's current user when the panel and the login
            // bar both exist.
            if (_mainPanelL != null && _mainPanelL.LoginBar != null)
            {
                dialog.UserName = _mainPanelL.LoginBar.CurrentUser.UserName;
            }

            dialog.CurrentLinkTemplate = LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.LinkTemplateNone);

            return dialog;
        }

        /// <summary>
        /// An import request from the shortcut dialog is passed to the general favorites import.
        /// </summary>
        private void ShortcutDialog_CallImportDialog(object sender, RoutedEventArgs e)
        {
            DoImportFavorites();
        }
	}
}
