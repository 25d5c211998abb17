using System;
using System.Collections.Generic;

namespace RenmeVio.Core
{
  /// <summary>
  /// Holds the search providers visible to the current user, keyed by id. The data layer replaces
  /// AllSearchProviders as a whole when it rebuilds them.
  /// </summary>
  public class SearchProviderManager
  {
    private Dictionary<Guid, SearchProvider> _searchProviders =
      new Dictionary<Guid, SearchProvider>();

    private static SearchProviderManager _current;

    /// <summary>
    /// The shared instance, created on first access.
    /// </summary>
    public static SearchProviderManager Current
    {
      get
      {
        if (_current == null)
        {
          _current = new SearchProviderManager();
        }
        return _current;
      }
    }

    public Dictionary<Guid, SearchProvider> AllSearchProviders
    {
      get { return _searchProviders; }
      set { _searchProviders = value; }
    }

    /// <summary>
    /// Returns the provider with the given id, or null when there is none.
    /// </summary>
    public SearchProvider GetSearchProvider(Guid aSearchProviderId)
    {
      SearchProvider searchProvider;
      _searchProviders.TryGetValue(aSearchProviderId, out searchProvider);
      return searchProvider;
    }
  }
}
