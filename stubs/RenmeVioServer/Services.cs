// Stand-in server (stubs/): the six service classes. Each reply is built from what the store holds
// or what the call sent; faults are the ones the RenmeVio.Communication.WCFClient contracts declare.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Web.Security;
using RenmeVio.Communication.ServiceModel;
using RenmeVio.Communication.ServiceModel.Utilities;
using RenmeVio.Communication.WCFClient.Register;
using RenmeVio.Communication.WCFClient.Update;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Enums;
using RenmeVio.LORRAVAN.Faults;

namespace RenmeVio.Stubs.Server
{
	/// <summary>
	/// What all six services share: the store lock, ticket and token checks, and the GeneralFault
	/// for anything unexpected.
	/// </summary>
	public abstract class ServiceBase
	{
		internal ServerStore Store { get { return ServerStore.Current; } }

		/// <summary>
		/// Runs an operation under the store lock; an exception that is not a fault becomes a GeneralFault.
		/// </summary>
		protected T Run<T>(string operation, Func<T> body)
		{
			try
			{
				lock (Store.Sync)
					return body();
			}
			catch (FaultException ex)
			{
				Console.WriteLine("{0}: fault {1}", operation, ex.Message);
				throw;
			}
			catch (Exception ex)
			{
				Console.WriteLine("{0}: error {1}", operation, ex);
				throw new FaultException<GeneralFault>(new GeneralFault(ex.Message), ex.Message);
			}
		}

		protected void Run(string operation, Action body)
		{
			Run<object>(operation, () => { body(); return null; });
		}

		/// <summary>
		/// Finds the registration the ticket names (same ObjectID and RegistrationsUID).
		/// </summary>
		internal Registrations CheckTicket(Registrations ticket)
		{
			if (ticket == null)
				throw Fault(new ApplicationRegistrationFault(ApplicationRegistrationFaultReason.ApplicationNotRegistered, "No registration ticket was sent."));
			Registrations reg = Store.State.Registrations.Find(r => r.ObjectID == ticket.ObjectID && r.RegistrationsUID == ticket.RegistrationsUID);
			if (reg == null)
				throw Fault(new ApplicationRegistrationFault(ApplicationRegistrationFaultReason.WrongApplicationRegistration, "Unknown registration ticket " + ticket.RegistrationsUID + "."));
			return reg;
		}

		/// <summary>
		/// Reads the credential token (RenmeVio.Data's GeneralUtility.CreateUserCredentialToken) and
		/// finds its account.
		/// </summary>
		internal Account CheckToken(byte[] token)
		{
			UserCredentialsStorage credentials = null;
			try
			{
				if (token != null)
					credentials = SerializationUtility.Deserialize<UserCredentialsStorage>(new MemoryStream(token), ServerStore.KnownTypes);
			}
			catch (Exception)
			{
			}
			if (credentials == null)
				throw Fault(new UserAuthenticationFault(UserAuthenticationFaultReason.WrongSecurityToken, null));
			Account account = Store.State.Accounts.Find(a => string.Equals(a.User.UserLogin, credentials.UserName, StringComparison.OrdinalIgnoreCase));
			if (account == null)
				throw Fault(new UserAuthenticationFault(UserAuthenticationFaultReason.UnexistingUserName, credentials.UserName));
			if (account.PasswordHash != ServerStore.HashPassword(credentials.Password ?? string.Empty))
				throw Fault(new UserAuthenticationFault(UserAuthenticationFaultReason.WrongUserNameOrPassword, credentials.UserName));
			return account;
		}

		internal static FaultException<T> Fault<T>(T detail)
		{
			return new FaultException<T>(detail, typeof(T).Name);
		}

		/// <summary>
		/// Serializes the objects the way the package format says: a List&lt;BaseObject&gt; through
		/// SerializationUtility.Serialize with the LORRAVAN known types.
		/// </summary>
		internal static Stream Package(IEnumerable<BaseObject> objects)
		{
			return SerializationUtility.Serialize(objects.ToList(), ServerStore.KnownTypes);
		}

