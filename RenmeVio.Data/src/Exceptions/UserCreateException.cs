/*
 * Exception that carries a MembershipCreateStatus from ASP.NET membership, so a catcher can read
 * the status that creating the user produced.
 */
using System;
using System.Web.Security;

namespace RenmeVio.Data.Exceptions
{
    public class UserCreateException : Exception
    {
        private MembershipCreateStatus _status;

        public MembershipCreateStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public UserCreateException(MembershipCreateStatus aStatus) : base()
        {
            _status = aStatus;
        }
    }
}
