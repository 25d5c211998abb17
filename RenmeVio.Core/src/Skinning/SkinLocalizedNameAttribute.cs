using System;

namespace RenmeVio.Core.Skinning
{
  /// <summary>
  /// The name of a skin assembly's skin in one culture (CultureName such as "en" or "ru"); a skin
  /// assembly carries one per culture.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class SkinLocalizedNameAttribute : Attribute
  {
    private readonly string _cultureName;
    private readonly string _humanReadableName;

    public SkinLocalizedNameAttribute(string aCultureName, string aHumanReadableName)
    {
      _cultureName = aCultureName;
      _humanReadableName = aHumanReadableName;
    }

    public string CultureName
    {
      get { return _cultureName; }
    }

    public string HumanReadableName
    {
      get { return _humanReadableName; }
    }
  }
}
