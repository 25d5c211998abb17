using System;
using System.Windows.Media.Imaging;
using RenmeVio.Tools.CommonUtilities;

namespace RenmeVio.Core
{
  /// <summary>
  /// An advertising banner of the ad bar: an image that opens Url when clicked, shown for
  /// DisplaySeconds in Order. The image is held as a bitmap (Image) or as stored bytes (ImageData);
  /// GenerateData makes the bytes from the bitmap.
  /// </summary>
  public class Banner
  {
    #region Fields
    private Guid _id;
    private DateTime _dateCreate;
    private double _displaySeconds;
    private byte[] _imageData;
    /// <summary>
    /// Holds a BitmapSource. It is typed object so that the class loads without PresentationCore
    /// (under Mono) as long as no bitmap is touched.
    /// </summary>
    private object _image;
    private bool _isUserOwned;
    private int _order;
    private string _toolTip = string.Empty;
    private string _url = string.Empty;
    private Location _location;
    private DateTime? _dateStart;
    private DateTime? _dateEnd;
    #endregion

    #region Constructors
    public Banner()
    {
    }

    public Banner(Guid aId, BitmapSource aImage, string aUrl, string aToolTip,
      double aDisplaySeconds, int aOrder)
    {
      _id = aId;
      _image = aImage;
      _url = aUrl;
      _toolTip = aToolTip;
      _displaySeconds = aDisplaySeconds;
      _order = aOrder;
      // The creation time is stored in UTC.
      _dateCreate = DateTime.UtcNow;
    }
    #endregion

    #region Properties
    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public DateTime DateCreate
    {
      get { return _dateCreate; }
      set { _dateCreate = value; }
    }

    public double DisplaySeconds
    {
      get { return _displaySeconds; }
      set { _displaySeconds = value; }
    }

    /// <summary>
    /// The stored image bytes; null until set or made by GenerateData. Setting them drops the
    /// decoded bitmap.
    /// </summary>
    public byte[] ImageData
    {
      get { return _imageData; }
      set
      {
        _imageData = value;
        _image = null;
      }
    }

    /// <summary>
    /// The image as a bitmap, decoded from ImageData on first read. Setting it drops the stored
    /// bytes, so that the new image is stored on the next save.
    /// </summary>
    public BitmapSource Image
    {
      get
      {
        if (_image == null && _imageData != null)
        {
          _image = ImageUtility.BitmapSourceFromByteJP(_imageData);
        }
        return (BitmapSource)_image;
      }
      set
      {
        _image = value;
        _imageData = null;
      }
    }

    public bool IsUserOwned
    {
      get { return _isUserOwned; }
      set { _isUserOwned = value; }
    }

    public int Order
    {
      get { return _order; }
      set { _order = value; }
    }

    public string ToolTip
    {
      get { return _toolTip; }
      set { _toolTip = value; }
    }

    public string Url
    {
      get { return _url; }
      set { _url = value; }
    }

    public Location Location
    {
      get { return _location; }
      set { _location = value; }
    }

    public DateTime? DateStart
    {
      get { return _dateStart; }
      set { _dateStart = value; }
    }

    public DateTime? DateEnd
    {
      get { return _dateEnd; }
      set { _dateEnd = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Encodes Image into ImageData (PNG for 32-bit images, else JPEG). Without an image,
    /// ImageData becomes null.
    /// </summary>
    public void GenerateData()
    {
      BitmapSource image = Image;
      _imageData = image == null ? null : ImageUtility.BitmapSourceToByteJP(image);
    }
    #endregion
  }
}
