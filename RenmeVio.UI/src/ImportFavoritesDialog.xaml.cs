using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

using RenmeVio.Core;

namespace RenmeVio.UI
{
	#region public class ImportFavoritesDialog : Window

	/// <summary>
	/// Interaction logic for ImportFavoritesDialog.xaml
	/// </summary>
	public partial class ImportFavoritesDialog : Window
	{
		#region public event RoutedEventHandler ImportFavorites

		/// <summary>
		/// Direct routing: only handlers attached to this dialog itself receive the event, and it
		/// never bubbles to the owner window.
		/// </summary>
		public static readonly RoutedEvent ImportFavoritesEvent =
			EventManager.RegisterRoutedEvent("ImportFavorites", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ImportFavoritesDialog));
		/// <summary>
    /// Событие, возникающее, когда пользователь хочет импортировать выбранные избранные закладки.
    /// </summary>
    public event RoutedEventHandler ImportFavorites
		{
			add { AddHandler(ImportFavoritesEvent, value); }
			remove { RemoveHandler(ImportFavoritesEvent, value); }
		}

		#endregion

		#region public event RoutedEventHandler CallHelp

		public static readonly RoutedEvent CallHelpEvent =
			EventManager.RegisterRoutedEvent("CallHelp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ImportFavoritesDialog));
		/// <summary>
    /// Событие, возникающее, когда пользователь запрашивает справку.
    /// </summary>
    public event RoutedEventHandler CallHelp
		{
			add { AddHandler(CallHelpEvent, value); }
			remove { RemoveHandler(CallHelpEvent, value); }
		}

		#endregion

		#region public event RoutedEventHandler ClickLink

		public static readonly RoutedEvent ClickLinkEvent =
			EventManager.RegisterRoutedEvent("ClickLink", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ImportFavoritesDialog));
		/// <summary>
		/// Occurs, when a user clicks a link in the dialog.
		/// </summary>
		public event RoutedEventHandler ClickLink
		{
			add { AddHandler(ClickLinkEvent, value); }
			remove { RemoveHandler(ClickLinkEvent, value); }
		}

		#endregion

		#region public List<FavoritesSource> FavoritesSources

		/// <summary>
		/// The changed callback runs only when a new list is assigned. Adding to or removing from
		/// the current list does not recount NumberOfSelected.
		/// </summary>
		public static readonly DependencyProperty FavoritesSourcesProperty =
			DependencyProperty.Register("FavoritesSources", typeof(List<FavoritesSource>), typeof(ImportFavoritesDialog),
				new UIPropertyMetadata(new List<FavoritesSource>(), HandleFavoritesSourcesChange));

		/// <summary>
		/// A collection of all the Favorites that could be imported.
		/// </summary>
		public List<FavoritesSource> FavoritesSources
		{
			get { return (List<FavoritesSource>)this.GetValue(FavoritesSourcesProperty); }
			set { this.SetValue(FavoritesSourcesProperty, value); }
		}

