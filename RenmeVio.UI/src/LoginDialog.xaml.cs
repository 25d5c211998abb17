/*
 * Runs a modal sign-in window over a list of stored users and hands the actual sign-in check to
 * whoever handles its routed events. DoUserSigning validates the typed name and password, finds or
 * creates the matching User, sets CurrentUser, disables the inputs and raises BeforeSign and then
 * Signing. A Signing handler must mark the event handled and later call CompleteUserSigned with
 * the outcome. The fields _userTemp, _bIsNewUserTemp and _passwordTemp carry state between those
 * two calls. On failure the previous password is restored; on success the user moves to the front
 * of StoredUsers, Signed is raised and the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
// RenmeVio Publics
using RenmeVio.Core;
using RenmeVio.Localization;

namespace RenmeVio.UI
{
    /// <summary>
    /// Modal window to sign in to this app.
    /// </summary>
    public partial class LoginDialog : Window
    {
        #region [Function Delegate Routed Event]

        /// <summary>
        /// BeforeSign bubbles with this dialog as source; DoUserSigning raises it after CurrentUser
        /// is set and just before the inputs are disabled.
        /// </summary>
        public static readonly RoutedEvent BeforeSignEvent
            = EventManager.RegisterRoutedEvent(
            "BeforeSign", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// AfterSign bubbles and is raised by CompleteUserSigned for both outcomes, after the
        /// inputs are enabled again.
        /// </summary>
        public static readonly RoutedEvent AfterSignEvent
            = EventManager.RegisterRoutedEvent(
            "AfterSign", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// CancelSign is raised from the Closing handler on every close, including closes caused by
        /// setting DialogResult after a successful sign-in or sign-out.
        /// </summary>
        public static readonly RoutedEvent CancelSignEvent
            = EventManager.RegisterRoutedEvent(
            "CancelSign", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// A Signing handler has to set Handled to true and later call CompleteUserSigned; if
        /// nothing handles it, DoUserSigning closes the dialog with DialogResult false.
        /// </summary>
        public static readonly RoutedEvent SigningEvent
            = EventManager.RegisterRoutedEvent(
            "Signing", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// Signed is raised only on a successful completion, after StoredUsers has been reordered
        /// and before the window closes.
        /// </summary>
        public static readonly RoutedEvent SignedEvent
            = EventManager.RegisterRoutedEvent(
            "Signed", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// SignOut is raised by DoSignOut after CurrentUser has been reset to User.DefaultUser, and
        /// its Handled flag is returned to the caller.
        /// </summary>
        public static readonly RoutedEvent SignOutEvent
            = EventManager.RegisterRoutedEvent(
            "SignOut", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// If a NewUserCreating handler marks the event handled, DoUserSigning runs at once with
        /// whatever the name and password fields then hold.
        /// </summary>
        public static readonly RoutedEvent NewUserCreatingEvent
            = EventManager.RegisterRoutedEvent(
            "NewUserCreating", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// HelpCmdExecuted copies this event's Handled flag back onto the help command's arguments.
        /// </summary>
        public static readonly RoutedEvent CallHelpEvent
            = EventManager.RegisterRoutedEvent(
            "CallHelp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));

        /// <summary>
        /// UserNameDeleted is raised after the Delete key has removed the highlighted user from
        /// StoredUsers.
        /// </summary>
        public static readonly RoutedEvent UserNameDeletedEvent
            = EventManager.RegisterRoutedEvent(
            "UserNameDeleted", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginDialog));


        /// <summary>
        /// These CLR events only forward to AddHandler and RemoveHandler, so handlers attached in
        /// code and in XAML end up on the same routed event.
        /// </summary>
        public event RoutedEventHandler BeforeSign
        {
            add { AddHandler(BeforeSignEvent, value); }
            remove { RemoveHandler(BeforeSignEvent, value); }
        }

        public event RoutedEventHandler AfterSign
        {
            add { AddHandler(AfterSignEvent, value); }
            remove { RemoveHandler(AfterSignEvent, value); }
        }

        public event RoutedEventHandler CancelSign
        {
            add { AddHandler(CancelSignEvent, value); }
            remove { RemoveHandler(CancelSignEvent, value); }
        }

        public event RoutedEventHandler Signing
        {
            add { AddHandler(SigningEvent, value); }
            remove { RemoveHandler(SigningEvent, value); }
        }

        public event RoutedEventHandler Signed
        {
            add { AddHandler(SignedEvent, value); }
            remove { RemoveHandler(SignedEvent, value); }
        }

        public event RoutedEventHandler SignOut
        {
            add { AddHandler(SignOutEvent, value); }
            remove { RemoveHandler(SignOutEvent, value); }
        }

        public event RoutedEventHandler NewUserCreating
        {
            add { AddHandler(NewUserCreatingEvent, value); }
            remove { RemoveHandler(NewUserCreatingEvent, value); }
        }

        public event RoutedEventHandler CallHelp
        {
            add { AddHandler(CallHelpEvent, value); }
            remove { RemoveHandler(CallHelpEvent, value); }
        }

        public event RoutedEventHandler UserNameDeleted
        {
            add { AddHandler(UserNameDeletedEvent, value); }
            remove { RemoveHandler(UserNameDeletedEvent, value); }
        }

        #endregion [Function Delegate Routed Event]

        #region [Dependency Property]

        /// <summary>
        /// Stroed users Dependency Property
        /// </summary>
        public static readonly DependencyProperty StoredUsersProperty =
            DependencyProperty.Register("StoredUsers", typeof(List<User>), typeof(LoginDialog),
                new UIPropertyMetadata(new List<User>(), HandleStoredUsersChanged));

        /// <summary>
        /// Find, Remove and Insert change this List in place and raise no change notification; only
        /// assigning a new list runs HandleStoredUsersChanged.
        /// </summary>
        public List<User> StoredUsers
        {
            get { return (List<User>)GetValue(StoredUsersProperty); }
            set { SetValue(StoredUsersProperty, value); }
        }

        /// <summary>
        /// Shows _path_Highlighter only when the list is null or empty and collapses it once the
        /// list holds at least one user, checked only when the property itself is replaced.
        /// </summary>
        private static void HandleStoredUsersChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            LoginDialog thisDialog = source as LoginDialog;

            if (thisDialog != null)
            {
                if ((thisDialog.StoredUsers != null) && (thisDialog.StoredUsers.Count > 0))
                {
                    thisDialog._path_Highlighter.Visibility = Visibility.Collapsed;
                }
                else
                {
                    thisDialog._path_Highlighter.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Current user Dependency Property
        /// </summary>
        public static readonly DependencyProperty CurrentUserProperty =
            DependencyProperty.Register("CurrentUser", typeof(User), typeof(LoginDialog),
                new UIPropertyMetadata(null, HandleCurrentUserChanged));

        public User CurrentUser
        {
            get { return (User)GetValue(CurrentUserProperty); }
            set { SetValue(CurrentUserProperty, value); }
        }

        /// <summary>
        /// Copies name and password into the inputs only for a real user; a null value or
        /// User.DefaultUser leaves the fields as they were, so sign-out and failure keep what was
        /// typed.
        /// </summary>
        private static void HandleCurrentUserChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            LoginDialog thisDialog = source as LoginDialog;

            if (thisDialog != null)
            {
                User user = e.NewValue as User;
                if ((user != null) && !ReferenceEquals(user, User.DefaultUser))
                {
                    thisDialog.UserName = user.UserName;
                    // The password goes straight to the PasswordBox because its Password is a
                    // plain property, not a dependency property.
                    thisDialog._passwordBox_UserPassword.Password = user.Password;
                }
            }
        }

        /// <summary>
        /// User name Dependency Property
        /// </summary>
        public static readonly DependencyProperty UserNameProperty =
            DependencyProperty.Register("UserName", typeof(string), typeof(LoginDialog),
                new UIPropertyMetadata(string.Empty));

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        /// <summary>
        /// Auto-login Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsAutologinProperty =
            DependencyProperty.Register("IsAutologin", typeof(bool), typeof(LoginDialog),
                new UIPropertyMetadata(false));

        public bool IsAutologin
        {
            get { return (bool)GetValue(IsAutologinProperty); }
            set { SetValue(IsAutologinProperty, value); }
        }

        /// <summary>
        /// Save password Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsSavePasswordProperty =
            DependencyProperty.Register("IsSavePassword", typeof(bool), typeof(LoginDialog),
                new UIPropertyMetadata(false));

        public bool IsSavePassword
        {
            get { return (bool)GetValue(IsSavePasswordProperty); }
            set { SetValue(IsSavePasswordProperty, value); }
        }

        /// <summary>
        /// Signed user Dependency Property
        /// </summary>
        public static readonly DependencyProperty SignedUserProperty =
            DependencyProperty.Register("SignedUser", typeof(User), typeof(LoginDialog),
                new UIPropertyMetadata(null));

        public User SignedUser
        {
            get { return (User)GetValue(SignedUserProperty); }
            set { SetValue(SignedUserProperty, value); }
        }

        /// <summary>
        /// *Does current element be highlight item or not?* DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsHighlightedItemProperty =
            DependencyProperty.RegisterAttached("IsHighlightedItem", typeof(bool), typeof(LoginDialog),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsHighlightedItemChanged)));

        /// <summary>
        /// Holds the last User whose container had IsHighlightedItem set to true; it is static, so
        /// every LoginDialog shares it, and turning the flag off does not reset it.
        /// </summary>
        private static User _userHighlighted = null;

        /// <summary>
        /// Gets the IsHighlightedItem property.  This dependency property
        /// indicates whether d element is highlight item.
        /// </summary>
        public static bool GetIsHighlightedItem(DependencyObject d)
        {
            return (bool)d.GetValue(IsHighlightedItemProperty);
        }

        /// <summary>
        /// Sets IsHighlightedItem property.  This dependency property
        /// indicates whether d element is highlight item.
        /// </summary>
        public static void SetIsHighlightedItem(DependencyObject d, bool value)
        {
            d.SetValue(IsHighlightedItemProperty, value);
        }

        /// <summary>
        /// IsHighlightedItemProperty property changed handler.
        /// </summary>
        /// <param name="d">Element that changed its IsHighlightedItem.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnIsHighlightedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true on a FrameworkElement whose DataContext is a User updates
            // _userHighlighted; changes to false are ignored.
            if ((bool)e.NewValue && (d is FrameworkElement))
            {
                User dataContext = (d as FrameworkElement).DataContext as User;
                if (dataContext != null)
                {
                    _userHighlighted = dataContext;
                }
            }
        }

        /// <summary>
        /// Checked every time the window becomes visible, so the new-user flow starts again on each
        /// re-show while this is true.
        /// </summary>
        public static readonly DependencyProperty IsAutoOpenNewUserDialogProperty =
            DependencyProperty.Register("IsAutoOpenNewUserDialog", typeof(bool), typeof(LoginDialog),
                new UIPropertyMetadata(false));

        public bool IsAutoOpenNewUserDialog
        {
            get { return (bool)GetValue(IsAutoOpenNewUserDialogProperty); }
            set { SetValue(IsAutoOpenNewUserDialogProperty, value); }
        }

        #endregion [Dependency Property]

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoginDialog()
            : base()
        {
            // Must run first, because it creates the named controls that the focus call and the
            // property callbacks use.
            InitializeComponent();

            // Give each dialog its own list unless one was already assigned.
            if (ReadLocalValue(StoredUsersProperty) == DependencyProperty.UnsetValue)
            {
                // The metadata default list is one instance shared by every dialog. Replacing it
                // with a new, different list also runs HandleStoredUsersChanged, which shows the
                // highlighter for the empty list.
                StoredUsers = new List<User>();
            }

            IsVisibleChanged += LoginDialog_IsVisibleChanged;
            Closing += LoginDialog_Closing;

            // Set focus.
            _comboBox_UserNames.Focus();
        }

        /// <summary>
        /// Handler for the LoginDialog to set is visiable yet.
        /// </summary>
        private void LoginDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires on hide as well as show, so IsVisible limits this to the
            // window becoming visible.
            if (this.IsVisible && IsAutoOpenNewUserDialog)
            {
                RoutedEventArgs args = new RoutedEventArgs(NewUserCreatingEvent);
                this.RaiseEvent(args);
                if (args.Handled)
                {
                    DoUserSigning();
                }
            }
        }

        /// <summary>
        /// Reads and writes the PasswordBox directly; this is not a dependency property, so it
        /// cannot be a binding target.
        /// </summary>
        public string UserPassword
        {
            get { return _passwordBox_UserPassword.Password; }
            set { _passwordBox_UserPassword.Password = value; }
        }

        private void ShowLoginResultMessage(string aMessage, bool isFailed)
        {
            MessageBoxImage img = (isFailed) ? MessageBoxImage.Error : MessageBoxImage.Information;
            MessageBox.Show(aMessage,
                CulturedStringManager.Source.LoginDialog_Caption,
                MessageBoxButton.OK,
                img);
        }

        /// <summary>
        /// Enables or disables the input controls.
        /// </summary>
        /// <param name="aIsEnabled"></param>
        private void SetEnabliltyToComponents(bool aIsEnabled)
        {
            _button_SignIn.IsEnabled = aIsEnabled;
            _checkBox_Autologin.IsEnabled = aIsEnabled;
            _checkBox_SavePassword.IsEnabled = aIsEnabled;
            _comboBox_UserNames.IsEnabled = aIsEnabled;
            _hyperlink_NewUser.IsEnabled = aIsEnabled;
            _hyperlink_Password.IsEnabled = aIsEnabled;
            _passwordBox_UserPassword.IsEnabled = aIsEnabled;

            // The sign-out button is enabled only when enabling and a real user is signed in; for
            // example, CurrentUser equal to User.DefaultUser gives false even when aIsEnabled is
            // true.
            _button_SignOut.IsEnabled = (aIsEnabled) ? CurrentUser != null && !ReferenceEquals(CurrentUser, User.DefaultUser) : false;
        }

        /// <summary>
        /// Handler for Executed event to show help page.
        /// </summary>
        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(LoginDialog.CallHelpEvent);
            this.RaiseEvent(args);
            e.Handled = args.Handled;
        }

        /// <summary>
        /// Handler for cancel sign event.
        /// </summary>
        private void LoginDialog_Closing(object sender, CancelEventArgs e)
        {
            // Cancel on the closing arguments is never touched, so the close always goes ahead
            // after handlers run.
            RoutedEventArgs args = new RoutedEventArgs(LoginDialog.CancelSignEvent);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Handler for the SigningOut button to sign out of app.
        /// </summary>
        private void Button_SignOut_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentUser != null)
            {
                // User's password. (If isn't saving password in pass file, it removing the password.)
                if (!(_checkBox_SavePassword.IsChecked ?? true))
                {
                    CurrentUser.Password = string.Empty;
                }
            }

            // The SignOut result only decides e.Handled; the dialog is closed with DialogResult
            // true either way.
            e.Handled = DoSignOut();
            // Setting DialogResult requires the window to have been opened with ShowDialog; it
            // closes the window and so also raises CancelSign.
            this.DialogResult = true;
        }

        /// <summary>
        /// Resetting to User.DefaultUser runs HandleCurrentUserChanged, which leaves the inputs
        /// unchanged because that value is skipped there.
        /// </summary>
        private bool DoSignOut()
        {
            // Set current user is default user.
            CurrentUser = User.DefaultUser;

            RoutedEventArgs args = new RoutedEventArgs(LoginDialog.SignOutEvent);
            this.RaiseEvent(args);
            return args.Handled;
        }

        /// <summary>
        /// Handler for the Signing button to sign in app.
        /// </summary>
        private void Button_SignIn_Click(object sender, RoutedEventArgs e)
        {
            DoUserSigning();
        }

        private void DoUserSigning()
        {
            // Validate user input.
            if (string.IsNullOrEmpty(_comboBox_UserNames.Text))
            {
                // An empty name opens its popup and stops before any state changes; the same
                // happens for an empty password below.
                _popup_ErrorMessage_UserNameEmpty.IsOpen = true;
                return;
            }
            if (string.IsNullOrEmpty(_passwordBox_UserPassword.Password))
            {
                _popup_ErrorMessage_UserPasswordEmpty.IsOpen = true;
                return;
            }

            // If current user is valied then sign out before.
            if ((CurrentUser != null) && !ReferenceEquals(CurrentUser, User.DefaultUser))
            {
                // A real user who is still signed in is signed out first, so listeners get SignOut
                // before the next BeforeSign.
                DoSignOut();
            }

            // User of binded strage.
            User user = StoredUsers.Find(aUser => { return aUser.UserName.Equals(_comboBox_UserNames.Text); });
            bool bIsNewUser = false;

            // Create the new user or using the exist user.
            if (user == null)
            {
                user = new User();
                user.UserName = _comboBox_UserNames.Text;
                bIsNewUser = true;
            }

            // User's password.
            _passwordTemp = user.Password;
            user.Password = _passwordBox_UserPassword.Password;

            // Set current user.
            CurrentUser = user;

            // Show singing status.
            _grid_SingingSing.Visibility = Visibility.Visible;

            // Signing...
            RoutedEventArgs argsC = new RoutedEventArgs(
                LoginDialog.BeforeSignEvent,
                this);
            this.RaiseEvent(argsC);
            SetEnabliltyToComponents(false);

            // To save for complete data.
            _userTemp = user;
            // These three fields are the only link between this call and CompleteUserSigned, and
            // the next sign-in attempt overwrites them.
            _bIsNewUserTemp = bIsNewUser;

            // Delegage function to signing, Signed event raise it for this delegate called.
            RoutedEventArgs args = new RoutedEventArgs(
                LoginDialog.SigningEvent,
                this);
            this.RaiseEvent(args);

            // If was not sent to signing function, rollback signing.
            if (!args.Handled)
            {
                // With no Signing handler, CurrentUser and the password just written into the user
                // stay as set above when the dialog closes.
                this.DialogResult = false;
            }
        }

        User _userTemp = null;
        bool _bIsNewUserTemp = false;
        string _passwordTemp = null;

        /// <summary>
        /// Complete of user signed.
        /// </summary>
        /// <param name="bIsSuccessfullySigned">Is successfully signed?</param>
        public void CompleteUserSigned(bool bIsSuccessfullySigned)
        {
            if (!bIsSuccessfullySigned)
            {
                // A new user was never added to StoredUsers, so its password needs no restoring;
                // it is simply dropped.
                if ((_userTemp != null) && !_bIsNewUserTemp)
                {
                    _userTemp.Password = _passwordTemp;
                }
                CurrentUser = User.DefaultUser;
            }

            SetEnabliltyToComponents(true);

            RoutedEventArgs argsC = new RoutedEventArgs(
                LoginDialog.AfterSignEvent);
            this.RaiseEvent(argsC);

            // Hide singing status.
            _grid_SingingSing.Visibility = Visibility.Hidden;

            if (!bIsSuccessfullySigned)
            {
                return;
            }

            User user = _userTemp;
            bool bIsNewUser = _bIsNewUserTemp;

            // If isn't be save password, the passwod is empty.
            if (!(_checkBox_SavePassword.IsChecked ?? false))
            {
                user.Password = string.Empty;
            }

            // If isn't new user, remve user from master list for insert new position.
            if (!bIsNewUser)
            {
                // Remove then Insert(0) moves the user to the front: with [A, B, C], signing in C
                // gives [C, A, B], while a new user D gives [D, A, B, C].
                StoredUsers.Remove(user);
            }
            StoredUsers.Insert(0, user);

            // Signed.
            RoutedEventArgs args = new RoutedEventArgs(LoginDialog.SignedEvent);
            this.RaiseEvent(args);

            // Close the window.
            if (this.IsVisible)
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Handler for selection user name changed.
        /// </summary>
        private void ComboBox_UserNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A User selection loads its stored password and a null selection clears it; a
            // non-null value that is not a User leaves the password as it was.
            if (_comboBox_UserNames.SelectedValue != null)
            {

                User user = _comboBox_UserNames.SelectedValue as User;
                if (user != null)
                {
                    _passwordBox_UserPassword.Password = user.Password;
                }
            }
            else
            {
                _passwordBox_UserPassword.Password = string.Empty;
            }

            // While autologin is off, save-password follows whether a password is now present; for
            // example, picking a user whose stored password is empty unchecks it.
            if (!_checkBox_Autologin.IsChecked.Value)
            {
                _checkBox_SavePassword.IsChecked = !string.IsNullOrEmpty(_passwordBox_UserPassword.Password);
            }
        }

        /// <summary>
        /// Handler for requesting sign up user's account.
        /// </summary>
        private void Hyperlink_NewUser_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the auto-open path, this passes the clicked element as the event source.
            RoutedEventArgs args = new RoutedEventArgs(LoginDialog.NewUserCreatingEvent, e.OriginalSource);
            this.RaiseEvent(args);
            if (args.Handled)
            {
                DoUserSigning();
            }
            // The click is marked handled whether or not a new-user handler responded.
            e.Handled = true;
        }

        private void CheckBox_Autologin_Checked(object sender, RoutedEventArgs e)
        {
            // Checking autologin forces IsSavePassword on and locks its checkbox; otherwise the
            // checkbox is unlocked, and IsSavePassword keeps whatever value it had.
            if (_checkBox_Autologin.IsChecked ?? false)
            {
                IsSavePassword = true;
                if (_checkBox_SavePassword != null)
                {
                    _checkBox_SavePassword.IsEnabled = false;
                }
            }
            else
            {
                if (_checkBox_SavePassword != null)
                {
                    _checkBox_SavePassword.IsEnabled = true;
                }
            }
        }

        private void Hyperlink_RestorePassword_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = sender as Hyperlink;
            if (link != null)
            {
                // Opens the hyperlink's own NavigateUri, so the target address comes from the
                // markup rather than from this code.
                UrlUtility.RunUrlAsync(link.NavigateUri.ToString());
            }
        }

        /// <summary>
        /// Delete acts only while the drop-down is open and some user has been highlighted. It
        /// removes that user from StoredUsers and raises UserNameDeleted, but the key event itself
        /// is not marked handled.
        /// </summary>
        private void ComboBox_UserNames_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                ComboBox comboBox = sender as ComboBox;
                if ((comboBox != null) && comboBox.IsDropDownOpen)
                {
                    if (_userHighlighted != null)
                    {
                        StoredUsers.Remove(_userHighlighted);
                        RoutedEventArgs args = new RoutedEventArgs(UserNameDeletedEvent);
                        this.RaiseEvent(args);
                    }
                }
            }
        }
    }
}
