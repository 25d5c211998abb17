/*
 * A WPF dialog for adding or editing a shortcut. Its form state lives in dependency properties,
 * and their change callbacks keep related fields in step: a new CurrentShortcut fills the name,
 * URL and parent; the first letter of the name can switch the selected letter category; and the
 * URL can pick a link template, which in turn sets the entry field label. The confirm handler
 * normalizes and validates the input, then raises ShortcutCreating or ShortcutChange, and the
 * dialog closes with true only when a listener marks that event handled. Storing, deleting,
 * choosing icons, help, import and quick category creation are all left to listeners of the routed
 * events. The _isAutoselectLinkTemplate flag is shared between the URL callback and the template
 * drop-down handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using RenmeVio.Core;
using RenmeVio.Localization;
using RenmeVio.Tools.IntegrationUtilities;
using RenmeVio.UI.Controls;

namespace RenmeVio.UI
{
	/// <summary>
	/// Interaction logic for ShortcutDialog.xaml
	/// </summary>
	public partial class ShortcutDialog: Window
	{
		public List<Shortcut> LetterShortcuts
		{
			get { return (List<Shortcut>) GetValue(LetterShortcutsProperty); }
			set { SetValue(LetterShortcutsProperty, value); }
		}

		public static readonly DependencyProperty LetterShortcutsProperty = DependencyProperty.Register("LetterShortcuts", typeof (List<Shortcut>), typeof (ShortcutDialog), new UIPropertyMetadata(null));

		public Shortcut CurrentShortcut
		{
			get { return (Shortcut) GetValue(CurrentShortcutProperty); }
			set { SetValue(CurrentShortcutProperty, value); }
		}

		/// <summary>
		/// Changing this property runs HandleCurrentShortcutChange, which copies the shortcut's
		/// parent, name and URL into the dialog's own properties.
		/// </summary>
		public static readonly DependencyProperty CurrentShortcutProperty = DependencyProperty.Register("CurrentShortcut", typeof (Shortcut), typeof (ShortcutDialog), new UIPropertyMetadata(null, HandleCurrentShortcutChange));

		public string ShortcutName
		{
			get { return (string) GetValue(ShortcutNameProperty); }
			set { SetValue(ShortcutNameProperty, value); }
		}

		/// <summary>
		/// Every non-empty new value runs ShortcutNameChangedHandler, which may move the category
		/// selection to a matching letter category. This includes the trimmed value written back by
		/// the confirm handler.
		/// </summary>
		public static readonly DependencyProperty ShortcutNameProperty = DependencyProperty.Register("ShortcutName", typeof (string), typeof (ShortcutDialog), new UIPropertyMetadata(string.Empty, ShortcutNameChangedHandler));

		public string ShortcutUrl
		{
			get { return (string) GetValue(ShortcutUrlProperty); }
			set { SetValue(ShortcutUrlProperty, value); }
		}

		/// <summary>
		/// Each change runs HanlerShortcutUrlChanged, which may replace CurrentLinkTemplate while
		/// auto-selection is enabled.
		/// </summary>
		public static readonly DependencyProperty ShortcutUrlProperty = DependencyProperty.Register("ShortcutUrl", typeof (string), typeof (ShortcutDialog), new UIPropertyMetadata(string.Empty, HanlerShortcutUrlChanged));

		public Shortcut ParentShortcut
		{
			get { return (Shortcut) GetValue(ParentShortcutProperty); }
			set { SetValue(ParentShortcutProperty, value); }
		}

		public static readonly DependencyProperty ParentShortcutProperty = DependencyProperty.Register("ParentShortcut", typeof (Shortcut), typeof (ShortcutDialog), new UIPropertyMetadata(null));

		public bool IsEditShortcutMode
		{
			get { return (bool) GetValue(IsEditShortcutModeProperty); }
			set { SetValue(IsEditShortcutModeProperty, value); }
		}

		/// <summary>
		/// Toggling this switches the captions, the title and the visibility of the delete button
		/// through Handle_IsEditShortcutMode_Change.
		/// </summary>
		public static readonly DependencyProperty IsEditShortcutModeProperty = DependencyProperty.Register("IsEditShortcutMode", typeof (bool), typeof (ShortcutDialog), new UIPropertyMetadata(false, Handle_IsEditShortcutMode_Change));

		public IEnumerable<Language> Languages
		{
			get { return (List<Language>) GetValue(LanguagesProperty); }
			set { SetValue(LanguagesProperty, value); }
		}

		/// <summary>
		/// The default list is created once, at registration, and serves as the default value for
		/// every dialog instance until Languages is set.
		/// </summary>
		public static readonly DependencyProperty LanguagesProperty = DependencyProperty.Register("Languages", typeof (IEnumerable<Language>), typeof (ShortcutDialog), new UIPropertyMetadata(new List<Language>()));

		public Language CurrentLanguage
		{
			get { return (Language) GetValue(CurrentLanguageProperty); }
			set { SetValue(CurrentLanguageProperty, value); }
		}

		/// <summary>
		/// A language change is not handled here. It is re-raised as the CurrentLanguageChanged
		/// routed event for listeners.
		/// </summary>
		public static readonly DependencyProperty CurrentLanguageProperty = DependencyProperty.Register("CurrentLanguage", typeof (Language), typeof (ShortcutDialog), new UIPropertyMetadata(null, HandleCurrentLanguageChanged));

		public Icon ShortcutIcon
		{
			get { return (Icon) GetValue(ShortcutIconProperty); }
			set { SetValue(ShortcutIconProperty, value); }
		}

		public static readonly DependencyProperty ShortcutIconProperty = DependencyProperty.Register("ShortcutIcon", typeof (Icon), typeof (ShortcutDialog), new UIPropertyMetadata(null));

		public string NewQuickCategoryName
		{
			get { return (string) GetValue(NewQuickCategoryNameProperty); }
			set { SetValue(NewQuickCategoryNameProperty, value); }
		}

		/// <summary>
		/// Any edit of the quick category name hides the error popups.
		/// </summary>
		public static readonly DependencyProperty NewQuickCategoryNameProperty = DependencyProperty.Register("NewQuickCategoryName", typeof (string), typeof (ShortcutDialog), new UIPropertyMetadata(string.Empty, HandleNewQuickCategoryNameChange));

		public string UserName
		{
			get { return (string) GetValue(UserNameProperty); }
			set { SetValue(UserNameProperty, value); }
		}

		public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register("UserName", typeof (string), typeof (ShortcutDialog), new UIPropertyMetadata(string.Empty));

		public LinkTemplate CurrentLinkTemplate
		{
			get { return (LinkTemplate) GetValue(CurrentLinkTemplateProperty); }
			set { SetValue(CurrentLinkTemplateProperty, value); }
		}

		/// <summary>
		/// When the new template has parameters, its first parameter name becomes
		/// PathEntryFieldName.
		/// </summary>
		public static readonly DependencyProperty CurrentLinkTemplateProperty = DependencyProperty.Register("CurrentLinkTemplate", typeof (LinkTemplate), typeof (ShortcutDialog), new UIPropertyMetadata(null, HandleCurrentLinkTemplateChange));

		public string PathEntryFieldName
		{
			get { return (string) GetValue(PathEntryFieldNameProperty); }
			set { SetValue(PathEntryFieldNameProperty, value); }
		}

		public static readonly DependencyProperty PathEntryFieldNameProperty = DependencyProperty.Register("PathEntryFieldName", typeof (string), typeof (ShortcutDialog), new UIPropertyMetadata(string.Empty));

		public bool IsLaunchLink
		{
			get { return (bool) GetValue(IsLaunchLinkProperty); }
			set { SetValue(IsLaunchLinkProperty, value); }
		}

		public static readonly DependencyProperty IsLaunchLinkProperty = DependencyProperty.Register("IsLaunchLink", typeof (bool), typeof (ShortcutDialog), new UIPropertyMetadata(false));

		public event RoutedEventHandler ShortcutCreating
		{
			add { AddHandler(ShortcutCreatingEvent, value); }
			remove { RemoveHandler(ShortcutCreatingEvent, value); }
		}

		/// <summary>
		/// All routed events here use Direct routing, so only handlers attached to this dialog
		/// receive them. A listener sets Handled to report success back to the raising method.
		/// </summary>
		public static readonly RoutedEvent ShortcutCreatingEvent = EventManager.RegisterRoutedEvent("ShortcutCreating", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler ShortcutDelete
		{
			add { AddHandler(ShortcutDeleteEvent, value); }
			remove { RemoveHandler(ShortcutDeleteEvent, value); }
		}

		public static readonly RoutedEvent ShortcutDeleteEvent = EventManager.RegisterRoutedEvent("ShortcutDelete", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler ShortcutChange
		{
			add { AddHandler(ShortcutChangeEvent, value); }
			remove { RemoveHandler(ShortcutChangeEvent, value); }
		}

		public static readonly RoutedEvent ShortcutChangeEvent = EventManager.RegisterRoutedEvent("ShortcutChange", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler CurrentLanguageChanged
		{
			add { AddHandler(CurrentLanguageChangedEvent, value); }
			remove { RemoveHandler(CurrentLanguageChangedEvent, value); }
		}

		public static readonly RoutedEvent CurrentLanguageChangedEvent = EventManager.RegisterRoutedEvent("CurrentLanguageChanged", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler SelectIcon
		{
			add { AddHandler(SelectIconEvent, value); }
			remove { RemoveHandler(SelectIconEvent, value); }
		}

		public static readonly RoutedEvent SelectIconEvent = EventManager.RegisterRoutedEvent("SelectIcon", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler CallHelp
		{
			add { AddHandler(CallHelpEvent, value); }
			remove { RemoveHandler(CallHelpEvent, value); }
		}

		public static readonly RoutedEvent CallHelpEvent = EventManager.RegisterRoutedEvent("CallHelp", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler AddNewCategoryQuickly
		{
			add { AddHandler(AddNewCategoryQuicklyEvent, value); }
			remove { RemoveHandler(AddNewCategoryQuicklyEvent, value); }
		}

		public static readonly RoutedEvent AddNewCategoryQuicklyEvent = EventManager.RegisterRoutedEvent("AddNewCategoryQuickly", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		public event RoutedEventHandler CallImportDialog
		{
			add { AddHandler(CallImportDialogEvent, value); }
			remove { RemoveHandler(CallImportDialogEvent, value); }
		}

		public static readonly RoutedEvent CallImportDialogEvent = EventManager.RegisterRoutedEvent("CallImportDialog", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (ShortcutDialog));

		/// <summary>
		/// True while the link template should follow the URL automatically.
		/// cbxLinkTemplates_DropDownClosed clears it when the user picks a template other than the
		/// best match for the URL.
		/// </summary>
		private bool _isAutoselectLinkTemplate = true;

		public ShortcutDialog()
		{
			InitializeComponent();
			// Puts the caret in the name box when the dialog opens.
			_textBox_ShortcutName.Focus();
			_cbxLinkTemplates.ItemsSource = LinkTemplatesManager.AllTemplates;
			if (_cbxLinkTemplates.Items != null)
			{
				// Sorts the template list by Name. The count check keeps a second sort description
				// from being added when the view already has one.
				ICollectionView view = CollectionViewSource.GetDefaultView(_cbxLinkTemplates.Items);
				if (view.SortDescriptions.Count == 0)
				{
					SortDescription description = new SortDescription("Name", ListSortDirection.Ascending);
					view.SortDescriptions.Add(description);
				}
			}
		}

		/// <summary>
		/// A null value is ignored, so clearing CurrentShortcut leaves the form fields as they
		/// were.
		/// </summary>
		private static void HandleCurrentShortcutChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
			{
				return;
			}
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				Shortcut currentShortcut = (Shortcut) e.NewValue;
				// ParentShortcut is set before the name and URL, so it is already in place when
				// their callbacks run. Setting ShortcutUrl can in turn select a link template.
				thisInstance.ParentShortcut = currentShortcut.Parent;
				thisInstance.ShortcutName = currentShortcut.Name;
				thisInstance.ShortcutUrl = currentShortcut.Url;
			}
		}

		/// <summary>
		/// This runs only for non-empty names and only once the path selector exists. It acts only
		/// when nothing is selected or the selection is a top-level letter category (Parent ==
		/// null); a nested selection is left alone.
		/// </summary>
		private static void ShortcutNameChangedHandler(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				string newShortcutName = e.NewValue as string;
				if (string.IsNullOrEmpty(newShortcutName)) return;

				if (thisInstance._shortcutPathSelector != null)
				{
					thisInstance.HideAllErrorMessages();
					Shortcut selectedShortcut = thisInstance._shortcutPathSelector.EvaluateSelectedShortcut();
					if (selectedShortcut == null || selectedShortcut.Parent == null)
					{
						// Example: the name "gmail" gives "g", which matches a letter category
						// named "G" case-insensitively. If "G" is already selected, the handler
						// returns; otherwise it selects "G" and shows the info popup.
						string strFirstLetter = newShortcutName[0].ToString();
						Shortcut shortcutLetter = thisInstance._shortcutPathSelector.LetterShortcuts.Find(sh => strFirstLetter.Equals(sh.Name, StringComparison.InvariantCultureIgnoreCase));
						if (shortcutLetter != null)
						{
							if (selectedShortcut != null && selectedShortcut.Id == shortcutLetter.Id)
							{
								return;
							}
							thisInstance._shortcutPathSelector.CurrentShortcut = shortcutLetter;
							thisInstance._textBlock_InfoMessage_CreateIn.Text = string.Format("Category has been changed to '{0}' - first letter of name.", shortcutLetter.Name);
							thisInstance._popup_InfoMessage_CreateIn.IsOpen = true;
							return;
						}

						// No letter category matched, for example a name starting with "9". The
						// error names the current language, or an empty string when there is none,
						// and the options expander is opened so the category selector can be seen.
						string languageName = (thisInstance.CurrentLanguage == null ? string.Empty : thisInstance.CurrentLanguage.Name);
						thisInstance._textBlock_ErrorMessage_ShortcutName.Text = string.Format(CulturedStringManager.Source.Shortcut_NameMustStartWithLetterOfAlphabet, languageName);
						thisInstance._popup_ErrorMessage_ShortcutName.IsOpen = true;
						thisInstance._expander_MoreOptions.IsExpanded = true;
						return;
					}
				}
			}
		}

		private static void HanlerShortcutUrlChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				string newShortcutUrl = e.NewValue as string;
				// While auto-selection is on, the best template for the new URL replaces the
				// current one. When no template fits, the current template is kept.
				if (thisInstance._isAutoselectLinkTemplate)
				{
					LinkTemplate linkTemplate = LinkTemplatesManager.FindMostAppropriate(newShortcutUrl);
					if (linkTemplate != null)
					{
						thisInstance.CurrentLinkTemplate = linkTemplate;
					}
				}
			}
		}

		private static void Handle_IsEditShortcutMode_Change(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				bool newValue = (bool) e.NewValue;
				thisInstance._button_Delete.Visibility = (newValue ? Visibility.Visible : Visibility.Collapsed);
				thisInstance._textBlock_Caption.Text = (newValue ? CulturedStringManager.Source.EditShortcutDialog_Caption : CulturedStringManager.Source.AddShortcutDialog_Caption);
				thisInstance._textBlock_CreateInCaption.Text = (newValue ? CulturedStringManager.Source.ShortcutDialog_MoveTo : CulturedStringManager.Source.ShortcutDialog_CreateIn);
				// The converter is called directly, with null parameters, to turn the caption just
				// set into the window title.
				DialogCaptionToTitleConverter converter = new DialogCaptionToTitleConverter();
				thisInstance.Title = (string) converter.Convert(thisInstance._textBlock_Caption.Text, null, null, null);
				thisInstance._textBlock_Add.Text = (newValue ? CulturedStringManager.Source.Button_Save : CulturedStringManager.Source.Button_Add);
			}
		}

		static void HandleCurrentLanguageChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				RoutedEventArgs newEventArgs = new RoutedEventArgs(ShortcutDialog.CurrentLanguageChangedEvent);
				thisInstance.RaiseEvent(newEventArgs);
				return;
			}
		}

		private static void HandleNewQuickCategoryNameChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				thisInstance.HideAllErrorMessages();
			}
		}

		private static void HandleCurrentLinkTemplateChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			ShortcutDialog thisInstance = source as ShortcutDialog;
			if (thisInstance != null)
			{
				LinkTemplate newLink = e.NewValue as LinkTemplate;
				// A template with no parameters leaves PathEntryFieldName at its previous value.
				if (newLink != null && newLink.ParametersNames.Length > 0)
				{
					thisInstance.PathEntryFieldName = newLink.ParametersNames[0];
				}
			}
		}

		private void OK_Button_Click(object sender, RoutedEventArgs e)
		{
			// Steps run in order: hide errors, normalize, validate name, validate category,
			// validate URL, and only then raise the event.
			HideAllErrorMessages();

			// Writing the trimmed name back fires ShortcutNameChangedHandler again, which can
			// change the category selection before it is read below.
			ShortcutName = ShortcutName.Trim();
			if (!string.IsNullOrEmpty(ShortcutUrl))
			{
				if (CurrentLinkTemplate != null)
				{
					// Example: a template with parameters ["query", "lang"] that requires applying
					// to the input "cats" produces GenerateLink(["cats", ""]). The first parameter
					// gets the typed text and the others stay empty.
					if (CurrentLinkTemplate.IsApplyTemplateRequired(ShortcutUrl) && CurrentLinkTemplate.ParametersNames.Length > 0)
					{
						//float parameters[0] using ShortcutUrl and add others as empty
						List<string> parameters = new List<string>();
						parameters.Add(ShortcutUrl);
						for (int i = 1; i < CurrentLinkTemplate.ParametersNames.Length; i++)
						{
							parameters.Add(string.Empty);
						}
						ShortcutUrl = CurrentLinkTemplate.GenerateLink(parameters.ToArray());
					}
				}
				else
				{
					// With no template selected, the URL only goes through SimpleUrlCorrection.
					ShortcutUrl = Core.UrlUtility.SimpleUrlCorrection(ShortcutUrl);
				}
			}

			if (string.IsNullOrEmpty(ShortcutName))
			{
				_popup_ErrorMessage_ShortcutName.IsOpen = true;
				_textBlock_ErrorMessage_ShortcutName.Text = CulturedStringManager.Source.Shortcut_NameIsNotSpecified;
				return;
			}
			// Names longer than 200 characters (after trimming) are rejected.
			if (ShortcutName.Length > 200)
			{
				_popup_ErrorMessage_ShortcutName.IsOpen = true;
				_textBlock_ErrorMessage_ShortcutName.Text = CulturedStringManager.Source.Shortcut_NameTooLong;
				return;
			}

			// ParentShortcut is read again from the selector here, so the parent used is the
			// selection at the moment of confirming.
			ParentShortcut = _shortcutPathSelector.EvaluateSelectedShortcut();
			if (ParentShortcut == null)
			{
				string strEmptyCreateIn = CulturedStringManager.Source.Shortcut_EmptyCreateIn;
				_textBlock_ErrorMessage_CreateIn.Text = strEmptyCreateIn;
				_popup_ErrorMessage_CreateIn.IsOpen = true;
				return;
			}
			// A top-level parent is a letter category, and the name must start with it
			// case-insensitively. Under parent "G", "gmail" passes and "Mail" fails. Nested
			// parents have no prefix rule.
			if (ParentShortcut.Parent == null && !ShortcutName.StartsWith(ParentShortcut.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				_textBlock_ErrorMessage_ShortcutName.Text = string.Format(CulturedStringManager.Source.Shortcut_NameMustStartWith, ParentShortcut.Name);
				_popup_ErrorMessage_ShortcutName.IsOpen = true;
				return;
			}
			if (!string.IsNullOrEmpty(ShortcutUrl) && CurrentLinkTemplate != null)
			{
				// The check runs on the URL as normalized above, not on the raw input.
				bool result = CurrentLinkTemplate.RecognizeString(ShortcutUrl);
				if (!result)
				{
					_textBlock_ErrorMessage_ShortcutUrl.Text = string.Format(CulturedStringManager.Source.RunUrl_Err_WebAddressHasWrongFormat, ShortcutUrl);
					_popup_ErrorMessage_ShortcutUrl.IsOpen = true;
					return;
				}
			}

			// Edit mode raises ShortcutChange, otherwise ShortcutCreating. If no listener sets
			// Handled, the dialog stays open.
			RoutedEventArgs eventArgs = (IsEditShortcutMode ? new RoutedEventArgs(ShortcutChangeEvent) : new RoutedEventArgs(ShortcutCreatingEvent));
			RaiseEvent(eventArgs);
			if (eventArgs.Handled)
			{
				DialogResult = true;
			}
		}

		/// <summary>
		/// Closes the name, URL and quick-category error popups. The category error popup is not
		/// among them.
		/// </summary>
		private void HideAllErrorMessages()
		{
			_popup_ErrorMessage_ShortcutName.IsOpen = false;
			_popup_ErrorMessage_ShortcutUrl.IsOpen = false;
			_popup_ErrorMessage_NewQuickCategoryName.IsOpen = false;
		}

		private void Delete_Button_Click(object sender, RoutedEventArgs e)
		{
			// Refreshes ParentShortcut from the selector so delete listeners see the current
			// selection. The dialog closes only if a listener handles the event.
			ParentShortcut = _shortcutPathSelector.EvaluateSelectedShortcut();
			RoutedEventArgs eventArgs = new RoutedEventArgs(ShortcutDeleteEvent);
			RaiseEvent(eventArgs);
			if (eventArgs.Handled)
			{
				DialogResult = true;
			}
		}

		private void Button_SelectIcon_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs eventArgs = new RoutedEventArgs(SelectIconEvent);
			RaiseEvent(eventArgs);
			// Passing the listener's Handled flag to the click event stops further handling of the
			// click once the icon request was served.
			e.Handled = eventArgs.Handled;
		}

		private void Button_ClearIcon_Click(object sender, RoutedEventArgs e)
		{
			// Clearing the icon needs no listener, since only the bound property changes.
			ShortcutIcon = null;
		}

		private void Button_AddNewCategory_Click(object sender, RoutedEventArgs e)
		{
			// Opens the inline popup for a new category and moves focus into its name box.
			_popupQuickCategory.IsOpen = true;
			_textBox_NewQuickCategoryName.Focus();
		}

		/// <summary>
		/// This uses the same name length and letter prefix rules as the confirm handler. Category
		/// problems are shown in message boxes here rather than popups.
		/// </summary>
		private void Button_AddNewCategoryConfirmed_Click(object sender, RoutedEventArgs e)
		{
			NewQuickCategoryName = NewQuickCategoryName.Trim();
			if (string.IsNullOrEmpty(NewQuickCategoryName))
			{
				_popup_ErrorMessage_NewQuickCategoryName.IsOpen = true;
				_textBlock_ErrorMessage_NewQuickCategoryName.Text = CulturedStringManager.Source.Shortcut_NameIsNotSpecified;
				return;
			}
			if (NewQuickCategoryName.Length > 200)
			{
				_popup_ErrorMessage_NewQuickCategoryName.IsOpen = true;
				_textBlock_ErrorMessage_NewQuickCategoryName.Text = CulturedStringManager.Source.Shortcut_NameTooLong;
				return;
			}

			ParentShortcut = _shortcutPathSelector.EvaluateSelectedShortcut();
			if (ParentShortcut == null)
			{
				MessageBox.Show(CulturedStringManager.Source.Shortcut_EmptyCreateIn, CulturedStringManager.Source.AddShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (ParentShortcut.Parent == null && !NewQuickCategoryName.StartsWith(ParentShortcut.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				MessageBox.Show(string.Format(CulturedStringManager.Source.Shortcut_NameMustStartWith, ParentShortcut.Name), CulturedStringManager.Source.AddShortcutDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			// The event is raised whether or not a listener handles it, and the popup is closed
			// and reset in both cases.
			RoutedEventArgs eventArgs = new RoutedEventArgs(AddNewCategoryQuicklyEvent);
			RaiseEvent(eventArgs);

			_popupQuickCategory.IsOpen = false;
			// Resetting the name fires HandleNewQuickCategoryNameChange, which hides any error
			// popups, and focus goes back to the shortcut name.
			NewQuickCategoryName = string.Empty;
			_textBox_ShortcutName.Focus();
		}

		private void Button_AddNewCategoryCanceled_Click(object sender, RoutedEventArgs e)
		{
			_popupQuickCategory.IsOpen = false;
			// Cancelling discards the typed name but leaves the dialog open.
			NewQuickCategoryName = string.Empty;
		}

		private void cbxLinkTemplates_DropDownClosed(object sender, EventArgs e)
		{
			// Example: the URL best matches template A and the user picks B, so auto-selection
			// turns off and later URL edits no longer replace B. Picking A again, or a URL with no
			// match, turns it back on.
			LinkTemplate linkTemplate = LinkTemplatesManager.FindMostAppropriate(ShortcutUrl);
			if (linkTemplate != null && CurrentLinkTemplate != linkTemplate)
			{
				_isAutoselectLinkTemplate = false;
			}
			else
			{
				_isAutoselectLinkTemplate = true;
			}
		}

		private void Button_Import_Click(object sender, RoutedEventArgs e)
		{
			// For a dialog shown with ShowDialog, setting DialogResult closes it. Only then is the
			// import request raised for listeners.
			this.DialogResult = false;
			RoutedEventArgs eventArgs = new RoutedEventArgs(ShortcutDialog.CallImportDialogEvent);
			RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Re-reads the selected category into ParentShortcut. It does nothing when the selector is
		/// absent.
		/// </summary>
		public void EvaluateParentShortcut()
		{
			if (_shortcutPathSelector != null)
			{
				ParentShortcut = _shortcutPathSelector.EvaluateSelectedShortcut();
			}
		}

		/// <summary>
		/// Sets the parent directly without evaluating the selector. The selector is updated only
		/// when its current shortcut is a different reference, so an equal selection is not
		/// re-assigned.
		/// </summary>
		public void SetParentShortcutForced(Shortcut aShortcut)
		{
			ParentShortcut = aShortcut;
			if (_shortcutPathSelector != null && _shortcutPathSelector.CurrentShortcut != aShortcut)
			{
				_shortcutPathSelector.CurrentShortcut = aShortcut;
			}
		}

		public ShortcutPathSelector GetPathSelector()
		{
			return _shortcutPathSelector;
		}

		/// <summary>
		/// The help command is forwarded as CallHelp, and its Handled flag is copied back to the
		/// command event.
		/// </summary>
		private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			RoutedEventArgs eventArgs = new RoutedEventArgs(CallHelpEvent);
			RaiseEvent(eventArgs);
			e.Handled = eventArgs.Handled;
		}
	}   
}
