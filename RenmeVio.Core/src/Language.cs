using System;
using System.Globalization;

namespace RenmeVio.Core
{
  /// <summary>
  /// A language that shortcuts are written in (the alphabet of the letter menu), identified by
  /// its culture name, for example "en" or "ru-RU".
  /// </summary>
  public class Language
  {
    private Guid _id;
    private CultureInfo _culture;

    /// <summary>
    /// An unknown culture name throws CultureNotFoundException.
    /// </summary>
    public Language(Guid aId, string aCultureName)
    {
      _id = aId;
      _culture = new CultureInfo(aCultureName);
    }

    public Guid Id
    {
      get { return _id; }
    }

    public CultureInfo Culture
    {
      get { return _culture; }
    }

    /// <summary>
    /// The language's own name for itself, for example "English" or "русский".
    /// </summary>
    public string Name
    {
      get { return _culture.NativeName; }
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
