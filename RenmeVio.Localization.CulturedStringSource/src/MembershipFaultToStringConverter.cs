/*
 * Maps a membership account-creation status, given as an enum value or as its name, to a localized
 * error message from CulturedStringManager.Source.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Web.Security;

namespace RenmeVio.Localization
{
	public class MembershipFaultToStringConverter
	{
		/// <summary>
		/// Five specific statuses each get their own message; every other status gets one generic
		/// account-problem text.
		/// </summary>
		public static string GetErrorMessage(MembershipCreateStatus aStatus)
		{
			switch (aStatus)
			{
				case MembershipCreateStatus.DuplicateEmail:
					return CulturedStringManager.Source.Communication_Err_DuplicateEmail;
				case MembershipCreateStatus.DuplicateUserName:
					return CulturedStringManager.Source.Communication_Err_DuplicateUserName;
				case MembershipCreateStatus.InvalidEmail:
					return CulturedStringManager.Source.Communication_Err_InvalidEmail;
				case MembershipCreateStatus.InvalidPassword:
					return CulturedStringManager.Source.Communication_Err_InvalidPassword;
				case MembershipCreateStatus.InvalidUserName:
					return CulturedStringManager.Source.Communication_Err_InvalidUserName;
				// Covers every remaining status, including Success and provider errors, so even
				// Success yields the generic error text.
				default:
					return CulturedStringManager.Source.Communication_Err_UserAccountProblem;
			}
		}

		private static string GetErrorMessage(string aStatusName)
		{
			// A name that EnumConverter cannot parse throws, and the catch returns the generic
			// message instead of letting the exception propagate.
			try
			{
				EnumConverter converter = new EnumConverter(typeof(MembershipCreateStatus));
				MembershipCreateStatus status = (MembershipCreateStatus)converter.ConvertFromString(aStatusName);
				return GetErrorMessage(status);
			}
			catch (Exception)
			{
				return CulturedStringManager.Source.Communication_Err_UserAccountProblem;
			}
		}
	}
}
