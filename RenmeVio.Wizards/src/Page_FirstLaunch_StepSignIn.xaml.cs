/*
 * Sign-in step of the first-launch wizard that only turns its button clicks into routed events for
 * the host. Each click handler raises one of NextPage, SignIn or SignUp with Direct routing, so
 * the host must subscribe on this page instance. The page itself performs no sign-in work.
 * IsNextButtonEnabled starts false and has no change callback, so any effect it has comes from
 * whatever binds to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.Wizards
{
    /// <summary>
    /// Page_FirstLaunch_StepSignIn.xaml
    /// </summary>
    public partial class Page_FirstLaunch_StepSignIn : Page
    {
        /// <summary>
        /// CLR wrapper over IsNextButtonEnabledProperty. Bindings and styles set the dependency
        /// property directly, so logic added to these accessors would not run for them.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get { return (bool)GetValue(IsNextButtonEnabledProperty); }
            set { SetValue(IsNextButtonEnabledProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsNextButtonEnabled.
        public static readonly DependencyProperty IsNextButtonEnabledProperty =
            DependencyProperty.Register("IsNextButtonEnabled", typeof(bool), typeof(Page_FirstLaunch_StepSignIn), new UIPropertyMetadata(false));

        public static readonly RoutedEvent NextPageEvent = EventManager.RegisterRoutedEvent(
       "NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepSignIn));

        public static readonly RoutedEvent SignInEvent = EventManager.RegisterRoutedEvent(
       "SignIn", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepSignIn));

        public static readonly RoutedEvent SignUpEvent = EventManager.RegisterRoutedEvent(
       "SignUp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepSignIn));

        public event RoutedEventHandler NextPage
        {
            add { AddHandler(NextPageEvent, value); }
            remove { RemoveHandler(NextPageEvent, value); }
        }

        public event RoutedEventHandler SignIn
        {
            add { AddHandler(SignInEvent, value); }
            remove { RemoveHandler(SignInEvent, value); }
        }

        public event RoutedEventHandler SignUp
        {
            add { AddHandler(SignUpEvent, value); }
            remove { RemoveHandler(SignUpEvent, value); }
        }

        public Page_FirstLaunch_StepSignIn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises NextPage; with Direct routing, only handlers added to this page instance receive
        /// it.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepSignIn.NextPageEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raises SignIn and leaves the actual sign-in to whoever handles the event.
        /// </summary>
        private void Button_SignedIn_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepSignIn.SignInEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raises SignUp, which carries no data beyond the event's identity.
        /// </summary>
        private void Button_SignUp_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepSignIn.SignUpEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
