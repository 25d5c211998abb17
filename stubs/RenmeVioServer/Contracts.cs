// Stand-in server (stubs/): server-side copies of the six contracts that the RenmeVio.Communication.WCFClient proxies call.
// Names, namespace, actions, reply actions, fault contracts and parameter names match the client's
// interfaces in RenmeVio.Communication.WCFClient/src, with sync methods only.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using RenmeVio.Communication.WCFClient.Register;
using RenmeVio.Communication.WCFClient.Update;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Enums;
using RenmeVio.LORRAVAN.Faults;

namespace RenmeVio.Stubs.Server
{
	/// <summary>
	/// Declares WCF service contracts for a service host to implement. Wire holds the two XML
	/// namespaces used throughout: every service contract takes Wire.Ns and every fault contract
	/// takes Wire.FaultNs, so changing either moves all of them at once. WCF dispatches an incoming
	/// message to an operation by its Action header, and a declared fault goes out under its own
	/// fault action. The fault namespace follows the DataContract convention: the default prefix
	/// plus the CLR namespace RenmeVio.LORRAVAN.Faults. The ServiceKnownType lists let the
	/// serializer accept the listed types where a parameter is declared as BaseObject or object.
	/// </summary>
	internal static class Wire
	{
		public const string Ns = "http://tempuri.org/";
		public const string FaultNs = "http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults";
	}

	[ServiceContract(Name = "IWHRegister", Namespace = Wire.Ns)]
	public interface IWHRegister
	{
		[OperationContract(Action = "http://tempuri.org/IWHRegister/Register", ReplyAction = "http://tempuri.org/IWHRegister/RegisterResponse")]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHRegister/RegisterApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHRegister/RegisterGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		Registrations Register(Guid iOwner, ref Versions curVersion);

