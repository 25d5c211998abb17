using System;
using System.ComponentModel;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;

using RenmeVio.Tools.CommonUtilities;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;

namespace RenmeVio.Core
{
  /// <summary>
  /// A search provider whose Url is a query template. Change notification is raised only for
  /// IsQuicky and, after a background refresh, for IsIconAdvanced's value.
  /// </summary>
  public class SearchProvider : INotifyPropertyChanged
  {
    private Guid _id;
    private string _name = string.Empty;
    private string _url = string.Empty;    
    private DateTime _dateCreate;
    private bool _isUserOwned;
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

    public SearchProvider(Guid aId, string aName, string aUrl)
    {
      // Only the constructor maps null to empty; the property setters store whatever they are
      // given.
      this._name = aName == null ? string.Empty : aName;
      this._url = aUrl == null ? string.Empty : aUrl;
      this._id = aId;
      // The creation time is stored in UTC.
      this._dateCreate = DateTime.UtcNow;
      _isUserOwned = false;
    }

    public Guid Id
    {
      get { return this._id; }
      set { _id = value; }
    }

    /// <summary>
    /// The name of the Name property, for sorting and change notification by name.
    /// </summary>
    public const string PropertyNameName = "Name";

    public string Name
    {
      get { return this._name; }
      set { _name = value; }
    }

    public string Url
    {
      get { return this._url; }
      set { _url = value; }
    }

    public DateTime DateCreate
    {
      get { return _dateCreate; }
      set { _dateCreate = value; }
    }

    /// <summary>
    /// Returns true if the user create or modified that search provider
    /// locally and false if the search provider is 
    /// for example imported from a remote directory.
    /// </summary>
    public bool IsUserOwned
    {
      get { return _isUserOwned; }
      set { _isUserOwned = value; }
    }

    [XmlIgnore]
    public Icon Icon
    {
      get { return this._icon; }
      set { _icon = value; }
    }

    /// <summary>
    /// Returns the icon for this search provider.
    /// If the property is null and the shortcuts url
    /// is available then the system will try to get the
    /// hosts favicon.ico file.
    /// </summary>
    [XmlIgnore]
    public BitmapSource IconAdvanced
    {
      get
      {
        // A locally set Icon always wins over a fetched favicon. Without a url there is nothing to
        // fetch, so null is returned without a download.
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
          // This path passes false and the background worker passes true; what the flag selects is
          // up to IconUtilities.GetIcon.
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
    /// Fetches the favicon on a worker thread, then raises IconAdvanced so bindings read it again.
    /// Each call starts its own worker, so with overlapping calls the last one to finish sets the
    /// field.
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
      // If the fetch threw, no notification is raised and the previous bitmap stays, because
      // DoWork assigns only after GetIcon returns.
      if (e.Error == null)
      {
        OnPropertyChanged("IconAdvanced");
      }
    }

    void bwUpdateIcon_DoWork(object sender, DoWorkEventArgs e)
    {
      // This runs off the UI thread and leaves _isIconAdvancedNeverBeenSet alone. A non-null
      // result is enough to stop the getter's synchronous fetch.
      _bitmapSourceIconAdvanced =
        ImageUtility.ConvertGDIBitmapToWPFBitmapSourceUsingPNG(
          IconUtilities.GetIcon(
            _url,
            Infrastructure.TempDirectory,
            true));
    }

    public bool IsQuicky
    {
      get { return _isQuicky; }
      set 
      {
        _isQuicky = value;
        OnPropertyChanged("IsQuicky");
      }
    }
    private bool _isQuicky;

    public bool IsQuickByDefault
    {
      get { return _isQuickByDefault; }
      set
      {
        _isQuickByDefault = value;
      }
    }
    private bool _isQuickByDefault;
    
    /// <summary>
    /// Every occurrence of the case-sensitive marker "TEST" in Url is replaced with the URL-encoded
    /// text. For example, "?q=TEST" with "a b" gives "?q=a+b". A Url without the marker is returned
    /// unchanged.
    /// </summary>
    public string GetSearchQuery(string aSearchString)
    {
      string strSearchQuery =
        HttpUtility.UrlEncode(aSearchString);

      return _url.Replace("TEST", strSearchQuery);
    }

    public override string ToString()
    {
      return this._name;
    }

    #region > INotifyable implementation <
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged(string aPropertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this,
          new PropertyChangedEventArgs(aPropertyName));
      }
    }
    #endregion
  } // class
}
