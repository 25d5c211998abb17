/*
 * Lets a first-launch wizard step choose whether the drop spot is shown, and reports that choice
 * and the request to move on through routed events. Setting IsDropSpotDisplayed checks the
 * matching radio button. That button's Checked handler then updates _dropSpot's visibility and
 * raises SetDropSpotDisplayed or SetDropSpotHided. So a property change from code and a user click
 * reach the host by the same path.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.Wizards
{
    /// <summary>
    /// Page_FirstLaunch_StepDropSpot.xaml
    /// </summary>
    public partial class Page_FirstLaunch_StepDropSpot : Page
    {
        /// <summary>
        /// Defaults to true. The change callback runs only when the value actually changes, so the
        /// default alone does not check either radio button.
        /// </summary>
        public static readonly DependencyProperty IsDropSpotDisplayedProperty =
            DependencyProperty.Register(
                "IsDropSpotDisplayed",
                typeof(bool),
                typeof(Page_FirstLaunch_StepDropSpot),
                new UIPropertyMetadata(
                    true,
                    HandleIsDropSpotDisplayedPropertyChanged
                )
            );
        /// <summary>
        /// Direct routing means only handlers attached to this page instance receive the event; it
        /// does not bubble to parent elements.
        /// </summary>
        public static readonly RoutedEvent NextPageEvent = EventManager.RegisterRoutedEvent(
       "NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepDropSpot));

        public static readonly RoutedEvent SetDropSpotDisplayedEvent = EventManager.RegisterRoutedEvent(
       "SetDropSpotDisplayed", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepDropSpot));

        public static readonly RoutedEvent SetDropSpotHidedEvent = EventManager.RegisterRoutedEvent(
       "SetDropSpotHided", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

        public bool IsDropSpotDisplayed
        {
            get { return (bool)GetValue(IsDropSpotDisplayedProperty); }
            set { SetValue(IsDropSpotDisplayedProperty, value); }
        }

        /// <summary>
        /// Maps the new bool onto the two radio buttons: true checks radioButton_Yes and false
        /// checks radioButton_No. Checking a button fires its Checked handler below, which raises
        /// the matching routed event. The callback does nothing when the source is not this page
        /// type.
        /// </summary>
        private static void HandleIsDropSpotDisplayedPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var myWindow = source as Page_FirstLaunch_StepDropSpot;
            if (null != myWindow)
            {
                if ((bool)e.NewValue)
                {
                    myWindow.radioButton_Yes.IsChecked = true;
                }
                else
                {
                    myWindow.radioButton_No.IsChecked = true;
                }
            }
        }

        public event RoutedEventHandler NextPage
        {
            add { AddHandler(NextPageEvent, value); }
            remove { RemoveHandler(NextPageEvent, value); }
        }

        public event RoutedEventHandler SetDropSpotDisplayed
        {
            add { AddHandler(SetDropSpotDisplayedEvent, value); }
            remove { RemoveHandler(SetDropSpotDisplayedEvent, value); }
        }

        public event RoutedEventHandler SetDropSpotHided
        {
            add { AddHandler(SetDropSpotHidedEvent, value); }
            remove { RemoveHandler(SetDropSpotHidedEvent, value); }
        }

        public Page_FirstLaunch_StepDropSpot()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepDropSpot.NextPageEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Skips the visibility change when _dropSpot is null, but raises SetDropSpotDisplayed in
        /// either case.
        /// </summary>
        private void RadioButton_Yes_Checked(object sender, RoutedEventArgs e)
        {
            if (_dropSpot != null)
            {
                _dropSpot.Visibility = Visibility.Visible;
            }

            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepDropSpot.SetDropSpotDisplayedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Hidden keeps the drop spot's layout space, unlike Collapsed; SetDropSpotHided is raised
        /// afterwards.
        /// </summary>
        private void RadioButton_No_Checked(object sender, RoutedEventArgs e)
        {
            _dropSpot.Visibility = Visibility.Hidden;

            RoutedEventArgs newEventArgs = new RoutedEventArgs(Page_FirstLaunch_StepDropSpot.SetDropSpotHidedEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
