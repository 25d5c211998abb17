/*
 * Settings window that the caller fills through dependency properties before showing it and reads
 * back after OK. A property with a change handler acts only once the window is loaded: opacity,
 * zoom and docking go straight to MainPanel (docking through its PinButton), the culture goes to
 * CulturedStringManager, and skin and alphabet changes go out as Direct routed events for the
 * caller to apply. Values set before loading are only stored, so filling the dialog from saved
 * settings tries nothing out. The autohide, delay and start-up values have no handler and only
 * wait to be read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
// RenmeVio Publics
using RenmeVio.Core;
using RenmeVio.Core.Skinning;
using RenmeVio.Localization;
using RenmeVio.UI.Controls;

namespace RenmeVio.UI
{
    /// <summary>
    /// Modal window with the program's settings. OK closes it with DialogResult true; the host
    /// then stores the values. While the dialog is shown, a change is tried out at once: opacity,
    /// zoom and docking on MainPanel, the culture of the strings, and through SkinChanged and
    /// AlphabetLanguageChanged the skin and the alphabet, which the host applies. On cancel the
    /// host puts all of them back.
    /// </summary>
    public partial class PropertiesDialog : Window
    {
        #region [Function Delegate Routed Event]

        /// <summary>
        /// Raised when the user picks another skin; the host applies CurrentSkin.
        /// </summary>
        public static readonly RoutedEvent SkinChangedEvent
            = EventManager.RegisterRoutedEvent(
            "SkinChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PropertiesDialog));

        /// <summary>
        /// Raised when the user picks another alphabet; the host shows the links of
        /// CurrentAlphabetLanguage.
        /// </summary>
        public static readonly RoutedEvent AlphabetLanguageChangedEvent
            = EventManager.RegisterRoutedEvent(
            "AlphabetLanguageChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PropertiesDialog));

        /// <summary>
        /// CLR wrapper over the routed event. Because the strategy is Direct, only handlers added
        /// here on the dialog itself receive it.
        /// </summary>
        public event RoutedEventHandler SkinChanged
        {
            add { AddHandler(SkinChangedEvent, value); }
            remove { RemoveHandler(SkinChangedEvent, value); }
        }

        /// <summary>
        /// Same Direct wrapper as SkinChanged, for the alphabet choice.
        /// </summary>
        public event RoutedEventHandler AlphabetLanguageChanged
        {
            add { AddHandler(AlphabetLanguageChangedEvent, value); }
            remove { RemoveHandler(AlphabetLanguageChangedEvent, value); }
        }

        #endregion [Function Delegate Routed Event]

        #region [Dependency Property]

        /// <summary>
        /// The panel that opacity, zoom and docking are tried out on; null tries nothing out.
        /// </summary>
        public static readonly DependencyProperty MainPanelProperty =
            DependencyProperty.Register("MainPanel", typeof(MainPanelL), typeof(PropertiesDialog),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Every tryout handler reads this at the moment of the change. Replacing it while the
        /// dialog is open sends later changes to the new panel, and earlier changes stay on the old
        /// one.
        /// </summary>
        public MainPanelL MainPanel
        {
            get { return (MainPanelL)GetValue(MainPanelProperty); }
            set { SetValue(MainPanelProperty, value); }
        }

        /// <summary>
        /// The skins offered for choice. It has no handler, so changing the list applies nothing by
        /// itself.
        /// </summary>
        public static readonly DependencyProperty SkinsProperty =
            DependencyProperty.Register("Skins", typeof(IEnumerable<Skin>), typeof(PropertiesDialog),
                new UIPropertyMetadata(null));

        public IEnumerable<Skin> Skins
        {
            get { return (IEnumerable<Skin>)GetValue(SkinsProperty); }
            set { SetValue(SkinsProperty, value); }
        }

        public static readonly DependencyProperty CurrentSkinProperty =
            DependencyProperty.Register("CurrentSkin", typeof(Skin), typeof(PropertiesDialog),
                new UIPropertyMetadata(null, HandleCurrentSkinChanged));

        public Skin CurrentSkin
        {
            get { return (Skin)GetValue(CurrentSkinProperty); }
            set { SetValue(CurrentSkinProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value really changes, so choosing the skin that is already
        /// current raises nothing.
        /// </summary>
        private static void HandleCurrentSkinChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            // No event goes out before loading or when the selection is cleared to null. The event
            // carries only the dialog as its source, so a handler reads CurrentSkin from the
            // dialog.
            if (thisDialog != null && thisDialog.IsLoaded && e.NewValue != null)
            {
                thisDialog.RaiseEvent(new RoutedEventArgs(SkinChangedEvent, thisDialog));
            }
        }

        /// <summary>
        /// Defaults to 1, fully opaque, which matches the default of the stored PanelOpacity
        /// setting.
        /// </summary>
        public static readonly DependencyProperty PanelOpacityProperty =
            DependencyProperty.Register("PanelOpacity", typeof(double), typeof(PropertiesDialog),
                new UIPropertyMetadata(1d, HandlePanelOpacityChanged));

        public double PanelOpacity
        {
            get { return (double)GetValue(PanelOpacityProperty); }
            set { SetValue(PanelOpacityProperty, value); }
        }

        private static void HandlePanelOpacityChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            // If MainPanel is null or the window is not loaded yet, the value is only stored. For
            // example, 0.6 set before ShowDialog leaves the panel's Opacity unchanged until the
            // value changes again while the dialog is open.
            if (thisDialog != null && thisDialog.IsLoaded && thisDialog.MainPanel != null)
            {
                thisDialog.MainPanel.Opacity = (double)e.NewValue;
            }
        }

        /// <summary>
        /// Defaults to 1, which means no scaling.
        /// </summary>
        public static readonly DependencyProperty PanelZoomProperty =
            DependencyProperty.Register("PanelZoom", typeof(double), typeof(PropertiesDialog),
                new UIPropertyMetadata(1d, HandlePanelZoomChanged));

        public double PanelZoom
        {
            get { return (double)GetValue(PanelZoomProperty); }
            set { SetValue(PanelZoomProperty, value); }
        }

        private static void HandlePanelZoomChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            if (thisDialog != null && thisDialog.IsLoaded && thisDialog.MainPanel != null)
            {
                // For example, moving zoom from 1 to 1.5 while the dialog is open sets
                // MainPanel.Zoom to 1.5 at once.
                thisDialog.MainPanel.Zoom = (double)e.NewValue;
            }
        }

        /// <summary>
        /// Defaults to Top, the same side that the stored DockTo setting names by default.
        /// </summary>
        public static readonly DependencyProperty DockToProperty =
            DependencyProperty.Register("DockTo", typeof(Dock), typeof(PropertiesDialog),
                new UIPropertyMetadata(Dock.Top, HandleDockToChanged));

        public Dock DockTo
        {
            get { return (Dock)GetValue(DockToProperty); }
            set { SetValue(DockToProperty, value); }
        }

        private static void HandleDockToChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            // Docking is tried out only through the panel's PinButton, so a panel without one gets
            // no change even after loading.
            if (thisDialog != null && thisDialog.IsLoaded &&
                thisDialog.MainPanel != null && thisDialog.MainPanel.PinButton != null)
            {
                thisDialog.MainPanel.PinButton.DockedTo = (Dock)e.NewValue;
            }
        }

        /// <summary>
        /// Autohide and the two delays below have no change callback. They take effect only when
        /// the caller reads them after OK.
        /// </summary>
        public static readonly DependencyProperty IsAutohidePanelProperty =
            DependencyProperty.Register("IsAutohidePanel", typeof(bool), typeof(PropertiesDialog),
                new UIPropertyMetadata(false));

        public bool IsAutohidePanel
        {
            get { return (bool)GetValue(IsAutohidePanelProperty); }
            set { SetValue(IsAutohidePanelProperty, value); }
        }

        /// <summary>
        /// No range is checked here; any double is kept as given.
        /// </summary>
        public static readonly DependencyProperty DelayBeforeHideProperty =
            DependencyProperty.Register("DelayBeforeHide", typeof(double), typeof(PropertiesDialog),
                new UIPropertyMetadata(0d));

        public double DelayBeforeHide
        {
            get { return (double)GetValue(DelayBeforeHideProperty); }
            set { SetValue(DelayBeforeHideProperty, value); }
        }

        public static readonly DependencyProperty DelayBeforeShowProperty =
            DependencyProperty.Register("DelayBeforeShow", typeof(double), typeof(PropertiesDialog),
                new UIPropertyMetadata(0d));

        public double DelayBeforeShow
        {
            get { return (double)GetValue(DelayBeforeShowProperty); }
            set { SetValue(DelayBeforeShowProperty, value); }
        }

        /// <summary>
        /// Held only for the caller, like the autohide values. Nothing in this class acts on it.
        /// </summary>
        public static readonly DependencyProperty IsRunWhenWindowsStartsProperty =
            DependencyProperty.Register("IsRunWhenWindowsStarts", typeof(bool), typeof(PropertiesDialog),
                new UIPropertyMetadata(false));

        public bool IsRunWhenWindowsStarts
        {
            get { return (bool)GetValue(IsRunWhenWindowsStartsProperty); }
            set { SetValue(IsRunWhenWindowsStartsProperty, value); }
        }

        /// <summary>
        /// The cultures the program's strings can be shown in.
        /// </summary>
        public static readonly DependencyProperty CulturesProperty =
            DependencyProperty.Register("Cultures", typeof(IEnumerable<CultureInfo>), typeof(PropertiesDialog),
                new UIPropertyMetadata(null));

        public IEnumerable<CultureInfo> Cultures
        {
            get { return (IEnumerable<CultureInfo>)GetValue(CulturesProperty); }
            set { SetValue(CulturesProperty, value); }
        }

        public static readonly DependencyProperty CurrentCultureProperty =
            DependencyProperty.Register("CurrentCulture", typeof(CultureInfo), typeof(PropertiesDialog),
                new UIPropertyMetadata(null, HandleCurrentCultureChanged));

        public CultureInfo CurrentCulture
        {
            get { return (CultureInfo)GetValue(CurrentCultureProperty); }
            set { SetValue(CurrentCultureProperty, value); }
        }

        /// <summary>
        /// Only a non-null culture set after loading is passed on. Clearing the selection leaves
        /// the current string culture in place.
        /// </summary>
        private static void HandleCurrentCultureChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            if (thisDialog != null && thisDialog.IsLoaded && e.NewValue != null)
            {
                CulturedStringManager.SetCurrentCulture((CultureInfo)e.NewValue);
            }
        }

        /// <summary>
        /// The alphabets offered for choice. It has no handler, so changing the list applies
        /// nothing by itself.
        /// </summary>
        public static readonly DependencyProperty AlphabetLanguagesProperty =
            DependencyProperty.Register("AlphabetLanguages", typeof(IEnumerable<Language>), typeof(PropertiesDialog),
                new UIPropertyMetadata(null));

        public IEnumerable<Language> AlphabetLanguages
        {
            get { return (IEnumerable<Language>)GetValue(AlphabetLanguagesProperty); }
            set { SetValue(AlphabetLanguagesProperty, value); }
        }

        public static readonly DependencyProperty CurrentAlphabetLanguageProperty =
            DependencyProperty.Register("CurrentAlphabetLanguage", typeof(Language), typeof(PropertiesDialog),
                new UIPropertyMetadata(null, HandleCurrentAlphabetLanguageChanged));

        public Language CurrentAlphabetLanguage
        {
            get { return (Language)GetValue(CurrentAlphabetLanguageProperty); }
            set { SetValue(CurrentAlphabetLanguageProperty, value); }
        }

        /// <summary>
        /// Works like the skin handler: the event is raised only after loading and only for a
        /// non-null value. It carries the dialog, from which a handler reads
        /// CurrentAlphabetLanguage.
        /// </summary>
        private static void HandleCurrentAlphabetLanguageChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PropertiesDialog thisDialog = source as PropertiesDialog;
            if (thisDialog != null && thisDialog.IsLoaded && e.NewValue != null)
            {
                thisDialog.RaiseEvent(new RoutedEventArgs(AlphabetLanguageChangedEvent, thisDialog));
            }
        }

        #endregion [Dependency Property]

        /// <summary>
        /// Constructor. The cultures offered by default are those the skins are named in.
        /// </summary>
        public PropertiesDialog()
            : base()
        {
            // Loads the XAML first. Cultures is set after this call, and because it is a
            // dependency property, the change still reaches any binding to it.
            InitializeComponent();

            // The caller can replace this list after construction. CurrentCulture is not set here,
            // so it stays null until someone picks one, and nothing in this class requires that
            // culture to be in the list.
            Cultures = new CultureInfo[] { new CultureInfo("en"), new CultureInfo("ru"), new CultureInfo("pl") };
        }

        /// <summary>
        /// Only OK is handled in this class. Setting DialogResult on a window shown with ShowDialog
        /// closes it and makes ShowDialog return true.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
