/*
 * Carries a search query and the SearchProvider to run it with as routed event arguments; both are
 * set once at construction and only exposed read-only.
 */
using System.Windows;
using System.Windows.Controls;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	//- RenmeVio.UI.Controls.ExecuteSearchEventArgs -----------------------------
    public class ExecuteSearchEventArgs:RoutedEventArgs
	{
	    // given to subscribers to the control
	    // Description: Argument that is passed to an event, will contain the search information and the search provider to use.

        public ExecuteSearchEventArgs(RoutedEvent aRoutedEvent, string aSearchQuery, SearchProvider aSearchProvider) : base(aRoutedEvent) {
            _strSearchQuery = aSearchQuery;
            _searchProvider = aSearchProvider;
        }

        /// <summary>
        /// Same as the constructor above, but also hands the original source to the base
        /// RoutedEventArgs constructor.
        /// </summary>
        public ExecuteSearchEventArgs(RoutedEvent aRoutedEvent, object aOriginalSource, string aSearchQuery, SearchProvider aSearchProvider) : base(aRoutedEvent, aOriginalSource) {
            _strSearchQuery     = aSearchQuery;
            _searchProvider     = aSearchProvider;
        }

        #region Properties ---------------------------------------------- 

        public string SearchQuery {
            get { return _strSearchQuery; }
        }

        public SearchProvider SearchProvider {
            get { return _searchProvider; }
        }

        #endregion Properties
        
        #region Members ------------------------------------------------- 
	    /// <summary>
	    /// Nothing assigns these outside the constructors, so they keep their values for the whole
	    /// route; neither constructor checks for null, so a null is stored as given.
	    /// </summary>
	    private string _strSearchQuery;
	    private SearchProvider _searchProvider;
        #endregion Members
	}
}
