using System;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Faults;
using System.ServiceModel;

namespace RenmeVio.Communication.WCFClient.Authorization
{
	/// <summary>
	/// Defines authorization operations.
	/// </summary>
	[ServiceContract(ConfigurationName = "Authorization.IWHAuthorization")]
	[System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public interface IWHAuthorization
	{
		/// <summary>
		/// Authenticates the user using their registration ticket.
		/// </summary>
		/// <param name="ticket">The registration ticket.</param>
		/// <param name="token">A token to identify unique users on the same machine.</param>
		/// <returns>Authenticated users.</returns>
		[OperationContract(Action = "http://tempuri.org/IWHAuthorization/Authenticate", ReplyAction = "http://tempuri.org/IWHAuthorization/AuthenticateResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateGeneralFaultFault", Name = "GeneralFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		Users Authenticate(Registrations ticket, byte[] token);

		/// <summary>
		/// Begins an asynchronous call to Authenticate.
		/// </summary>
		/// <param name="ticket">The registration ticket.</param>
		/// <param name="token">A token to identify unique users on the same machine.</param>
		/// <param name="callback">The function to run when the call returns.</param>
		/// <param name="asyncState">Data to be used by the callback.</param>
		/// <returns>The asynchronous result.</returns>
		[OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWHAuthorization/Authenticate", ReplyAction = "http://tempuri.org/IWHAuthorization/AuthenticateResponse")]
		System.IAsyncResult BeginAuthenticate(Registrations ticket, byte[] token, AsyncCallback callback, object asyncState);

		/// <summary>
		/// Ends an asynchronous call to Authenticate.
		/// </summary>
		/// <param name="result">The result from the asynchronous call.</param>
		/// <returns>Authenticated users.</returns>
		Users EndAuthenticate(System.IAsyncResult result);

		/// <summary>
		/// Gets an authorization ticket.
		/// </summary>
		/// <param name="ticket">The registration ticket.</param>
		/// <param name="token">A token to identify unique users on the same machine.</param>
		/// <returns>Encrypted user data.</returns>
		[OperationContract(Action = "http://tempuri.org/IWHAuthorization/GetAuthTicket", ReplyAction = "http://tempuri.org/IWHAuthorization/GetAuthTicketResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketGeneralFaultFault", Name = "GeneralFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
		string GetAuthTicket(Registrations ticket, byte[] token);

		/// <summary>
		/// Begins an asynchronous call to GetAuthTicket.
		/// </summary>
		/// <param name="ticket">The registration ticket.</param>
		/// <param name="token">A token to identify unique users on the same machine.</param>
		/// <param name="callback">The function to run when the call returns.</param>
		/// <param name="asyncState">Data to be used by the callback.</param>
		/// <returns>The asynchronous result.</returns>
		[OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWHAuthorization/GetAuthTicket", ReplyAction = "http://tempuri.org/IWHAuthorization/GetAuthTicketResponse")]
		System.IAsyncResult BeginGetAuthTicket(Registrations ticket, byte[] token, AsyncCallback callback, object asyncState);

		/// <summary>
		/// Ends an asynchronous call to GetAuthTicket.
		/// </summary>
		/// <param name="result">The result from the asynchronous call.</param>
		/// <returns>Encrypted user data.</returns>
		string EndGetAuthTicket(System.IAsyncResult result);
	}
}
