// Stand-in server (stubs/): the store behind the six services. Registrations, user accounts, user
// objects and statistics live in memory and are saved to the store file after each change; the
// common data and the versions are read from the seed file at start.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using RenmeVio.LORRAVAN;
using RenmeVio.LORRAVAN.Enums;

namespace RenmeVio.Stubs.Server
{
	/// <summary>
	/// A user account: the Users record handed to clients and the hash of its password.
	/// </summary>
	[DataContract(Namespace = "")]
	internal class Account
	{
		[DataMember] public Users User;
		[DataMember] public string PasswordHash;
	}

	/// <summary>
	/// One recorded statistics hit.
	/// </summary>
	[DataContract(Namespace = "")]
	internal class StatisticRecord
	{
		[DataMember] public DateTime Date;
		[DataMember] public Guid RegistrationUID;
		[DataMember] public StatTypeID TypeID;
		[DataMember] public Guid ObjectID;
		[DataMember] public string Data;
	}

	/// <summary>
	/// What the store file holds.
	/// </summary>
	[DataContract(Namespace = "")]
	internal class StoreState
	{
		[DataMember] public List<Registrations> Registrations = new List<Registrations>();
		[DataMember] public List<Account> Accounts = new List<Account>();
		[DataMember] public List<BaseObject> UserObjects = new List<BaseObject>();
		[DataMember] public List<StatisticRecord> Statistics = new List<StatisticRecord>();
	}

	internal class ServerStore
	{
		public static ServerStore Current;

		/// <summary>
		/// The package known types, found the way RenmeVio.Data's GeneralUtility.GetKnownTypes finds
		/// them: every subclass of BaseObjectSimple in the assembly of BaseObject.
		/// </summary>
		public static readonly List<Type> KnownTypes =
			Assembly.GetAssembly(typeof(BaseObject)).GetTypes().Where(t => t.IsSubclassOf(typeof(BaseObjectSimple))).ToList();

		public readonly object Sync = new object();
		public readonly List<BaseObject> Common = new List<BaseObject>();
		public readonly List<Versions> Versions = new List<Versions>();
		public readonly Dictionary<Guid, string> VersionFiles = new Dictionary<Guid, string>();
		public StoreState State = new StoreState();
		/// <summary>
		/// The owner given to registrations that send none (the seed's "owner"; null without one).
		/// </summary>
		public Guid? Owner;

		private readonly string _storeFile;

		public ServerStore(string storeFile, string seedFile, string updatesFolder, string updatesUrl)
		{
			_storeFile = storeFile;
			LoadSeed(seedFile, updatesFolder, updatesUrl);
			if (File.Exists(storeFile) && new FileInfo(storeFile).Length > 0)
			{
				using (FileStream fs = File.OpenRead(storeFile))
					State = (StoreState)new DataContractSerializer(typeof(StoreState), KnownTypes).ReadObject(fs);
			}
		}

		/// <summary>
		/// Writes the state to the store file. Callers hold Sync.
		/// </summary>
		public void Save()
		{
			string tmp = _storeFile + ".tmp";
			using (XmlWriter xw = XmlWriter.Create(tmp, new XmlWriterSettings { Indent = true }))
				new DataContractSerializer(typeof(StoreState), KnownTypes).WriteObject(xw, State);
			if (File.Exists(_storeFile))
				File.Delete(_storeFile);
			File.Move(tmp, _storeFile);
		}

