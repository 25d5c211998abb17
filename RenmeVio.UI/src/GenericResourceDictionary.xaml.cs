/*
 * Event handlers for controls defined in templates in a shared resource dictionary. Each handler
 * starts from the sender and walks up the element tree, with RobustFindParent or VisualTreeHelper,
 * to find the owning control (ShortcutsMenu, SearchProvidersComboBox or AdBar). It takes the data
 * object (Shortcut, SearchProvider or Banner) from the element's Tag, Header, DataContext or
 * Content and passes it to a method on that control. The class has no fields, and if any lookup
 * fails the handler does nothing more. Two search-provider events are instead raised by string
 * name through WHEventManager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenmeVio.Core;
using RenmeVio.UI.Controls;
using System.ComponentModel;
using System.Windows.Media;

namespace RenmeVio.UI
{
    public partial class GenericResourceDictionary : ResourceDictionary
    {
        #region ShortcutsMenu

        /// <summary>
        /// The Shortcut is read from the hyperlink's Tag, and the menu is found by searching upward
        /// from the element whose template holds the hyperlink.
        /// </summary>
        private void Hyperlink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // alleviate a bug where pressing space over a button will re-follow a link
            var hyperlink = sender as Hyperlink;
            if(hyperlink != null)
            {
                var shortcutsMenu = hyperlink.TemplatedParent.RobustFindParent<ShortcutsMenu>();
                if(shortcutsMenu != null)
                {
                    var shortcut = hyperlink.Tag as Shortcut;
                    if (shortcut != null)
                        shortcutsMenu.DoShortcutClick(shortcut);
                }
            }
            // Handled is set even when no menu or shortcut was found, so the mouse-up never routes
            // past this handler.
            e.Handled = true;
        }

        private void Shortcut_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if(menuItem != null)
            {
                // fetch shortcutsMenu from the visualtree
                var shortcutsMenu = menuItem.RobustFindParent<ShortcutsMenu>();
                if (shortcutsMenu != null)
                {
                    // Only a Header that is itself a Shortcut leads to a click; a string or other
                    // header leaves the menu untouched.
                    var shortcut = menuItem.Header as Shortcut;
                    if (shortcut != null)
                        shortcutsMenu.DoShortcutClick(shortcut);
                }
            }
            // As in the hyperlink handler, the click is marked handled whether or not a shortcut
            // was dispatched.
            e.Handled = true;
        }

        /// <summary>
        /// The direct cast throws if the sender is not a FrameworkElement. The button sits in a
        /// MenuItem template, so its TemplatedParent is the MenuItem whose Header carries the
        /// Shortcut.
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            var button = (FrameworkElement)sender;
            var templatedMenuItem = button.TemplatedParent as MenuItem;
            if(templatedMenuItem != null)
            {
                // fetch the button's shortcut from the visualtree
                var shortcut = templatedMenuItem.Header as Shortcut;
                if (shortcut != null)
                {
                    var shortcutsMenu = templatedMenuItem.RobustFindParent<ShortcutsMenu>();
                    if (shortcutsMenu != null)
                    {
                        // discuss the shortcut addition
                        shortcutsMenu.DoCreateShortcut(shortcut);

                        // Handled is set only after a successful dispatch, so a click that finds
                        // no shortcut or menu keeps routing.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same TemplatedParent, Header and ShortcutsMenu lookup as Button_Add_Click, but
        /// calls DoEditShortcut instead of DoCreateShortcut.
        /// </summary>
        private void Button_EditDelete_Click(object sender, RoutedEventArgs e)
        {
            var button = (FrameworkElement)sender;
            var templatedMenuItem = button.TemplatedParent as MenuItem;
            if (templatedMenuItem != null)
            {
                // fetch the button's shortcut from the visualtree
                var shortcut = templatedMenuItem.Header as Shortcut;
                if (shortcut != null)
                {
                    var shortcutsMenu = templatedMenuItem.RobustFindParent<ShortcutsMenu>();
                    if (shortcutsMenu != null)
                    {
                        // discuss the shortcut edit
                        shortcutsMenu.DoEditShortcut(shortcut);

                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets up the item view of a shortcut submenu: items sort by Name ascending and pass
        /// through UIUtilities.FilterUserShortcuts. Both steps are guarded, so the handler can fire
        /// repeatedly without stacking settings.
        /// </summary>
        private void MenuItem_SetChildrenSorting(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if(menuItem != null)
            {
                // Any sort description already present blocks this one, even if it sorts on
                // another property. On a second call Count is 1, so no duplicate Name sort is
                // added.
                if(menuItem.Items.SortDescriptions.Count == 0)
                    menuItem.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

                // if the filter has already been set, don't overwrite it
                if (menuItem.Items.Filter == null)
                    menuItem.Items.Filter = UIUtilities.FilterUserShortcuts;
            }
        }

        /// <summary>
        /// A ContextMenu is hosted in its own popup tree, so PlacementTarget is the only way back
        /// to the sublink Grid. The Shortcut comes from that Grid's DataContext, and ShortcutsMenu
        /// is searched from the Grid, not from the menu item.
        /// </summary>
        private void ContextMenuItem_AddSublink_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if(menuItem != null)
            {
                // fetch the contextmenu and the sublink button from the visualtree
                var contextMenu = menuItem.RobustFindParent<ContextMenu>();
                if (contextMenu != null)
                {
                    // The menu must be placed on a Grid; any other placement target ends the
                    // handler without marking the event handled.
                    var sublinkButton = contextMenu.PlacementTarget as Grid;
                    if (sublinkButton != null)
                    {
                        var shortcut = sublinkButton.DataContext as Shortcut;
                        if (shortcut != null)
                        {
                            var shortcutsMenu = sublinkButton.RobustFindParent<ShortcutsMenu>();
                            if (shortcutsMenu != null)
                            {
                                // discuss the shortcut addition
                                shortcutsMenu.DoCreateShortcut(shortcut);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ContextMenuItem_AddSublink_Click step by step, ending in DoEditShortcut.
        /// </summary>
        private void ContextMenuItem_EditSublink_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // fetch the contextmenu and the sublink button from the visualtree
                var contextMenu = menuItem.RobustFindParent<ContextMenu>();
                if (contextMenu != null)
                {
                    var sublinkButton = contextMenu.PlacementTarget as Grid;
                    if (sublinkButton != null)
                    {
                        var shortcut = sublinkButton.DataContext as Shortcut;
                        if (shortcut != null)
                        {
                            var shortcutsMenu = sublinkButton.RobustFindParent<ShortcutsMenu>();
                            if (shortcutsMenu != null)
                            {
                                // discuss the shortcut edit
                                shortcutsMenu.DoEditShortcut(shortcut);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the menu opens, so the edit entry's enabled state always matches the
        /// shortcut now under the menu: it is enabled only when IsUserOwned is true.
        /// </summary>
        private void ContextMenu_ShortcutMenu_Opened(object sender, RoutedEventArgs e)
        {
            var contextMenu = sender as ContextMenu;
            if(contextMenu != null)
            {
                // fetch the shortcut
                var sublinkButton = contextMenu.PlacementTarget as Grid;
                if (sublinkButton != null)
                {
                    var shortcut = sublinkButton.DataContext as Shortcut;
                    if (shortcut != null)
                    {
                        MenuItem menuEditItem = null;

                        foreach(var item in contextMenu.Items)
                        {
                            var menuItem = item as MenuItem;
                            // The match is a string comparison, so a Tag holding the integer 1
                            // does not match. Non-MenuItem entries such as separators are skipped,
                            // and only the first matching item is changed.
                            if(menuItem!=null && "1".Equals(menuItem.Tag))
                            {
                                menuEditItem = menuItem;
                                break;
                            }
                        }
                        if(menuEditItem != null)
                            menuEditItem.IsEnabled = shortcut.IsUserOwned;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Finds the combo box and the list item holding the clicked button by walking visual
        /// parents from the button.
        /// </summary>
        private void Button_SearchQuick_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button != null)
            {
                // start counting from the button, up the visual tree
                // until you hit the searchprovidercombobox, so you
                // can locate it
                SearchProvidersComboBox comboBox = null;
                ListBoxItem provider = null;
                for (DependencyObject source = button; source != null; source = VisualTreeHelper.GetParent(source))
                {
                    if (source is SearchProvidersComboBox)
                    {
                        comboBox = (SearchProvidersComboBox)source;
                        break;
                    }
                    else if (source is ListBoxItem)
                    {
                        // This is overwritten on each ListBoxItem met before the combo box, so the
                        // outermost one wins. For button, ListBoxItem A, ListBoxItem B, then the
                        // combo box, provider ends as B.
                        provider = (ListBoxItem)source;
                    }
                }
                if (comboBox != null && provider != null)
                {
                    // inform a upper level the quick button was clicked
                    var searchProvider = provider.Content as SearchProvider;
                    if(searchProvider != null)
                    {
                        // The selection is set before DoQuickSearch, so the search runs against
                        // the provider whose quick button was clicked.
                        comboBox.SelectedValue = searchProvider;
                        comboBox.DoQuickSearch();
                    }
                }
            }
        }

        private void CheckBox_IsQuicky_Checked(object sender, RoutedEventArgs e)
        {
            // Listeners subscribe to this exact string, so renaming it here breaks them; the
            // CheckBox is passed as the sender.
            WHEventManager.RaiseEvent("SearchProvider_IsQuickyChanged", sender, EventArgs.Empty);
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raised by name like the quick-search event; the clicked Grid is the sender, and the
            // event is not marked handled.
            WHEventManager.RaiseEvent("SearchProvider_SelectedFromDropDownList", sender, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike the quick-search handler, the provider comes from the button's Tag rather than
        /// from an enclosing ListBoxItem.
        /// </summary>
        private void Button_EditSearchProvider_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if(button != null)
            {
                // bubble up until you find a SearchProvidersComboBox,
                // like in Button_SearchQuick_Click
                var searchProvidersComboBox = button.RobustFindParent<SearchProvidersComboBox>();
                    
                if (searchProvidersComboBox != null)
                {
                    // inform an upper level the edit/delete button was clicked
                    var searchProvider = button.Tag as SearchProvider;
                    if (searchProvider != null)
                        searchProvidersComboBox.DoEditDeleteSearchProvider(searchProvider);
                }
            }
        }

        private void SearchQueryTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is cast with as, so a non-TextBox sender reaches RemoveLineBreaks as
            // null; this runs on every text change.
            TextBox textBox = sender as TextBox;
            UIUtilities.RemoveLineBreaks(textBox);
        }

        private void AdBarImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var image = sender as Image;
            if(image != null)
            {
                // The Banner is the image's DataContext. The AdBar is looked up from the image,
                // and the event is never marked handled.
                var banner = image.DataContext as Banner;
                if(banner != null)
                {
                    var adBar = image.RobustFindParent<AdBar>();
                    if (adBar != null)
                        adBar.DoClickOnBanner(banner);
                }
            }
        }
        
    }
}
