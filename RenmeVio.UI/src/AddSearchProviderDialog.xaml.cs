/*
 * Implements a WPF dialog that collects a search provider's name, URL and icon, and hands the
 * actual add, change, delete, icon selection and help work to whoever handles its routed events.
 * Setting CurrentSearchProvider switches the dialog between add mode and edit mode: it copies the
 * provider's values into the bound properties and toggles the delete button and the add/save
 * labels. The add button checks the trimmed text box contents in a fixed order and shows one error
 * popup at the first failure. If all checks pass, it raises an added or changed event depending on
 * the mode. The dialog closes with a true result only when a listener marks the raised event as
 * handled.
 */
namespace RenmeVio.UI
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.IO.Ports;
    using System.Windows.Media.Animation;
    using RenmeVio.Core;
    using RenmeVio.Tools.IntegrationUtilities;
    using RenmeVio.Localization;

    /// <summary>
    /// Interaction logic for AddSearchProviderDialog.xaml
    /// </summary>
    public partial class AddSearchProviderDialog : Window
    {
        #region Public Events

        /// <summary>
        /// Direct routing means these events are raised only on the dialog itself, so owners must
        /// subscribe on the dialog instance; neither ancestors nor children receive them.
        /// </summary>
        public static readonly RoutedEvent SearchProviderAddedEvent =
            EventManager.RegisterRoutedEvent(
                "SearchProviderAdded",
                RoutingStrategy.Direct,
                typeof(RoutedEventHandler),
                typeof(AddSearchProviderDialog));

        public static readonly RoutedEvent SearchProviderChangedEvent =
                EventManager.RegisterRoutedEvent(
                "SearchProviderChanged",
                RoutingStrategy.Direct,
                typeof(RoutedEventHandler),
                typeof(AddSearchProviderDialog));

        public static readonly RoutedEvent SearchProviderDeletedEvent =
                EventManager.RegisterRoutedEvent(
                "SearchProviderDeleted",
                RoutingStrategy.Direct,
                typeof(RoutedEventHandler),
                typeof(AddSearchProviderDialog));

        public static readonly RoutedEvent SelectIconEvent =
                EventManager.RegisterRoutedEvent(
                "SelectIcon",
                RoutingStrategy.Direct,
                typeof(RoutedEventHandler),
                typeof(AddSearchProviderDialog));

        public static readonly RoutedEvent CallHelpEvent =
                EventManager.RegisterRoutedEvent(
                "CallHelp",
                RoutingStrategy.Direct,
                typeof(RoutedEventHandler),
                typeof(AddSearchProviderDialog));

        /// <summary>
        /// This CLR wrapper lets callers use += on the dialog; the handlers are kept in the
        /// element's routed handler store rather than in a delegate field.
        /// </summary>
        public event RoutedEventHandler SearchProviderAdded
        {
            add { AddHandler(SearchProviderAddedEvent, value); }
            remove { RemoveHandler(SearchProviderAddedEvent, value); }
        }

        public event RoutedEventHandler SearchProviderChanged
        {
            add { AddHandler(SearchProviderChangedEvent, value); }
            remove { RemoveHandler(SearchProviderChangedEvent, value); }
        }

        public event RoutedEventHandler SearchProviderDeleted
        {
            add { AddHandler(SearchProviderDeletedEvent, value); }
            remove { RemoveHandler(SearchProviderDeletedEvent, value); }
        }

        public event RoutedEventHandler SelectIcon
        {
            add { AddHandler(SelectIconEvent, value); }
            remove { RemoveHandler(SelectIconEvent, value); }
        }

        public event RoutedEventHandler CallHelp
        {
            add { AddHandler(CallHelpEvent, value); }
            remove { RemoveHandler(CallHelpEvent, value); }
        }

        #endregion Public Events

        #region Dependency Definitions

        /// <summary>
        /// Starts as an empty string until a provider is loaded or the user types.
        /// </summary>
        public static readonly DependencyProperty SearchProviderNameProperty =
                DependencyProperty.Register("SearchProviderName", typeof(string), typeof(AddSearchProviderDialog),
                new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty SearchProviderUrlProperty =
                DependencyProperty.Register("SearchProviderUrl", typeof(string), typeof(AddSearchProviderDialog),
                new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty SearchProviderIconProperty =
                DependencyProperty.Register("SearchProviderIcon", typeof(Icon), typeof(AddSearchProviderDialog),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Changes run HandleCurrentSearchProviderChanged, which puts the dialog into add mode
        /// (null) or edit mode (non-null). The callback does not fire for the default value, so the
        /// initial add-mode look comes from the XAML.
        /// </summary>
        public static readonly DependencyProperty CurrentSearchProviderProperty =
                DependencyProperty.Register("CurrentSearchProvider", typeof(SearchProvider), typeof(AddSearchProviderDialog),
                new UIPropertyMetadata(null, HandleCurrentSearchProviderChanged));

        /// <summary>
        /// Relevant for databinding to set the caption of the window.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
                DependencyProperty.Register("Caption", typeof(string), typeof(AddSearchProviderDialog),
                new UIPropertyMetadata(CulturedStringManager.Source.AddSearchProviderDialog_Caption));

        #endregion Dependency Definitions

        #region Public Properties

        public string SearchProviderName
        {
            // These wrappers only forward to GetValue/SetValue; XAML bindings bypass them, so
            // logic added here would not run for bound updates.
            get { return (string)GetValue(SearchProviderNameProperty); }
            set
            {
                SetValue(SearchProviderNameProperty, value);
            }
        }

        public string SearchProviderUrl
        {
            get { return (string)GetValue(SearchProviderUrlProperty); }
            set
            {
                SetValue(SearchProviderUrlProperty, value);
            }
        }

        public Icon SearchProviderIcon
        {
            get { return (Icon)GetValue(SearchProviderIconProperty); }
            set
            {
                SetValue(SearchProviderIconProperty, value);
            }
        }

        public SearchProvider CurrentSearchProvider
        {
            get { return (SearchProvider)GetValue(CurrentSearchProviderProperty); }
            set { SetValue(CurrentSearchProviderProperty, value); }
        }

        /// <summary>
        /// Static callback where source is the dialog whose property changed. A non-null provider
        /// has its icon, name and URL copied into the bound properties, and the dialog shows the
        /// delete button and the save label. Null restores the add label and caption but leaves the
        /// field values as they are.
        /// </summary>
        private static void HandleCurrentSearchProviderChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var _AddSearchProvider = source as AddSearchProviderDialog;
            if (_AddSearchProvider != null)
            {
                var _SearchProvider = e.NewValue as SearchProvider;
                if (_SearchProvider != null)
                {
                    _AddSearchProvider.SearchProviderIcon = _SearchProvider.Icon;
                    _AddSearchProvider.SearchProviderName = _SearchProvider.Name;
                    _AddSearchProvider.SearchProviderUrl = _SearchProvider.Url;
                    _AddSearchProvider._button_Delete.Visibility = Visibility.Visible;
                    _AddSearchProvider._textBlock_Add.Visibility = Visibility.Collapsed;
                    _AddSearchProvider._textBlock_Save.Visibility = Visibility.Visible;
                    // Caption should update automatically because it's bound to a dependency property
                    _AddSearchProvider.Caption = CulturedStringManager.Source.EditSearchProviderDialog_Caption;
                }
                else
                {
                    _AddSearchProvider._button_Delete.Visibility = Visibility.Collapsed;
                    _AddSearchProvider._textBlock_Save.Visibility = Visibility.Collapsed;
                    _AddSearchProvider._textBlock_Add.Visibility = Visibility.Visible;
                    // Caption should update automatically because it's bound to a dependency property
                    _AddSearchProvider.Caption = CulturedStringManager.Source.AddSearchProviderDialog_Caption;
                }
            }
        }

        /// <summary>
        /// Property for the window caption to bind against.
        /// It's a dependency property for databinds.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        #endregion Public Properties

        #region Constructors

        public AddSearchProviderDialog()
        {
            // InitializeComponent must run first because it creates the named controls, such as
            // _textBox_SearchURL, that are used below.
            this.InitializeComponent();
            // set focus on text entry
            this._textBox_SearchURL.Focus();
        }

        #endregion Constructors

        #region Private Event Handlers

        /// <summary>
        /// Shared by add mode and edit mode. Each click runs the checks from scratch and stops at
        /// the first failure, leaving exactly one error popup open.
        /// </summary>
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            // Prevalidate input, so that we don't give the core lib the chance
            // to say __it's__ not OK.
            this.HideAllErrors();
            // Reads the text box directly rather than SearchProviderUrl, and trims surrounding
            // whitespace before every check.
            string textBoxSearchURLText = this._textBox_SearchURL.Text.Trim();
            // first, do some "predictive text" on the search URL
            if (!string.IsNullOrEmpty(textBoxSearchURLText)
                && !(textBoxSearchURLText.StartsWith("http://") || textBoxSearchURLText.StartsWith("https://")))
            {
                textBoxSearchURLText = "http://" + textBoxSearchURLText;
                this.SearchProviderUrl = textBoxSearchURLText;
            }
            // This check runs after the prefixing step, which skips empty text, so a blank or
            // whitespace-only box ends up here.
            if (string.IsNullOrEmpty(textBoxSearchURLText))
            {
                this._popup_ErrorMessage_URLEmpty.IsOpen = true;
                return;
            }
            // The URL must contain the literal uppercase TEST, matched case-sensitively, so a URL
            // containing only lowercase "test" fails here.
            bool isUrlValid = textBoxSearchURLText.Contains("TEST");
            if (!isUrlValid)
            {
                this._popup_ErrorMessage_URLHasNoTEST.IsOpen = true;
                return;
            }
            // Only reached once the TEST check passes, so the wrong-URL popup never appears
            // together with the missing-TEST popup.
            isUrlValid = UrlUtility.IsUrlCorrectDummy(textBoxSearchURLText);
            if (!isUrlValid)
            {
                this._popup_ErrorMessage_WrongURL.IsOpen = true;
                return;
            }
            // The name is checked last, so with both a bad URL and an empty name only the URL
            // error is shown.
            string textBoxSearchNameText = this._textBox_SearchName.Text.Trim();
            if (string.IsNullOrEmpty(textBoxSearchNameText))
            {
                this._popup_ErrorMessage_SearchProviderNameEmpty.IsOpen = true;
                return;
            }
            // A null CurrentSearchProvider means add mode and raises the added event; otherwise
            // the changed event is raised. This lets one button serve both modes.
            var _RoutedEventArgs = this.CurrentSearchProvider == null
                ? new RoutedEventArgs(AddSearchProviderDialog.SearchProviderAddedEvent)
                : new RoutedEventArgs(AddSearchProviderDialog.SearchProviderChangedEvent);
            this.RaiseEvent(_RoutedEventArgs);
            // Listeners signal acceptance by setting Handled. If none does, the dialog stays open
            // so the user can correct the input.
            if (_RoutedEventArgs.Handled)
            {
                // Setting DialogResult closes a window opened with ShowDialog and makes that call
                // return true.
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Hides all error popups that might be open
        /// </summary>
        private void HideAllErrors()
        {
            // Called before validation so that a popup left from an earlier click does not stay
            // open next to a new one.
            _popup_ErrorMessage_URLEmpty.IsOpen = false;
            _popup_ErrorMessage_URLHasNoTEST.IsOpen = false;
            _popup_ErrorMessage_WrongURL.IsOpen = false;
            _popup_ErrorMessage_SearchProviderNameEmpty.IsOpen = false;
        }

        /// <summary>
        /// Acts only in edit mode; in add mode the click does nothing. The dialog closes only if a
        /// listener handles the deleted event.
        /// </summary>
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Deletion of a search provider is only allowed if CurrentSearchProvider is not null
            if (this.CurrentSearchProvider != null)
            {
                var _RoutedEventArgs = new RoutedEventArgs(AddSearchProviderDialog.SearchProviderDeletedEvent);
                this.RaiseEvent(_RoutedEventArgs);
                if (_RoutedEventArgs.Handled)
                {
                    this.DialogResult = true;
                }
            }
        }

        private void Button_SelectIcon_Click(object sender, RoutedEventArgs e)
        {
            // Choosing the icon is left to the listener, which can then set SearchProviderIcon.
            // Copying Handled back stops the button's Click from routing further once a listener
            // has dealt with it.
            var _RoutedEventArgs = new RoutedEventArgs(AddSearchProviderDialog.SelectIconEvent);
            this.RaiseEvent(_RoutedEventArgs);
            e.Handled = _RoutedEventArgs.Handled;
        }

        private void Button_ClearIcon_Click(object sender, RoutedEventArgs e)
        {
            // Clearing needs no listener; setting the property to null updates any bound icon
            // display.
            this.SearchProviderIcon = null;
        }

        private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Raising CallHelp lets the owner show help, and copying Handled onto the command args
            // stops the command from routing further when a listener took it.
            var _RoutedEventArgs = new RoutedEventArgs(AddSearchProviderDialog.CallHelpEvent);
            this.RaiseEvent(_RoutedEventArgs);
            e.Handled = _RoutedEventArgs.Handled;
        }
        #endregion Private Event Handlers
    }
}
