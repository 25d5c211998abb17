using System;

namespace RenmeVio.Core
{
  /// <summary>
  /// A user's own application settings, stored with the user (XmlSerializer, so public members
  /// and a parameterless constructor).
  /// </summary>
  public class UserApplicationSettings
  {
    private Guid _defaultSearchProviderId;

    public UserApplicationSettings()
    {
    }

    /// <summary>
    /// The search provider chosen when this user signs in; Guid.Empty when none was chosen.
    /// </summary>
    public Guid DefaultSearchProviderId
    {
      get { return _defaultSearchProviderId; }
      set { _defaultSearchProviderId = value; }
    }
  }
}