		internal static List<Type> RequestedTypes(List<string> requested_types_str)
		{
			if (requested_types_str == null)
				throw Fault(new NullArgumentFault("requested_types_str"));
			return requested_types_str.Select(name =>
			{
				Type t = ServerStore.ResolveType(name);
				if (t == null)
					throw new ArgumentException("Unknown object type '" + name + "'.");
				return t;
			}).ToList();
		}
	}

	public class WHRegister : ServiceBase, IWHRegister
	{
		private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		public Registrations Register(Guid iOwner, ref Versions curVersion)
		{
			Versions sent = curVersion;
			Versions known = null;
			Registrations reg = Run("Register", () =>
			{
				if (sent == null)
					throw Fault(new ApplicationRegistrationFault(ApplicationRegistrationFaultReason.CanNotRegister, "No application version was sent."));
				known = Store.FindVersion(sent.ObjectID) ?? Store.Versions.Find(v => v.VersionsNumber == sent.VersionsNumber);
				if (known == null)
					throw Fault(new ApplicationRegistrationFault(ApplicationRegistrationFaultReason.WrongApplicationRegistration, "Unknown application version " + sent.VersionsNumber + "."));
				Registrations r = new Registrations
				{
					ObjectID = Guid.NewGuid(),
					DateCreate = DateTime.UtcNow,
					RegistrationsUID = Guid.NewGuid(),
					RegistrationsUserID = iOwner == Guid.Empty ? Store.Owner ?? Guid.NewGuid() : iOwner,
					RegistrationsVersionID = known.ObjectID,
					ObjectState = (int)BaseObjectState.Normal,
					CurrentState = DataRowState.Unchanged
				};
				Store.State.Registrations.Add(r);
				Store.Save();
				Console.WriteLine("Register: {0} for owner {1}, version {2}", r.RegistrationsUID, r.RegistrationsUserID, known.VersionsNumber);
				return r;
			});
			curVersion = known;
			return reg;
		}

		public Users RegisterNewUser(UserAuthData userData)
		{
			return Run("RegisterNewUser", () =>
			{
				if (userData == null)
					throw Fault(new NullArgumentFault("userData"));
				CheckTicket(userData.Ticket);
				MembershipCreateStatus status = MembershipCreateStatus.Success;
				if (string.IsNullOrWhiteSpace(userData.UserName))
					status = MembershipCreateStatus.InvalidUserName;
				else if (string.IsNullOrWhiteSpace(userData.Password))
					status = MembershipCreateStatus.InvalidPassword;
				else if (userData.Email == null || !EmailPattern.IsMatch(userData.Email))
					status = MembershipCreateStatus.InvalidEmail;
				else if (Store.State.Accounts.Exists(a => string.Equals(a.User.UserLogin, userData.UserName.Trim(), StringComparison.OrdinalIgnoreCase)))
					status = MembershipCreateStatus.DuplicateUserName;
				else if (Store.State.Accounts.Exists(a => string.Equals(a.User.ContactEMail, userData.Email, StringComparison.OrdinalIgnoreCase)))
					status = MembershipCreateStatus.DuplicateEmail;
				if (status != MembershipCreateStatus.Success)
					throw Fault(new MembershipCreateFault(status));

				Guid id = Guid.NewGuid();
				Users user = new Users
				{
					ObjectID = id,
					DateCreate = DateTime.UtcNow,
					UserCreate = id,
					ObjectState = (int)BaseObjectState.Normal,
					UserLogin = userData.UserName.Trim(),
					ContactFullName = userData.UserName.Trim(),
					ContactEMail = userData.Email,
					UserDefaultLocationID = userData.LocationID == Guid.Empty ? (Guid?)null : userData.LocationID,
					UserLanguageID = userData.LanguageID
				};
				user.CurrentState = DataRowState.Unchanged;
				Store.State.Accounts.Add(new Account { User = user, PasswordHash = ServerStore.HashPassword(userData.Password) });
				Store.Save();
				Console.WriteLine("RegisterNewUser: {0} ({1})", user.UserLogin, user.ObjectID);
				return user;
			});
		}
	}

