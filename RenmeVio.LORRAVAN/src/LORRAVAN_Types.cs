/*
 * Entity classes that mirror database rows, plus two serializable fault messages. Each entity
 * reads its column values through a GetNamedValue delegate in FillProperties, turning DBNull into
 * null for nullable columns, and writes them back through a SetNamedValue delegate in FillData.
 * CopyTo copies one instance's values onto another of the same type, and GetReferences lists the
 * GUIDs of the rows an instance links to. Every settable property calls SetModified, and both
 * constructors of each class finish by setting CurrentState to Added. Users extends Contacts with
 * link IDs and a list of group IDs, and the fault classes pair a fixed code string with a text
 * message.
 */
using System;
using System.Collections.Generic;
using DataCore.Client.Runtime;
using System.Runtime.Serialization;
using System.Data;

namespace RenmeVio.LORRAVAN
{
	/// <summary>
	/// Classes
	/// </summary>
#region RenmeVio.LORRAVAN.NewsTypes
		[Serializable()]
		[DataCoreClass(HasCollections=false,HasBackLinks=false)]
		[DataContract(Namespace="", Name="NwsTps")]
		public class NewsTypes : BaseObject
		{
        		/// <summary>
        		/// Data contract member names are short aliases used only in serialized form, so
        		/// renaming one changes which field existing serialized data maps to, even though
        		/// the property name stays the same.
        		/// </summary>
        		[DataMember(Name="NwTpCp")]
        		private string _varNewsTypeCaption;
			/// <summary>
			/// Builds the object from a row. FillProperties runs first, and its setters each call
			/// SetModified; CurrentState is assigned only afterwards, so the new object ends in the
			/// Added state whatever those calls did.
			/// </summary>
			public NewsTypes(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
			}

			public NewsTypes()
			{
			CurrentState = DataRowState.Added;
			}
		/// <summary>
		/// A plain cast: an object of another type throws InvalidCastException, and a null
		/// reference comes back as null.
		/// </summary>
		public static NewsTypes FromObject(object obj){ return (NewsTypes)obj;}
	        	/// <summary>
	        	/// The base class fills its own columns first, then this class reads its own by
	        	/// column name; the names here must match the ones FillData writes.
	        	/// </summary>
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// The delegate is called twice for a non-null value, once for the DBNull test
	            	// and once to read it; a DBNull column becomes a null caption.
	            	if(GetNamedValue("NewsTypeCaption")!=DBNull.Value)
				NewsTypeCaption = (String)GetNamedValue("NewsTypeCaption");
			else
				NewsTypeCaption = null;
	        	}

