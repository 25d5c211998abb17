using System;
using System.Windows.Controls;

using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Handler signature for events that carry a SearchProvider in
	/// SearchProviderContainedEventArgs.
	/// </summary>
	public delegate void SearchProviderContainedEventHandler
		(Object aObject,
		SearchProviderContainedEventArgs aEventArgs);
	
	/// <summary>
	/// Provides an argument stating which searche provider is concerned by the event. 
	/// </summary>
	public class SearchProviderContainedEventArgs : RoutedEventArgs
	{
		#region ..Fields..

		private SearchProvider _searchProvider;

		#endregion

		#region ..Constructor..

		public SearchProviderContainedEventArgs(RoutedEvent aRoutedEvent, SearchProvider aSearchProvider)
			: base(aRoutedEvent)
		{
			_searchProvider = aSearchProvider;
		}

		public SearchProviderContainedEventArgs(RoutedEvent aRoutedEvent, object aOriginalSource, SearchProvider aSearchProvider)
			: base(aRoutedEvent, aOriginalSource)
		{
			_searchProvider = aSearchProvider;
		}
		#endregion
		/// <summary>
		/// Gets the search provider contained in this event args.
		/// </summary>
		public SearchProvider SearchProvider
		{
			get
			{
				return _searchProvider;
			}
		}
	}

	/// <summary>
	/// The template may omit either part. The code checks for null, and the matching feature then
	/// does nothing.
	/// </summary>
	[TemplatePart(Name = "PART_ListBoxQuickSearch", Type = typeof(ListBox))]
	[TemplatePart(Name = "PART_ButtonManageSearchProviders", Type = typeof(Button))]
	public class SearchProvidersComboBox : ComboBox
	{
		#region ..Fields..

		//the routed event for adding search provider
		public static readonly RoutedEvent AddSearchProviderEvent;

		public event RoutedEventHandler AddSearchProvider
		{
			add
			{
				this.AddHandler(AddSearchProviderEvent, value);
			}
			remove
			{
				this.RemoveHandler(AddSearchProviderEvent, value);
			}
		}

		//the routed event for when we want to edit or delete a search provider.
		//this search provider will then be seemed by the followers of this event
		public static readonly RoutedEvent EditDeleteSearchProviderEvent;

		/// <summary>
		/// Both edit and delete requests go through this one event. The handler decides which
		/// action to take from the provider it receives.
		/// </summary>
		public event SearchProviderContainedEventHandler EditDeleteSearchProvider
		{
			add
			{
				this.AddHandler(EditDeleteSearchProviderEvent, value);
			}
			remove
			{
				this.RemoveHandler(EditDeleteSearchProviderEvent, value);
			}
		}

		//the routed event for when we want to do a quick search from the combobox
		public static readonly RoutedEvent QuickSearchEvent;

		public event RoutedEventHandler QuickSearch
		{
			add
			{
				this.AddHandler(QuickSearchEvent, value);
			}
			remove
			{
				this.RemoveHandler(QuickSearchEvent, value);
			}
		}

		//the listbox containing the quick searches
		private ListBox _listBox_QuickSearch;
		
		#endregion

		#region ..Constructors..

		/// <summary>
		/// The events are registered once per type in the static constructor. Registering the same
		/// name twice for this owner type would throw.
		/// </summary>
		static SearchProvidersComboBox()
		{
			//we initialize the RoutedEvents
			AddSearchProviderEvent = EventManager.RegisterRoutedEvent
				("AddSearchProvider", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SearchProvidersComboBox));

			EditDeleteSearchProviderEvent = EventManager.RegisterRoutedEvent
				("EditDeleteSearchProvider", RoutingStrategy.Direct, typeof(SearchProviderContainedEventHandler), typeof(SearchProvidersComboBox));

			QuickSearchEvent = EventManager.RegisterRoutedEvent
				("QuickSearch", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(SearchProvidersComboBox));

			//calling this tells the UI subsystem where to look for 
			//the template section for the SearchProvidersComboBox.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchProvidersComboBox),
				new FrameworkPropertyMetadata(typeof(SearchProvidersComboBox)));
		}

		#endregion

		#region ..methods..
		/// <summary>
		/// Called when a template part is applied. Here we use it to get the template items.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			//we get the manage search providers button and subscribe to its click event.
			Button buttonManageSearchProviders = GetTemplateChild("PART_ButtonManageSearchProviders") as Button;
			if (buttonManageSearchProviders != null)
			{
				// A template that is applied again would attach this handler again, so one click
				// would raise AddSearchProvider more than once.
				buttonManageSearchProviders.Click += new RoutedEventHandler(ButtonManageSearchProvider_Click);
			}

			//we get the quick search part given by the template
			_listBox_QuickSearch = GetTemplateChild("PART_ListBoxQuickSearch") as ListBox;
		}

		//applies the filter on the quicksearclistbox
		private void ApplyFilterForQuickSearch()
		{
			if (_listBox_QuickSearch != null)
			{
				//we get the view
				ICollectionView view = CollectionViewSource.GetDefaultView(_listBox_QuickSearch.Items);

				//we apply the filter
				view.Filter = FilterOutUnselectedSearchProviders;
			}
		}

		//filter conditions
		private bool FilterOutUnselectedSearchProviders(object item)
		{
			SearchProvider searchProvider = item as SearchProvider;
			return (searchProvider != null && searchProvider.IsQuicky);
		}
		
		/// <summary>
		/// Call when the control is fully initialized.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// Alphabetical sorting by name is added only when the default view has no sort yet, so
			// a sort set by the caller is kept.
			if (Items != null)
			{
				ICollectionView searchProviderView = CollectionViewSource.GetDefaultView(Items);
				if (searchProviderView.SortDescriptions.Count == 0)
				{
					SortDescription alphabeticalOrder = new SortDescription(SearchProvider.PropertyNameName, ListSortDirection.Ascending);
					searchProviderView.SortDescriptions.Add(alphabeticalOrder);
				}
			}
		}

		/// <summary>
		/// Called when the user clicks on the manage search providers button.
		/// </summary>
		private void ButtonManageSearchProvider_Click(object sender, RoutedEventArgs e)
		{
			// Although the button is named "manage", it raises the add request.
			RoutedEventArgs newEvent = new RoutedEventArgs(AddSearchProviderEvent);
			RaiseEvent(newEvent);

			//we tell the event is handled if the event handler decides so.
			e.Handled = newEvent.Handled;
		}

		
		/// <summary>
		/// Nothing is passed with this event. Handlers must read the current state, such as the
		/// selection, from the control.
		/// </summary>
		public void DoQuickSearch()
		{
			RoutedEventArgs newEvent = new RoutedEventArgs(QuickSearchEvent);
			RaiseEvent(newEvent);
		}

		public void DoEditDeleteSearchProvider(SearchProvider aSearchProvider)
		{
			SearchProviderContainedEventArgs newEvent = new SearchProviderContainedEventArgs(EditDeleteSearchProviderEvent, aSearchProvider);
			this.RaiseEvent(newEvent);
		}

		/// <summary>
		/// The provider is marked IsQuicky first so the quick-search filter does not hide it.
		/// Otherwise selecting it in the filtered list could have no effect. A null provider throws
		/// here, and nothing happens before the template is applied.
		/// </summary>
		public void SetSelection(SearchProvider aSearchProvider)
		{
			if (_listBox_QuickSearch != null)
			{
				if (!aSearchProvider.IsQuicky)
				{
					aSearchProvider.IsQuicky = true;
				}
				_listBox_QuickSearch.SelectedValue = aSearchProvider;
			}
		}

		#endregion
	}
}
