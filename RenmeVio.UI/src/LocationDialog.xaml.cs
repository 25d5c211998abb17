using System;
using System.Windows;
using System.Windows.Input;
// RenmeVio Publics
using RenmeVio.Core;

namespace RenmeVio.UI
{
    /// <summary>
    /// Modal window to choose a location from the tree of locations. OK closes it with
    /// DialogResult true and the chosen location in CurrentLocation.
    /// </summary>
    public partial class LocationDialog : Window
    {
        #region [Function Delegate Routed Event]

        public static readonly RoutedEvent CallHelpEvent
            = EventManager.RegisterRoutedEvent(
            "CallHelp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LocationDialog));

        public event RoutedEventHandler CallHelp
        {
            add { AddHandler(CallHelpEvent, value); }
            remove { RemoveHandler(CallHelpEvent, value); }
        }

        #endregion [Function Delegate Routed Event]

        #region [Dependency Property]

        /// <summary>
        /// The root of the tree of locations.
        /// </summary>
        public static readonly DependencyProperty LocationSourceProperty =
            DependencyProperty.Register("LocationSource", typeof(Location), typeof(LocationDialog),
                new UIPropertyMetadata(null, HandleLocationSourceChanged));

        public Location LocationSource
        {
            get { return (Location)GetValue(LocationSourceProperty); }
            set { SetValue(LocationSourceProperty, value); }
        }

        private static void HandleLocationSourceChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            LocationDialog thisDialog = source as LocationDialog;
            if (thisDialog != null)
            {
                Location root = e.NewValue as Location;
                thisDialog._treeView_Locations.ItemsSource = (root != null) ? new Location[] { root } : null;
            }
        }

        /// <summary>
        /// The location shown as chosen; the tree's selection replaces it.
        /// </summary>
        public static readonly DependencyProperty CurrentLocationProperty =
            DependencyProperty.Register("CurrentLocation", typeof(Location), typeof(LocationDialog),
                new UIPropertyMetadata(null));

        public Location CurrentLocation
        {
            get { return (Location)GetValue(CurrentLocationProperty); }
            set { SetValue(CurrentLocationProperty, value); }
        }

        #endregion [Dependency Property]

        /// <summary>
        /// Constructor.
        /// </summary>
        public LocationDialog()
            : base()
        {
            InitializeComponent();
        }

        private void TreeView_Locations_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Location location = e.NewValue as Location;
            if (location != null)
            {
                CurrentLocation = location;
            }
        }

        /// <summary>
        /// Without any location (none chosen, none given) the dialog stays open.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentLocation != null)
            {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Handler for Executed event to show help page.
        /// </summary>
        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(LocationDialog.CallHelpEvent);
            this.RaiseEvent(args);
            e.Handled = args.Handled;
        }
    }
}
