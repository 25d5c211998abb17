using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using RenmeVio.Tools.CommonUtilities;
using System.Xml.Serialization;

namespace RenmeVio.Core
{
  /// <summary>
  /// Shortcut type with unicode support.
  /// </summary>
  /// <example>
  /// "Hello!", "Hallo!", "Привет!", "こんにちは!", "?我好嗎"
  /// </example>
  public class Shortcut : INotifyPropertyChanged
  {
    #region Fields
    /// <summary>
    /// Set only through AddChild, RemoveParent and ClearChildren, so that the parent pointer and the parent's
    /// children list agree.
    /// </summary>
    private Shortcut _parent;
    private Guid _id;
    private string _name = string.Empty;
    private string _url = string.Empty;
    private double _value;
    private Icon _icon;

    /// <remarks>
    /// Because we need to use an asynchronous method to download the icon 
    /// we need to do some magic here to avoid the method
    /// <see cref="IconAdvanced"/> to download it two times.
    /// </remarks>
    private BitmapSource _bitmapSourceIconAdvanced;
    /// <remarks>
    /// We have to use this bool as an indicator that the icon hasn't 
    /// been set so far
    /// (downloaded via web or set locally). If we use only the
    /// Icon-BitmapSource for this check there would a download
    /// in the case that we haven't found an icon.
    /// <see cref="IconAdvanced"/> method.
    /// </remarks>
    private bool _isIconAdvancedNeverBeenSet = true;

    /// <summary>
    /// _children and _labels start as the shared static empty lists. The mutators replace them
    /// before the first add and restore them when they become empty, so childless shortcuts
    /// allocate no list. The shared instances must never be mutated.
    /// </summary>
    private List<Shortcut> _children;
    private List<Label> _labels;
    private DateTime _dateCreate;
    private bool _isUserOwned;
    /// <summary>
    /// Read through GetLanguage, which falls back to ancestors when this is null.
    /// </summary>
    private Language _language;
    private Location _location;
    private DateTime? _dateStart;
    private DateTime? _dateEnd;

    /// <summary>
    /// Static instance to avoid instance creation on every check
    /// for children.
    /// </summary>
    private static readonly List<Label> _emptyListLabels =
    new List<Label>();

    /// <summary>
    /// Static instance to avoid instance creation on every check
    /// for children.
    /// </summary>
    private static readonly List<Shortcut> _emptyListShortcuts =
      new List<Shortcut>();
    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of a shortcut with the
    /// specified id and name.
    /// </summary>
    /// <param name="aId">Id of shortcut.</param>
    /// <param name="aName">Name of shortcut.</param>
    public Shortcut(Guid aId, string aName)
    {
      _id = aId;
      _name = aName == null ? string.Empty : aName;
      _labels = _emptyListLabels;
      _children = _emptyListShortcuts;
      // The creation time is stored in UTC.
      _dateCreate = DateTime.UtcNow;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the parent of this shortcut.
    /// </summary>
    public Shortcut Parent
    {
      get { return _parent; }
      // not settable, only through AddChild or RemoveParent 
    }

    /// <summary>
    /// Gets the shortcuts unique id.
    /// </summary>
    /// <remarks>
    /// Each shortcut has an unique id.
    /// Instances of the shortcut class containing equal ids
    /// will be considered as three-way-identical.
    /// </remarks>
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Gets or sets the shortcuts name.
    /// </summary>
    /// <remarks>
    /// The name doesn't have to be unique. As an example a
    /// parent <see cref="Shortcut"/> may contain children
    /// containing same name but this is not relevant
    /// for mapping shortcuts, due 
    /// to the fact that every shortcut 
    /// has a unique id.<br/>
    /// Example of mapping shortcuts: When bookmarking
    /// a <see cref="Shortcut"/> the mapped shortcut-instance
    /// so far is for the client more relevant than its name.<br/>
    /// the name of every shortcut will suggested by the client
    /// so that in solvable situations where there are two
    /// shortcuts with the same name in one shortcut directory 
    /// by default every second shortcut bookmarking will be ignored
    /// by AirLauncher.
    /// </remarks>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        OnPropertyChanged("Name");
      }
    }

    /// <summary>
    /// Gets or sets the url of a <see cref="Shortcut"/>.
    /// </summary>
    public string Url
    {
      get
      {
        return _url;
      }
      set
      {
        _url = value;
        OnPropertyChanged("Url");
      }
    }

    public bool IsUrlEmpty
    {
      get { return string.IsNullOrEmpty(_url); }
    }

    public double Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public Icon Icon
    {
      get { return _icon; }
      set 
      { 
        _icon = value;
        OnPropertyChanged("Icon");
      }
    }

