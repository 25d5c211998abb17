using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// The main panel. It creates its bars once (AddressBar, AdBar, LoginBar, LocationBar, SearchBar,
	/// ShortcutsMenu, PinButton), so they keep their data when a skin brings another template; the
	/// template only gives each bar a place, a Decorator named PART_...Host. The bars' own events are
	/// Direct: the panel raises them again as its own (bubbling) events, with the bar as
	/// OriginalSource. The template's PART_RoundDropDownButton and PART_MenuItem_Properties are
	/// handled the same way. LocationBarL.CallLocationDialog is not raised again: its handler expects
	/// the bar as sender, so it is attached to LocationBar itself.
	/// </summary>
	[TemplatePart(Name = "PART_AddressBarHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_AdBarHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_LoginBarHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_LocationBarHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_SearchBarHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_ShortcutsMenuHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_PinButtonHost", Type = typeof(Decorator))]
	[TemplatePart(Name = "PART_RoundDropDownButton", Type = typeof(RoundDropDownButton))]
	[TemplatePart(Name = "PART_MenuItem_Properties", Type = typeof(MenuItem))]
	public class MainPanelL : Control
	{
		private readonly AddressBar _addressBar = new AddressBar();
		private readonly AdBar _adBar = new AdBar();
		private readonly LoginBarL _loginBar = new LoginBarL();
		private readonly LocationBarL _locationBar = new LocationBarL();
		private readonly SearchBarL _searchBar = new SearchBarL();
		private readonly ShortcutsMenu _shortcutsMenu = new ShortcutsMenu();
		private readonly PinButtonL _pinButton = new PinButtonL();

		#region Child bars

		public AddressBar AddressBar
		{
			get { return _addressBar; }
		}

		public AdBar AdBar
		{
			get { return _adBar; }
		}

		public LoginBarL LoginBar
		{
			get { return _loginBar; }
		}

		public LocationBarL LocationBar
		{
			get { return _locationBar; }
		}

		public SearchBarL SearchBar
		{
			get { return _searchBar; }
		}

		public ShortcutsMenu ShortcutsMenu
		{
			get { return _shortcutsMenu; }
		}

		public PinButtonL PinButton
		{
			get { return _pinButton; }
		}

		#endregion

		#region Dependency properties

		public static readonly DependencyProperty IsAdBarVisibleProperty =
			DependencyProperty.Register("IsAdBarVisible", typeof(bool), typeof(MainPanelL),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((MainPanelL)d).OnBarVisibilityChanged(((MainPanelL)d)._adBar, (bool)e.NewValue, VisibilityAdBarChangedEvent)));

		public bool IsAdBarVisible
		{
			get { return (bool)GetValue(IsAdBarVisibleProperty); }
			set { SetValue(IsAdBarVisibleProperty, value); }
		}

		public static readonly DependencyProperty IsAddressBarVisibleProperty =
			DependencyProperty.Register("IsAddressBarVisible", typeof(bool), typeof(MainPanelL),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((MainPanelL)d).OnBarVisibilityChanged(((MainPanelL)d)._addressBar, (bool)e.NewValue, VisibilityAddressBarChangedEvent)));

		public bool IsAddressBarVisible
		{
			get { return (bool)GetValue(IsAddressBarVisibleProperty); }
			set { SetValue(IsAddressBarVisibleProperty, value); }
		}

		public static readonly DependencyProperty IsLocationBarVisibleProperty =
			DependencyProperty.Register("IsLocationBarVisible", typeof(bool), typeof(MainPanelL),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((MainPanelL)d).OnBarVisibilityChanged(((MainPanelL)d)._locationBar, (bool)e.NewValue, VisibilityLocationBarChangedEvent)));

		public bool IsLocationBarVisible
		{
			get { return (bool)GetValue(IsLocationBarVisibleProperty); }
			set { SetValue(IsLocationBarVisibleProperty, value); }
		}

		public static readonly DependencyProperty IsLoginBarVisibleProperty =
			DependencyProperty.Register("IsLoginBarVisible", typeof(bool), typeof(MainPanelL),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((MainPanelL)d).OnBarVisibilityChanged(((MainPanelL)d)._loginBar, (bool)e.NewValue, VisibilityLoginBarChangedEvent)));

		public bool IsLoginBarVisible
		{
			get { return (bool)GetValue(IsLoginBarVisibleProperty); }
			set { SetValue(IsLoginBarVisibleProperty, value); }
		}

		public static readonly DependencyProperty IsSearchBarVisibleProperty =
			DependencyProperty.Register("IsSearchBarVisible", typeof(bool), typeof(MainPanelL),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
					(d, e) => ((MainPanelL)d).OnBarVisibilityChanged(((MainPanelL)d)._searchBar, (bool)e.NewValue, VisibilitySearchBarChangedEvent)));

		public bool IsSearchBarVisible
		{
			get { return (bool)GetValue(IsSearchBarVisibleProperty); }
			set { SetValue(IsSearchBarVisibleProperty, value); }
		}

		/// <summary>
		/// The scale of the whole panel; 1 is the normal size.
		/// </summary>
		public static readonly DependencyProperty ZoomProperty =
			DependencyProperty.Register("Zoom", typeof(double), typeof(MainPanelL),
				new UIPropertyMetadata(1d, HandleZoomChanged));

		public double Zoom
		{
			get { return (double)GetValue(ZoomProperty); }
			set { SetValue(ZoomProperty, value); }
		}

		private static void HandleZoomChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			MainPanelL panel = (MainPanelL)source;
			double zoom = (double)e.NewValue;
			panel.LayoutTransform = (zoom == 1d) ? null : new ScaleTransform(zoom, zoom);
		}

		/// <summary>
		/// Whether the template shows the notice that nobody is signed in. ShowLoginShield sets it;
		/// a successful sign in clears it.
		/// </summary>
		public static readonly DependencyProperty IsLoginShieldVisibleProperty =
			DependencyProperty.Register("IsLoginShieldVisible", typeof(bool), typeof(MainPanelL),
				new UIPropertyMetadata(false));

		public bool IsLoginShieldVisible
		{
			get { return (bool)GetValue(IsLoginShieldVisibleProperty); }
			set { SetValue(IsLoginShieldVisibleProperty, value); }
		}

		#endregion

		#region Routed events

		public static readonly RoutedEvent ShortcutClickEvent = EventManager.RegisterRoutedEvent(
			"ShortcutClick", RoutingStrategy.Bubble, typeof(ShortcutContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when ShortcutsMenu asks to open a shortcut.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutClick
		{
			add { AddHandler(ShortcutClickEvent, value); }
			remove { RemoveHandler(ShortcutClickEvent, value); }
		}

		public static readonly RoutedEvent ShortcutCreateEvent = EventManager.RegisterRoutedEvent(
			"ShortcutCreate", RoutingStrategy.Bubble, typeof(ShortcutContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when ShortcutsMenu asks for a new shortcut under a shortcut.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutCreate
		{
			add { AddHandler(ShortcutCreateEvent, value); }
			remove { RemoveHandler(ShortcutCreateEvent, value); }
		}

		public static readonly RoutedEvent ShortcutEditEvent = EventManager.RegisterRoutedEvent(
			"ShortcutEdit", RoutingStrategy.Bubble, typeof(ShortcutContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when ShortcutsMenu asks to edit a shortcut.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutEdit
		{
			add { AddHandler(ShortcutEditEvent, value); }
			remove { RemoveHandler(ShortcutEditEvent, value); }
		}

		public static readonly RoutedEvent AddNewShortcutEvent = EventManager.RegisterRoutedEvent(
			"AddNewShortcut", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AddressBar asks to make a shortcut of its address.
		/// </summary>
		public event RoutedEventHandler AddNewShortcut
		{
			add { AddHandler(AddNewShortcutEvent, value); }
			remove { RemoveHandler(AddNewShortcutEvent, value); }
		}

		public static readonly RoutedEvent AddressBarGoClickEvent = EventManager.RegisterRoutedEvent(
			"AddressBarGoClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AddressBar asks to open its address; set Handled once it is opened.
		/// </summary>
		public event RoutedEventHandler AddressBarGoClick
		{
			add { AddHandler(AddressBarGoClickEvent, value); }
			remove { RemoveHandler(AddressBarGoClickEvent, value); }
		}

		public static readonly RoutedEvent AddressBarDoSearchEvent = EventManager.RegisterRoutedEvent(
			"AddressBarDoSearch", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AddressBar holds no URL, so its text is to be searched.
		/// </summary>
		public event RoutedEventHandler AddressBarDoSearch
		{
			add { AddHandler(AddressBarDoSearchEvent, value); }
			remove { RemoveHandler(AddressBarDoSearchEvent, value); }
		}

		public static readonly RoutedEvent ExecuteSearchEvent = EventManager.RegisterRoutedEvent(
			"ExecuteSearch", RoutingStrategy.Bubble, typeof(ExecuteSearchEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the SearchBar runs a search.
		/// </summary>
		public event ExecuteSearchEventHandler ExecuteSearch
		{
			add { AddHandler(ExecuteSearchEvent, value); }
			remove { RemoveHandler(ExecuteSearchEvent, value); }
		}

		public static readonly RoutedEvent SearchProviderChangedEvent = EventManager.RegisterRoutedEvent(
			"SearchProviderChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the SearchBar's current search provider changed.
		/// </summary>
		public event RoutedEventHandler SearchProviderChanged
		{
			add { AddHandler(SearchProviderChangedEvent, value); }
			remove { RemoveHandler(SearchProviderChangedEvent, value); }
		}

		public static readonly RoutedEvent AddSearchProviderEvent = EventManager.RegisterRoutedEvent(
			"AddSearchProvider", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the SearchProvidersComboBox asks to add a search provider.
		/// </summary>
		public event RoutedEventHandler AddSearchProvider
		{
			add { AddHandler(AddSearchProviderEvent, value); }
			remove { RemoveHandler(AddSearchProviderEvent, value); }
		}

		public static readonly RoutedEvent EditDeleteSearchProviderEvent = EventManager.RegisterRoutedEvent(
			"EditDeleteSearchProvider", RoutingStrategy.Bubble, typeof(SearchProviderContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the SearchProvidersComboBox asks to edit or delete a search provider.
		/// </summary>
		public event SearchProviderContainedEventHandler EditDeleteSearchProvider
		{
			add { AddHandler(EditDeleteSearchProviderEvent, value); }
			remove { RemoveHandler(EditDeleteSearchProviderEvent, value); }
		}

		public static readonly RoutedEvent LocationChangedEvent = EventManager.RegisterRoutedEvent(
			"LocationChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the LocationBar's location changed.
		/// </summary>
		public event RoutedEventHandler LocationChanged
		{
			add { AddHandler(LocationChangedEvent, value); }
			remove { RemoveHandler(LocationChangedEvent, value); }
		}

		public static readonly RoutedEvent BannerClickEvent = EventManager.RegisterRoutedEvent(
			"BannerClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when a banner of the AdBar was clicked (it is the AdBar's SelectedValue).
		/// </summary>
		public event RoutedEventHandler BannerClick
		{
			add { AddHandler(BannerClickEvent, value); }
			remove { RemoveHandler(BannerClickEvent, value); }
		}

		public static readonly RoutedEvent AddBannerEvent = EventManager.RegisterRoutedEvent(
			"AddBanner", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AdBar asks to add a banner.
		/// </summary>
		public event RoutedEventHandler AddBanner
		{
			add { AddHandler(AddBannerEvent, value); }
			remove { RemoveHandler(AddBannerEvent, value); }
		}

		public static readonly RoutedEvent EditDeleteBannerEvent = EventManager.RegisterRoutedEvent(
			"EditDeleteBanner", RoutingStrategy.Bubble, typeof(BannerContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AdBar asks to edit or delete a banner.
		/// </summary>
		public event BannerContainedEventHandler EditDeleteBanner
		{
			add { AddHandler(EditDeleteBannerEvent, value); }
			remove { RemoveHandler(EditDeleteBannerEvent, value); }
		}

		public static readonly RoutedEvent BannerDisplayedEvent = EventManager.RegisterRoutedEvent(
			"BannerDisplayed", RoutingStrategy.Bubble, typeof(BannerContainedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the AdBar shows a banner.
		/// </summary>
		public event BannerContainedEventHandler BannerDisplayed
		{
			add { AddHandler(BannerDisplayedEvent, value); }
			remove { RemoveHandler(BannerDisplayedEvent, value); }
		}

		public static readonly RoutedEvent CallLoginDialogEvent = EventManager.RegisterRoutedEvent(
			"CallLoginDialog", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the LoginBar asks for the login dialog.
		/// </summary>
		public event RoutedEventHandler CallLoginDialog
		{
			add { AddHandler(CallLoginDialogEvent, value); }
			remove { RemoveHandler(CallLoginDialogEvent, value); }
		}

		public static readonly RoutedEvent ClickPropertiesEvent = EventManager.RegisterRoutedEvent(
			"ClickProperties", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the panel's Properties item was clicked.
		/// </summary>
		public event RoutedEventHandler ClickProperties
		{
			add { AddHandler(ClickPropertiesEvent, value); }
			remove { RemoveHandler(ClickPropertiesEvent, value); }
		}

		public static readonly RoutedEvent CallHelpEvent = EventManager.RegisterRoutedEvent(
			"CallHelp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the RoundDropDownButton asks for help.
		/// </summary>
		public event RoutedEventHandler CallHelp
		{
			add { AddHandler(CallHelpEvent, value); }
			remove { RemoveHandler(CallHelpEvent, value); }
		}

		public static readonly RoutedEvent ImportFavoritesEvent = EventManager.RegisterRoutedEvent(
			"ImportFavorites", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when favorites are to be imported (RoundDropDownButton or a skin's button).
		/// </summary>
		public event RoutedEventHandler ImportFavorites
		{
			add { AddHandler(ImportFavoritesEvent, value); }
			remove { RemoveHandler(ImportFavoritesEvent, value); }
		}

		public static readonly RoutedEvent CheckForUpdateEvent = EventManager.RegisterRoutedEvent(
			"CheckForUpdate", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the RoundDropDownButton asks to check for a new version.
		/// </summary>
		public event RoutedEventHandler CheckForUpdate
		{
			add { AddHandler(CheckForUpdateEvent, value); }
			remove { RemoveHandler(CheckForUpdateEvent, value); }
		}

		public static readonly RoutedEvent CallAboutDialogEvent = EventManager.RegisterRoutedEvent(
			"CallAboutDialog", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when the RoundDropDownButton asks for the About dialog.
		/// </summary>
		public event RoutedEventHandler CallAboutDialog
		{
			add { AddHandler(CallAboutDialogEvent, value); }
			remove { RemoveHandler(CallAboutDialogEvent, value); }
		}

		public static readonly RoutedEvent VisibilityAdBarChangedEvent = EventManager.RegisterRoutedEvent(
			"VisibilityAdBarChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when IsAdBarVisible changed.
		/// </summary>
		public event RoutedEventHandler VisibilityAdBarChanged
		{
			add { AddHandler(VisibilityAdBarChangedEvent, value); }
			remove { RemoveHandler(VisibilityAdBarChangedEvent, value); }
		}

		public static readonly RoutedEvent VisibilityAddressBarChangedEvent = EventManager.RegisterRoutedEvent(
			"VisibilityAddressBarChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when IsAddressBarVisible changed.
		/// </summary>
		public event RoutedEventHandler VisibilityAddressBarChanged
		{
			add { AddHandler(VisibilityAddressBarChangedEvent, value); }
			remove { RemoveHandler(VisibilityAddressBarChangedEvent, value); }
		}

		public static readonly RoutedEvent VisibilityLocationBarChangedEvent = EventManager.RegisterRoutedEvent(
			"VisibilityLocationBarChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when IsLocationBarVisible changed.
		/// </summary>
		public event RoutedEventHandler VisibilityLocationBarChanged
		{
			add { AddHandler(VisibilityLocationBarChangedEvent, value); }
			remove { RemoveHandler(VisibilityLocationBarChangedEvent, value); }
		}

		public static readonly RoutedEvent VisibilityLoginBarChangedEvent = EventManager.RegisterRoutedEvent(
			"VisibilityLoginBarChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when IsLoginBarVisible changed.
		/// </summary>
		public event RoutedEventHandler VisibilityLoginBarChanged
		{
			add { AddHandler(VisibilityLoginBarChangedEvent, value); }
			remove { RemoveHandler(VisibilityLoginBarChangedEvent, value); }
		}

		public static readonly RoutedEvent VisibilitySearchBarChangedEvent = EventManager.RegisterRoutedEvent(
			"VisibilitySearchBarChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPanelL));

		/// <summary>
		/// Occurs when IsSearchBarVisible changed.
		/// </summary>
		public event RoutedEventHandler VisibilitySearchBarChanged
		{
			add { AddHandler(VisibilitySearchBarChangedEvent, value); }
			remove { RemoveHandler(VisibilitySearchBarChangedEvent, value); }
		}

		#endregion

		static MainPanelL()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MainPanelL), new FrameworkPropertyMetadata(typeof(MainPanelL)));
		}

		public MainPanelL()
		{
			_shortcutsMenu.ShortcutClick += (s, e) => RaiseAgain(e, new ShortcutContainedEventArgs(ShortcutClickEvent, e.OriginalSource, e.Shortcut));
			_shortcutsMenu.ShortcutCreate += (s, e) => RaiseAgain(e, new ShortcutContainedEventArgs(ShortcutCreateEvent, e.OriginalSource, e.Shortcut));
			_shortcutsMenu.ShortcutEdit += (s, e) => RaiseAgain(e, new ShortcutContainedEventArgs(ShortcutEditEvent, e.OriginalSource, e.Shortcut));

			_addressBar.AddShortcutClick += (s, e) => RaiseAgain(e, AddNewShortcutEvent);
			_addressBar.GoClick += (s, e) => RaiseAgain(e, AddressBarGoClickEvent);
			_addressBar.DoSearch += (s, e) => RaiseAgain(e, AddressBarDoSearchEvent);

			_searchBar.ExecuteSearch += (s, e) => RaiseAgain(e, new ExecuteSearchEventArgs(ExecuteSearchEvent, e.OriginalSource, e.SearchQuery, e.SearchProvider));
			_searchBar.SearchProviderChanged += (s, e) => RaiseAgain(e, SearchProviderChangedEvent);
			_searchBar.AddSearchProvider += (s, e) => RaiseAgain(e, AddSearchProviderEvent);
			_searchBar.EditDeleteSearchProvider += (s, e) => RaiseAgain(e, new SearchProviderContainedEventArgs(EditDeleteSearchProviderEvent, e.OriginalSource, e.SearchProvider));

			_locationBar.LocationChanged += (s, e) => RaiseAgain(e, LocationChangedEvent);

			_adBar.BannerClick += (s, e) => RaiseAgain(e, BannerClickEvent);
			_adBar.AddBanner += (s, e) => RaiseAgain(e, AddBannerEvent);
			_adBar.EditDeleteBanner += (s, e) => RaiseAgain(e, new BannerContainedEventArgs(EditDeleteBannerEvent, e.OriginalSource, e.Banner));
			_adBar.BannerDisplayed += (s, e) => RaiseAgain(e, new BannerContainedEventArgs(BannerDisplayedEvent, e.OriginalSource, e.Banner));

			_loginBar.CallLoginDialog += (s, e) => RaiseAgain(e, CallLoginDialogEvent);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			PlaceBar(_addressBar, "PART_AddressBarHost");
			PlaceBar(_adBar, "PART_AdBarHost");
			PlaceBar(_loginBar, "PART_LoginBarHost");
			PlaceBar(_locationBar, "PART_LocationBarHost");
			PlaceBar(_searchBar, "PART_SearchBarHost");
			PlaceBar(_shortcutsMenu, "PART_ShortcutsMenuHost");
			PlaceBar(_pinButton, "PART_PinButtonHost");

			RoundDropDownButton roundDropDownButton = GetTemplateChild("PART_RoundDropDownButton") as RoundDropDownButton;
			if (roundDropDownButton != null)
			{
				roundDropDownButton.CallHelp += (s, e) => RaiseAgain(e, CallHelpEvent);
				roundDropDownButton.ImportFavorites += (s, e) => RaiseAgain(e, ImportFavoritesEvent);
				roundDropDownButton.CheckForUpdate += (s, e) => RaiseAgain(e, CheckForUpdateEvent);
				roundDropDownButton.CallAboutDialog += (s, e) => RaiseAgain(e, CallAboutDialogEvent);
			}

			MenuItem miProperties = GetTemplateChild("PART_MenuItem_Properties") as MenuItem;
			if (miProperties != null)
				miProperties.Click += (s, e) => RaiseAgain(e, ClickPropertiesEvent);
		}

		/// <summary>
		/// Shows the notice that nobody is signed in.
		/// </summary>
		public void ShowLoginShield()
		{
			IsLoginShieldVisible = true;
		}

		/// <summary>
		/// Moves a bar into its host of the current template, taking it from the host of the former
		/// template first. A template without that host leaves the bar out of sight.
		/// </summary>
		private void PlaceBar(UIElement aBar, string aHostName)
		{
			Decorator oldHost = LogicalTreeHelper.GetParent(aBar) as Decorator;
			if (oldHost != null)
				oldHost.Child = null;

			Decorator host = GetTemplateChild(aHostName) as Decorator;
			if (host != null)
				host.Child = aBar;
		}

		private void OnBarVisibilityChanged(UIElement aBar, bool aIsVisible, RoutedEvent aChangedEvent)
		{
			aBar.Visibility = aIsVisible ? Visibility.Visible : Visibility.Collapsed;
			RaiseEvent(new RoutedEventArgs(aChangedEvent));
		}

		private void RaiseAgain(RoutedEventArgs aChildEventArgs, RoutedEvent aEvent)
		{
			RaiseAgain(aChildEventArgs, new RoutedEventArgs(aEvent, aChildEventArgs.OriginalSource));
		}

		/// <summary>
		/// Raises aNewEventArgs on the panel and hands its Handled flag back to the child's event,
		/// which the child may read (AddressBar shows an error for an unhandled GoClick).
		/// </summary>
		private void RaiseAgain(RoutedEventArgs aChildEventArgs, RoutedEventArgs aNewEventArgs)
		{
			RaiseEvent(aNewEventArgs);
			aChildEventArgs.Handled = aNewEventArgs.Handled;
		}
	}
}