		[OperationContract(Action = "http://tempuri.org/IWHRegister/RegisterNewUser", ReplyAction = "http://tempuri.org/IWHRegister/RegisterNewUserResponse")]
		[FaultContract(typeof(MembershipCreateFault), Action = "http://tempuri.org/IWHRegister/RegisterNewUserMembershipCreateFaultFault", Name = "MembershipCreateFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHRegister/RegisterNewUserGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHRegister/RegisterNewUserApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(NullArgumentFault), Action = "http://tempuri.org/IWHRegister/RegisterNewUserNullArgumentFaultFault", Name = "NullArgumentFault", Namespace = Wire.FaultNs)]
		Users RegisterNewUser(UserAuthData userData);
	}

	[ServiceContract(Name = "IWHAuthorization", Namespace = Wire.Ns)]
	public interface IWHAuthorization
	{
		[OperationContract(Action = "http://tempuri.org/IWHAuthorization/Authenticate", ReplyAction = "http://tempuri.org/IWHAuthorization/AuthenticateResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHAuthorization/AuthenticateUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = Wire.FaultNs)]
		Users Authenticate(Registrations ticket, byte[] token);

		[OperationContract(Action = "http://tempuri.org/IWHAuthorization/GetAuthTicket", ReplyAction = "http://tempuri.org/IWHAuthorization/GetAuthTicketResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHAuthorization/GetAuthTicketUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = Wire.FaultNs)]
		string GetAuthTicket(Registrations ticket, byte[] token);
	}

	[ServiceContract(Name = "IWHDataTransfer", Namespace = Wire.Ns)]
	public interface IWHDataTransfer
	{
		[OperationContract(Action = "http://tempuri.org/IWHDataTransfer/GetFullPackage", ReplyAction = "http://tempuri.org/IWHDataTransfer/GetFullPackageResponse")]
		[FaultContract(typeof(NullArgumentFault), Action = "http://tempuri.org/IWHDataTransfer/GetFullPackageNullArgumentFaultFault", Name = "NullArgumentFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHDataTransfer/GetFullPackageApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHDataTransfer/GetFullPackageGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		Stream GetFullPackage(Registrations ticket, List<string> requested_types_str, Guid aLocationID, Guid aLanguageID, DateTime aLastUpdateShortcutsDate, DateTime aLastUpdateDate);
	}

	[ServiceContract(Name = "IWHUserRelated", Namespace = Wire.Ns)]
	public interface IWHUserRelated
	{
		[OperationContract(Action = "http://tempuri.org/IWHUserRelated/GetUserObjects", ReplyAction = "http://tempuri.org/IWHUserRelated/GetUserObjectsResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHUserRelated/GetUserObjectsGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHUserRelated/GetUserObjectsApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHUserRelated/GetUserObjectsUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(NullArgumentFault), Action = "http://tempuri.org/IWHUserRelated/GetUserObjectsNullArgumentFaultFault", Name = "NullArgumentFault", Namespace = Wire.FaultNs)]
		Stream GetUserObjects(Registrations ticket, List<string> requested_types_str, DateTime lastUpdated, byte[] token);

		[OperationContract(Action = "http://tempuri.org/IWHUserRelated/UpdateObjects", ReplyAction = "http://tempuri.org/IWHUserRelated/UpdateObjectsResponse")]
		[FaultContract(typeof(UserAuthenticationFault), Action = "http://tempuri.org/IWHUserRelated/UpdateObjectsUserAuthenticationFaultFault", Name = "UserAuthenticationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHUserRelated/UpdateObjectsApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHUserRelated/UpdateObjectsGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[ServiceKnownType(typeof(Locations))]
		[ServiceKnownType(typeof(Labels))]
		[ServiceKnownType(typeof(News))]
		[ServiceKnownType(typeof(Installations))]
		[ServiceKnownType(typeof(Languages))]
		[ServiceKnownType(typeof(Contacts))]
		[ServiceKnownType(typeof(Users))]
		[ServiceKnownType(typeof(Friends))]
		[ServiceKnownType(typeof(Departments))]
		[ServiceKnownType(typeof(Icons))]
		[ServiceKnownType(typeof(NewsTypes))]
		[ServiceKnownType(typeof(SearchProviders))]
		[ServiceKnownType(typeof(Scheme))]
		[ServiceKnownType(typeof(UsersGroups))]
		[ServiceKnownType(typeof(Registrations))]
		[ServiceKnownType(typeof(Banners))]
		[ServiceKnownType(typeof(Groups))]
		[ServiceKnownType(typeof(EmbeddedObj))]
		[ServiceKnownType(typeof(Versions))]
		[ServiceKnownType(typeof(Shortcuts))]
		[ServiceKnownType(typeof(Notes))]
		void UpdateObjects(Registrations ticket, List<BaseObject> userObjects, BaseObject dummy, byte[] token);
	}

	[ServiceContract(Name = "IWHStatistics", Namespace = Wire.Ns)]
	public interface IWHStatistics
	{
		[OperationContract(Action = "http://tempuri.org/IWHStatistics/ChekStatistic", ReplyAction = "http://tempuri.org/IWHStatistics/ChekStatisticResponse")]
		[ServiceKnownType(typeof(System.Data.DataRowState))]
		[ServiceKnownType(typeof(ApplicationRegistrationFault))]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHStatistics/ChekStatisticApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHStatistics/ChekStatisticGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[ServiceKnownType(typeof(BaseObjectSimple))]
		[ServiceKnownType(typeof(Registrations))]
		[ServiceKnownType(typeof(BaseObject))]
		[ServiceKnownType(typeof(StatTypeID))]
		[ServiceKnownType(typeof(ApplicationRegistrationFaultReason))]
		[ServiceKnownType(typeof(GeneralFault))]
		void ChekStatistic(Registrations ticket, StatTypeID typeID, Guid ID, object data);

		[OperationContract(Action = "http://tempuri.org/IWHStatistics/ChekUrlStatistic", ReplyAction = "http://tempuri.org/IWHStatistics/ChekUrlStatisticResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHStatistics/ChekUrlStatisticGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHStatistics/ChekUrlStatisticApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		void ChekUrlStatistic(Registrations ticket, string url);
	}

	[ServiceContract(Name = "IWHUpdate", Namespace = Wire.Ns)]
	public interface IWHUpdate
	{
		[OperationContract(Action = "http://tempuri.org/IWHUpdate/CheckForUpdate", ReplyAction = "http://tempuri.org/IWHUpdate/CheckForUpdateResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHUpdate/CheckForUpdateGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHUpdate/CheckForUpdateApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		Versions CheckForUpdate(Registrations ticket, VersionState? state);

		[OperationContract(Action = "http://tempuri.org/IWHUpdate/DownloadUpdate", ReplyAction = "http://tempuri.org/IWHUpdate/DownloadUpdateResponse")]
		[FaultContract(typeof(GeneralFault), Action = "http://tempuri.org/IWHUpdate/DownloadUpdateGeneralFaultFault", Name = "GeneralFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(InstallationFault), Action = "http://tempuri.org/IWHUpdate/DownloadUpdateInstallationFaultFault", Name = "InstallationFault", Namespace = Wire.FaultNs)]
		[FaultContract(typeof(ApplicationRegistrationFault), Action = "http://tempuri.org/IWHUpdate/DownloadUpdateApplicationRegistrationFaultFault", Name = "ApplicationRegistrationFault", Namespace = Wire.FaultNs)]
		DownloadInstallationInfo DownloadUpdate(Registrations ticket, Guid appVersionID);
	}
}