    /// <summary>
    /// Returns the icon for this shortcut.
    /// If the property is null and the shortcuts url
    /// is available then the system will try to get the
    /// hosts favicon.ico file.
    /// </summary>
    public BitmapSource IconAdvanced
    {
      get
      {
        // A locally set Icon always wins over a fetched favicon. Without a url, null is returned
        // and no download happens.
        if (_icon != null)
        {
          return _icon.BitmapImage;
        }
        else if (string.IsNullOrEmpty(_url))
        {
          return null;
        }

        // Once a background refresh has filled the bitmap, this synchronous fetch is skipped.
        if (_bitmapSourceIconAdvanced == null && _isIconAdvancedNeverBeenSet)
        {
          _bitmapSourceIconAdvanced = 
            ImageUtility.ConvertGDIBitmapToWPFBitmapSourceUsingPNG(
              IconUtilities.GetIcon(
                _url,
                Infrastructure.TempDirectory,
                false));
          _isIconAdvancedNeverBeenSet = false;
        }
        return _bitmapSourceIconAdvanced;
      }
    }

    /// <summary>
    /// Fetches the favicon on a worker thread and raises IconAdvanced when done. With overlapping
    /// calls, the worker that finishes last sets the field.
    /// </summary>
    public void UpdateIconAdvancedBitmapSource()
    {
      BackgroundWorker bwUpdateIcon = new BackgroundWorker();
      bwUpdateIcon.DoWork += 
        new DoWorkEventHandler(bwUpdateIcon_DoWork);
      bwUpdateIcon.RunWorkerCompleted += 
        new RunWorkerCompletedEventHandler(
          bwUpdateIcon_RunWorkerCompleted);
      bwUpdateIcon.RunWorkerAsync();      
    }

    void bwUpdateIcon_RunWorkerCompleted(
      object sender, RunWorkerCompletedEventArgs e)
    {
      // After a failed fetch no notification is raised and the previous bitmap stays.
      if (e.Error == null)
      {
        OnPropertyChanged("IconAdvanced");
      }
    }

    void bwUpdateIcon_DoWork(object sender, DoWorkEventArgs e)
    {

      // Runs off the UI thread; a non-null result stops the getter's synchronous fetch.
      _bitmapSourceIconAdvanced =
        ImageUtility.ConvertGDIBitmapToWPFBitmapSourceUsingPNG(
          IconUtilities.GetIcon(
            _url, 
            Infrastructure.TempDirectory, 
            true));
    }

    /// <summary>
    /// Yields from the live list, so adding or removing children while enumerating throws
    /// InvalidOperationException. Callers that change the tree take a copy first.
    /// </summary>
    public IEnumerable<Shortcut> Children
    {
      get
      {
        foreach (Shortcut child in _children)
          yield return child;
      }
    }
    public int ChildrenCount
    {
      get
      {
        return this._children.Count;
      }
    }

    /// <summary>
    /// Returns the live list, which may be the shared empty instance. Add labels only through
    /// AddLabel.
    /// </summary>
    public List<Label> Labels
    {
      get { return _labels; }
    }

    public DateTime DateCreate
    {
      get { return _dateCreate; }
      set { _dateCreate = value; }
    }

    /// <summary>
    /// Returns true if the user create or modified this shortcut
    /// locally and false if the shortcut is 
    /// for example imported from a remote directory.
    /// </summary>
    public bool IsUserOwned
    {
      get
      {
        return _isUserOwned;
      }
      set
      {
        _isUserOwned = value;
      }
    }

    public bool HasChildren
    {
      get { return _children.Count > 0; }
    }

    public bool IsRootShortcut
    {
      get { return _parent == null; }
    }

    public Language Language
    {
      set { _language = value; }
    }

    public Location Location
    {
      get { return _location; }
      set { _location = value; }
    }

    public DateTime? DateStart
    {
      get
      {
        return _dateStart;
      }
      set
      {
        _dateStart = value;
      }
    }

    public DateTime? DateEnd
    {
      get
      {
        return _dateEnd;
      }
      set
      {
        _dateEnd = value;
      }
    }

    #endregion

    #region Methods
    /// <summary>
    /// Adds a <see cref="Shortcut"/> to this instances children.
    /// </summary>
    /// <remarks>
    /// In case the shortcut is a child of another
    /// <see cref="Shortcut"/>-instance then it is removed there.
    /// The shortcut is set as parent on this method.
    /// </remarks>
    public void AddChild(Shortcut aShortcut)
    {
      // Detach first so that a shortcut sits in only one children list.
      if (aShortcut._parent != null)
      {
        aShortcut.RemoveParent();
      }

      aShortcut._parent = this;
      if (_children == _emptyListShortcuts)
      {
        _children = new List<Shortcut>();
      }
      _children.Add(aShortcut);
      // Raised after every add so that bound views refresh.
      OnPropertyChanged("Children");
    }

    /// <summary>
    /// Removes this shortcut-instance from its parent.
    /// </summary>
    /// <remarks>
    /// In case the this shortcut-instance is the root <see cref="Shortcut"/>
    /// or the shortcut hasn't been added to a parent yet
    /// the method returns silently and does nothing.
    /// </remarks>
    public void RemoveParent()
    {
      // _parent is likely to be null if and only if the
      // shortcut is the root shortcut, in which case
      // we must not remove it from its parent since it
      // has no parent.
      if (_parent == null)
      {
        return;
      }

      // Shortcut does not override Equals, so List.Remove compares references: only this very
      // instance is removed, not another instance with the same Id.
      bool boolChildRemoved = _parent._children.Remove(this);

      if (boolChildRemoved)
      {
        _parent.CompactChildrenList();
        // When the last child is removed, ClearChildren has already raised Children once, so this
        // raises it a second time.
        _parent.OnPropertyChanged("Children");
      }
      _parent = null;
    }

