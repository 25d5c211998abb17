/*
 * Defines three persisted entity classes that move data between object properties and named
 * columns through caller-supplied delegates. BaseObject holds the identity and audit columns, and
 * UsersGroups and Shortcuts extend it with their own columns and links. FillProperties reads
 * values through a GetNamedValueFunction and turns DBNull.Value into null. FillData writes them
 * through a SetNamedValueFunction and turns null back into DBNull.Value. Each override calls its
 * parent first, and every property setter calls SetModified. GetReferences gathers the Guid links
 * to other entities, and CopyTo copies values onto another instance before handing over to its
 * parent.
 */
#pragma warning disable 1591

namespace RenmeVio.LORRAVAN
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Odbc;
	using System.Data.SqlClient;
	using System.Data.SqlTypes;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.Security;
	using System.Xml.Serialization;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	
	using DataCore.Client.Runtime;
		
	using RenmeVio.LORRAVAN;
	
	/// <summary>
	/// Базовый объект
	/// </summary>
	[DataCoreClass(HasCollections = false, HasBackLinks = false)]
	[DataContract(Name="BsOb", Namespace="")]
	[Serializable()]
	public class BaseObject : BaseObjectSimple
	{
		#region Fields
		
		/// <summary>
		/// Each DataMember name is the short key this field gets when serialized. The serializer
		/// reads and writes these private fields directly, so values set that way skip the property
		/// setters and their SetModified calls.
		/// </summary>
		[DataMember(Name="ObID")]
		private Guid _varObjectID;
		
		[DataMember(Name="DtCr")]
		private DateTime _varDateCreate;
		
		[DataMember(Name="UsCr")]
		private Guid? _varUserCreate;
		
		[DataMember(Name="DtEd")]
		private DateTime? _varDateEdit;
		
		[DataMember(Name="UsEd")]
		private Guid? _varUserEdit;
		
		[DataMember(Name="ObTp")]
		private int? _varObjectType;
		
		[DataMember(Name="ObSt")]
		private int? _varObjectState;
		#endregion
		#region Constructors

		/// <summary>
		/// Builds the entity from a row accessor. FillProperties is virtual, so this call runs the
		/// most derived override, which chains back here through base.FillProperties. CurrentState
		/// is assigned last, so the object ends as Added after all the setters have run.
		/// </summary>
		public BaseObject(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
		{
			FillProperties(GetNamedValue);
			
			CurrentState = DataRowState.Added;
		}
		/// <summary>
		/// Fills nothing, so every field keeps its C# default until it is set.
		/// </summary>
		public BaseObject() : base()
		{
			
			CurrentState = DataRowState.Added;
		}
		#endregion
		#region Object Operations
		/// <summary>
		/// A plain cast: a null argument returns null, and an object of any other type throws
		/// InvalidCastException. Each subclass hides this with a version that returns its own type.
		/// </summary>
		public static BaseObject FromObject(object obj)
		{
			return (BaseObject)obj;
		}
		/// <summary>
		/// Reads each column by name after the parent class has read its own. ObjectID and
		/// DateCreate are unboxed without a DBNull test, so those columns must hold a Guid and a
		/// DateTime; a DBNull there throws InvalidCastException.
		/// </summary>
		public override void FillProperties (GetNamedValueFunction GetNamedValue)
		{
			base.FillProperties(GetNamedValue);
			ObjectID = (Guid)GetNamedValue("ObjectID");
			DateCreate = (DateTime)GetNamedValue("DateCreate");
			// Each nullable column is fetched twice, once for the DBNull test and once for the
			// value, so the accessor must return the same value on both calls.
			if(GetNamedValue("UserCreate") != DBNull.Value)
				UserCreate = (Guid?)GetNamedValue("UserCreate");
			else
				UserCreate = null;
			if(GetNamedValue("DateEdit") != DBNull.Value)
				DateEdit = (DateTime?)GetNamedValue("DateEdit");
			else
				DateEdit = null;
			if(GetNamedValue("UserEdit") != DBNull.Value)
				UserEdit = (Guid?)GetNamedValue("UserEdit");
			else
				UserEdit = null;
			if(GetNamedValue("ObjectType") != DBNull.Value)
				ObjectType = (int?)GetNamedValue("ObjectType");
			else
				ObjectType = null;
			if(GetNamedValue("ObjectState") != DBNull.Value)
				ObjectState = (int?)GetNamedValue("ObjectState");
			else
				ObjectState = null;
		}
		/// <summary>
		/// Mirrors FillProperties with the same column names, and the parent's columns are written
		/// first. A null property is sent as DBNull.Value, so the receiver gets an explicit
		/// database null rather than a missing value.
		/// </summary>
		public override void FillData (SetNamedValueFunction SetNamedValue)
		{
			base.FillData(SetNamedValue);
			SetNamedValue("ObjectID", ObjectID);
			SetNamedValue("DateCreate", DateCreate);
			if(UserCreate != null)
				SetNamedValue("UserCreate", UserCreate.Value);
			else
				SetNamedValue("UserCreate", DBNull.Value);
			if(DateEdit != null)
				SetNamedValue("DateEdit", DateEdit.Value);
			else
				SetNamedValue("DateEdit", DBNull.Value);
			if(UserEdit != null)
				SetNamedValue("UserEdit", UserEdit.Value);
			else
				SetNamedValue("UserEdit", DBNull.Value);
			if(ObjectType != null)
				SetNamedValue("ObjectType", ObjectType.Value);
			else
				SetNamedValue("ObjectType", DBNull.Value);
			if(ObjectState != null)
				SetNamedValue("ObjectState", ObjectState.Value);
			else
				SetNamedValue("ObjectState", DBNull.Value);
		}
		/// <summary>
		/// Returns only the parent's references; the Guid? audit columns UserCreate and UserEdit
		/// are not added. The result is a new list, so changing it leaves the parent's list alone.
		/// </summary>
		public override List<Guid> GetReferences ()
		{
			var refs = new List<Guid>();
			refs.AddRange(base.GetReferences());
			return refs;
		}
		/// <summary>
		/// Static, so the value is chosen by the type named in code, not by an object's runtime
		/// type. Each subclass hides it with new.
		/// </summary>
		public static int TypeID { get { return 0; } }
		/// <summary>
		/// Copies this object's columns onto another BaseObject through its setters, so every
		/// assignment calls SetModified on the target. The parent's CopyTo runs last, and a target
		/// of another type throws InvalidCastException.
		/// </summary>
		public override void CopyTo(object obj)
		{
			var o = (BaseObject)obj;
			o.ObjectID = ObjectID;
			o.DateCreate = DateCreate;
			o.UserCreate = UserCreate;
			o.DateEdit = DateEdit;
			o.UserEdit = UserEdit;
			o.ObjectType = ObjectType;
			o.ObjectState = ObjectState;
			base.CopyTo(obj);
		}
		#endregion
		
		#region Linked Properties
		
		/// <summary>
		/// The attribute only records column metadata (uniqueidentifier, unique, not nullable). The
		/// setter checks none of it and calls SetModified on every assignment, even when the value
		/// is unchanged.
		/// </summary>
		[Category("Data")]
		[Description("ObjectID")]
		[DataCoreValuePropery(DbType = SqlDbType.UniqueIdentifier, Length = 0, Unique = true, Nullable = false)]
		public override Guid ObjectID
		{
			get
			{
				return _varObjectID;
			}
			set
			{
				_varObjectID = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// Declared not nullable, which matches the direct unboxing in FillProperties.
		/// </summary>
		[Category("Data")]
		[Description("DateCreate")]
		[DataCoreValuePropery(DbType = SqlDbType.DateTime, Length = 0, Unique = false, Nullable = false)]
		public override DateTime DateCreate
		{
			get
			{
				return _varDateCreate;
			}
			set
			{
				_varDateCreate = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("UserCreate")]
		[DataCoreValuePropery(DbType = SqlDbType.UniqueIdentifier, Length = 0, Unique = false, Nullable = true)]
		public override Guid? UserCreate
		{
			get
			{
				return _varUserCreate;
			}
			set
			{
				_varUserCreate = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("DateEdit")]
		[DataCoreValuePropery(DbType = SqlDbType.DateTime, Length = 0, Unique = false, Nullable = true)]
		public override DateTime? DateEdit
		{
			get
			{
				return _varDateEdit;
			}
			set
			{
				_varDateEdit = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("UserEdit")]
		[DataCoreValuePropery(DbType = SqlDbType.UniqueIdentifier, Length = 0, Unique = false, Nullable = true)]
		public override Guid? UserEdit
		{
			get
			{
				return _varUserEdit;
			}
			set
			{
				_varUserEdit = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("ObjectType")]
		[DataCoreValuePropery(DbType = SqlDbType.Int, Length = 0, Unique = false, Nullable = true)]
		public override int? ObjectType
		{
			get
			{
				return _varObjectType;
			}
			set
			{
				_varObjectType = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("ObjectState")]
		[DataCoreValuePropery(DbType = SqlDbType.Int, Length = 0, Unique = false, Nullable = true)]
		public override int? ObjectState
		{
			get
			{
				return _varObjectState;
			}
			set
			{
				_varObjectState = value;
				SetModified();
			}
		}
		#endregion
	}
	/// <summary>
	/// Группы пользователя
	/// </summary>
	[DataCoreClass(HasCollections = false, HasBackLinks = false)]
	[DataContract(Name="UsGr", Namespace="")]
	[Serializable()]
	public class UsersGroups : BaseObject
	{
		#region Fields
		
		[DataMember(Name="UsGrUsID")]
		private Guid? _varUsersGroupsUserID;
		
		[DataMember(Name="UsGrGrID")]
		private Guid? _varUsersGroupsGroupID;
		#endregion
		#region Constructors

		/// <summary>
		/// The base constructor has already called FillProperties, and because it is virtual that
		/// call reached this class's override too. This second call reads every column again and
		/// calls the setters again, then the state is reset to Added.
		/// </summary>
		public UsersGroups(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
		{
			FillProperties(GetNamedValue);
			
			CurrentState = DataRowState.Added;
		}
		public UsersGroups() : base()
		{
			
			CurrentState = DataRowState.Added;
		}
		#endregion
		#region Object Operations
		public static new UsersGroups FromObject(object obj)
		{
			return (UsersGroups)obj;
		}
		/// <summary>
		/// Reads the two optional link columns after the BaseObject ones; a DBNull in either
		/// becomes null.
		/// </summary>
		public override void FillProperties (GetNamedValueFunction GetNamedValue)
		{
			base.FillProperties(GetNamedValue);
			if(GetNamedValue("UsersGroupsUserID") != DBNull.Value)
				UsersGroupsUserID = (Guid?)GetNamedValue("UsersGroupsUserID");
			else
				UsersGroupsUserID = null;
			if(GetNamedValue("UsersGroupsGroupID") != DBNull.Value)
				UsersGroupsGroupID = (Guid?)GetNamedValue("UsersGroupsGroupID");
			else
				UsersGroupsGroupID = null;
		}
		public override void FillData (SetNamedValueFunction SetNamedValue)
		{
			base.FillData(SetNamedValue);
			if(UsersGroupsUserID != null)
				SetNamedValue("UsersGroupsUserID", UsersGroupsUserID.Value);
			else
				SetNamedValue("UsersGroupsUserID", DBNull.Value);
			if(UsersGroupsGroupID != null)
				SetNamedValue("UsersGroupsGroupID", UsersGroupsGroupID.Value);
			else
				SetNamedValue("UsersGroupsGroupID", DBNull.Value);
		}
		/// <summary>
		/// Appends the linked user and group ids after the parent's references, skipping null links
		/// and not removing duplicates. Example: user U set and group null gives the parent's ids
		/// followed by U alone.
		/// </summary>
		public override List<Guid> GetReferences ()
		{
			var refs = new List<Guid>();
			refs.AddRange(base.GetReferences());
			if(UsersGroupsUserID != null)
				refs.Add(UsersGroupsUserID.Value);
			if(UsersGroupsGroupID != null)
				refs.Add(UsersGroupsGroupID.Value);
			return refs;
		}
		public new static int TypeID { get { return 15; } }
		/// <summary>
		/// Copies both links first, then BaseObject.CopyTo copies the identity and audit columns.
		/// </summary>
		public override void CopyTo(object obj)
		{
			var o = (UsersGroups)obj;
			o.UsersGroupsUserID = UsersGroupsUserID;
			o.UsersGroupsGroupID = UsersGroupsGroupID;
			base.CopyTo(obj);
		}
		#endregion
		
		#region Linked Properties
		
		/// <summary>
		/// The link metadata points at a Users entity. The property holds only the Guid, and
		/// nothing here checks that the target exists.
		/// </summary>
		[Category("Link")]
		[Description("Пользователь")]
		[DataCoreLinkPropery(LinkTo = typeof(Users), Unique = false, Nullable = true)]
		public Guid? UsersGroupsUserID
		{
			get
			{
				return _varUsersGroupsUserID;
			}
			set
			{
				_varUsersGroupsUserID = value;
				SetModified();
			}
		}
		
		[Category("Link")]
		[Description("Группа")]
		[DataCoreLinkPropery(LinkTo = typeof(Groups), Unique = false, Nullable = true)]
		public Guid? UsersGroupsGroupID
		{
			get
			{
				return _varUsersGroupsGroupID;
			}
			set
			{
				_varUsersGroupsGroupID = value;
				SetModified();
			}
		}
		#endregion
	}
	/// <summary>
	/// Ключевые слова
	/// </summary>
	[DataCoreClass(HasCollections = true, HasBackLinks = true)]
	[DataContract(Name="Sh", Namespace="")]
	[Serializable()]
	public class Shortcuts : BaseObject
	{
		#region Fields
		
		[DataMember(Name="ShCp")]
		private string _varShortcutCaption;
		
		[DataMember(Name="ShPrID")]
		private Guid? _varShortcutParentID;
		
		/// <summary>
		/// The field initializer runs before any base constructor. So the list already exists when
		/// the base constructor's virtual FillProperties call reaches this class.
		/// </summary>
		[DataMember(Name="ShLbID")]
		private NotifyList<Guid> _varShortcutLabelsID = new NotifyList<Guid>();

		[DataMember(Name="ShLnID")]
		private Guid? _varShortcutLangID;
		
		[DataMember(Name="ShIcID")]
		private Guid? _varShortcutIconID;
		
		[DataMember(Name="ShURL")]
		private string _varShortcutURL;
		
		[DataMember(Name="ShWgCf")]
		private double _varShortcutWeightCoef;
		
		[DataMember(Name="ShLcID")]
		private Guid? _varShortcutLocationID;
		
		[DataMember(Name="ShTp")]
		private int _varShortcutType;
		
		[DataMember(Name="ShStDt")]
		private DateTime? _varShortcutStartDate;
		
		[DataMember(Name="ShrStpDt")]
		private DateTime? _varShortcutStopDate;
		
		/// <summary>
		/// Nothing here fills this back-link list except CopyTo and serialization; FillProperties
		/// and FillData neither read nor write it.
		/// </summary>
		[DataMember(Name="EmObShID")]
		private NotifyList<Guid> _varEmbdObjShortcutID = new NotifyList<Guid>();

		#endregion
		#region Constructors

		public Shortcuts(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
		{
			FillProperties(GetNamedValue);
			// The labels list has no setter that could call SetModified, so its Changed event is
			// routed to ListChanged instead. Only this list is subscribed, not EmbdObjShortcutID.
			ShortcutLabelsID.Changed += new ChangedEventHandler(ListChanged);
			
			CurrentState = DataRowState.Added;
		}
		public Shortcuts() : base()
		{
			ShortcutLabelsID.Changed += new ChangedEventHandler(ListChanged);
			
			CurrentState = DataRowState.Added;
		}
		#endregion
		#region Object Operations
		public static new Shortcuts FromObject(object obj)
		{
			return (Shortcuts)obj;
		}
		/// <summary>
		/// Reads the scalar and link columns but neither list. ShortcutCaption, ShortcutWeightCoef
		/// and ShortcutType are cast without a DBNull test, so they need a string, a boxed double
		/// and a boxed int. A DBNull or a boxed value of another numeric type throws
		/// InvalidCastException.
		/// </summary>
		public override void FillProperties (GetNamedValueFunction GetNamedValue)
		{
			base.FillProperties(GetNamedValue);
			ShortcutCaption = (string)GetNamedValue("ShortcutCaption");
			if(GetNamedValue("ShortcutParentID") != DBNull.Value)
				ShortcutParentID = (Guid?)GetNamedValue("ShortcutParentID");
			else
				ShortcutParentID = null;
			if(GetNamedValue("ShortcutLangID") != DBNull.Value)
				ShortcutLangID = (Guid?)GetNamedValue("ShortcutLangID");
			else
				ShortcutLangID = null;
			if(GetNamedValue("ShortcutIconID") != DBNull.Value)
				ShortcutIconID = (Guid?)GetNamedValue("ShortcutIconID");
			else
				ShortcutIconID = null;
			if(GetNamedValue("ShortcutURL") != DBNull.Value)
				ShortcutURL = (string)GetNamedValue("ShortcutURL");
			else
				ShortcutURL = null;
			// Unboxing needs exactly a double; a column value delivered as a float or decimal does
			// not convert here.
			ShortcutWeightCoef = (double)GetNamedValue("ShortcutWeightCoef");
			if(GetNamedValue("ShortcutLocationID") != DBNull.Value)
				ShortcutLocationID = (Guid?)GetNamedValue("ShortcutLocationID");
			else
				ShortcutLocationID = null;
			ShortcutType = (int)GetNamedValue("ShortcutType");
			if(GetNamedValue("ShortcutStartDate") != DBNull.Value)
				ShortcutStartDate = (DateTime?)GetNamedValue("ShortcutStartDate");
			else
				ShortcutStartDate = null;
			if(GetNamedValue("ShortcutStopDate") != DBNull.Value)
				ShortcutStopDate = (DateTime?)GetNamedValue("ShortcutStopDate");
			else
				ShortcutStopDate = null;
		}
		/// <summary>
		/// Writes the same columns FillProperties reads; the labels and back-link lists are not
		/// written.
		/// </summary>
		public override void FillData (SetNamedValueFunction SetNamedValue)
		{
			base.FillData(SetNamedValue);
			SetNamedValue("ShortcutCaption", ShortcutCaption);
			if(ShortcutParentID != null)
				SetNamedValue("ShortcutParentID", ShortcutParentID.Value);
			else
				SetNamedValue("ShortcutParentID", DBNull.Value);
			if(ShortcutLangID != null)
				SetNamedValue("ShortcutLangID", ShortcutLangID.Value);
			else
				SetNamedValue("ShortcutLangID", DBNull.Value);
			if(ShortcutIconID != null)
				SetNamedValue("ShortcutIconID", ShortcutIconID.Value);
			else
				SetNamedValue("ShortcutIconID", DBNull.Value);
			// Unlike the Guid and DateTime columns, ShortcutCaption and ShortcutURL are passed as
			// they are. A null string therefore reaches SetNamedValue as null, not DBNull.Value.
			SetNamedValue("ShortcutURL", ShortcutURL);
			SetNamedValue("ShortcutWeightCoef", ShortcutWeightCoef);
			if(ShortcutLocationID != null)
				SetNamedValue("ShortcutLocationID", ShortcutLocationID.Value);
			else
				SetNamedValue("ShortcutLocationID", DBNull.Value);
			SetNamedValue("ShortcutType", ShortcutType);
			if(ShortcutStartDate != null)
				SetNamedValue("ShortcutStartDate", ShortcutStartDate.Value);
			else
				SetNamedValue("ShortcutStartDate", DBNull.Value);
			if(ShortcutStopDate != null)
				SetNamedValue("ShortcutStopDate", ShortcutStopDate.Value);
			else
				SetNamedValue("ShortcutStopDate", DBNull.Value);
		}
		/// <summary>
		/// Order is the parent's refs, then the parent shortcut, every label id, language, icon and
		/// location, with null links skipped. Label ids are added as they are, duplicates included,
		/// and the back-links in EmbdObjShortcutID are left out. Example: parent P, labels [L1, L2]
		/// and no other links give the parent's refs, P, L1, L2.
		/// </summary>
		public override List<Guid> GetReferences ()
		{
			var refs = new List<Guid>();
			refs.AddRange(base.GetReferences());
			if(ShortcutParentID != null)
				refs.Add(ShortcutParentID.Value);
			refs.AddRange(ShortcutLabelsID);
			if(ShortcutLangID != null)
				refs.Add(ShortcutLangID.Value);
			if(ShortcutIconID != null)
				refs.Add(ShortcutIconID.Value);
			if(ShortcutLocationID != null)
				refs.Add(ShortcutLocationID.Value);
			return refs;
		}
		public new static int TypeID { get { return 19; } }
		/// <summary>
		/// Both lists are cleared and refilled rather than assigned, because they have no setters.
		/// The target keeps its own list instances and the handler its constructor attached.
		/// </summary>
		public override void CopyTo(object obj)
		{
			var o = (Shortcuts)obj;
			o.ShortcutCaption = ShortcutCaption;
			o.ShortcutParentID = ShortcutParentID;
			o.ShortcutLabelsID.Clear();
			foreach(var v in ShortcutLabelsID)
			o.ShortcutLabelsID.Add(v);
			o.ShortcutLangID = ShortcutLangID;
			o.ShortcutIconID = ShortcutIconID;
			o.ShortcutURL = ShortcutURL;
			o.ShortcutWeightCoef = ShortcutWeightCoef;
			o.ShortcutLocationID = ShortcutLocationID;
			o.ShortcutType = ShortcutType;
			o.ShortcutStartDate = ShortcutStartDate;
			o.ShortcutStopDate = ShortcutStopDate;
			// The back-link list is copied too, even though FillProperties and FillData ignore it.
			o.EmbdObjShortcutID.Clear();
			foreach(var v in EmbdObjShortcutID)
			o.EmbdObjShortcutID.Add(v);
			base.CopyTo(obj);
		}
		#endregion
		
		#region Linked Properties
		
		/// <summary>
		/// Length 255 and Nullable=false are metadata only; the setter accepts any string,
		/// including null or longer text.
		/// </summary>
		[Category("Data")]
		[Description("Заголовок")]
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = false)]
		public string ShortcutCaption
		{
			get
			{
				return _varShortcutCaption;
			}
			set
			{
				_varShortcutCaption = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// Points at another Shortcuts entity, which allows a tree of shortcuts. Nothing here
		/// checks that an id is not its own parent or that the tree has no cycles.
		/// </summary>
		[Category("Link")]
		[Description("Отцовское ключевое слово")]
		[DataCoreLinkPropery(LinkTo = typeof(Shortcuts), Unique = false, Nullable = true)]
		public Guid? ShortcutParentID
		{
			get
			{
				return _varShortcutParentID;
			}
			set
			{
				_varShortcutParentID = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// Read-only property: its contents change only through the list's own methods. Those
		/// changes raise Changed, which the constructors route to ListChanged.
		/// </summary>
		[Category("Collections")]
		[Description("Метки")]
		[DataCoreCollectionPropery(CollectionOf = typeof(Labels))]
		public NotifyList<Guid> ShortcutLabelsID
		{
			get
			{
				return _varShortcutLabelsID;
			}
		}
		
		[Category("Link")]
		[Description("Язык")]
		[DataCoreLinkPropery(LinkTo = typeof(Languages), Unique = false, Nullable = true)]
		public Guid? ShortcutLangID
		{
			get
			{
				return _varShortcutLangID;
			}
			set
			{
				_varShortcutLangID = value;
				SetModified();
			}
		}
		
		[Category("Link")]
		[Description("Иконка")]
		[DataCoreLinkPropery(LinkTo = typeof(Icons), Unique = false, Nullable = true)]
		public Guid? ShortcutIconID
		{
			get
			{
				return _varShortcutIconID;
			}
			set
			{
				_varShortcutIconID = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// The 1024 length is metadata only and is not enforced by the setter.
		/// </summary>
		[Category("Data")]
		[Description("Ссылка шортката")]
		[DataCoreValuePropery(DbType = SqlDbType.NVarChar, Length = 1024, Unique = false, Nullable = true)]
		public string ShortcutURL
		{
			get
			{
				return _varShortcutURL;
			}
			set
			{
				_varShortcutURL = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("Вес шортката")]
		[DataCoreValuePropery(DbType = SqlDbType.Float, Length = 0, Unique = false, Nullable = false)]
		public double ShortcutWeightCoef
		{
			get
			{
				return _varShortcutWeightCoef;
			}
			set
			{
				_varShortcutWeightCoef = value;
				SetModified();
			}
		}
		
		[Category("Link")]
		[Description("Current shortcut location ")]
		[DataCoreLinkPropery(LinkTo = typeof(Locations), Unique = false, Nullable = true)]
		public Guid? ShortcutLocationID
		{
			get
			{
				return _varShortcutLocationID;
			}
			set
			{
				_varShortcutLocationID = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("Get or set shortcut type (Banner, link, etc.)")]
		[DataCoreValuePropery(DbType = SqlDbType.Int, Length = 0, Unique = false, Nullable = false)]
		public int ShortcutType
		{
			get
			{
				return _varShortcutType;
			}
			set
			{
				_varShortcutType = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// Start and stop dates are set independently, and nothing here checks that start comes
		/// before stop or that either is present.
		/// </summary>
		[Category("Data")]
		[Description("Get or set adv. start date")]
		[DataCoreValuePropery(DbType = SqlDbType.DateTime, Length = 0, Unique = false, Nullable = true)]
		public DateTime? ShortcutStartDate
		{
			get
			{
				return _varShortcutStartDate;
			}
			set
			{
				_varShortcutStartDate = value;
				SetModified();
			}
		}
		
		[Category("Data")]
		[Description("Get or set adv. stop date")]
		[DataCoreValuePropery(DbType = SqlDbType.DateTime, Length = 0, Unique = false, Nullable = true)]
		public DateTime? ShortcutStopDate
		{
			get
			{
				return _varShortcutStopDate;
			}
			set
			{
				_varShortcutStopDate = value;
				SetModified();
			}
		}
		
		/// <summary>
		/// The attribute names EmbeddedObj and its EmbdObjShortcutID field as the source of these
		/// ids. The list holds only Guids and is kept out of GetReferences, FillProperties and
		/// FillData.
		/// </summary>
		[Category("BackLinks")]
		[Description("Shortcut")]
		[DataCoreBackLinkPropery(BackLinkFrom = typeof(EmbeddedObj), FieldName = "EmbdObjShortcutID")]
		public NotifyList<Guid> EmbdObjShortcutID
		{
			get
			{
				return _varEmbdObjShortcutID;
			}
		}
		#endregion
	}
}
