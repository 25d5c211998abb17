using System.Collections.Generic;
using System.ComponentModel;

namespace RenmeVio.Core
{
  /// <summary>
  /// A node in a tree of favourites offered for import (a bookmark, a folder or a contact link).
  /// IsSelected is three-state: a folder whose children differ is null. Setting IsSelected selects
  /// or clears the whole subtree and re-evaluates the ancestors.
  /// </summary>
  public class Favorite : INotifyPropertyChanged
  {
    #region Fields
    private string _name;
    private string _url;
    private Favorite _parent;
    private List<Favorite> _children = new List<Favorite>();
    private bool? _isSelected = false;
    /// <summary>
    /// Holds a Shortcut. It is typed object so that favourites can be made without loading
    /// Shortcut, whose fields are WPF types (which Mono lacks).
    /// </summary>
    private object _shortcutBase;
    #endregion

    #region Constructors
    public Favorite(string aName, string aUrl)
    {
      _name = aName;
      _url = aUrl;
    }
    #endregion

    #region Properties
    /// <summary>
    /// An empty name falls back to the name of ShortcutBase, when there is one.
    /// </summary>
    public string Name
    {
      get { return string.IsNullOrEmpty(_name) && _shortcutBase != null ? ShortcutBase.Name : _name; }
    }

    /// <summary>
    /// An empty url falls back to the url of ShortcutBase, when there is one.
    /// </summary>
    public string Url
    {
      get { return string.IsNullOrEmpty(_url) && _shortcutBase != null ? ShortcutBase.Url : _url; }
    }

    /// <summary>
    /// The live children list. Setting it makes this favourite the parent of each child.
    /// </summary>
    public List<Favorite> Children
    {
      get { return _children; }
      set
      {
        _children = value;
        foreach (Favorite child in _children)
        {
          child._parent = this;
        }
      }
    }

    /// <summary>
    /// The shortcut this favourite stands for (recommended links are built from shortcuts).
    /// </summary>
    public Shortcut ShortcutBase
    {
      get { return (Shortcut)_shortcutBase; }
      set { _shortcutBase = value; }
    }

    public bool? IsSelected
    {
      get { return _isSelected; }
      set
      {
        SetIsSelectedDown(value);
        EvalSelectionUp();
      }
    }
    #endregion

    #region Methods
    public void AddChild(Favorite aFavorite)
    {
      aFavorite._parent = this;
      _children.Add(aFavorite);
    }

    /// <summary>
    /// Sets IsSelected of this favourite alone, leaving children and ancestors as they are.
    /// </summary>
    public void SetIsSelectedPlain(bool? aIsSelected)
    {
      _isSelected = aIsSelected;
      OnPropertyChanged("IsSelected");
    }

    /// <summary>
    /// Re-evaluates each ancestor from its children: true or false when they all agree, null
    /// otherwise.
    /// </summary>
    public void EvalSelectionUp()
    {
      for (Favorite parent = _parent; parent != null; parent = parent._parent)
      {
        parent.SetIsSelectedPlain(EvalSelection(parent._children));
      }
    }

    /// <summary>
    /// The common IsSelected of the favourites, or null when they differ or the list is empty.
    /// </summary>
    internal static bool? EvalSelection(List<Favorite> aFavorites)
    {
      if (aFavorites.Count == 0)
      {
        return null;
      }
      bool? result = aFavorites[0]._isSelected;
      foreach (Favorite favorite in aFavorites)
      {
        if (favorite._isSelected != result)
        {
          return null;
        }
      }
      return result;
    }

    private void SetIsSelectedDown(bool? aIsSelected)
    {
      SetIsSelectedPlain(aIsSelected);
      // Null (indeterminate) leaves the children's own choices.
      if (aIsSelected.HasValue)
      {
        foreach (Favorite child in _children)
        {
          child.SetIsSelectedDown(aIsSelected);
        }
      }
    }

    public override string ToString()
    {
      return Name;
    }
    #endregion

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