	        	/// <summary>
	        	/// Writes the base columns and then this class's own column, under the same name
	        	/// that FillProperties reads.
	        	/// </summary>
	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	SetNamedValue("NewsTypeCaption",NewsTypeCaption);
	        	}

		/// <summary>
		/// This type adds no links of its own, so the list holds only what the base class reports.
		/// </summary>
		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			return l;
		}

		/// <summary>
		/// A fixed number for each class; each class in this file returns a different value, and
		/// since the property is static it is looked up by type, never through an instance.
		/// </summary>
		public static int TypeID { get { return 33;} }

		/// <summary>
		/// Copies this class's field and then lets the base copy its own; the destination's setters
		/// call SetModified, so the target is marked as modified. A destination that is not a
		/// NewsTypes throws InvalidCastException.
		/// </summary>
		public override void CopyTo(object obj)
		{
			NewsTypes destObj = (NewsTypes)obj;
			destObj.NewsTypeCaption = NewsTypeCaption;
			base.CopyTo(obj);
		}

		/// <summary>
		/// The attribute records the column's SQL type, a length of 255 and that it may hold NULL,
		/// which matches the DBNull handling in FillProperties.
		/// </summary>
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Наименование")]
		public String NewsTypeCaption
		{
			get
			{
				return _varNewsTypeCaption;
			}
			set
			{
				_varNewsTypeCaption = value;
				// Every assignment marks the object as modified, even one that stores the value it
				// already holds.
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.NewsTypes
#region RenmeVio.LORRAVAN.Contacts
		[Serializable()]
		[DataCoreClass(HasCollections=false,HasBackLinks=false)]
		[DataContract(Namespace="", Name="Cn")]
		public class Contacts : BaseObject
		{
        		/// <summary>
        		/// Eight string columns; only the full name is declared not nullable in its
        		/// attribute.
        		/// </summary>
        		[DataMember(Name="CnFlNm")]
        		private string _varContactFullName;
        		[DataMember(Name="CnShNm")]
        		private string _varContactShortName;
        		[DataMember(Name="CnMlAd")]
        		private string _varContactMailAddr;
        		[DataMember(Name="CnLgAd")]
        		private string _varContactLegallyAddr;
        		[DataMember(Name="CnTl")]
        		private string _varContactTel;
        		[DataMember(Name="CnFx")]
        		private string _varContactFax;
        		[DataMember(Name="CnEMl")]
        		private string _varContactEMail;
        		[DataMember(Name="CnWWW")]
        		private string _varContactWWW;
			/// <summary>
			/// As in the other entities, the properties are filled first and the Added state is set
			/// last. Because FillProperties is virtual, a derived class such as Users has its
			/// override run from here as well.
			/// </summary>
			public Contacts(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
			}

			public Contacts()
			{
			CurrentState = DataRowState.Added;
			}
		public static Contacts FromObject(object obj){ return (Contacts)obj;}
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// Read without a DBNull test, in line with Nullable = false on the property; a
	            	// DBNull value here makes the string cast throw InvalidCastException.
	            	ContactFullName = (String)GetNamedValue("ContactFullName");
	            	if(GetNamedValue("ContactShortName")!=DBNull.Value)
				ContactShortName = (String)GetNamedValue("ContactShortName");
			else
				ContactShortName = null;
	            	if(GetNamedValue("ContactMailAddr")!=DBNull.Value)
				ContactMailAddr = (String)GetNamedValue("ContactMailAddr");
			else
				ContactMailAddr = null;
	            	if(GetNamedValue("ContactLegallyAddr")!=DBNull.Value)
				ContactLegallyAddr = (String)GetNamedValue("ContactLegallyAddr");
			else
				ContactLegallyAddr = null;
	            	if(GetNamedValue("ContactTel")!=DBNull.Value)
				ContactTel = (String)GetNamedValue("ContactTel");
			else
				ContactTel = null;
	            	if(GetNamedValue("ContactFax")!=DBNull.Value)
				ContactFax = (String)GetNamedValue("ContactFax");
			else
				ContactFax = null;
	            	if(GetNamedValue("ContactEMail")!=DBNull.Value)
				ContactEMail = (String)GetNamedValue("ContactEMail");
			else
				ContactEMail = null;
	            	if(GetNamedValue("ContactWWW")!=DBNull.Value)
				ContactWWW = (String)GetNamedValue("ContactWWW");
			else
				ContactWWW = null;
	        	}

	        	/// <summary>
	        	/// String properties are passed on as they are, so a null property reaches
	        	/// SetNamedValue as null, not as DBNull.Value.
	        	/// </summary>
	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	SetNamedValue("ContactFullName",ContactFullName);
	            	SetNamedValue("ContactShortName",ContactShortName);
	            	SetNamedValue("ContactMailAddr",ContactMailAddr);
	            	SetNamedValue("ContactLegallyAddr",ContactLegallyAddr);
	            	SetNamedValue("ContactTel",ContactTel);
	            	SetNamedValue("ContactFax",ContactFax);
	            	SetNamedValue("ContactEMail",ContactEMail);
	            	SetNamedValue("ContactWWW",ContactWWW);
	        	}

		/// <summary>
		/// Contacts holds no link columns, so only the base references are returned; Users builds
		/// on this list.
		/// </summary>
		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			return l;
		}

		/// <summary>
		/// Users declares its own static TypeID, so Contacts.TypeID gives 7 while Users.TypeID
		/// gives 9.
		/// </summary>
		public static int TypeID { get { return 7;} }

		/// <summary>
		/// Copies all eight strings, which Users.CopyTo relies on when it calls this through
		/// base.CopyTo.
		/// </summary>
		public override void CopyTo(object obj)
		{
			Contacts destObj = (Contacts)obj;
			destObj.ContactFullName = ContactFullName;
			destObj.ContactShortName = ContactShortName;
			destObj.ContactMailAddr = ContactMailAddr;
			destObj.ContactLegallyAddr = ContactLegallyAddr;
			destObj.ContactTel = ContactTel;
			destObj.ContactFax = ContactFax;
			destObj.ContactEMail = ContactEMail;
			destObj.ContactWWW = ContactWWW;
			base.CopyTo(obj);
		}

		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Полное наименование клиента")]
		public String ContactFullName
		{
			get
			{
				return _varContactFullName;
			}
			set
			{
				_varContactFullName = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Сокращённое наименование")]
		public String ContactShortName
		{
			get
			{
				return _varContactShortName;
			}
			set
			{
				_varContactShortName = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Почтовый адрес")]
		public String ContactMailAddr
		{
			get
			{
				return _varContactMailAddr;
			}
			set
			{
				_varContactMailAddr = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Юридический адрес")]
		public String ContactLegallyAddr
		{
			get
			{
				return _varContactLegallyAddr;
			}
			set
			{
				_varContactLegallyAddr = value;
				SetModified();
			}
		}
		/// <summary>
		/// Telephone and fax are limited to 100 characters, while the other strings allow 255.
		/// </summary>
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 100, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Телефон")]
		public String ContactTel
		{
			get
			{
				return _varContactTel;
			}
			set
			{
				_varContactTel = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 100, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Факс клиента")]
		public String ContactFax
		{
			get
			{
				return _varContactFax;
			}
			set
			{
				_varContactFax = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Электронная почта")]
		public String ContactEMail
		{
			get
			{
				return _varContactEMail;
			}
			set
			{
				_varContactEMail = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Веб сайт")]
		public String ContactWWW
		{
			get
			{
				return _varContactWWW;
			}
			set
			{
				_varContactWWW = value;
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.Contacts
#region RenmeVio.LORRAVAN.Users
		/// <summary>
		/// Users adds link IDs, a login, an advertiser flag and a list of group IDs to the contact
		/// columns; HasCollections is true because of that list.
		/// </summary>
		[Serializable()]
		[DataCoreClass(HasCollections=true,HasBackLinks=false)]
		[DataContract(Namespace="", Name="Us")]
		public class Users : Contacts
		{
        		[DataMember(Name="UsDpID")]
        		private Nullable<Guid> _varUserDepartmentID;
        		[DataMember(Name="UsLg")]
        		private string _varUserLogin;
        		/// <summary>
        		/// The group ID list is created in each constructor and never replaced, since the
        		/// property has no setter.
        		/// </summary>
        		[DataMember(Name="UsGrID")]
        		private NotifyList<Guid> _varUserGroupsID;
        		[DataMember(Name="UsISAd")]
        		private Nullable<Boolean> _varUserISAdvertiser;
        		[DataMember(Name="UsSrPrID")]
        		private Nullable<Guid> _varUserSearchProviderID;
        		[DataMember(Name="UsDfLcID")]
        		private Nullable<Guid> _varUserDefaultLocationID;
        		[DataMember(Name="UsLnID")]
        		private Guid _varUserLanguageID;
			/// <summary>
			/// Before this body runs, the Contacts constructor has already called FillProperties,
			/// which virtual dispatch sends to this override. The group list is still null at that
			/// point, which works only because FillProperties never touches it. The row is then
			/// read a second time here.
			/// </summary>
			public Users(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			_varUserGroupsID = new NotifyList<Guid>();
			FillProperties(GetNamedValue);
			// The change handler is attached after the fill, so a list filled before this point
			// would raise no ListChanged call.
			UserGroupsID.Changed += ListChanged;
			CurrentState = DataRowState.Added;
			}

			/// <summary>
			/// The implicit Contacts() call already sets Added; this constructor only creates the
			/// list and hooks its Changed event.
			/// </summary>
			public Users()
			{
			_varUserGroupsID = new NotifyList<Guid>();
			UserGroupsID.Changed += ListChanged;
			CurrentState = DataRowState.Added;
			}
		public static Users FromObject(object obj){ return (Users)obj;}
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// Nullable link columns map DBNull to null; any other value must unbox as a
	            	// Guid.
	            	if(GetNamedValue("UserDepartmentID")!=DBNull.Value)
				UserDepartmentID = (Nullable<Guid>)GetNamedValue("UserDepartmentID");
			else
				UserDepartmentID = null;
	            	// The login and the language ID are read without a DBNull test, matching
	            	// Nullable = false; a DBNull in either makes its cast throw.
	            	UserLogin = (String)GetNamedValue("UserLogin");
	            	if(GetNamedValue("UserISAdvertiser")!=DBNull.Value)
				UserISAdvertiser = (Nullable<Boolean>)GetNamedValue("UserISAdvertiser");
			else
				UserISAdvertiser = null;
	            	if(GetNamedValue("UserSearchProviderID")!=DBNull.Value)
				UserSearchProviderID = (Nullable<Guid>)GetNamedValue("UserSearchProviderID");
			else
				UserSearchProviderID = null;
	            	if(GetNamedValue("UserDefaultLocationID")!=DBNull.Value)
				UserDefaultLocationID = (Nullable<Guid>)GetNamedValue("UserDefaultLocationID");
			else
				UserDefaultLocationID = null;
	            	UserLanguageID = (Guid)GetNamedValue("UserLanguageID");
	        	}

	        	/// <summary>
	        	/// Unlike the plain string columns, the nullable values are turned back into
	        	/// DBNull.Value when empty, so the store receives DBNull and not a null object.
	        	/// </summary>
	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	// A value that has one is written unwrapped as a Guid, not as a Nullable.
	            	if(UserDepartmentID.HasValue)
				SetNamedValue("UserDepartmentID",UserDepartmentID.Value);
			else
				SetNamedValue("UserDepartmentID",DBNull.Value);
	            	SetNamedValue("UserLogin",UserLogin);
	            	if(UserISAdvertiser.HasValue)
				SetNamedValue("UserISAdvertiser",UserISAdvertiser.Value);
			else
				SetNamedValue("UserISAdvertiser",DBNull.Value);
	            	if(UserSearchProviderID.HasValue)
				SetNamedValue("UserSearchProviderID",UserSearchProviderID.Value);
			else
				SetNamedValue("UserSearchProviderID",DBNull.Value);
	            	if(UserDefaultLocationID.HasValue)
				SetNamedValue("UserDefaultLocationID",UserDefaultLocationID.Value);
			else
				SetNamedValue("UserDefaultLocationID",DBNull.Value);
	            	SetNamedValue("UserLanguageID",UserLanguageID);
	        	}

		/// <summary>
		/// Order of the list: base references, department, every group ID, search provider, default
		/// location, language. With only a department and two groups set, the list holds the base
		/// entries plus 1 + 2 + 1 = 4 more.
		/// </summary>
		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			if(UserDepartmentID.HasValue)
				l.Add(UserDepartmentID.Value);
			// Every group ID in the list is added, duplicates included, since nothing filters
			// them.
			l.AddRange(UserGroupsID);
			if(UserSearchProviderID.HasValue)
				l.Add(UserSearchProviderID.Value);
			if(UserDefaultLocationID.HasValue)
				l.Add(UserDefaultLocationID.Value);
			// Added unconditionally, because the property is a non-nullable Guid.
			l.Add(UserLanguageID);
			return l;
		}

		/// <summary>
		/// Hides the Contacts value; callers get 9 only when they name the Users type.
		/// </summary>
		public static int TypeID { get { return 9;} }

		/// <summary>
		/// Fields of Users are copied first and base.CopyTo then copies the contact strings and the
		/// base state.
		/// </summary>
		public override void CopyTo(object obj)
		{
			Users destObj = (Users)obj;
			destObj.UserDepartmentID = UserDepartmentID;
			destObj.UserLogin = UserLogin;
			// The list property has no setter, so the destination keeps its own list instance,
			// along with the handler attached to it, and gets the source's IDs re-added in the
			// same order.
			destObj.UserGroupsID.Clear();
			foreach(Guid i in UserGroupsID)
			{
				destObj.UserGroupsID.Add(i);
			}
			destObj.UserISAdvertiser = UserISAdvertiser;
			destObj.UserSearchProviderID = UserSearchProviderID;
			destObj.UserDefaultLocationID = UserDefaultLocationID;
			destObj.UserLanguageID = UserLanguageID;
			base.CopyTo(obj);
		}

		/// <summary>
		/// A nullable link to a Departments row; its ID also appears in GetReferences when it is
		/// set.
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Departments), Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Link")]
		[System.ComponentModel.Description("Department of the user")]
		public Nullable<Guid> UserDepartmentID
		{
			get
			{
				return _varUserDepartmentID;
			}
			set
			{
				_varUserDepartmentID = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 50, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("User login name")]
		public String UserLogin
		{
			get
			{
				return _varUserLogin;
			}
			set
			{
				_varUserLogin = value;
				SetModified();
			}
		}
		/// <summary>
		/// A collection of UsersGroups IDs held in memory. FillProperties and FillData read and
		/// write no column for it, although GetReferences and CopyTo include it.
		/// </summary>
		[DataCoreCollectionPropery(CollectionOf=typeof(RenmeVio.LORRAVAN.UsersGroups))]
		[System.ComponentModel.Category("Collections")]
		[System.ComponentModel.Description("Группы")]
		public NotifyList<Guid> UserGroupsID
		{
			get
			{
				return _varUserGroupsID;
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.Bit, Length = 0, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Рекламодатель")]
		public Nullable<Boolean> UserISAdvertiser
		{
			get
			{
				return _varUserISAdvertiser;
			}
			set
			{
				_varUserISAdvertiser = value;
				SetModified();
			}
		}
		[DataCoreLinkProperyAttribute(LinkTo=typeof(SearchProviders), Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Link")]
		[System.ComponentModel.Description("Default search provider")]
		public Nullable<Guid> UserSearchProviderID
		{
			get
			{
				return _varUserSearchProviderID;
			}
			set
			{
				_varUserSearchProviderID = value;
				SetModified();
			}
		}
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Locations), Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Link")]
		[System.ComponentModel.Description("Default location for user")]
		public Nullable<Guid> UserDefaultLocationID
		{
			get
			{
				return _varUserDefaultLocationID;
			}
			set
			{
				_varUserDefaultLocationID = value;
				SetModified();
			}
		}
		/// <summary>
		/// Required link, stored as a non-nullable Guid and always written by FillData.
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Languages), Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Link")]
		[System.ComponentModel.Description("User's default language")]
		public Guid UserLanguageID
		{
			get
			{
				return _varUserLanguageID;
			}
			set
			{
				_varUserLanguageID = value;
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.Users
#region RenmeVio.LORRAVAN.Scheme
		/// <summary>
		/// Stores a string array with an admin name; it has no links and no collections.
		/// </summary>
		[Serializable()]
		[DataCoreClass(HasCollections=false,HasBackLinks=false)]
		[DataContract(Namespace="", Name="Sc")]
		public class Scheme : BaseObject
		{
        		[DataMember(Name="ScXML")]
        		private String[] _varSchemeXML;
        		[DataMember(Name="AdNm")]
        		private string _varAdminName;
			public Scheme(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
			}

			public Scheme()
			{
			CurrentState = DataRowState.Added;
			}
		public static Scheme FromObject(object obj){ return (Scheme)obj;}
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// A non-DBNull value must already be a string array, or the cast throws
	            	// InvalidCastException.
	            	if(GetNamedValue("SchemeXML")!=DBNull.Value)
				SchemeXML = (String[])GetNamedValue("SchemeXML");
			else
				SchemeXML = null;
	            	if(GetNamedValue("AdminName")!=DBNull.Value)
				AdminName = (String)GetNamedValue("AdminName");
			else
				AdminName = null;
	        	}

	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	// The array is passed as is, and a null array goes through as null.
	            	SetNamedValue("SchemeXML",SchemeXML);
	            	SetNamedValue("AdminName",AdminName);
	        	}

		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			return l;
		}

		public static int TypeID { get { return 1;} }

		public override void CopyTo(object obj)
		{
			Scheme destObj = (Scheme)obj;
			// Only the array reference is copied, so both objects share the same array and
			// changing an element through one is seen by the other.
			destObj.SchemeXML = SchemeXML;
			destObj.AdminName = AdminName;
			base.CopyTo(obj);
		}

		/// <summary>
		/// The attribute declares an NText column with Length 0 for this array property.
		/// </summary>
		[DataCoreValuePropery(DbType = SqlDbType.NText, Length = 0, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("XML data scheme")]
		public String[] SchemeXML
		{
			get
			{
				return _varSchemeXML;
			}
			set
			{
				_varSchemeXML = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 50, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("User saved sheme")]
		public String AdminName
		{
			get
			{
				return _varAdminName;
			}
			set
			{
				_varAdminName = value;
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.Scheme
#region RenmeVio.LORRAVAN.Groups
		/// <summary>
		/// A single required name column and no links.
		/// </summary>
		[Serializable()]
		[DataCoreClass(HasCollections=false,HasBackLinks=false)]
		[DataContract(Namespace="", Name="Gr")]
		public class Groups : BaseObject
		{
        		[DataMember(Name="GrNm")]
        		private string _varGroupName;
			public Groups(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
			}

			public Groups()
			{
			CurrentState = DataRowState.Added;
			}
		public static Groups FromObject(object obj){ return (Groups)obj;}
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// Read without a DBNull test, since the column is declared not nullable; a
	            	// DBNull value makes the cast throw.
	            	GroupName = (String)GetNamedValue("GroupName");
	        	}

	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	SetNamedValue("GroupName",GroupName);
	        	}

		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			return l;
		}

		/// <summary>
		/// Fixed value for this type, distinct from the other classes in this file.
		/// </summary>
		public static int TypeID { get { return 3;} }

		public override void CopyTo(object obj)
		{
			Groups destObj = (Groups)obj;
			destObj.GroupName = GroupName;
			base.CopyTo(obj);
		}

		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 50, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("full group name")]
		public String GroupName
		{
			get
			{
				return _varGroupName;
			}
			set
			{
				_varGroupName = value;
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.Groups
#region RenmeVio.LORRAVAN.Icons
		/// <summary>
		/// Holds an integer type code, binary image data, a shared flag and an optional name.
		/// </summary>
		[Serializable()]
		[DataCoreClass(HasCollections=false,HasBackLinks=false)]
		[DataContract(Namespace="", Name="Ic")]
		public class Icons : BaseObject
		{
        		[DataMember(Name="IcTp")]
        		private int _varIconType;
        		[DataMember(Name="IcIc")]
        		private byte[] _varIconIcon;
        		[DataMember(Name="IcSh")]
        		private bool _varIconShared;
        		[DataMember(Name="IcNm")]
        		private String _varIconName;
			public Icons(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
			{
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
			}

			public Icons()
			{
			CurrentState = DataRowState.Added;
			}
		public static Icons FromObject(object obj){ return (Icons)obj;}
	        	public override void FillProperties(GetNamedValueFunction GetNamedValue)
	        	{
	        	base.FillProperties(GetNamedValue);
	            	// Three non-nullable columns are cast directly: the type must come in as a
	            	// boxed Int32 and the flag as a boxed bool, because unboxing to any other type
	            	// throws InvalidCastException, and a DBNull value in any of them throws too.
	            	IconType = (Int32)GetNamedValue("IconType");
	            	IconIcon = (byte[])GetNamedValue("IconIcon");
	            	IconShared = (bool)GetNamedValue("IconShared");
	            	if(GetNamedValue("IconName")!=DBNull.Value)
				IconName = (String)GetNamedValue("IconName");
			else
				IconName = null;
	        	}

	        	public override void FillData(SetNamedValueFunction SetNamedValue)
	        	{
	        	base.FillData(SetNamedValue);
	            	SetNamedValue("IconType",IconType);
	            	SetNamedValue("IconIcon",IconIcon);
	            	SetNamedValue("IconShared",IconShared);
	            	SetNamedValue("IconName",IconName);
	        	}

		public override List<Guid> GetReferences()
		{
			List<Guid> l = new List<Guid>();
			l.AddRange(base.GetReferences());
			return l;
		}

		public static int TypeID { get { return 29;} }

		public override void CopyTo(object obj)
		{
			Icons destObj = (Icons)obj;
			destObj.IconType = IconType;
			// The byte array is shared by reference, not duplicated, so both objects see later
			// changes to its contents.
			destObj.IconIcon = IconIcon;
			destObj.IconShared = IconShared;
			destObj.IconName = IconName;
			base.CopyTo(obj);
		}

		[DataCoreValuePropery(DbType = SqlDbType.Int, Length = 0, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Тип иконки")]
		public Int32 IconType
		{
			get
			{
				return _varIconType;
			}
			set
			{
				_varIconType = value;
				SetModified();
			}
		}
		/// <summary>
		/// The VarBinary column allows up to int.MaxValue bytes and may not be NULL.
		/// </summary>
		[DataCoreValuePropery(DbType = SqlDbType.VarBinary, Length = int.MaxValue, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Иконка")]
		public byte[] IconIcon
		{
			get
			{
				return _varIconIcon;
			}
			set
			{
				_varIconIcon = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.Bit, Length = 0, Unique = false, Nullable = false)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Шареная иконка")]
		public bool IconShared
		{
			get
			{
				return _varIconShared;
			}
			set
			{
				_varIconShared = value;
				SetModified();
			}
		}
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 256, Unique = false, Nullable = true)]
		[System.ComponentModel.Category("Data")]
		[System.ComponentModel.Description("Get or set icon name")]
		public String IconName
		{
			get
			{
				return _varIconName;
			}
			set
			{
				_varIconName = value;
				SetModified();
			}
		}
		}
#endregion RenmeVio.LORRAVAN.Icons
}


namespace RenmeVio.LORRAVAN.Faults
{
/// <summary>
/// A data contract fault that carries a text detail; Code is static, so the contract serializer
/// does not write it with an instance.
/// </summary>
[DataContract()]
	public class GeneralFault
	{
		private string _details;
		/// <summary>
		/// A fixed code string that is the same for every instance.
		/// </summary>
		public static string Code
		{
			get { return "0004"; }
		}
		/// <summary>
		/// Details is the only serialized member; the constructor stores its argument as it is,
		/// null included.
		/// </summary>
		[DataMember]
		public string Details
		{
			get { return _details; }
			set { _details = value; }
		}
		public  GeneralFault(string aDetails)
		{
			_details = aDetails;
		}
	}
}
namespace RenmeVio.LORRAVAN.Faults
{
/// <summary>
/// Built the same way as GeneralFault, but with a reason text and a different fixed code.
/// </summary>
[DataContract()]
	public class DigitalSignatureFault
	{
		private string _reason;
		/// <summary>
		/// Static and constant, so it never travels in the serialized contract; only Reason does.
		/// </summary>
		public static string Code
		{
			get { return "0008"; }
		}
		[DataMember]
		public string Reason
		{
			get { return _reason; }
			set { _reason = value; }
		}
		public  DigitalSignatureFault(string aReason)
		{
			_reason = aReason;
		}
	}
}
