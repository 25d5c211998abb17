using System;
using System.Collections.Generic;
using System.Windows;

namespace RenmeVio.Core.Skinning
{
  /// <summary>
  /// A look of the program: a resource dictionary type with the styles of the panel's controls, an
  /// Id and a name per culture. The default skin (no type) is the look of RenmeVio.UI's
  /// Themes/Generic.xaml.
  /// </summary>
  public class Skin
  {
    /// <summary>
    /// The default look, named by pack URI: RenmeVio.UI references this assembly, not the other
    /// way round.
    /// </summary>
    private const string DEFAULT_SKIN_URI = "pack://application:,,,/RenmeVio.UI;component/Themes/Generic.xaml";
    private const string FALLBACK_CULTURE_NAME = "en";

    private Type _resourceDictionaryType;
    private string _id = string.Empty;
    private Dictionary<string, string> _culturedSkinNames = new Dictionary<string, string>();
    private string _cultureName = FALLBACK_CULTURE_NAME;

    /// <summary>
    /// Creates the default skin.
    /// </summary>
    public Skin()
      : this(null)
    {
    }

    /// <summary>
    /// Creates a skin whose dictionary is a new aResourceDictionaryType (a ResourceDictionary with
    /// a parameterless constructor); null means the default skin.
    /// </summary>
    public Skin(Type aResourceDictionaryType)
    {
      _resourceDictionaryType = aResourceDictionaryType;
    }

    public string Id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// The skin's names by culture name, for example "en" or "ru".
    /// </summary>
    public Dictionary<string, string> CulturedSkinNames
    {
      get { return _culturedSkinNames; }
      set { _culturedSkinNames = value ?? new Dictionary<string, string>(); }
    }

    /// <summary>
    /// The name for the culture given to SetCulture: the exact culture name ("ru-RU"), else its
    /// language ("ru"), else English, else the Id.
    /// </summary>
    public string HumanReadableName
    {
      get
      {
        string name;
        if (_culturedSkinNames.TryGetValue(_cultureName, out name) ||
            _culturedSkinNames.TryGetValue(_cultureName.Split('-')[0], out name) ||
            _culturedSkinNames.TryGetValue(FALLBACK_CULTURE_NAME, out name))
        {
          return name;
        }
        return _id;
      }
    }

    /// <summary>
    /// Chooses the culture of HumanReadableName, for example "en" or "ru-RU".
    /// </summary>
    public void SetCulture(string aCultureName)
    {
      _cultureName = aCultureName ?? FALLBACK_CULTURE_NAME;
    }

    /// <summary>
    /// Makes a new instance of the skin's dictionary, to be put in the application's resources.
    /// </summary>
    public ResourceDictionary GetSkinResourceDictionary()
    {
      if (_resourceDictionaryType == null)
      {
        ResourceDictionary result = new ResourceDictionary();
        result.Source = new Uri(DEFAULT_SKIN_URI, UriKind.Absolute);
        return result;
      }
      return (ResourceDictionary)Activator.CreateInstance(_resourceDictionaryType);
    }
  }
}
