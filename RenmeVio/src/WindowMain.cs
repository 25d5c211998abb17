/*
 * These are event handlers for the main window that react to the shortcut dialog, the icons
 * library dialog and the properties dialog. The add, edit and delete handlers first check names
 * against user-owned siblings, then change the in-memory shortcut tree. After that they follow a
 * fixed order: register the change with DataManager, SaveData, RefreshShortcuts,
 * AssignMergedShortcutsToLetters, then PerformBackgroundCommit. Moving a user-owned shortcut to
 * another parent goes through a ShortcutsMerger, whose conflicts are put to the user in modal
 * dialogs. The icon handlers add or remove icons and refresh the shortcuts, search providers and
 * open subwindows that show them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Linq;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Principal;
using System.Windows.Media.Imaging;
using RenmeVio.Tools;
using RenmeVio.Tools.CommonUtilities;
using TorroRo.Settings;
using RenmeVio.Core;
using RenmeVio.Core.Skinning;
using RenmeVio.Localization;
using RenmeVio.Utilities;
using RenmeVio.Data;
using RenmeVio.UI.Notifications;
using RenmeVio.UI;
using RenmeVio.UI.Controls;
using RenmeVio.Integration.WebService;

namespace RenmeVio
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : Window, ITopMostWindow
    {
        /// <summary>
        /// ShortcutDialog_AddNewCategoryQuickly
        /// </summary>
        private void ShortcutDialog_AddNewCategoryQuickly(object sender, RoutedEventArgs e)
        {
            // Any exception is only logged by its message, and e.Handled is left as it was, so a
            // failure while creating a category never reaches the caller.
            try
            {
                ShortcutDialog shortcutDialog = sender as ShortcutDialog;
                if (shortcutDialog != null)
                {
                    string quickCategoryName = shortcutDialog.NewQuickCategoryName;
                    // An empty or null name is rejected before any tree lookup, and the event is
                    // marked handled so nothing is created.
                    if (string.IsNullOrEmpty(quickCategoryName))
                    {
                        LTEventLog.Write(LTEventLog.MessageType.Error, "Name of new category cannot be empty");
                        e.Handled = true;
                        return;
                    }

                    // The new category is created under ParentShortcut, so without a parent there
                    // is nowhere to attach it.
                    Shortcut parentShortcut = shortcutDialog.ParentShortcut;
                    if (parentShortcut == null)
                    {
                        LTEventLog.Write(LTEventLog.MessageType.Error, "Could not identify parent shortcut");
                        e.Handled = true;
                        return;
                    }

                    // The match is case-insensitive and considers only user-owned children, so
                    // typing "news" reuses an existing user category "News". A non-user-owned
                    // child with the same name is ignored, and a separate user category is created
                    // beside it.
                    Shortcut newCategory = null;
                    foreach (Shortcut ch in parentShortcut.Children)
                        if (ch.IsUserOwned && quickCategoryName.Equals(ch.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            newCategory = ch;
                            break;
                        }
                    if (newCategory != null)
                    {
                        // Reusing an existing category only moves the dialog into it; nothing is
                        // added, saved or refreshed on this path.
                        shortcutDialog.ParentShortcut = newCategory;
                        e.Handled = true;
                        return;
                    }

                    // The child is attached in memory and registered with DataManager before
                    // SaveData. The refresh and letter reassignment run after saving, so they work
                    // on the stored state.
                    newCategory = new Shortcut(Guid.NewGuid(), quickCategoryName);
                    parentShortcut.AddChild(newCategory);
                    DataManager.AddUserShortcut(newCategory);
                    DataManager.SaveData();

                    DataManager.RefreshShortcuts();
                    AssignMergedShortcutsToLetters();

                    DataManager.PerformBackgroundCommit();

                    // The category is looked up again by its Id after the refresh, so the dialog
                    // holds the object ShortcutManager.Current returns rather than the local
                    // newCategory.
                    Shortcut refreshedCategory = ShortcutManager.Current.GetShortcut(newCategory.Id);
                    shortcutDialog.ParentShortcut = refreshedCategory;

                    ShortcutPathSelector pathSelector = shortcutDialog.GetPathSelector();
                    // The selector is reassigned only when it does not already show the category,
                    // which avoids setting the same value twice.
                    if (pathSelector != null && pathSelector.CurrentShortcut != refreshedCategory)
                        pathSelector.CurrentShortcut = refreshedCategory;
                }
            }
            catch (Exception ex)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Error ocured while create new quick category: " + ex.Message);
            }
        }

        /// <summary>
        /// ShortcutDialog_CallHelp
        /// </summary>
        private void ShortcutDialog_CallHelp(object sender, RoutedEventArgs e)
        {
            // The help page path is relative and fixed to the English page.
            HelpUtilities.CallHelp("Files/RenmeVioHelp_AboutLinks_AddNewLink_en.htm");
            e.Handled = true;
        }

        /// <summary>
        /// ShortcutDialog_SelectIcon
        /// </summary>
        private void ShortcutDialog_SelectIcon(object sender, RoutedEventArgs e)
        {
            ShortcutDialog shortcutDialog = sender as ShortcutDialog;
            if (shortcutDialog != null)
            {
                // The library dialog opens on the dialog's current icon, and the icon is replaced
                // only when the library dialog returns true; cancel keeps the old icon.
                IconsLibraryDialog iconsLibrary = CreateAndSetup_IconsLibraryDialog();
                iconsLibrary.SelectedIcon = shortcutDialog.ShortcutIcon;
                if (iconsLibrary.ShowDialog().GetValueOrDefault() == true)
                    shortcutDialog.ShortcutIcon = iconsLibrary.SelectedIcon;   
            }
        }

        /// <summary>
        /// ShortcutDialog_ShortcutCreating
        /// </summary>
        private void ShortcutDialog_ShortcutCreating(object sender, RoutedEventArgs e)
        {
            // Both values are fixed locals, so auto-merge of path-style names is always on and the
            // separator is always "->".
            bool enableAutoMerge = true;
            string pathSeparator = "->";

            // The dialog is taken from e.OriginalSource, not from sender.
            ShortcutDialog shortcutDialog = e.OriginalSource as ShortcutDialog;
            if (shortcutDialog != null)
            {
                Shortcut parentShortcut = shortcutDialog.ParentShortcut;
                if (parentShortcut == null)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Could not identify parent shortcut");
                    e.Handled = true;
                    return;
                }

                string newShortcutName = shortcutDialog.ShortcutName;
                // A name containing "->" builds a category path. "Work -> Tools -> Editor" splits
                // into three parts. "Work" and "Tools" become nested categories, each reused when
                // a user-owned child matches case-insensitively. "Editor" becomes the shortcut
                // name under "Tools".
                if (enableAutoMerge && newShortcutName.Contains(pathSeparator))
                {
                    // RemoveEmptyEntries drops empty pieces before trimming, so "->Editor" gives
                    // the single entry "Editor": no categories are created and the name becomes
                    // "Editor".
                    string[] splittedNames = newShortcutName.Split(new string[] { pathSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    if (splittedNames.Length > 1)
                    {
                        // The loop stops one short of the last entry, because the last entry is
                        // the shortcut's own name, not a category.
                        for(int i = 0; i < splittedNames.Length - 1; i++)
                        {
                            string s = splittedNames[i].Trim();
                            Shortcut newShortcut = null;
                            foreach (Shortcut ch in parentShortcut.Children)
                                if (ch.IsUserOwned && s.Equals(ch.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    newShortcut = ch;
                                    break;
                                }
                            // Intermediate categories are attached to the tree and registered with
                            // DataManager here, before the final name is validated below.
                            if (newShortcut == null)
                            {
                                newShortcut = new Shortcut(Guid.NewGuid(), s);
                                parentShortcut.AddChild(newShortcut);
                                DataManager.AddUserShortcut(newShortcut);
                            }
                            // Each step goes one level deeper, so the next piece is searched for
                            // or created inside the category just found.
                            parentShortcut = newShortcut;
                        }
                    }
                    if (splittedNames.Length > 0)
                        newShortcutName = splittedNames[splittedNames.Length - 1].Trim();
                }

                string newShortcutUrl = shortcutDialog.ShortcutUrl;

                // Passing null as the shortcut to change makes the check treat every user-owned
                // sibling with the same name as a conflict.
                bool isNewDataCorrect = IsShortcutDialogDataCorrect(newShortcutName, parentShortcut, null);
                if (!isNewDataCorrect)
                {
                    // A failed check leaves the event unhandled, unlike the success path, which
                    // marks it handled at the end.
                    e.Handled = false;
                    return;
                }

                Shortcut createdShortcut = new Shortcut(Guid.NewGuid(), newShortcutName);
                createdShortcut.Url = newShortcutUrl;
                createdShortcut.Icon = shortcutDialog.ShortcutIcon;
                parentShortcut.AddChild(createdShortcut);
                // The icon bitmap is updated only after the icon is assigned and the shortcut is
                // attached to its parent.
                createdShortcut.UpdateIconAdvancedBitmapSource();

                // The URL is launched before persisting, and only when the dialog's launch option
                // is set and the URL is non-empty.
                LaunchShortcut(shortcutDialog, createdShortcut);

                DataManager.AddUserShortcut(createdShortcut);
                DataManager.SaveData();

                DataManager.RefreshShortcuts();
                AssignMergedShortcutsToLetters();

                DataManager.PerformBackgroundCommit();

                MessageBox.Show(CulturedStringManager.Source.AddShortcut_ResultMessage, CulturedStringManager.Source.AddShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // The event is marked handled even when the original source was not a ShortcutDialog.
            e.Handled = true;
        }

        /// <summary>
        /// ShortcutDialog_ShortcutChange
        /// </summary>
        private void ShortcutDialog_ShortcutChange(object sender, RoutedEventArgs e)
        {
            // Each of the three preconditions below logs an error and marks the event handled
            // without changing anything.
            ShortcutDialog shortcutDialog = e.OriginalSource as ShortcutDialog;
            if (shortcutDialog == null)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Sender must be a of Shortcut Dialog.");
                e.Handled = true;
                return;
            }

            Shortcut parentShortcut = shortcutDialog.ParentShortcut;
            if (parentShortcut == null)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "Parent shortcut is not specified in Shortcut Dialog.");
                e.Handled = true;
                return;
            }

            Shortcut shortcutToChange = shortcutDialog.CurrentShortcut;
            if (shortcutToChange == null)
            {
                LTEventLog.Write(LTEventLog.MessageType.Error, "There is no shortcut to change.");
                e.Handled = true;
                return;
            }

            string shortcutName = shortcutDialog.ShortcutName;
            string shortcutUrl = shortcutDialog.ShortcutUrl;
            // A null URL becomes empty so the Equals comparison further down can be called on it
            // safely.
            if (shortcutUrl == null)
                shortcutUrl = string.Empty;

            // Passing the edited shortcut lets the check skip that shortcut itself when it stays
            // under the same parent. When the parent changes, no name check is made at all.
            bool isNewDataCorrect = IsShortcutDialogDataCorrect(shortcutName, parentShortcut, shortcutToChange);
            if (!isNewDataCorrect)
            {
                e.Handled = false;
                return;
            }

            bool isChanged;

            // When Shortcut.IsShortcutChildOfParent reports true for the chosen parent and the
            // edited shortcut, the move is refused. The user may instead copy the shortcut under
            // the chosen parent or go back.
            if (Shortcut.IsShortcutChildOfParent(parentShortcut, shortcutToChange))
            {
                NotifyDialog notifyDialog = new NotifyDialog();
                notifyDialog.Caption = CulturedStringManager.Source.Shortcut_WrongMoveToPath;
                notifyDialog.Description = string.Format(CulturedStringManager.Source.Shortcut_WrongMoveToPath_Description, shortcutToChange.Name);
                notifyDialog.Details = CulturedStringManager.Source.Shortcut_WrongMoveToPath_Details;

                NotifyDialogOption copyToParentCategoryOption = new NotifyDialogOption(CulturedStringManager.Source.Shortcut_Copy, string.Format(CulturedStringManager.Source.Shortcut_CopyAsSublink, shortcutToChange.Name, parentShortcut.Name), new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Copy.png", UriKind.Relative)));
                NotifyDialogOption cancelOperationOption = new NotifyDialogOption(CulturedStringManager.Source.Shortcut_ReturnBack, CulturedStringManager.Source.Shortcut_ReturnBack_Description, new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Back.png", UriKind.Relative)));

                notifyDialog.Options = new List<NotifyDialogOption>() { copyToParentCategoryOption, cancelOperationOption };
                if (notifyDialog.ShowDialog().GetValueOrDefault() == true)
                {
                    if (notifyDialog.SelectedOption == copyToParentCategoryOption)
                    {
                        // The copy takes the dialog's name and URL but not its icon, and the
                        // original shortcut is left untouched.
                        Shortcut copyShortcut = new Shortcut(Guid.NewGuid(), shortcutName);
                        copyShortcut.Url = shortcutUrl;
                        parentShortcut.AddChild(copyShortcut);
                        LaunchShortcut(shortcutDialog, copyShortcut);

                        DataManager.AddUserShortcut(copyShortcut);
                        DataManager.SaveData();

                        DataManager.RefreshShortcuts();
                        AssignMergedShortcutsToLetters();

                        DataManager.PerformBackgroundCommit();

                        MessageBox.Show(CulturedStringManager.Source.AddShortcut_ResultMessage, CulturedStringManager.Source.EditShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        e.Handled = true;
                    }
                    // After a confirmed choice the handler returns here. If the "return back"
                    // option was chosen, e.Handled is not set.
                    return;
                }
                // Closing the notification without confirming marks the event handled and changes
                // nothing.
                e.Handled = true;
                return;
            }

            isChanged = false;
            // The name compare is ordinal and case-sensitive, so changing "news" to "News" counts
            // as a change. The icon is compared by reference.
            if (!shortcutDialog.ShortcutName.Equals(shortcutToChange.Name)) { shortcutToChange.Name = shortcutName; isChanged = true; }
            if (!shortcutUrl.Equals(shortcutToChange.Url)) { shortcutToChange.Url = shortcutUrl; isChanged = true; }
            if (shortcutDialog.ShortcutIcon != shortcutToChange.Icon) { shortcutToChange.Icon = shortcutDialog.ShortcutIcon; isChanged = true; }

            // These field changes are already applied to shortcutToChange in memory before the
            // parent check below decides whether to merge, warn or save.
            if (parentShortcut != null && shortcutToChange.Parent != null && shortcutToChange.Parent.Id != parentShortcut.Id)
            {
                // Only user-owned shortcuts can be moved. Other shortcuts get a warning showing
                // their full "->" path.
                if (shortcutToChange.IsUserOwned)
                {
                    // The merger may ask the user through ShortcutsMerger_ResolveConflict. Every
                    // shortcut it reports as changed or deleted is then passed on to DataManager.
                    ShortcutsMerger merger = CreateShortcutMerger();
                    merger.MergeUserShortcuts(parentShortcut, shortcutToChange);
                    if (!merger.IsCanceled)
                    {
                        foreach (Shortcut sc in merger.ChangedShortcuts)
                            DataManager.ModifyUserShortcut(sc);
                        foreach (Shortcut sc in merger.DeletedShortcuts)
                            DataManager.RemoveUserShortcut(sc);

                        LaunchShortcut(shortcutDialog, shortcutToChange);

                        DataManager.SaveData();

                        DataManager.RefreshShortcuts();
                        AssignMergedShortcutsToLetters();

                        DataManager.PerformBackgroundCommit();

                        MessageBox.Show(CulturedStringManager.Source.EditShortcut_ResultMessage, CulturedStringManager.Source.EditShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        // On cancel the tree is refreshed and letters are reassigned, but nothing
                        // is saved or committed.
                        DataManager.RefreshShortcuts();
                        AssignMergedShortcutsToLetters();

                        MessageBox.Show(CulturedStringManager.Source.OperationCanceled, CulturedStringManager.Source.EditShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(CulturedStringManager.Source.CannotMovePublicShortcut, Environment.NewLine, ShortcutUtility.GetShortcutFullPath(shortcutToChange, "->")), CulturedStringManager.Source.EditShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else if (isChanged)
            {
                // This branch runs only when the parent is unchanged and at least one field
                // differed. If nothing differed, nothing is saved and no message is shown.
                LaunchShortcut(shortcutDialog, shortcutToChange);

                DataManager.ModifyUserShortcut(shortcutToChange);
                DataManager.SaveData();

                DataManager.RefreshShortcuts();
                AssignMergedShortcutsToLetters();

                DataManager.PerformBackgroundCommit();

                MessageBox.Show(CulturedStringManager.Source.EditShortcut_ResultMessage, CulturedStringManager.Source.EditShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The URL is run asynchronously and only when the dialog's launch flag is set and the URL
        /// is non-empty, so callers can call this without checking.
        /// </summary>
        private static void LaunchShortcut(ShortcutDialog shortcutDialog, Shortcut shortcutToChange)
        {
            if (shortcutDialog.IsLaunchLink && !string.IsNullOrEmpty(shortcutToChange.Url))
                UrlUtility.RunUrlAsync(shortcutToChange.Url);
        }

        /// <summary>
        /// Each merger created here routes its conflicts to ShortcutsMerger_ResolveConflict, so
        /// merging can stop on modal dialogs.
        /// </summary>
        private ShortcutsMerger CreateShortcutMerger()
        {
            ShortcutsMerger merger = new ShortcutsMerger();
            merger.ResolveConflict += new ShortcutsConflictResolutionRequiredEventHandler(ShortcutsMerger_ResolveConflict);
            return merger;
        }

        /// <summary>
        /// Null or empty input is replaced by the localized "empty" text; any other string is
        /// returned as given.
        /// </summary>
        private string SpellEmpty(string aString)
        {
            return (string.IsNullOrEmpty(aString)) ? CulturedStringManager.Source.TheEmpty : aString;
        }

        /// <summary>
        /// ShortcutsMerger_ResolveConflict
        /// </summary>
        private void ShortcutsMerger_ResolveConflict(ShortcutsConflictResolutionRequiredEventArgs e)
        {
            // The description always names the existing shortcut by its full "->" path. The
            // caption and the two choice options depend on the conflict type.
            NotifyDialog notifyDialog = new NotifyDialog();
            notifyDialog.Description = CulturedStringManager.Source.ResolveShortcutsConflict_Description + Environment.NewLine + ShortcutUtility.GetShortcutFullPath(e.ExistingShortcut, "->");

            NotifyDialogOption keepExisting = null;
            NotifyDialogOption overwriteExisting = null;
            if (e.ShortcutConflictType == ShortcutsConflictType.Url)
            {
                notifyDialog.Caption = CulturedStringManager.Source.ResolveShortcutsConflict_Url_Caption;
                // For a URL conflict each option shows the URL it would keep, the existing one or
                // the new one, under its description.
                keepExisting = new NotifyDialogOption(CulturedStringManager.Source.ResolveConflict_KeepExisting_Caption, CulturedStringManager.Source.ResolveShortcutsConflict_KeepExistingUrlDescription + Environment.NewLine + e.ExistingShortcut.Url, new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Keep.png", UriKind.Relative)));
                overwriteExisting = new NotifyDialogOption(CulturedStringManager.Source.ResolveConflict_OverwriteExisting_Caption, CulturedStringManager.Source.ResolveShortcutsConflict_OverwriteExistingUrlDescription + Environment.NewLine + e.NewShortcut.Url, new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Overwrite.png", UriKind.Relative)));
            }
            else if (e.ShortcutConflictType == ShortcutsConflictType.Icon)
            {
                notifyDialog.Caption = CulturedStringManager.Source.ResolveShortcutsConflict_Icon_Caption;
                // For an icon conflict each option shows the bitmap of the icon it would keep, or
                // null when that shortcut has no icon.
                keepExisting = new NotifyDialogOption(CulturedStringManager.Source.ResolveConflict_KeepExisting_Caption, CulturedStringManager.Source.ResolveShortcutsConflict_KeepExistingIconDescription, (e.ExistingShortcut.Icon == null) ? null : e.ExistingShortcut.Icon.BitmapImage);
                overwriteExisting = new NotifyDialogOption(CulturedStringManager.Source.ResolveConflict_OverwriteExisting_Caption, CulturedStringManager.Source.ResolveShortcutsConflict_OverwriteExistingIconDescription, (e.NewShortcut.Icon == null) ? null : e.NewShortcut.Icon.BitmapImage);
            }

            NotifyDialogOption cancelMerging = new NotifyDialogOption(CulturedStringManager.Source.Button_Cancel, CulturedStringManager.Source.ResolveConflict_Cancel_Description, new BitmapImage(new Uri("/RenmeVio.UI;component/Resources/Cancel.png", UriKind.Relative)));

            notifyDialog.Options = new List<NotifyDialogOption>() { keepExisting, overwriteExisting, cancelMerging };
            notifyDialog.Details = CulturedStringManager.Source.ResolveShortcutsConflict_Details;
            // Any selection other than the keep or overwrite option, including the cancel option,
            // gives Cancel. Closing the dialog without confirming also gives Cancel.
            if (notifyDialog.ShowDialog().GetValueOrDefault() == true)
            {
                if (notifyDialog.SelectedOption == keepExisting)
                    e.Decision = ShortcutsConflictDecision.KeepExisting;
                else if (notifyDialog.SelectedOption == overwriteExisting)
                    e.Decision = ShortcutsConflictDecision.OverwriteExisting;
                else
                    e.Decision = ShortcutsConflictDecision.Cancel;
            }
            else
                e.Decision = ShortcutsConflictDecision.Cancel;
        }

        /// <summary>
        /// ShortcutDialog_ShortcutDelete
        /// </summary>
        private void ShortcutDialog_ShortcutDelete(object sender, RoutedEventArgs e)
        {
            ShortcutDialog shortcutDialog = e.OriginalSource as ShortcutDialog;
            if (shortcutDialog != null)
            {
                Shortcut shortcutToDelete = shortcutDialog.CurrentShortcut;
                if (shortcutToDelete != null)
                {
                    // The confirmation text shows the full "->" path of the shortcut, so the user
                    // can see which branch of the tree goes.
                    string fullPath = CulturedStringManager.Source.DeleteShortcut_ConfirmDelete + Environment.NewLine + ShortcutUtility.GetShortcutFullPath(shortcutToDelete, "->") + " ?";
                    MessageBoxResult confilmMessageBoxResult = MessageBox.Show(fullPath, CulturedStringManager.Source.DeleteShortcut_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (confilmMessageBoxResult == MessageBoxResult.Yes)
                    {
                        // The shortcut is detached from its parent first, then it and all its
                        // descendants are removed from storage before saving.
                        shortcutToDelete.RemoveParent();
                        DeleteUserShortcutTreeFromDataStorage(shortcutToDelete);
                        DataManager.SaveData();

                        DataManager.RefreshShortcuts();
                        AssignMergedShortcutsToLetters();
                        DataManager.PerformBackgroundCommit();

                        MessageBox.Show(CulturedStringManager.Source.DeleteShortcut_ResultMessage, CulturedStringManager.Source.DeleteShortcut_Caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }

                    // The event is marked handled whether the user answered Yes or No, but only
                    // when the dialog had a current shortcut.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The removal is recursive and post-order: every descendant is removed from storage before
        /// its parent. Recursion depth equals the depth of the subtree.
        /// </summary>
        private static void DeleteUserShortcutTreeFromDataStorage(Shortcut aShortcutRoot)
        {
            foreach (Shortcut sh in aShortcutRoot.Children)
                DeleteUserShortcutTreeFromDataStorage(sh);
            DataManager.RemoveUserShortcut(aShortcutRoot);
        }

        /// <summary>
        /// ShortcutDialog_CurrentLanguageChanged
        /// </summary>
        private void ShortcutDialog_CurrentLanguageChanged(object sender, RoutedEventArgs e)
        {
            // The letter shortcuts are reloaded for the location currently shown in the main
            // panel's location bar, combined with the language just chosen in the dialog.
            ShortcutDialog shortcutDialog = sender as ShortcutDialog;
            if (shortcutDialog != null)
            {
                Location location = _mainPanelL.LocationBar.Location;
                Language curLanguage = shortcutDialog.CurrentLanguage;

                shortcutDialog.LetterShortcuts = DataManager.GetShortcutsRoots(location, curLanguage);
            }
        }

        /// <summary>
        /// IsShortcutDialogDataCorrect
        /// </summary>
        private bool IsShortcutDialogDataCorrect(string aShortcutName, Shortcut aParent, Shortcut aShortcutToChange)
        {
            // The warning caption reflects whether an existing shortcut is being edited or a new
            // one added.
            string caption = (aShortcutToChange != null) ? CulturedStringManager.Source.EditShortcutDialog_Caption : CulturedStringManager.Source.AddShortcutDialog_Caption;

            bool isNameExists = false;
            // Adding: any user-owned child of aParent with the same name, compared
            // case-insensitively, is a conflict. Adding "Mail" under a parent holding a user-owned
            // "mail" returns false.
            if (aShortcutToChange == null)
            {
                foreach (Shortcut sh in aParent.Children)
                {
                    if (sh.IsUserOwned && aShortcutName.Equals(sh.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isNameExists = true;
                        break;
                    }
                }
            }
            else if (aShortcutToChange.Parent.Id == aParent.Id)
            {
                foreach (Shortcut sh in aParent.Children)
                {
                    if (sh.IsUserOwned && sh.Id != aShortcutToChange.Id && aShortcutName.Equals(sh.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isNameExists = true;
                        break;
                    }
                }
            }
            // A conflict shows a warning naming both the shortcut and the parent, then returns
            // false. In every other case the method returns true, including edits that move the
            // shortcut to another parent.
            if (isNameExists)
            {
                MessageBox.Show(string.Format(CulturedStringManager.Source.Shortcut_NameAlreadyExists, aShortcutName, aParent.Name), caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CreateAndSetup_IconsLibraryDialog
        /// </summary>
        private IconsLibraryDialog CreateAndSetup_IconsLibraryDialog()
        {
            // The dialog gets its add, delete and help handlers and the current icon list, then is
            // registered as a subwindow. Icon deletion later walks that subwindow list to clear
            // icons that were removed.
            IconsLibraryDialog iconLibrary = new IconsLibraryDialog();
            iconLibrary.IconAdding += IconsLibraryDialog_IconAdding;
            iconLibrary.IconDeleting += IconsLibraryDialog_IconDeleting;
            iconLibrary.CallHelp += IconsLibraryDialog_CallHelp;
            iconLibrary.Icons = DataManager.Icons;

            SubwindowsManager.RegisterSubWindow(iconLibrary);
            return iconLibrary;
        }

        /// <summary>
        /// IconsLibraryDialog_CallHelp
        /// </summary>
        private void IconsLibraryDialog_CallHelp(object sender, RoutedEventArgs e)
        {
            HelpUtilities.CallHelp("Files/RenmeVioHelp_UIElements_IconsDialog_en.htm");
            e.Handled = true;
        }

        /// <summary>
        /// IconsLibraryDialog_IconDeleting
        /// </summary>
        private void IconsLibraryDialog_IconDeleting(object sender, RoutedEventArgs e)
        {
            // The icon to delete comes from e.OriginalSource, and nothing happens if it is not an
            // Icon.
            Icon icon = e.OriginalSource as Icon;
            if (icon != null)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show(CulturedStringManager.Source.IconsLibraryDialog_DeleteIcon, CulturedStringManager.Source.IconsLibraryDialog_Caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    // After removal, icons, shortcuts and search providers are all refreshed and
                    // reassigned, because shortcuts and providers can refer to the deleted icon.
                    DataManager.RemoveIcon(icon);
                    DataManager.SaveData();

                    DataManager.RefreshIcons();
                    DataManager.RefreshShortcuts();
                    AssignMergedShortcutsToLetters();
                    DataManager.RefreshSearchProviders();
                    AssignSearchProviders();

                    IconsLibraryDialog iconsLibraryDialog = sender as IconsLibraryDialog;
                    if (iconsLibraryDialog != null)
                        iconsLibraryDialog.Icons = DataManager.Icons;

                    // Open shortcut and search-provider dialogs that show the deleted icon,
                    // matched by Id, have it cleared. The continue skips the provider check once a
                    // window has been handled as a shortcut dialog.
                    foreach (Window w in SubwindowsManager.OpenedSubWindows)
                    {
                        ShortcutDialog sd = w as ShortcutDialog;
                        if (sd != null && sd.ShortcutIcon != null && sd.ShortcutIcon.Id == icon.Id)
                        {
                            sd.ShortcutIcon = null;
                            continue;
                        }
                        AddSearchProviderDialog asd = w as AddSearchProviderDialog;
                        if (asd != null && asd.SearchProviderIcon != null && asd.SearchProviderIcon.Id == icon.Id)
                            asd.SearchProviderIcon = null;
                    }
                }
            }
        }

        /// <summary>
        /// IconsLibraryDialog_IconAdding
        /// </summary>
        private void IconsLibraryDialog_IconAdding(object sender, RoutedEventArgs e)
        {
            IconsLibraryDialog iconLibrary = sender as IconsLibraryDialog;
            if (iconLibrary != null)
            {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.Filter = "Image files (*.bmp, *.jpg, *.png, *.gif)|*.bmp;*.jpg;*.png;*.gif|All files (*.*)|*.*";
                // Cancelling the file picker returns without creating an icon.
                if (openFileDialog.ShowDialog().GetValueOrDefault() != true)
                    return;

                Icon newIcon = new Icon(Guid.NewGuid());
                newIcon.DateCreate = DateTime.UtcNow;
                // The bitmap is built from the chosen file with the arguments 64 and 64. The icon
                // name is the file name without its extension, so "home.png" gives "home".
                newIcon.BitmapImage = ImageUtility.CreateBitmapSourceFromFile(openFileDialog.FileName, 64, 64);
                newIcon.Name = System.IO.Path.GetFileNameWithoutExtension(openFileDialog.FileName);
                DataManager.AddIcon(newIcon);
                DataManager.SaveData();
                DataManager.RefreshIcons();

                iconLibrary.Icons = DataManager.Icons;
                // The new icon is selected by looking it up by Id after RefreshIcons, rather than
                // by using the local newIcon object.
                iconLibrary.SelectedIcon = IconManager.Current.GetIcon(newIcon.Id);
            }
        }

        /// <summary>
        /// MainPanel_ClickProperties
        /// </summary>
        private void MainPanel_ClickProperties(object sender, RoutedEventArgs e)
        {
            CallPropertiesDialog();
        }

        /// <summary>
        /// CallPropertiesDialog
        /// </summary>
        private void CallPropertiesDialog()
        {
            // The try/finally keeps _panelOpacity in step with UserSettings.PanelOpacity whichever
            // branch runs, even if one of them throws.
            PropertiesDialog properties = CreateAndSetupPropertiesDialog();
            try
            {
                if (properties.ShowDialog() == true)
                {
                    if (properties.CurrentSkin != null)
                        TorroRo.Settings.UserSettings.CurrentSkinId = properties.CurrentSkin.Id;

                    TorroRo.Settings.UserSettings.PanelOpacity = properties.PanelOpacity;
                    TorroRo.Settings.UserSettings.PanelZoom = properties.PanelZoom;

                    // Autohide is applied directly to the pin button, while the delays and dock
                    // side are written to UserSettings.
                    _mainPanelL.PinButton.IsAutohide = properties.IsAutohidePanel;
                    TorroRo.Settings.UserSettings.DelayBeforeHidePanel = properties.DelayBeforeHide;
                    TorroRo.Settings.UserSettings.DelayBeforeShowPanel = properties.DelayBeforeShow;

                    TorroRo.Settings.UserSettings.DockTo = properties.DockTo;

                    // Autostart is reconfigured only when the flag actually changed, so leaving it
                    // untouched does not call SetupApplicationAutoStart.
                    if (properties.IsRunWhenWindowsStarts != UserSettings.IsRunWhenWindowsStarts)
                    {
                        UserSettings.IsRunWhenWindowsStarts = properties.IsRunWhenWindowsStarts;
                        SetupApplicationAutoStart(UserSettings.IsRunWhenWindowsStarts);
                    }

                    UserSettings.CurrentCulture = properties.CurrentCulture;
                    UserSettings.SaveDontShowAgainFlags();

                    UserSettings.CurrentLanguageId = properties.CurrentAlphabetLanguage.Id;
                }
                else
                {
                    // On cancel, the skin, opacity, zoom, dock side, culture and alphabet language
                    // stored in UserSettings are applied again, so the panel matches the saved
                    // settings.
                    Skin curSkin = FindSkin(TorroRo.Settings.UserSettings.CurrentSkinId);
                    if (curSkin != null)
                        ApplySkin(curSkin);

                    _mainPanelL.Opacity = UserSettings.PanelOpacity;
                    _mainPanelL.Zoom = UserSettings.PanelZoom;
                    // The dock side is applied again only when a pin button exists.
                    if (_mainPanelL.PinButton != null)
                        _mainPanelL.PinButton.DockedTo = TorroRo.Settings.UserSettings.DockTo;

                    CulturedStringManager.SetCurrentCulture(UserSettings.CurrentCulture);

                    DataManager.SetCurrentLanguage(UserSettings.CurrentLanguageId);
                    AssignMergedShortcutsToLetters();
                }
            }
            finally
            {
                _panelOpacity = UserSettings.PanelOpacity;
            }

            // The help culture follows UserSettings.CurrentCulture after either branch, so help
            // opens in the stored culture whether the dialog was accepted or cancelled.
            HelpUtilities.CurrentUICultureName = UserSettings.CurrentCulture.Name;
        }
    }
}