    /// <summary>
    /// Clears the list of children if it is empty and
    /// sets the field '_children' to _emptyListShortcuts.
    /// </summary>
    private void CompactChildrenList()
    {
      if (_children.Count == 0)
      {
        ClearChildren();
      }
    }

    /// <summary>
    /// Removes all children.
    /// </summary>
    public void ClearChildren()
    {
      foreach (Shortcut child in _children)
      {
        child._parent = null;
      }
      _children = _emptyListShortcuts;
      OnPropertyChanged("Children");
    }

    /// <summary>
    /// Returns true when aChild is a children of aParent or 
    /// aChild and aParent are the same shortcut otherwise false. 
    /// </summary>
    public static bool IsShortcutChildOfParent(Shortcut aChild, Shortcut aParent)
    {
      // Walks up from aChild and compares by Id, so a copy with the same Id counts as the same
      // shortcut. aParent must not be null.
      for (Shortcut sc = aChild; sc != null; sc = sc.Parent)
      {
        if (sc.Id == aParent.Id)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Adds a label to this shortcut.
    /// </summary>
    /// <remarks>
    /// A label doesn't have to be unique. A single <see cref="Shortcut"/>
    /// may contain multiple instances of the same label.
    /// </remarks>
    public void AddLabel(Label aLabel)
    {
      if (_labels == _emptyListLabels)
      {
        _labels = new List<Label>();
      }
      _labels.Add(aLabel);
    }

    public void RemoveLabel(Label aLabel)
    {
      // Comparison is by reference. On the shared empty list this finds nothing and changes
      // nothing.
      bool removed = _labels.Remove(aLabel);
      if (removed)
      {
        CompactLabelsList();
      }
    }

    private void CompactLabelsList()
    {
      if (_labels.Count == 0)
      {
        _labels = _emptyListLabels;
      }
    }

    public void ClearLabels()
    {
      _labels = _emptyListLabels;
    }

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    /// <remarks>
    /// The result will directly include all children.
    /// </remarks>
    public Shortcut CreateCopy()
    {
      // The copy keeps the same Id. It is a root with DateCreate set to now. Language, Location,
      // DateStart, DateEnd and the cached favicon are not copied. The Icon and the Label objects
      // are shared with the original; only the labels list is new.
      Shortcut shortCopy;
      shortCopy = new Shortcut(this._id, this._name);
      shortCopy._icon = this._icon;
      // avoid add method due to the fact that copy must not be a child
      if (_labels != _emptyListLabels)
      {
        shortCopy._labels = new List<Label>(_labels);
      }      
      shortCopy._url = this._url;
      shortCopy._value = this._value;
      shortCopy._isUserOwned = this._isUserOwned;

      // Children are copied recursively and attached with AddChild, so each child copy's parent is
      // the new copy.
      foreach (Shortcut childShort in _children)
      {
        Shortcut childShortCopy = childShort.CreateCopy();
        shortCopy.AddChild(childShortCopy);
      }

      return shortCopy;
    }

    /// <summary>
    /// Merges only the children of aSourceShortcut; this node's own fields are left untouched and
    /// the source is never modified. Names match ignoring case. A matching child is merged
    /// recursively; otherwise a deep copy is appended. For example, a source child "news" is merged
    /// into an existing "News".
    /// </summary>
    public void MergeFrom(Shortcut aSourceShortcut)
    {
      foreach (Shortcut childSourceShort in aSourceShortcut._children)
      {
        Shortcut matchingChildCopy = null;
        string childNameLower = childSourceShort._name;

        // There is no break, so when several children share a name the last one matches.
        foreach (Shortcut childCopyShort in this._children)
        {
          if (childNameLower.Equals(childCopyShort.Name,
            StringComparison.InvariantCultureIgnoreCase))
          {
            matchingChildCopy = childCopyShort;
          }
        }

        if (matchingChildCopy != null)
        {
          matchingChildCopy.MergeFrom(childSourceShort);
        }
        else
        {
          // add new child
          Shortcut newChildShort = childSourceShort.CreateCopy();          
          this.AddChild(newChildShort);
        }
      }
    }

    public override string ToString()
    {
      return _name;
    }

    /// <summary>
    /// Gets the shortcut-specified language, 
    /// if no language was specified at this level we loop back to
    /// higher levels to find a language.
    /// </summary>    
    /// <returns><see cref="Language"/>.</returns>
    public Language GetLanguage()
    {
      // Takes the language of the nearest ancestor that has one; returns null if none does.
      if (_language == null && _parent != null)
        return _parent.GetLanguage();

      return _language;
    }
    #endregion

    #region INotifyPropertyChanged-Members
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local so that an unsubscribe between the check and the call
      // cannot leave it null.
      PropertyChangedEventHandler eventHandler =
        PropertyChanged;
      if (eventHandler != null)
      {
        eventHandler.Invoke(
          this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