		public static string HashPassword(string password)
		{
			using (SHA256 sha = SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
		}

		/// <summary>
		/// The date an object last changed: DateEdit, or else DateCreate.
		/// </summary>
		public static DateTime Stamp(BaseObject obj)
		{
			return (obj.DateEdit ?? obj.DateCreate).ToUniversalTime();
		}

		/// <summary>
		/// Maps LORRAVAN class names ("Languages", "Shortcuts", ...) to their types.
		/// </summary>
		public static Type ResolveType(string name)
		{
			return KnownTypes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public Versions FindVersion(Guid id)
		{
			return Versions.Find(v => v.ObjectID == id);
		}

		/// <summary>
		/// The location and its ancestors (an empty set for an unknown location).
		/// </summary>
		public HashSet<Guid> LocationChain(Guid locationID)
		{
			HashSet<Guid> chain = new HashSet<Guid>();
			Locations loc = Common.OfType<Locations>().FirstOrDefault(l => l.ObjectID == locationID);
			while (loc != null && chain.Add(loc.ObjectID))
				loc = loc.LocationParentID == null ? null : Common.OfType<Locations>().FirstOrDefault(l => l.ObjectID == loc.LocationParentID.Value);
			return chain;
		}

		private void LoadSeed(string seedFile, string updatesFolder, string updatesUrl)
		{
			XElement root = XElement.Load(seedFile);
			DateTime created = (DateTime?)root.Attribute("created") ?? DateTime.UtcNow;
			Owner = (Guid?)root.Attribute("owner");

			foreach (XElement e in Items(root, "languages"))
				Add(e, created, new Languages { LanguageCulture = (string)e.Attribute("culture") });
			foreach (XElement e in Items(root, "locations"))
				Add(e, created, new Locations
				{
					LocationCaption = (string)e.Attribute("caption"),
					LocationParentID = (Guid?)e.Attribute("parent"),
					LocationLanguageID = (Guid?)e.Attribute("language")
				});
			foreach (XElement e in Items(root, "searchProviders"))
				Add(e, created, new SearchProviders
				{
					SearchProvidersCaption = (string)e.Attribute("caption"),
					SearchProvidersLink = (string)e.Attribute("link"),
					SearchProvidersIcon = (Guid?)e.Attribute("icon"),
					SearchProvidersDefault = (bool?)e.Attribute("default") ?? false
				});
			foreach (XElement e in Items(root, "labels"))
				Add(e, created, new Labels { LabelCaption = (string)e.Attribute("caption") });
			foreach (XElement e in Items(root, "icons"))
				Add(e, created, new Icons
				{
					IconName = (string)e.Attribute("name"),
					IconType = (int?)e.Attribute("type") ?? 0,
					IconShared = (bool?)e.Attribute("shared") ?? false,
					IconIcon = Bytes(e)
				});
			foreach (XElement e in Items(root, "banners"))
				Add(e, created, new Banners
				{
					BannersCaption = (string)e.Attribute("caption"),
					BannersURL = (string)e.Attribute("url"),
					BannersLocationID = (Guid)e.Attribute("location"),
					BannersDisplayTime = (double?)e.Attribute("displayTime") ?? 10,
					BannersOrder = (int?)e.Attribute("order"),
					BannersType = (int)BannerType.Regular,
					BannersImage = Bytes(e)
				});
			foreach (XElement e in Items(root, "shortcuts"))
			{
				Shortcuts sh = new Shortcuts
				{
					ShortcutCaption = (string)e.Attribute("caption"),
					ShortcutURL = (string)e.Attribute("url"),
					ShortcutParentID = (Guid?)e.Attribute("parent"),
					ShortcutLocationID = (Guid?)e.Attribute("location"),
					ShortcutLangID = (Guid?)e.Attribute("language"),
					ShortcutIconID = (Guid?)e.Attribute("icon"),
					ShortcutWeightCoef = (double?)e.Attribute("weight") ?? 1,
					ShortcutType = (int)ShortcutType.TextShortcut
				};
				foreach (string id in ((string)e.Attribute("labels") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
					sh.ShortcutLabelsID.Add(new Guid(id));
				Add(e, created, sh);
			}
			foreach (XElement e in Items(root, "versions"))
			{
				Versions v = new Versions
				{
					VersionsNumber = (string)e.Attribute("number"),
					VersionsState = (int)(VersionState)Enum.Parse(typeof(VersionState), (string)e.Attribute("state")),
					VersionsNotes = e.Elements("note").Select(n => n.Value).ToArray()
				};
				Fill(v, e, created);
				string file = (string)e.Attribute("file");
				if (!string.IsNullOrEmpty(file))
				{
					VersionFiles[v.ObjectID] = Path.Combine(updatesFolder, file);
					v.VersionsDownloadURL = updatesUrl + Uri.EscapeDataString(file);
				}
				Versions.Add(v);
			}
		}

		private static IEnumerable<XElement> Items(XElement root, string listName)
		{
			XElement list = root.Element(listName);
			return list == null ? Enumerable.Empty<XElement>() : list.Elements();
		}

		private static byte[] Bytes(XElement e)
		{
			string data = (string)e.Attribute("data");
			return string.IsNullOrEmpty(data) ? null : Convert.FromBase64String(data);
		}

		private void Add(XElement e, DateTime created, BaseObject obj)
		{
			Fill(obj, e, created);
			Common.Add(obj);
		}

		private static void Fill(BaseObject obj, XElement e, DateTime created)
		{
			obj.ObjectID = (Guid)e.Attribute("id");
			obj.DateCreate = (DateTime?)e.Attribute("created") ?? created;
			obj.ObjectState = (int)BaseObjectState.Normal;
			obj.CurrentState = DataRowState.Unchanged;
		}
	}
}