		/// <summary>
		/// Recounts as soon as a new source list is assigned, so the counter is right before the
		/// user ticks anything.
		/// </summary>
		private static void HandleFavoritesSourcesChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			var dlg = source as ImportFavoritesDialog;
			if (dlg != null)
				dlg.RecalculateNumberOfFavorites();
		}

		#endregion

		#region public IEnumerable<Language> Languages

		public static readonly DependencyProperty LanguagesProperty =
			DependencyProperty.Register("Languages", typeof(IEnumerable<Language>), typeof(ImportFavoritesDialog),
				new UIPropertyMetadata(new List<Language>()));

		/// <summary>
		/// All languages available.
		/// </summary>
		public IEnumerable<Language> Languages
		{
			get { return (IEnumerable<Language>)this.GetValue(LanguagesProperty); }
			set { this.SetValue(LanguagesProperty, value); }
		}

		#endregion

		#region public Language PreferrableLanguage

		public static readonly DependencyProperty PreferrableLanguageProperty =
			DependencyProperty.Register("PreferrableLanguage", typeof(Language), typeof(ImportFavoritesDialog),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the language.
		/// </summary>
		public Language PreferrableLanguage
		{
			get { return (Language)this.GetValue(PreferrableLanguageProperty); }
			set { this.SetValue(PreferrableLanguageProperty, value); }
		}

		#endregion

		#region public int NumberOfSelected

		public static readonly DependencyProperty NumberOfSelectedProperty =
			DependencyProperty.Register("NumberOfSelected", typeof(int), typeof(ImportFavoritesDialog),
				new UIPropertyMetadata(0));

		/// <summary>
		/// Gets or sets the number of selected favorites.
		/// </summary>
		public int NumberOfSelected
		{
			get { return (int)this.GetValue(NumberOfSelectedProperty); }
			set { this.SetValue(NumberOfSelectedProperty, value); }
		}

		#endregion

		/// <summary>
    /// Initializes a new instance of the <see cref="ImportFavoritesDialog"/> class.
    /// </summary>
    public ImportFavoritesDialog()
    {
			InitializeComponent();

			// Expansion is tried on both Loaded and DataContextChanged, because the item
			// containers may not exist yet at either moment. Whichever call finds them does the
			// work.
			_treeView_Favorites.Loaded += new RoutedEventHandler(TreeView_Favorites_Loaded);
			_treeView_Favorites.DataContextChanged += new DependencyPropertyChangedEventHandler(TreeView_Favorites_DataContextChanged);
    }

		/// <summary>
    /// Handles the DataContextChanged event of the TreeView_Favorites control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    void TreeView_Favorites_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
			ExpandFirstLevelOfFavoritesTree();
		}

		/// <summary>
    /// Handles the Loaded event of the TreeView_Favorites control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    void TreeView_Favorites_Loaded(object sender, RoutedEventArgs e)
    {
			ExpandFirstLevelOfFavoritesTree();
		}

		/// <summary>
    /// Expands tree nodes (folders with Favorites).
    /// </summary>
    private void ExpandFirstLevelOfFavoritesTree()
    {
			// Before generation has started, ContainerFromItem yields no containers, so there is
			// nothing to expand yet.
			if (_treeView_Favorites == null ||
      	_treeView_Favorites.ItemContainerGenerator == null ||
      	_treeView_Favorites.ItemContainerGenerator.Status == GeneratorStatus.NotStarted)
      {
      	return;
      }

			foreach (object item in _treeView_Favorites.Items)
			{
				// Items whose container has not been generated give null and are skipped. Only
				// first-level source nodes are expanded.
				TreeViewItem element = _treeView_Favorites.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
				if (element != null)
				{
					element.IsExpanded = true;
				}
			}
		}

		#region Control Event Handlers

		/// <summary>
		/// The event is raised while the dialog is still open, so handlers can still read its
		/// state. Setting DialogResult afterwards closes the window, and this works only when it
		/// was shown with ShowDialog.
		/// </summary>
		private void Button_ImportFavorites_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs(ImportFavoritesEvent);
			this.RaiseEvent(args);

			e.Handled = args.Handled;
			this.DialogResult = true;
		}

		/// <summary>
		/// A source counts when IsSelected is true or null. Null is the indeterminate state of its
		/// three-state check box. Such a source adds all of its Favorites; a source set to false
		/// adds none. With no sources the list is empty.
		/// </summary>
		public List<Favorite> GetSelectedFavorites()
		{
			var favoritesToImport = new List<Favorite>();
			foreach (FavoritesSource favsource in this.FavoritesSources)
			{
				var sourceStatus = favsource.IsSelected;
				if (sourceStatus == true || sourceStatus == null)
				{
					favoritesToImport.AddRange(favsource.Favorites);
				}
			}
			return favoritesToImport;
		}

		/// <summary>
		/// Sums GetSelectedFavoritesCount over all sources. For example, 3, 0 and 2 give 5, and an
		/// empty source list gives 0.
		/// </summary>
		private void RecalculateNumberOfFavorites()
		{
			int numberOfSelected = 0;

			foreach (FavoritesSource favsource in this.FavoritesSources)
			{
				numberOfSelected += favsource.GetSelectedFavoritesCount();
			}

			this.NumberOfSelected = numberOfSelected;
		}

		#endregion

		#region Hyperlink Event Handlers

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			RecalculateNumberOfFavorites();
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			RecalculateNumberOfFavorites();
		}

		/// <summary>
		/// The clicked Hyperlink is passed as the event source, so handlers can reach the Favorite
		/// it is bound to.
		/// </summary>
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs
				(ClickLinkEvent, sender);
			this.RaiseEvent(args);
		}

		#endregion

		#region Commands

		/// <summary>
    /// Обработчик команды "Help".
    /// </summary>
    /// <param name="sender">Объект - источник события.</param>
    /// <param name="e">Параметры, связанные с событием.</param>
    private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
    {
			// Copying Handled back stops the Help command from routing further when a listener has
			// dealt with it.
			RoutedEventArgs args = new RoutedEventArgs(CallHelpEvent);
			this.RaiseEvent(args);
			e.Handled = args.Handled;
		}

		#endregion
  }

	#endregion
}