	public class WHAuthorization : ServiceBase, IWHAuthorization
	{
		public Users Authenticate(Registrations ticket, byte[] token)
		{
			return Run("Authenticate", () =>
			{
				CheckTicket(ticket);
				return CheckToken(token).User;
			});
		}

		public string GetAuthTicket(Registrations ticket, byte[] token)
		{
			return Run("GetAuthTicket", () =>
			{
				CheckTicket(ticket);
				return Convert.ToBase64String(CheckToken(token).User.ObjectID.ToByteArray());
			});
		}
	}

	public class WHDataTransfer : ServiceBase, IWHDataTransfer
	{
		/// <summary>
		/// The common objects of the requested types changed after aLastUpdateDate; shortcuts changed
		/// after aLastUpdateShortcutsDate that have no location or one on the chain of aLocationID,
		/// and no language or aLanguageID.
		/// </summary>
		public Stream GetFullPackage(Registrations ticket, List<string> requested_types_str, Guid aLocationID, Guid aLanguageID, DateTime aLastUpdateShortcutsDate, DateTime aLastUpdateDate)
		{
			return Run("GetFullPackage", () =>
			{
				CheckTicket(ticket);
				List<Type> types = RequestedTypes(requested_types_str);
				HashSet<Guid> chain = Store.LocationChain(aLocationID);
				DateTime since = aLastUpdateDate.ToUniversalTime();
				DateTime shortcutsSince = aLastUpdateShortcutsDate.ToUniversalTime();
				return Package(Store.Common.Where(o => types.Contains(o.GetType())).Where(o =>
				{
					Shortcuts sh = o as Shortcuts;
					if (sh == null)
						return ServerStore.Stamp(o) > since;
					return ServerStore.Stamp(o) > shortcutsSince
						&& (sh.ShortcutLocationID == null || chain.Contains(sh.ShortcutLocationID.Value))
						&& (sh.ShortcutLangID == null || sh.ShortcutLangID.Value == aLanguageID);
				}));
			});
		}
	}

	public class WHUserRelated : ServiceBase, IWHUserRelated
	{
		/// <summary>
		/// The objects of the requested types that the token's user created (and, for "Users", the
		/// user's own record), changed after lastUpdated. Deleted ones come with ObjectState -1.
		/// </summary>
		public Stream GetUserObjects(Registrations ticket, List<string> requested_types_str, DateTime lastUpdated, byte[] token)
		{
			return Run("GetUserObjects", () =>
			{
				CheckTicket(ticket);
				Account account = CheckToken(token);
				List<Type> types = RequestedTypes(requested_types_str);
				Guid userID = account.User.ObjectID;
				DateTime since = lastUpdated.ToUniversalTime();
				IEnumerable<BaseObject> owned = Store.State.UserObjects.Where(o => o.UserCreate == userID).Concat(new BaseObject[] { account.User });
				return Package(owned.Where(o => types.Contains(o.GetType()) && ServerStore.Stamp(o) > since));
			});
		}

