/*
 * A templated control finds up to six named menu items in its template, hooks their clicks, and
 * turns four of them into routed events of its own. When the template is applied, OnApplyTemplate
 * looks up each part by name and subscribes to it. Clicking Help, Check for Update, Import
 * Favorites or About raises the matching event on this control, and the handlers' Handled flag is
 * copied back onto the menu item's Click. The other two items only show a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI.Controls
{
    /// <summary>
    /// These names must match the x:Name values in the control template; a part that is missing or
    /// has the wrong type is skipped in OnApplyTemplate rather than causing an error.
    /// </summary>
    [TemplatePart(Name = "PART_MenuItem_Help", Type = typeof(MenuItem))]
    [TemplatePart(Name = "PART_MenuItem_ForBusiness", Type = typeof(MenuItem))]
    [TemplatePart(Name = "PART_MenuItem_ImportFavorites", Type = typeof(MenuItem))]
    [TemplatePart(Name = "PART_MenuItem_ShareWithFriends", Type = typeof(MenuItem))]
    [TemplatePart(Name = "PART_MenuItem_CheckForUpdate", Type = typeof(MenuItem))]
    [TemplatePart(Name = "PART_MenuItem_About", Type = typeof(MenuItem))]
    public class RoundDropDownButton : Control
    {

        static RoundDropDownButton()
        {
            // Without this override the control would use Control's default style, get no
            // template, and none of the named parts below would ever be found.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RoundDropDownButton), new FrameworkPropertyMetadata(typeof(RoundDropDownButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast gives null when the part is absent or is not a MenuItem, and the null
            // check then leaves that entry without a handler.
            MenuItem miHelp = GetTemplateChild("PART_MenuItem_Help") as MenuItem;
            if (miHelp != null)
                miHelp.Click += new RoutedEventHandler(MenuItem_Help_Click);

            MenuItem miCheckForUpdate = GetTemplateChild("PART_MenuItem_CheckForUpdate") as MenuItem;
            if (miCheckForUpdate != null)
                miCheckForUpdate.Click += new RoutedEventHandler(MenuItem_CheckForUpdate_Click);

            MenuItem miShareWithFriends = GetTemplateChild("PART_MenuItem_ShareWithFriends") as MenuItem;
            if (miShareWithFriends != null)
                miShareWithFriends.Click += new RoutedEventHandler(MenuItem_ShareWithFriends_Click);

            MenuItem miForBusiness = GetTemplateChild("PART_MenuItem_ForBusiness") as MenuItem;
            if (miForBusiness != null)
                miForBusiness.Click += new RoutedEventHandler(MenuItem_TorroRoForBusiness_Click);

            MenuItem miImportFavorites = GetTemplateChild("PART_MenuItem_ImportFavorites") as MenuItem;
            if (miImportFavorites != null)
                miImportFavorites.Click += new RoutedEventHandler(MenuItem_ImportFavorites_Click);

            MenuItem miAbout = GetTemplateChild("PART_MenuItem_About") as MenuItem;
            if (miAbout != null)
                miAbout.Click += new RoutedEventHandler(MenuItem_About_Click);
        }

        /// <summary>
        /// Shows a message box and raises no routed event, so code outside the control cannot react
        /// to this item; the For Business handler below works the same way.
        /// </summary>
        private void MenuItem_ShareWithFriends_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("Share with Friends!!!");
        }

        private void MenuItem_TorroRoForBusiness_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("TorroRo for Businesses!!!");
        }

        private void MenuItem_Help_Click(object sender, RoutedEventArgs e)
        {
            // Raise CallHelpEvent event for Help event handlers
            RoutedEventArgs newEventArgs = new RoutedEventArgs(RoundDropDownButton.CallHelpEvent);
            // Because the event is registered as Direct, only handlers attached to this control
            // instance run; ancestor elements never receive it.
            this.RaiseEvent(newEventArgs);

            // Handle or not to handle based on what the event handlers did
            e.Handled = newEventArgs.Handled;
        }

        private void MenuItem_ImportFavorites_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(RoundDropDownButton.ImportFavoritesEvent);
            this.RaiseEvent(newEventArgs);

            // If any listener set Handled = true on the new event, copying it back stops the menu
            // item's original Click from reaching ordinary Click handlers higher up the tree.
            e.Handled = newEventArgs.Handled;
        }

        private void MenuItem_About_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(RoundDropDownButton.CallAboutDialogEvent);
            this.RaiseEvent(newEventArgs);

            e.Handled = newEventArgs.Handled;
        }

        private void MenuItem_CheckForUpdate_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(RoundDropDownButton.CheckForUpdateEvent);
            this.RaiseEvent(newEventArgs);

            e.Handled = newEventArgs.Handled;
        }

        #region Routed Events

        // Declare the routed events
        public static readonly RoutedEvent ImportFavoritesEvent =
            EventManager.RegisterRoutedEvent(
                "ImportFavorites", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(RoundDropDownButton));

        /// <summary>
        /// All four events are registered with RoutingStrategy.Direct, so each acts like a plain
        /// CLR event on this control and neither bubbles nor tunnels.
        /// </summary>
        public static readonly RoutedEvent CallAboutDialogEvent =
            EventManager.RegisterRoutedEvent(
                "CallAboutDialog", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(RoundDropDownButton));

        public static readonly RoutedEvent CheckForUpdateEvent =
            EventManager.RegisterRoutedEvent(
                "CheckForUpdate", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(RoundDropDownButton));

        public static readonly RoutedEvent CallHelpEvent =
            EventManager.RegisterRoutedEvent(
                "CallHelp", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(RoundDropDownButton));

        // Provide CLR accessors for the events
        public event RoutedEventHandler ImportFavorites
        {
            // This wrapper stores handlers in the element's routed-event handler store, so += in
            // code and an attribute in XAML attach to the same event.
            add { AddHandler(ImportFavoritesEvent, value); }
            remove { RemoveHandler(ImportFavoritesEvent, value); }
        }

        public event RoutedEventHandler CallAboutDialog
        {
            add { AddHandler(CallAboutDialogEvent, value); }
            remove { RemoveHandler(CallAboutDialogEvent, value); }
        }

        public event RoutedEventHandler CheckForUpdate
        {
            add { AddHandler(CheckForUpdateEvent, value); }
            remove { RemoveHandler(CheckForUpdateEvent, value); }
        }

        public event RoutedEventHandler CallHelp
        {
            add { AddHandler(CallHelpEvent, value); }
            remove { RemoveHandler(CallHelpEvent, value); }
        }

        #endregion
    }
}
