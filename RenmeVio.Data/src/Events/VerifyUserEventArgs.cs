/*
 * Event data for checking a user: the raising side supplies a user name and password, and a
 * handler reports the outcome through IsVerified.
 */
using System;

namespace RenmeVio.Data.Events
{
    public class VerifyUserEventArgs : EventArgs
    {
        private string _username;

        private string _password;

        private bool _isVerified;

        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Starts false because the constructor leaves it unset, so it stays false unless a handler
        /// sets it.
        /// </summary>
        public bool IsVerified
        {
            get { return _isVerified; }
            set { _isVerified = value; }
        }

        public VerifyUserEventArgs(string aUserName, string aPassword)
        {
            _username = aUserName;
            _password = aPassword;
        }
        
    }
}
