/*
 * Holds a user's identity, login data, application settings and default location id, and raises
 * PropertyChanged for changes to UserName only. Both constructors end in the named one, which
 * creates a fresh UserApplicationSettings for each user; DefaultUser is one shared instance built
 * with an empty name.
 */
using System;
using System.ComponentModel;

namespace RenmeVio.Core
{
  public class User : INotifyPropertyChanged
  {
    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Fields

    /// <summary>
    /// Neither constructor assigns this, so Id stays Guid.Empty until set.
    /// </summary>
    private Guid _id;
    private string _strUserName;
    private string _password;
    private UserApplicationSettings _userAppSettings;
    private string _strEMail;
    private Guid _locationDefaultId;

    #endregion

    #region Constructors

       /// <summary>
       /// Chains to the named constructor, so a settings object is created here too.
       /// </summary>
       public User()
      : this(string.Empty)
    {

    }

    public User(string aUserName)
    {
      _strUserName = aUserName;
      _userAppSettings = new UserApplicationSettings();
    }

    #endregion

    #region Properties

    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Gets or sets the name of the user.
    /// </summary>
    /// <value>The name of the user.</value>
    public string UserName
    {
      get { return _strUserName; }
      set
      {
        _strUserName = value;
        // The other setters store silently, so bindings only see UserName changes.
        OnPropertyChanged("UserName");
      }
    }

    public string Password
    {
      get { return _password; }
      set { _password = value; }
    }

    public UserApplicationSettings UserAppSettings
    {
      get { return _userAppSettings; }
      set { _userAppSettings = value; }
    }

    public string EMail
    {
      get { return _strEMail; }
      set { _strEMail = value; }
    }

    public Guid DefaultLocationId
    {
      get { return _locationDefaultId; }
      set { _locationDefaultId = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
      return _strUserName;
    }
    
    #endregion

    #region Private Methods

    private void OnPropertyChanged(string aPropertyName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, 
          new PropertyChangedEventArgs(aPropertyName));
      }
    }
    #endregion

    /// <summary>
    /// Created once when the type is loaded; its setters are public, so a change made through it is
    /// seen by every reader of DefaultUser.
    /// </summary>
    public static readonly User DefaultUser = new User();
  }
}
