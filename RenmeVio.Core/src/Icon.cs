using System;
using System.Windows.Media.Imaging;
using RenmeVio.Tools.CommonUtilities;

namespace RenmeVio.Core
{
  /// <summary>
  /// An image from the icons library, shown for shortcuts and search providers. The image is held
  /// either as stored bytes (ImageData) or as a bitmap (BitmapImage); each is made from the other
  /// on first read.
  /// </summary>
  public class Icon
  {
    #region Fields
    private Guid _id;
    private string _name = string.Empty;
    private DateTime _dateCreate;
    private bool _isUserOwned;
    private bool _isShared;
    private byte[] _imageData;
    /// <summary>
    /// Holds a BitmapSource. It is typed object so that the class loads without PresentationCore
    /// (under Mono) as long as no bitmap is touched.
    /// </summary>
    private object _bitmapImage;
    #endregion

    #region Constructors
    public Icon(Guid aId)
    {
      _id = aId;
      _dateCreate = DateTime.UtcNow;
    }
    #endregion

    #region Properties
    public Guid Id
    {
      get { return _id; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public DateTime DateCreate
    {
      get { return _dateCreate; }
      set { _dateCreate = value; }
    }

    public bool IsUserOwned
    {
      get { return _isUserOwned; }
      set { _isUserOwned = value; }
    }

    /// <summary>
    /// A shared icon is offered to other users too.
    /// </summary>
    public bool IsShared
    {
      get { return _isShared; }
      set { _isShared = value; }
    }

    /// <summary>
    /// The stored image bytes (PNG or JPEG). Setting them drops the decoded bitmap.
    /// </summary>
    public byte[] ImageData
    {
      get
      {
        if (_imageData == null && _bitmapImage != null)
        {
          _imageData = ImageUtility.BitmapSourceToByteJP((BitmapSource)_bitmapImage);
        }
        return _imageData;
      }
      set
      {
        _imageData = value;
        _bitmapImage = null;
      }
    }

    /// <summary>
    /// The image as a bitmap. Setting it drops the stored bytes, which are encoded again on read.
    /// </summary>
    public BitmapSource BitmapImage
    {
      get
      {
        if (_bitmapImage == null && _imageData != null)
        {
          _bitmapImage = ImageUtility.BitmapSourceFromByteJP(_imageData);
        }
        return (BitmapSource)_bitmapImage;
      }
      set
      {
        _bitmapImage = value;
        _imageData = null;
      }
    }
    #endregion

    public override string ToString()
    {
      return _name;
    }
  }
}