		/// <summary>
		/// Stores each object by ObjectID (insert or replace), stamped with DateEdit/UserEdit. An
		/// object with ObjectState -1 replaces the stored one as deleted. Only the token's user's
		/// own objects (UserCreate) are taken; a Users object may only be that user's own record.
		/// </summary>
		public void UpdateObjects(Registrations ticket, List<BaseObject> userObjects, BaseObject dummy, byte[] token)
		{
			Run("UpdateObjects", () =>
			{
				CheckTicket(ticket);
				Account account = CheckToken(token);
				Guid userID = account.User.ObjectID;
				DateTime now = DateTime.UtcNow;
				List<BaseObject> objects = (userObjects ?? new List<BaseObject>()).Where(o => o != null).ToList();
				foreach (BaseObject obj in objects)
				{
					BaseObject stored = obj is Users ? account.User : Store.State.UserObjects.Find(o => o.ObjectID == obj.ObjectID);
					if (obj.UserCreate != userID || (stored != null && stored.UserCreate != userID) || (obj is Users && obj.ObjectID != userID))
						throw new InvalidOperationException(string.Format("{0} {1} does not belong to user {2}.", obj.GetType().Name, obj.ObjectID, account.User.UserLogin));
				}
				foreach (BaseObject obj in objects)
				{
					obj.DateEdit = now;
					obj.UserEdit = userID;
					obj.CurrentState = DataRowState.Unchanged;
					Users user = obj as Users;
					if (user != null)
					{
						user.UserLogin = account.User.UserLogin;
						account.User = user;
						continue;
					}
					Store.State.UserObjects.RemoveAll(o => o.ObjectID == obj.ObjectID);
					Store.State.UserObjects.Add(obj);
				}
				Store.Save();
				Console.WriteLine("UpdateObjects: {0} object(s) from {1}", objects.Count, account.User.UserLogin);
			});
		}
	}

	public class WHStatistics : ServiceBase, IWHStatistics
	{
		public void ChekStatistic(Registrations ticket, StatTypeID typeID, Guid ID, object data)
		{
			Run("ChekStatistic", () => Record(CheckTicket(ticket), typeID, ID, data == null ? null : data.ToString()));
		}

		public void ChekUrlStatistic(Registrations ticket, string url)
		{
			Run("ChekUrlStatistic", () => Record(CheckTicket(ticket), StatTypeID.UserUrl, Guid.Empty, url));
		}

		private void Record(Registrations reg, StatTypeID typeID, Guid id, string data)
		{
			Store.State.Statistics.Add(new StatisticRecord { Date = DateTime.UtcNow, RegistrationUID = reg.RegistrationsUID, TypeID = typeID, ObjectID = id, Data = data });
			Store.Save();
			Console.WriteLine("Statistic: {0} {1} {2}", typeID, id, data);
		}
	}

	public class WHUpdate : ServiceBase, IWHUpdate
	{
		/// <summary>
		/// The newest version whose state is between the one asked (Release when none) and Release,
		/// if it is newer than the ticket's version; otherwise the ticket's version.
		/// </summary>
		public Versions CheckForUpdate(Registrations ticket, VersionState? state)
		{
			return Run("CheckForUpdate", () =>
			{
				Versions current = Store.FindVersion(CheckTicket(ticket).RegistrationsVersionID);
				int lowest = (int)(state ?? VersionState.Release);
				Versions newest = Store.Versions
					.Where(v => v.VersionsState >= lowest && v.VersionsState <= (int)VersionState.Release)
					.OrderByDescending(v => new Version(v.VersionsNumber)).FirstOrDefault();
				if (newest == null || (current != null && new Version(newest.VersionsNumber) <= new Version(current.VersionsNumber)))
					return current;
				return newest;
			});
		}

		public DownloadInstallationInfo DownloadUpdate(Registrations ticket, Guid appVersionID)
		{
			return Run("DownloadUpdate", () =>
			{
				CheckTicket(ticket);
				Versions version = Store.FindVersion(appVersionID);
				if (version == null)
					throw Fault(new InstallationFault(InstallationFaultReason.VersionCanNotBeFound));
				string file;
				if (!Store.VersionFiles.TryGetValue(version.ObjectID, out file) || !File.Exists(file))
					throw Fault(new InstallationFault(InstallationFaultReason.CanNotFindInstallation));
				return new DownloadInstallationInfo { DownloadURL = new Uri(version.VersionsDownloadURL), InstallationLength = new FileInfo(file).Length };
			});
		}
	}
}
