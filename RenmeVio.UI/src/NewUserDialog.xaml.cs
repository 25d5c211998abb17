/*
 * Collects a new account's details in dependency properties and two password boxes, and leaves
 * every real decision to the host through Direct routed events. The select-location button asks
 * the host to fill DefaultLocation. Create checks the input here, shows the first problem found,
 * and raises NewUserCreating only when nothing is wrong. The host reads the values, Password
 * included, while handling that event.
 */
using System;
using System.Windows;
using System.Windows.Input;
// RenmeVio Publics
using RenmeVio.Core;

namespace RenmeVio.UI
{
    /// <summary>
    /// Modal window to create a user account. Create raises NewUserCreating with this dialog as
    /// source; a handler that creates the account marks it Handled, and the dialog closes with
    /// DialogResult true. Otherwise it stays open for another try.
    /// </summary>
    public partial class NewUserDialog : Window
    {
        #region [Function Delegate Routed Event]

        /// <summary>
        /// Direct routing means handlers must be attached to the dialog itself; the event is raised
        /// with the dialog as source so a handler can read its fields from there.
        /// </summary>
        public static readonly RoutedEvent NewUserCreatingEvent
            = EventManager.RegisterRoutedEvent(
            "NewUserCreating", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NewUserDialog));

        /// <summary>
        /// Asks the host to choose DefaultLocation; the host sets it.
        /// </summary>
        public static readonly RoutedEvent UserDefaultLocationSelectingEvent
            = EventManager.RegisterRoutedEvent(
            "UserDefaultLocationSelecting", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NewUserDialog));

        public static readonly RoutedEvent CallHelpEvent
            = EventManager.RegisterRoutedEvent(
            "CallHelp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NewUserDialog));

        public event RoutedEventHandler NewUserCreating
        {
            add { AddHandler(NewUserCreatingEvent, value); }
            remove { RemoveHandler(NewUserCreatingEvent, value); }
        }

        public event RoutedEventHandler UserDefaultLocationSelecting
        {
            add { AddHandler(UserDefaultLocationSelectingEvent, value); }
            remove { RemoveHandler(UserDefaultLocationSelectingEvent, value); }
        }

        public event RoutedEventHandler CallHelp
        {
            add { AddHandler(CallHelpEvent, value); }
            remove { RemoveHandler(CallHelpEvent, value); }
        }

        #endregion [Function Delegate Routed Event]

        #region [Dependency Property]

        /// <summary>
        /// Defaults to an empty string, which fails the name check in Button_Create_Click until the
        /// user types something.
        /// </summary>
        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(string), typeof(NewUserDialog),
                new UIPropertyMetadata(string.Empty));

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        public static readonly DependencyProperty EMailProperty =
            DependencyProperty.Register("EMail", typeof(string), typeof(NewUserDialog),
                new UIPropertyMetadata(string.Empty));

        public string EMail
        {
            get { return (string)GetValue(EMailProperty); }
            set { SetValue(EMailProperty, value); }
        }

        public static readonly DependencyProperty DefaultLocationProperty =
            DependencyProperty.Register("DefaultLocation", typeof(Location), typeof(NewUserDialog),
                new UIPropertyMetadata(null));

        public Location DefaultLocation
        {
            get { return (Location)GetValue(DefaultLocationProperty); }
            set { SetValue(DefaultLocationProperty, value); }
        }

        /// <summary>
        /// Defaults to false; nothing in this class reads it or IsSavePassword, which are stored
        /// for whoever handles the events.
        /// </summary>
        public static readonly DependencyProperty IsAutologinProperty =
            DependencyProperty.Register("IsAutologin", typeof(bool), typeof(NewUserDialog),
                new UIPropertyMetadata(false));

        public bool IsAutologin
        {
            get { return (bool)GetValue(IsAutologinProperty); }
            set { SetValue(IsAutologinProperty, value); }
        }

        public static readonly DependencyProperty IsSavePasswordProperty =
            DependencyProperty.Register("IsSavePassword", typeof(bool), typeof(NewUserDialog),
                new UIPropertyMetadata(false));

        public bool IsSavePassword
        {
            get { return (bool)GetValue(IsSavePasswordProperty); }
            set { SetValue(IsSavePasswordProperty, value); }
        }

        #endregion [Dependency Property]

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewUserDialog()
            : base()
        {
            InitializeComponent();

            // Puts keyboard focus on the user name box, so the name is the first field typed into.
            _textBox_UserName.Focus();
        }

        /// <summary>
        /// The password is taken straight from the box on each read rather than kept in a
        /// dependency property, so handlers of NewUserCreating must read it while the dialog is
        /// still open.
        /// </summary>
        public string Password
        {
            get { return _passwordBox_Password.Password; }
        }

        private void Button_SelectLocation_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(NewUserDialog.UserDefaultLocationSelectingEvent, this);
            this.RaiseEvent(args);
        }

        private void Button_Create_Click(object sender, RoutedEventArgs e)
        {
            // Validate user input; the server checks the rest.
            string error = null;
            // Checks run in order and only the first failure is shown: with both the name and the
            // password empty, only the name message appears. IsNullOrEmpty lets a name made only
            // of spaces through, and EMail is not checked.
            if (string.IsNullOrEmpty(UserName))
            {
                error = "Please enter a user name.";
            }
            else if (string.IsNullOrEmpty(Password))
            {
                error = "Please enter a password.";
            }
            else if (Password != _passwordBox_Confirm.Password)
            {
                error = "The passwords do not match.";
            }
            else if (DefaultLocation == null)
            {
                error = "Please choose a location.";
            }
            // On success error is still null, so the text is cleared and the block collapsed,
            // hiding a message left over from an earlier failed try.
            _textBlock_Error.Text = error;
            _textBlock_Error.Visibility = (error == null) ? Visibility.Collapsed : Visibility.Visible;
            if (error != null)
            {
                return;
            }

            RoutedEventArgs args = new RoutedEventArgs(NewUserDialog.NewUserCreatingEvent, this);
            this.RaiseEvent(args);
            // If no handler sets Handled, the dialog stays open with all fields kept, so the user
            // can correct them and press Create again.
            if (args.Handled)
            {
                // Setting DialogResult on a window opened with ShowDialog closes it and makes
                // ShowDialog return true.
                DialogResult = true;
            }
        }

        /// <summary>
        /// Handler for Executed event to show help page.
        /// </summary>
        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Raised without a source argument, unlike the other two events, so the source
            // defaults to this dialog when RaiseEvent runs.
            RoutedEventArgs args = new RoutedEventArgs(NewUserDialog.CallHelpEvent);
            this.RaiseEvent(args);
            e.Handled = args.Handled;
        }
    }
}
