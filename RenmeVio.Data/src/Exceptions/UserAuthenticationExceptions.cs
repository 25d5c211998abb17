/*
 * Turns user authentication failures into exceptions that carry the affected user name. The base
 * class stores that name, four subclasses only forward it to the base constructor, and the factory
 * picks the subclass from the reason of a fault received from the server.
 */
using System;

namespace RenmeVio.Data.Exceptions
{
	/// <summary>
	/// User related exceptions
	/// </summary>
	public class UserAuthenticationExceptions : Exception
	{
		private string _userName;
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		/// <summary>
		/// Only the user name is stored; the implicit parameterless Exception constructor runs, so
		/// Message holds the default text.
		/// </summary>
		public UserAuthenticationExceptions(string aUserName)
		{
			_userName = aUserName;
		}
	}

	public class UnexistingUserNameException : UserAuthenticationExceptions
	{
		public UnexistingUserNameException(string aUsername) : base(aUsername) { }
	}

	public class WrongSecurityTokenException : UserAuthenticationExceptions
	{
		public WrongSecurityTokenException(string aUsername) : base(aUsername) { }
	}

	public class WrongUserNameOrPasswordException : UserAuthenticationExceptions
	{
		public WrongUserNameOrPasswordException(string aUsername) : base(aUsername) {}
	}

	public class CannotExtractUsersDataException : UserAuthenticationExceptions
	{
		public CannotExtractUsersDataException(string aUsername) : base(aUsername) { }
	}

	public class UserAuthenticationExceptionsFactory
	{
		/// <summary>
		/// Create specific <see cref="UserAuthenticationExceptions"/> based on the fault received.
		/// </summary>
		/// <param name="fault">The fault received at the server.</param>
		/// <returns>A specific <see cref="UserAuthenticationExceptions"/>.</returns>
		public static UserAuthenticationExceptions GetException(RenmeVio.LORRAVAN.Faults.UserAuthenticationFault fault)
		{
			// Each of the four handled reasons returns its own subclass, built with the fault's
			// user name.
			switch (fault.Reason)
			{
				case LORRAVAN.Faults.UserAuthenticationFaultReason.UnexistingUserName:
					return new UnexistingUserNameException(fault.UserName);
					
				case LORRAVAN.Faults.UserAuthenticationFaultReason.WrongSecurityToken:
					return new WrongSecurityTokenException(fault.UserName);
	
				case LORRAVAN.Faults.UserAuthenticationFaultReason.WrongUserNameOrPassword:
					return new WrongUserNameOrPasswordException(fault.UserName);

				case LORRAVAN.Faults.UserAuthenticationFaultReason.CannotExtractUsersData:
					return new CannotExtractUsersDataException(fault.UserName);
			}

			// Any reason not matched above falls through to here and yields the base exception,
			// still carrying the fault's user name.
			return new UserAuthenticationExceptions(fault.UserName);
		}
	}
}
