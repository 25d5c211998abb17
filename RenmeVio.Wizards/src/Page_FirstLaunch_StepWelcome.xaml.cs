/*
 * Welcome step of the first-launch wizard whose only job is to turn its button click into a
 * NextPage routed event. The event uses Direct routing, so the host must attach its handler to
 * this page instance to advance the wizard.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.Wizards
{
    /// <summary>
    /// Page_FirstLaunch_StepWelcome.xaml
    /// </summary>
    public partial class Page_FirstLaunch_StepWelcome : Page
    {
        public static readonly RoutedEvent NextPageEvent = EventManager.RegisterRoutedEvent(
       "NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepWelcome));
        public event RoutedEventHandler NextPage
        {
            add { AddHandler(NextPageEvent, value); }
            remove { RemoveHandler(NextPageEvent, value); }
        }

        public Page_FirstLaunch_StepWelcome()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepWelcome.NextPageEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
