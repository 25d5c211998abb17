/*
 * Serializable holder for a user name and password with no checks. The parameterless constructor
 * starts both as empty strings, while the other stores whatever it is given, null included.
 */
using System;

namespace RenmeVio.Communication.ServiceModel
{
    /// <summary>
    /// A type for holding user credentials
    /// </summary>
    [Serializable()]
    public class UserCredentialsStorage
    {
        string _userName;

        public string UserName
        {
            get { return (_userName); }
            set { _userName = value; }
        }
        string _password;

        public string Password
        {
            get { return (_password); }
            set { _password = value; }
        }

        public UserCredentialsStorage(string aUserName, string aPassword)
        {
            _userName = aUserName;
            _password = aPassword;
        }

        public UserCredentialsStorage()
        {
            _userName = string.Empty;
            _password = string.Empty;
        }

    }

}
