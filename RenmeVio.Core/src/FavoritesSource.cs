using System.Collections.Generic;
using System.ComponentModel;

namespace RenmeVio.Core
{
  /// <summary>
  /// One source of favourites for the import dialog (a browser, a folder, contacts, recommended
  /// links). IsSelected is three-state: setting true or false selects or clears all its
  /// favourites, and a change in any favourite re-evaluates it.
  /// </summary>
  public class FavoritesSource : INotifyPropertyChanged
  {
    private string _caption;
    private List<Favorite> _favorites = new List<Favorite>();
    private bool? _isSelected = false;

    public FavoritesSource(string aCaption)
    {
      _caption = aCaption;
    }

    public List<Favorite> Favorites
    {
      get { return _favorites; }
    }

    public bool? IsSelected
    {
      get { return _isSelected; }
      set
      {
        _isSelected = value;
        if (value.HasValue)
        {
          foreach (Favorite favorite in _favorites)
          {
            favorite.IsSelected = value;
          }
        }
        OnPropertyChanged("IsSelected");
      }
    }

    public void AddFavorite(Favorite aFavorite)
    {
      _favorites.Add(aFavorite);
      aFavorite.PropertyChanged += Favorite_PropertyChanged;
    }

    public void AddFavorites(List<Favorite> aFavorites)
    {
      foreach (Favorite favorite in aFavorites)
      {
        AddFavorite(favorite);
      }
    }

    /// <summary>
    /// Counts the selected favourites at every depth; a source set to false counts none.
    /// </summary>
    public int GetSelectedFavoritesCount()
    {
      return _isSelected == false ? 0 : CountSelected(_favorites);
    }

    private static int CountSelected(List<Favorite> aFavorites)
    {
      int count = 0;
      foreach (Favorite favorite in aFavorites)
      {
        if (favorite.IsSelected == true)
        {
          count++;
        }
        count += CountSelected(favorite.Children);
      }
      return count;
    }

    private void Favorite_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsSelected")
      {
        _isSelected = Favorite.EvalSelection(_favorites);
        OnPropertyChanged("IsSelected");
      }
    }

    public override string ToString()
    {
      return _caption;
    }

    #region INotifyPropertyChanged-Members
    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string aPropertyName)
    {
      PropertyChangedEventHandler eventHandler = PropertyChanged;
      if (eventHandler != null)
      {
        eventHandler(this, new PropertyChangedEventArgs(aPropertyName));
      }
    }
    #endregion
  }
}
