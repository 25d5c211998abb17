using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// The search bar: a provider combo box (PART_SearchProvidersComboBox), the query box
	/// (PART_TextBox_Query), the recent queries (PART_ComboBox_RecentQueries) and the search button
	/// (PART_Button_Search). The combo box's own Direct events are raised again on this bar with the
	/// combo box kept as OriginalSource.
	/// </summary>
	[TemplatePart(Name = "PART_SearchProvidersComboBox", Type = typeof(SearchProvidersComboBox))]
	[TemplatePart(Name = "PART_TextBox_Query", Type = typeof(TextBox))]
	[TemplatePart(Name = "PART_ComboBox_RecentQueries", Type = typeof(ComboBox))]
	[TemplatePart(Name = "PART_Button_Search", Type = typeof(Button))]
	public class SearchBarL : Control
	{
		#region Dependency properties

		/// <summary>
		/// Changing it raises SearchProviderChanged.
		/// </summary>
		public static readonly DependencyProperty CurrentSearchProviderProperty =
			DependencyProperty.Register("CurrentSearchProvider", typeof(SearchProvider), typeof(SearchBarL),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, HandleCurrentSearchProviderChanged));

		public SearchProvider CurrentSearchProvider
		{
			get { return (SearchProvider)GetValue(CurrentSearchProviderProperty); }
			set { SetValue(CurrentSearchProviderProperty, value); }
		}

		private static void HandleCurrentSearchProviderChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			SearchBarL searchBar = source as SearchBarL;
			if (searchBar != null)
			{
				searchBar.RaiseEvent(new RoutedEventArgs(SearchProviderChangedEvent));
			}
		}

		public static readonly DependencyProperty SearchProvidersProperty =
			DependencyProperty.Register("SearchProviders", typeof(IEnumerable<SearchProvider>), typeof(SearchBarL),
				new UIPropertyMetadata(null));

		public IEnumerable<SearchProvider> SearchProviders
		{
			get { return (IEnumerable<SearchProvider>)GetValue(SearchProvidersProperty); }
			set { SetValue(SearchProvidersProperty, value); }
		}

		public static readonly DependencyProperty SearchQueriesProperty =
			DependencyProperty.Register("SearchQueries", typeof(List<string>), typeof(SearchBarL),
				new UIPropertyMetadata(null));

		/// <summary>
		/// The recent search queries, most recent first.
		/// </summary>
		public List<string> SearchQueries
		{
			get { return (List<string>)GetValue(SearchQueriesProperty); }
			set { SetValue(SearchQueriesProperty, value); }
		}

		#endregion

		#region Routed events

		public static readonly RoutedEvent ExecuteSearchEvent = EventManager.RegisterRoutedEvent(
			"ExecuteSearch", RoutingStrategy.Direct, typeof(ExecuteSearchEventHandler), typeof(SearchBarL));

		/// <summary>
		/// Occurs when a user runs a search (button, Return key or a quick search button).
		/// </summary>
		public event ExecuteSearchEventHandler ExecuteSearch
		{
			add { AddHandler(ExecuteSearchEvent, value); }
			remove { RemoveHandler(ExecuteSearchEvent, value); }
		}

		public static readonly RoutedEvent SearchProviderChangedEvent = EventManager.RegisterRoutedEvent(
			"SearchProviderChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SearchBarL));

		public event RoutedEventHandler SearchProviderChanged
		{
			add { AddHandler(SearchProviderChangedEvent, value); }
			remove { RemoveHandler(SearchProviderChangedEvent, value); }
		}

		public static readonly RoutedEvent AddSearchProviderEvent = EventManager.RegisterRoutedEvent(
			"AddSearchProvider", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SearchBarL));

		public event RoutedEventHandler AddSearchProvider
		{
			add { AddHandler(AddSearchProviderEvent, value); }
			remove { RemoveHandler(AddSearchProviderEvent, value); }
		}

		public static readonly RoutedEvent EditDeleteSearchProviderEvent = EventManager.RegisterRoutedEvent(
			"EditDeleteSearchProvider", RoutingStrategy.Direct, typeof(SearchProviderContainedEventHandler), typeof(SearchBarL));

		public event SearchProviderContainedEventHandler EditDeleteSearchProvider
		{
			add { AddHandler(EditDeleteSearchProviderEvent, value); }
			remove { RemoveHandler(EditDeleteSearchProviderEvent, value); }
		}

		#endregion

		private SearchProvidersComboBox _comboBox_SearchProviders;
		private TextBox _textBox_Query;
		private ComboBox _comboBox_RecentQueries;

		static SearchBarL()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBarL), new FrameworkPropertyMetadata(typeof(SearchBarL)));
		}

		public SearchBarL()
		{
			SearchQueries = new List<string>();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A new template brings new parts; the old ones no longer report to this bar.
			if (_comboBox_SearchProviders != null)
			{
				_comboBox_SearchProviders.AddSearchProvider -= ComboBox_AddSearchProvider;
				_comboBox_SearchProviders.EditDeleteSearchProvider -= ComboBox_EditDeleteSearchProvider;
				_comboBox_SearchProviders.QuickSearch -= ComboBox_QuickSearch;
			}
			_comboBox_SearchProviders = GetTemplateChild("PART_SearchProvidersComboBox") as SearchProvidersComboBox;
			if (_comboBox_SearchProviders != null)
			{
				_comboBox_SearchProviders.AddSearchProvider += ComboBox_AddSearchProvider;
				_comboBox_SearchProviders.EditDeleteSearchProvider += ComboBox_EditDeleteSearchProvider;
				_comboBox_SearchProviders.QuickSearch += ComboBox_QuickSearch;
			}

			_textBox_Query = GetTemplateChild("PART_TextBox_Query") as TextBox;
			if (_textBox_Query != null)
				_textBox_Query.KeyDown += new KeyEventHandler(TextBoxQuery_KeyDown);

			_comboBox_RecentQueries = GetTemplateChild("PART_ComboBox_RecentQueries") as ComboBox;
			if (_comboBox_RecentQueries != null)
				_comboBox_RecentQueries.SelectionChanged += new SelectionChangedEventHandler(ComboBoxRecentQueries_SelectionChanged);

			Button buttonSearch = GetTemplateChild("PART_Button_Search") as Button;
			if (buttonSearch != null)
				buttonSearch.Click += new RoutedEventHandler(ButtonSearch_Click);
		}

		/// <summary>
		/// Returns the query typed in the bar, or an empty string before the template is applied.
		/// </summary>
		public string GetSearchQuery()
		{
			return (_textBox_Query != null) ? _textBox_Query.Text.Trim() : string.Empty;
		}

		private void DoExecuteSearch()
		{
			RaiseEvent(new ExecuteSearchEventArgs(ExecuteSearchEvent, GetSearchQuery(), CurrentSearchProvider));
		}

		private void ButtonSearch_Click(object sender, RoutedEventArgs e)
		{
			DoExecuteSearch();
			e.Handled = true;
		}

		private void TextBoxQuery_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				DoExecuteSearch();
				e.Handled = true;
			}
		}

		/// <summary>
		/// A recent query picked from the list goes into the query box; the list is then reset so the
		/// same query can be picked again.
		/// </summary>
		private void ComboBoxRecentQueries_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			string query = _comboBox_RecentQueries.SelectedItem as string;
			if (query != null)
			{
				if (_textBox_Query != null)
					_textBox_Query.Text = query;
				_comboBox_RecentQueries.SelectedIndex = -1;
			}
		}

		/// <summary>
		/// The combo box has already selected the clicked provider, which the template binds to
		/// CurrentSearchProvider, so the search runs with it.
		/// </summary>
		private void ComboBox_QuickSearch(object sender, RoutedEventArgs e)
		{
			DoExecuteSearch();
		}

		private void ComboBox_AddSearchProvider(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs(AddSearchProviderEvent, e.OriginalSource);
			RaiseEvent(newEventArgs);
			e.Handled = newEventArgs.Handled;
		}

		private void ComboBox_EditDeleteSearchProvider(object source, SearchProviderContainedEventArgs e)
		{
			SearchProviderContainedEventArgs newEventArgs = new SearchProviderContainedEventArgs(EditDeleteSearchProviderEvent, e.OriginalSource, e.SearchProvider);
			RaiseEvent(newEventArgs);
			e.Handled = newEventArgs.Handled;
		}
	}
}
