using System;

namespace RenmeVio.Core.Skinning
{
  /// <summary>
  /// Marks a skin assembly with its skin Id, which the skins-to-owners mapping
  /// (Resources/SkinUsers.xml of the program) and the settings name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class SkinIdentifierAttribute : Attribute
  {
    private readonly string _id;

    public SkinIdentifierAttribute(string aId)
    {
      _id = aId;
    }

    public string Id
    {
      get { return _id; }
    }
  }
}
