/*
 * Code-behind for a modal WPF dialog where the user picks which sources to import and supplies the
 * inputs some of them need. Each source has a pair of dependency properties: an IsAvailable flag
 * that defaults to true and an IsImport flag that defaults to false. Continue first checks that at
 * least one IsImport flag is set, then checks the folder and Google fields. If all pass, it locks
 * the inputs, shows the progress grid, and raises BeforeBuildFavorites and then
 * DoBuildFavoritesList. The dialog then stays open until the code that handles the build calls
 * DoClose, which raises AfterBuildFavorites and sets the DialogResult. Cancel raises
 * CancelBuildFavoritesList and closes the dialog with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Forms;

// FolderBrowserDialog


using RenmeVio.Core;
using RenmeVio.Localization;

namespace RenmeVio.UI
{
	/// <summary>
	/// Interaction logic for PreImportDialog.xaml
	/// </summary>
	public partial class PreImportDialog : Window
	{
		/// <summary>
		/// Direct routing means only handlers attached to the dialog itself receive the Do and
		/// Cancel requests. Unlike the two events below, these are not bubbled to ancestor
		/// elements.
		/// </summary>
		public static readonly RoutedEvent DoBuildFavoritesListEvent = EventManager.RegisterRoutedEvent("DoBuildFavoritesList", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PreImportDialog));
		public static readonly RoutedEvent CancelBuildFavoritesListEvent = EventManager.RegisterRoutedEvent("CancelBuildFavoritesList", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PreImportDialog));

		/// <summary>
		/// The Before and After notifications use bubble routing, so they start at the dialog and
		/// travel up its element tree. They carry a plain RoutedEventArgs with no payload.
		/// </summary>
		public static readonly RoutedEvent BeforeBuildFavoritesEvent = EventManager.RegisterRoutedEvent("BeforeBuildFavorites", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreImportDialog));
		public static readonly RoutedEvent AfterBuildFavoritesEvent = EventManager.RegisterRoutedEvent("AfterBuildFavorites", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreImportDialog));

		/// <summary>
		/// These CLR event wrappers forward add and remove to AddHandler and RemoveHandler.
		/// Handlers are therefore stored by the routed-event system rather than in a delegate
		/// field, and subscribing with += or from XAML ends up in the same place.
		/// </summary>
		public event RoutedEventHandler DoBuildFavoritesList
		{
			add { AddHandler(PreImportDialog.DoBuildFavoritesListEvent, value); }
			remove { RemoveHandler(PreImportDialog.DoBuildFavoritesListEvent, value); }
		}
		public event RoutedEventHandler CancelBuildFavoritesList
		{
			add { AddHandler(PreImportDialog.CancelBuildFavoritesListEvent, value); }
			remove { RemoveHandler(PreImportDialog.CancelBuildFavoritesListEvent, value); }
		}

		public event RoutedEventHandler BeforeBuildFavorites
		{
			add { AddHandler(PreImportDialog.BeforeBuildFavoritesEvent, value); }
			remove { RemoveHandler(PreImportDialog.BeforeBuildFavoritesEvent, value); }
		}
		public event RoutedEventHandler AfterBuildFavorites
		{
			add { AddHandler(PreImportDialog.AfterBuildFavoritesEvent, value); }
			remove { RemoveHandler(PreImportDialog.AfterBuildFavoritesEvent, value); }
		}

		#region Properties

			/// <summary>
			/// The default caption is read from CulturedStringManager.Source once, when this static
			/// field is initialised. Every dialog that never sets Caption keeps that first string.
			/// </summary>
			public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(String),
				typeof(PreImportDialog), new UIPropertyMetadata(CulturedStringManager.Source.PreImportFavoritesDialog_Caption));
			public String Caption
			{
				get { return ((String)GetValue(CaptionProperty)); }
				set { SetValue(CaptionProperty, value); }
			}

			/// <summary>
			/// None of the IsAvailable flags are read anywhere in this class. Only the IsImport
			/// flags feed GetNumberOfSelected and the checks in Button_Continue_Click.
			/// </summary>
			public static readonly DependencyProperty IsAvailableImportRecommendedProperty = DependencyProperty.Register("IsAvailableImportRecommended", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportRecommended
			{
				get { return ((Boolean)GetValue(IsAvailableImportRecommendedProperty)); }
				set { SetValue(IsAvailableImportRecommendedProperty, value); }
			}

			/// <summary>
			/// IsImportRecommended counts as a selected source just like the others, so checking it
			/// alone is enough to pass the zero-selection check.
			/// </summary>
			public static readonly DependencyProperty IsImportRecommendedProperty = DependencyProperty.Register("IsImportRecommended", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportRecommended
			{
				get { return ((Boolean)GetValue(IsImportRecommendedProperty)); }
				set { SetValue(IsImportRecommendedProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportIEFavoritesProperty = DependencyProperty.Register("IsAvailableImportIEFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportIEFavorites
			{
				get { return ((Boolean)GetValue(IsAvailableImportIEFavoritesProperty)); }
				set { SetValue(IsAvailableImportIEFavoritesProperty, value); }
			}
			public static readonly DependencyProperty IsImportIEFavoritesProperty = DependencyProperty.Register("IsImportIEFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportIEFavorites
			{
				get { return ((Boolean)GetValue(IsImportIEFavoritesProperty)); }
				set { SetValue(IsImportIEFavoritesProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportFirefoxFavoritesProperty = DependencyProperty.Register("IsAvailableImportFirefoxFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportFirefoxFavorites
			{
				get { return ((Boolean)GetValue(IsAvailableImportFirefoxFavoritesProperty)); }
				set { SetValue(IsAvailableImportFirefoxFavoritesProperty, value); }
			}
			public static readonly DependencyProperty IsImportFirefoxFavoritesProperty = DependencyProperty.Register("IsImportFirefoxFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportFirefoxFavorites
			{
				get { return ((Boolean)GetValue(IsImportFirefoxFavoritesProperty)); }
				set { SetValue(IsImportFirefoxFavoritesProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportOperaFavoritesProperty = DependencyProperty.Register("IsAvailableImportOperaFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportOperaFavorites
			{
				get { return ((Boolean)GetValue(IsAvailableImportOperaFavoritesProperty)); }
				set { SetValue(IsAvailableImportOperaFavoritesProperty, value); }
			}
			public static readonly DependencyProperty IsImportOperaFavoritesProperty = DependencyProperty.Register("IsImportOperaFavorites", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportOperaFavorites
			{
				get { return ((Boolean)GetValue(IsImportOperaFavoritesProperty)); }
				set { SetValue(IsImportOperaFavoritesProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportAllProgramsProperty = DependencyProperty.Register("IsAvailableImportAllPrograms", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportAllPrograms
			{
				get { return ((Boolean)GetValue(IsAvailableImportAllProgramsProperty)); }
				set { SetValue(IsAvailableImportAllProgramsProperty, value); }
			}
			public static readonly DependencyProperty IsImportAllProgramsProperty = DependencyProperty.Register("IsImportAllPrograms", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportAllPrograms
			{
				get { return ((Boolean)GetValue(IsImportAllProgramsProperty)); }
				set { SetValue(IsImportAllProgramsProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportFolderProperty = DependencyProperty.Register("IsAvailableImportFolder", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportFolder
			{
				get { return ((Boolean)GetValue(IsAvailableImportFolderProperty)); }
				set { SetValue(IsAvailableImportFolderProperty, value); }
			}
			public static readonly DependencyProperty IsImportFolderProperty = DependencyProperty.Register("IsImportFolder", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportFolder
			{
				get { return ((Boolean)GetValue(IsImportFolderProperty)); }
				set { SetValue(IsImportFolderProperty, value); }
			}
			// FolderToImport
			public static readonly DependencyProperty FolderToImportProperty = DependencyProperty.Register("FolderToImport", typeof(String),
				typeof(PreImportDialog), new UIPropertyMetadata(String.Empty));
			/// <summary>
			/// FolderToImport defaults to an empty string and is filled in by
			/// Button_BrowseLocalFolder_Click. Continue treats null or empty as missing only when
			/// IsImportFolder is true. The path is never checked for existence here.
			/// </summary>
			public String FolderToImport
			{
				get { return ((String)GetValue(FolderToImportProperty)); }
				set { SetValue(FolderToImportProperty, value); }
			}

			public static readonly DependencyProperty IsAvailableImportDesktopShortcutsProperty = DependencyProperty.Register("IsAvailableImportDesktopShortcuts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportDesktopShortcuts
			{
				get { return ((Boolean)GetValue(IsAvailableImportDesktopShortcutsProperty)); }
				set { SetValue(IsAvailableImportDesktopShortcutsProperty, value); }
			}
			public static readonly DependencyProperty IsImportDesktopShortcutsProperty = DependencyProperty.Register("IsImportDesktopShortcuts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportDesktopShortcuts
			{
				get { return ((Boolean)GetValue(IsImportDesktopShortcutsProperty)); }
				set { SetValue(IsImportDesktopShortcutsProperty, value); }
			}

			// IsAvailableImportGoogleContacts
			public static readonly DependencyProperty IsAvailableImportGoogleContactsProperty = DependencyProperty.Register("IsAvailableImportGoogleContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportGoogleContacts
			{
				get { return ((Boolean)GetValue(IsAvailableImportGoogleContactsProperty)); }
				set { SetValue(IsAvailableImportGoogleContactsProperty, value); }
			}
			// IsImportGoogleContacts
			public static readonly DependencyProperty IsImportGoogleContactsProperty = DependencyProperty.Register("IsImportGoogleContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportGoogleContacts
			{
				get { return ((Boolean)GetValue(IsImportGoogleContactsProperty)); }
				set { SetValue(IsImportGoogleContactsProperty, value); }
			}

			// IsAvailableImportGoogleCall
			public static readonly DependencyProperty IsAvailableImportGoogleCallProperty = DependencyProperty.Register("IsAvailableImportGoogleCall", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportGoogleCall
			{
				get { return ((Boolean)GetValue(IsAvailableImportGoogleCallProperty)); }
				set { SetValue(IsAvailableImportGoogleCallProperty, value); }
			}
			// IsImportGoogleCall
			public static readonly DependencyProperty IsImportGoogleCallProperty = DependencyProperty.Register("IsImportGoogleCall", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportGoogleCall
			{
				get { return ((Boolean)GetValue(IsImportGoogleCallProperty)); }
				set { SetValue(IsImportGoogleCallProperty, value); }
			}

			// IsAvailableImportGoogleChat
			public static readonly DependencyProperty IsAvailableImportGoogleChatProperty = DependencyProperty.Register("IsAvailableImportGoogleChat", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportGoogleChat
			{
				get { return ((Boolean)GetValue(IsAvailableImportGoogleChatProperty)); }
				set { SetValue(IsAvailableImportGoogleChatProperty, value); }
			}
			// IsImportGoogleChat
			public static readonly DependencyProperty IsImportGoogleChatProperty = DependencyProperty.Register("IsImportGoogleChat", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportGoogleChat
			{
				get { return ((Boolean)GetValue(IsImportGoogleChatProperty)); }
				set { SetValue(IsImportGoogleChatProperty, value); }
			}

			// GoogleLogin
			public static readonly DependencyProperty GoogleLoginProperty = DependencyProperty.Register("GoogleLogin", typeof(String),
				typeof(PreImportDialog), new UIPropertyMetadata(String.Empty));
			/// <summary>
			/// GoogleLogin is required only when IsImportGoogleContacts is set. Selecting Google
			/// call or chat alone never triggers the login or password checks.
			/// </summary>
			public String GoogleLogin
			{
				get { return ((String)GetValue(GoogleLoginProperty)); }
				set { SetValue(GoogleLoginProperty, value); }
			}
			// GooglePassword
			public String GooglePassword
			{
				// The password is read straight from _passwordBox_Google rather than stored in a
				// dependency property, so it cannot be bound. It returns an empty string when that
				// field is null, as it is before InitializeComponent has connected it.
				get
				{
					if (_passwordBox_Google == null) return (String.Empty);
					return (_passwordBox_Google.Password);
				}
			}

			// IsAvailableImportSkypeCallContacts
			public static readonly DependencyProperty IsAvailableImportSkypeCallContactsProperty = DependencyProperty.Register("IsAvailableImportSkypeCallContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportSkypeCallContacts
			{
				get { return ((Boolean)GetValue(IsAvailableImportSkypeCallContactsProperty)); }
				set { SetValue(IsAvailableImportSkypeCallContactsProperty, value); }
			}
			// IsImportSkypeCallContacts
			public static readonly DependencyProperty IsImportSkypeCallContactsProperty = DependencyProperty.Register("IsImportSkypeCallContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportSkypeCallContacts
			{
				get { return ((Boolean)GetValue(IsImportSkypeCallContactsProperty)); }
				set { SetValue(IsImportSkypeCallContactsProperty, value); }
			}

			// IsAvailableImportSkypeChatContacts
			public static readonly DependencyProperty IsAvailableImportSkypeChatContactsProperty = DependencyProperty.Register("IsAvailableImportSkypeChatContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportSkypeChatContacts
			{
				get { return ((Boolean)GetValue(IsAvailableImportSkypeChatContactsProperty)); }
				set { SetValue(IsAvailableImportSkypeChatContactsProperty, value); }
			}
			// IsImportSkypeChatContacts
			public static readonly DependencyProperty IsImportSkypeChatContactsProperty = DependencyProperty.Register("IsImportSkypeChatContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportSkypeChatContacts
			{
				get { return ((Boolean)GetValue(IsImportSkypeChatContactsProperty)); }
				set { SetValue(IsImportSkypeChatContactsProperty, value); }
			}

			// IsAvailableImportOutlookContacts
			public static readonly DependencyProperty IsAvailableImportOutlookContactsProperty = DependencyProperty.Register("IsAvailableImportOutlookContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportOutlookContacts
			{
				get { return ((Boolean)GetValue(IsAvailableImportOutlookContactsProperty)); }
				set { SetValue(IsAvailableImportOutlookContactsProperty, value); }
			}
			// IsImportOutlookContacts
			public static readonly DependencyProperty IsImportOutlookContactsProperty = DependencyProperty.Register("IsImportOutlookContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportOutlookContacts
			{
				get { return ((Boolean)GetValue(IsImportOutlookContactsProperty)); }
				set { SetValue(IsImportOutlookContactsProperty, value); }
			}

			// IsAvailableImportWindowsContacts
			public static readonly DependencyProperty IsAvailableImportWindowsContactsProperty = DependencyProperty.Register("IsAvailableImportWindowsContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(true));
			public Boolean IsAvailableImportWindowsContacts
			{
				get { return ((Boolean)GetValue(IsAvailableImportWindowsContactsProperty)); }
				set { SetValue(IsAvailableImportWindowsContactsProperty, value); }
			}
			// IsImportWindowsContacts
			public static readonly DependencyProperty IsImportWindowsContactsProperty = DependencyProperty.Register("IsImportWindowsContacts", typeof(Boolean),
				typeof(PreImportDialog), new UIPropertyMetadata(false));
			public Boolean IsImportWindowsContacts
			{
				get { return ((Boolean)GetValue(IsImportWindowsContactsProperty)); }
				set { SetValue(IsImportWindowsContactsProperty, value); }
			}

			/// <summary>
			/// The default List instance in this metadata is created once and shared by every
			/// dialog that never assigns the property. Adding items to it without first assigning a
			/// new list changes the list that all such dialogs see.
			/// </summary>
			public static readonly DependencyProperty AvailableFavoritesSourcesProperty = DependencyProperty.Register("AvailableFavoritesSources", typeof(List<FavoritesSource>),
				typeof(PreImportDialog), new UIPropertyMetadata(new List<FavoritesSource>()));
			public List<FavoritesSource> AvailableFavoritesSources
			{
				get { return ((List<FavoritesSource>)GetValue(AvailableFavoritesSourcesProperty)); }
				set { SetValue(AvailableFavoritesSourcesProperty, value); }
			}

		#endregion Properties

		/// <summary>
		/// InitializeComponent loads the XAML and connects the named fields that the handlers below
		/// use, such as _grid_Process, _popup_ErrorMessage_* and _passwordBox_Google.
		/// </summary>
		public PreImportDialog()
		{
			this.InitializeComponent();
		}

		

		/// <summary>
		/// The cancel event is raised before DialogResult is set. Setting DialogResult closes the
		/// window, so handlers still run while the dialog is open. Setting it requires that the
		/// window was opened with ShowDialog.
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs routedEventArgs = new RoutedEventArgs(PreImportDialog.CancelBuildFavoritesListEvent);
			this.RaiseEvent(routedEventArgs);

			this.DialogResult = false;
		}

		/// <summary>
		/// Validation has two gates before anything is started: first a count of the selected
		/// sources, then the per-field checks. Only when both pass does the build get requested.
		/// </summary>
		private void Button_Continue_Click(object sender, RoutedEventArgs e)
		{
			// With nothing selected the user gets a modal message box, and no field popups are
			// opened. For example, all fourteen IsImport flags false gives a count of 0, which
			// returns here.
			if (GetNumberOfSelected() == 0) // No favorites sources were selected
			{
				System.Windows.MessageBox.Show(CulturedStringManager.Source.PreImportFavorites_ErrNoSource, CulturedStringManager.Source.PreImportFavoritesDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			// This flag collects every field error before returning, so all of the relevant popups
			// open on one click instead of one per attempt.
			Boolean bHasMinorErrors = false;
			// Local folder (what's inside)
			if (this.IsImportFolder && String.IsNullOrEmpty(this.FolderToImport))
			{
				// A folder error is raised only when folder import is selected and the path is
				// null or empty. Any non-empty path passes.
				_textBlock_ErrorMessage_FolderToImport.Text = "Not specified";
				_popup_ErrorMessage_FolderToImport.IsOpen = true;
				bHasMinorErrors = true;
			}
			// Google Login
			if (this.IsImportGoogleContacts && String.IsNullOrEmpty(this.GoogleLogin))
			{
				// For Google contacts both the login and the password are needed. Each one gets
				// its own popup, so both can show at once.
				_textBlock_ErrorMessage_GoogleLogin.Text = "Not specified";
				_popup_ErrorMessage_GoogleLogin.IsOpen = true;
				bHasMinorErrors = true;
			}
			// Google Password
			if (this.IsImportGoogleContacts && String.IsNullOrEmpty(this.GooglePassword))
			{
				// Because GooglePassword returns an empty string when the password box field is
				// null, a missing box is also reported as not specified.
				_textBlock_ErrorMessage_GooglePassword.Text = "Not specified";
				_popup_ErrorMessage_GooglePassword.IsOpen = true;
				bHasMinorErrors = true;
			}
			
			// On any field error the method stops with the inputs still enabled and no events
			// raised, so the user can correct the fields and press Continue again.
			if (bHasMinorErrors) return;



			// The source grid and the Continue button are disabled so the selection cannot change
			// and Continue cannot be pressed again while the build is pending. The process grid is
			// then made visible.
			_grid_SelectSources.IsEnabled = false;
			_button_Continue.IsEnabled = false;
			_grid_Process.Visibility = Visibility.Visible;

			// Before bubbles first so listeners can prepare. The direct Do event then asks the
			// handler on the dialog to run the build. Neither event closes the dialog; only
			// DoClose or Cancel does.
			this.RaiseEvent(new RoutedEventArgs(PreImportDialog.BeforeBuildFavoritesEvent));


			this.RaiseEvent(new RoutedEventArgs(PreImportDialog.DoBuildFavoritesListEvent));
		}

		/// <summary>
		/// Adds 1 for each true IsImport flag, fourteen in all, so the result ranges from 0 to 14.
		/// For example, Firefox and Folder checked gives 2. The caller only distinguishes zero from
		/// non-zero. IsAvailable flags are ignored, so a source marked unavailable but still
		/// flagged for import is counted.
		/// </summary>
		private int GetNumberOfSelected()
		{
			int iRes = 0;
			iRes += IsImportAllPrograms ? 1 : 0;
			iRes += IsImportDesktopShortcuts ? 1 : 0;
			iRes += IsImportFirefoxFavorites ? 1 : 0;
			iRes += IsImportFolder ? 1 : 0;
			iRes += IsImportGoogleCall ? 1 : 0;
			iRes += IsImportGoogleChat ? 1 : 0;
			iRes += IsImportGoogleContacts ? 1 : 0;
			iRes += IsImportIEFavorites ? 1 : 0;
			iRes += IsImportOperaFavorites ? 1 : 0;
			iRes += IsImportOutlookContacts ? 1 : 0;
			iRes += IsImportRecommended ? 1 : 0;
			iRes += IsImportSkypeCallContacts ? 1 : 0;
			iRes += IsImportSkypeChatContacts ? 1 : 0;
			iRes += IsImportWindowsContacts ? 1 : 0;

			return iRes;
		}

		/// <summary>
		/// DoClose is the public exit point for the code that performs the build. It raises
		/// AfterBuildFavorites and hides the progress grid. It then passes bIsSuccessfullyBuilt on
		/// as the ShowDialog result, but only while the window is visible. After Cancel has already
		/// closed the dialog, IsVisible is false, so a late DoClose raises the event without
		/// setting DialogResult on a closed window.
		/// </summary>
		public void DoClose(Boolean bIsSuccessfullyBuilt)
		{
			RoutedEventArgs routedEventArgs = new RoutedEventArgs(PreImportDialog.AfterBuildFavoritesEvent);
			this.RaiseEvent(routedEventArgs);



			_grid_Process.Visibility = Visibility.Hidden;
			if (this.IsVisible)
				this.DialogResult = bIsSuccessfullyBuilt;
		}

		/// <summary>
		/// When any error popup closes, all three are closed together, so the error set is
		/// dismissed as a unit. Continue reopens whichever ones still apply.
		/// </summary>
		private void popupError_Closed(object sender, EventArgs e)
		{
			this._popup_ErrorMessage_FolderToImport.IsOpen = false;
			this._popup_ErrorMessage_GoogleLogin.IsOpen = false;
			this._popup_ErrorMessage_GooglePassword.IsOpen = false;
		}

		/// <summary>
		/// Opens the Windows Forms folder picker rooted at My Computer, with the current
		/// FolderToImport preselected.
		/// </summary>
		private void Button_BrowseLocalFolder_Click(object sender, RoutedEventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
			folderBrowserDialog.SelectedPath = this.FolderToImport;
			// Here DialogResult names the Windows Forms enum brought in by the using directive.
			// That is a different thing from this.DialogResult, the nullable bool on the WPF
			// window that is used elsewhere in this class.
			DialogResult dialogResult = folderBrowserDialog.ShowDialog();

			// Any result other than OK, such as Cancel, leaves FolderToImport unchanged.
			if (dialogResult != System.Windows.Forms.DialogResult.OK) return;

			this.FolderToImport = folderBrowserDialog.SelectedPath;
		}

	}
}
