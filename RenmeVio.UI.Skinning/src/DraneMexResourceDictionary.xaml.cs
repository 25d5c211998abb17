/*
 * Code-behind for a XAML resource dictionary, holding the handlers that the dictionary's templates
 * attach to their elements. Most handlers follow one pattern. They start from the sender and climb
 * the element tree to the owning control, using RobustFindParent, VisualTreeHelper,
 * TemplatedParent or a context menu's PlacementTarget. They then take the data item from Tag,
 * Header, DataContext or Content and pass it to that control's method, such as DoShortcutClick,
 * DoCreateShortcut, DoEditShortcut, DoQuickSearch or DoClickOnBanner. Other handlers broadcast
 * named events through WHEventManager, raise routed events on MainPanelL, open fixed web addresses
 * or swap brushes. No state is kept between calls, and a failed cast or a missing ancestor at any
 * step makes the handler do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;

using RenmeVio.Core;
using RenmeVio.UI;
using RenmeVio.UI.Controls;

namespace RenmeVio.UI.Skinning
{
    /// <summary>
    /// Partial class that implements the partial resource dictionary.
    /// WPF compiles the markup resuource and classes into a partial class.
    /// The event handlers is implemented within the partial class so events
    /// can communitcae with the controls and functionality.
    /// Resource Dictionaries can also have code behind.
    /// </summary>
    public partial class DraneMexResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// InitializeComponent loads the markup compiled with this partial class, and that markup
        /// attaches the handlers below to the template elements.
        /// </summary>
        public DraneMexResourceDictionary()
        {
            InitializeComponent();
        }
        
        #region UI Events

        /// <summary>
        /// The hyperlink lives inside a control template, so its TemplatedParent is used as the
        /// starting point when searching for the ShortcutsMenu. The Shortcut itself comes from the
        /// hyperlink's Tag.
        /// </summary>
        private void Hyperlink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Hyperlink hlink = sender as Hyperlink;
            if (hlink != null)
            {
                ShortcutsMenu view = hlink.TemplatedParent.RobustFindParent<ShortcutsMenu>();
                if (view != null)
                {
                    Shortcut sc = hlink.Tag as Shortcut;
                    if (sc != null)
                    {
                        view.DoShortcutClick(sc);
                    }
                }
            }
            // Handled is set even when no shortcut was found, so the mouse-up never bubbles past
            // the hyperlink.
            e.Handled = true;
        }

        /// <summary>
        /// The menu item's Header is expected to be the Shortcut itself, and the ShortcutsMenu is
        /// searched for starting from the menu item.
        /// </summary>
        private void Shortcut_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ShortcutsMenu view = mi.RobustFindParent<ShortcutsMenu>();
                if (view != null)
                {
                    Shortcut sc = mi.Header as Shortcut;
                    if (sc != null)
                    {
                        view.DoShortcutClick(sc);
                    }
                }
            }
            // As in the hyperlink handler, the click is marked handled whether or not
            // DoShortcutClick ran.
            e.Handled = true;
        }

        /// <summary>
        /// The button sits inside a MenuItem's template, so TemplatedParent leads to the MenuItem,
        /// whose Header holds the Shortcut.
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = ((FrameworkElement)sender).TemplatedParent as MenuItem;
            if (mi != null)
            {
                Shortcut sc = mi.Header as Shortcut;
                if (sc != null)
                {
                    ShortcutsMenu view = mi.RobustFindParent<ShortcutsMenu>();
                    if (view != null)
                    {
                        view.DoCreateShortcut(sc);
                        // Handled is set only after DoCreateShortcut runs, so a click that finds
                        // no shortcut or menu keeps routing.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same path as Button_Add_Click, but ends in DoEditShortcut and likewise marks
        /// the event handled only when that call is made.
        /// </summary>
        private void Button_EditDelete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = ((FrameworkElement)sender).TemplatedParent as MenuItem;
            if (mi != null)
            {
                Shortcut sc = (mi.Header as Shortcut);
                if (sc != null)
                {
                    ShortcutsMenu view = mi.RobustFindParent<ShortcutsMenu>();
                    if (view != null)
                    {
                        view.DoEditShortcut(sc);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both settings are applied once per parent menu item. The count and null checks keep
        /// repeated events from stacking duplicate sort descriptions or replacing an existing
        /// filter.
        /// </summary>
        private void MenuItem_SetChildrenSorting(object sender, RoutedEventArgs e)
        {
            MenuItem parent = sender as MenuItem;
            if (parent != null)
            {
                // Set the sorting and filter predicates for all ApplicationName menu items
                if (parent.Items.SortDescriptions.Count == 0)
                    parent.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));

                // The filter predicate decides which child items stay visible, and it is applied
                // together with the ascending sort on the Name property.
                if (parent.Items.Filter == null)
                    parent.Items.Filter = new Predicate<object>(UIUtilities.FilterUserShortcuts);
            }
        }

        /// <summary>
        /// A context menu is not a visual child of the element it opens on. The handler therefore
        /// climbs to the ContextMenu and uses its PlacementTarget, which must be a Grid whose
        /// DataContext is the Shortcut. The ShortcutsMenu is then searched for from that Grid.
        /// </summary>
        private void ContextMenuItem_AddSublink_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.RobustFindParent<ContextMenu>();
                if (cm != null)
                {
                    Grid grid = cm.PlacementTarget as Grid;
                    if (grid != null)
                    {
                        Shortcut sc = grid.DataContext as Shortcut;
                        if (sc != null)
                        {
                            ShortcutsMenu menu = grid.RobustFindParent<ShortcutsMenu>();
                            if (menu != null)
                            {
                                menu.DoCreateShortcut(sc);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ContextMenuItem_AddSublink_Click step for step, but calls DoEditShortcut.
        /// </summary>
        private void ContextMenuItem_EditSublink_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.RobustFindParent<ContextMenu>();
                if (cm != null)
                {
                    Grid grid = cm.PlacementTarget as Grid;
                    if (grid != null)
                    {
                        Shortcut sc = grid.DataContext as Shortcut;
                        if (sc != null)
                        {
                            ShortcutsMenu menu = grid.RobustFindParent<ShortcutsMenu>();
                            if (menu != null)
                            {
                                menu.DoEditShortcut(sc);
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each time the menu opens, the edit item is enabled or disabled according to whether the
        /// target Shortcut is user-owned.
        /// </summary>
        private void ContextMenu_ShortcutMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = sender as ContextMenu;
            if (cm != null)
            {
                Grid ctrl = cm.PlacementTarget as Grid;
                if (ctrl != null)
                {
                    Shortcut sc = ctrl.DataContext as Shortcut;
                    if (sc != null)
                    {
                        // Find the Edit menu item
                        MenuItem mi_edit = null;
                        // Only the menu's top-level items are scanned, and the first match wins.
                        // If no item matches, no item's state changes.
                        foreach (object root in cm.Items)
                        {
                            MenuItem mi = root as MenuItem;
                            // "1".Equals(mi.Tag) matches only a Tag holding the string "1", so a
                            // boxed integer 1 would not be found.
                            if (mi != null && "1".Equals(mi.Tag))
                            {
                                mi_edit = mi;
                                break;
                            }
                        }
                        if (mi_edit != null)
                        {
                            mi_edit.IsEnabled = sc.IsUserOwned;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Button is the starting point; the loop climbs the visual tree until it reaches the
        /// SearchProvidersComboBox.
        /// </summary>
        private void Button_SearchQuick_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                SearchProvidersComboBox combo = null;
                ListBoxItem item = null;
                DependencyObject search = button;
                // The walk stops at the first SearchProvidersComboBox. Because item is overwritten
                // at each ListBoxItem passed on the way, it ends as the outermost ListBoxItem
                // below the combo. Both must be found, or nothing happens.
                while (search != null)
                {
                    if (search is SearchProvidersComboBox)
                    {
                        combo = (SearchProvidersComboBox)search;
                        break;
                    }
                    else if (search is ListBoxItem)
                    {
                        item = (ListBoxItem)search;
                    }
                    search = VisualTreeHelper.GetParent(search);
                }
                if (combo != null && item != null)
                {
                    SearchProvider sp = item.Content as SearchProvider;
                    if (sp != null)
                    {
                        // The clicked provider is selected before DoQuickSearch runs, so the
                        // search uses it rather than the previous selection. The event is not
                        // marked handled.
                        combo.SelectedValue = sp;
                        combo.DoQuickSearch();
                    }
                }
            }
        }

        private void CheckBox_IsQuicky_Checked(object sender, RoutedEventArgs e)
        {
            // The event is broadcast by string name with the checkbox as sender, so listeners must
            // subscribe under exactly this name.
            WHEventManager.RaiseEvent("SearchProvider_IsQuickyChanged", sender, EventArgs.Empty);
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The grid is passed as sender, and listeners registered under this exact name receive
            // it.
            WHEventManager.RaiseEvent("SearchProvider_SelectedFromDropDownList", sender, EventArgs.Empty);
        }

        private void Button_EditSearchProvider_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                // The provider comes from the button's Tag rather than from the combo's selection,
                // so the row whose button was pressed is the one edited.
                SearchProvidersComboBox combo = button.RobustFindParent<SearchProvidersComboBox>();
                if (combo != null)
                {
                    SearchProvider sp = button.Tag as SearchProvider;
                    if (sp != null)
                    {
                        combo.DoEditDeleteSearchProvider(sp);
                    }
                }
            }
        }

        private void SearchQueryTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            // The text box is handed to UIUtilities.RemoveLineBreaks on every text change, and the
            // cast result is passed on without a null check.
            UIUtilities.RemoveLineBreaks(tbox);
        }

        private void AdBarImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                // The Banner is read from the image's DataContext, and the click is delivered to
                // the nearest AdBar ancestor. The handler acts on mouse down and leaves the event
                // unhandled.
                Banner banner = image.DataContext as Banner;
                if (banner != null)
                {
                    AdBar view = image.RobustFindParent<AdBar>();
                    if (view != null)
                    {
                        view.DoClickOnBanner(banner);
                    }
                }
            }
        }

        private void Button_Alvora_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;                
            if (button != null)
            {
                string url = string.Empty;
                // The button's Name selects one fixed address. A name not listed leaves url empty,
                // so nothing opens, yet the event is still marked handled.
                switch (button.Name)
                {
                    case "btnAlvora_Food":
                        { url = "http://www.lifestyle-brand.example/food"; break; }
                    case "btnAlvora_Entertaining":
                        { url = "http://www.lifestyle-brand.example/entertaining"; break; }
                    case "btnAlvora_Holidays":
                        { url = "http://www.lifestyle-brand.example/holidays"; break; }
                    case "btnAlvora_Weddings":
                        { url = "http://www.lifestyle-brand.example/weddings"; break; }
                    case "btnAlvora_Crafts":
                        { url = "http://www.lifestyle-brand.example/crafts"; break; }
                    case "btnAlvora_HomeDecorating":
                        { url = "http://www.lifestyle-brand.example/home-decorating"; break; }
                    case "btnAlvora_Gardening":
                        { url = "http://www.lifestyle-brand.example/gardening"; break; }
                    case "btnAlvora_WholeLiving":
                        { url = "http://www.wellness-brand.example/"; break; }                    
                    case "btnAlvora_Community":
                        { url = "http://www.lifestyle-brand.example/community"; break; }                  
                    case "btnAlvora_Shop":
                        { url = "http://www.lifestyle-brand.example/shop"; break; }                  
                }

                if (!String.IsNullOrEmpty( url ))
                {
                    // RunUrlAsync receives the address chosen by the switch.
                    UrlUtility.RunUrlAsync(url);
                }
                e.Handled = true;
            }
        }

        private void Ellipse_MSSeal_MouseEnter(object sender, MouseEventArgs e)
        {
            Ellipse seal = sender as Ellipse;            
            if (seal != null)
            {
                // FindResource searches up from the ellipse for the brush key. A key that cannot
                // be found makes WPF throw, and the null check only guards against a resource that
                // is not a Brush.
                Brush fill = seal.FindResource("linearGradientBrush_PressedMSSeal") as Brush;
                if (fill != null)
                {
                    seal.Fill = fill;
                }
            }
        }

        private void Ellipse_MSSeal_MouseLeave(object sender, MouseEventArgs e)
        {
            Ellipse seal = sender as Ellipse;
            if (seal != null)
            {
                // Restores the normal brush by the same lookup, undoing the swap made on mouse
                // enter.
                Brush fill = seal.FindResource("linearGradientBrush_NormalMSSeal") as Brush;
                if (fill != null)
                {
                    seal.Fill = fill;
                }
            }
        }

        private void Ellipse_MSSeal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a fixed address on mouse down and does not mark the event handled.
            UrlUtility.RunUrlAsync( "http://www.lifestyle-brand.example/" );
        }

        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                MainPanelL view = button.RobustFindParent<MainPanelL>();
                if (view != null)
                {
                    // The routed event is raised on the found MainPanelL itself, so handlers on
                    // that panel or its ancestors receive it.
                    RoutedEventArgs eventargs = new RoutedEventArgs(MainPanelL.ImportFavoritesEvent);
                    view.RaiseEvent(eventargs);
                }
            }
        }

        private void Button_AddNewLink_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                MainPanelL view = button.RobustFindParent<MainPanelL>();
                if (view != null)
                {
                    // view.AddressBar is passed as the event source, so handlers of
                    // AddNewShortcutEvent see the address bar rather than the button as Source.
                    RoutedEventArgs eventargs = new RoutedEventArgs(MainPanelL.AddNewShortcutEvent, view.AddressBar);
                    view.RaiseEvent(eventargs);
                }
            }
        }
        #endregion
    }
}
