using System;
using System.Data;
using System.Collections.Generic;
using DataCore.Client;
using DataCore.Client.Runtime;
using System.ComponentModel;
using RenmeVio.LORRAVAN.Faults;
using System.ServiceModel;
using System.Web;
using System.Runtime.Serialization;
namespace RenmeVio.LORRAVAN {	
	/// <summary>
	/// Реализация класса Banners
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "Bn")]
public class Banners : BaseObject {
		/// <summary>
		/// BannersURL
		/// </summary>
		[DataMember(Name = "BnURL")]
		private string _varBannersURL;
		/// <summary>
		/// BannersCaption
		/// </summary>
		[DataMember(Name = "BnCp")]
		private string _varBannersCaption;
		/// <summary>
		/// BannersDisplayTime
		/// </summary>
		[DataMember(Name = "BnDsTm")]
		private double _varBannersDisplayTime;
		/// <summary>
		/// BannersImage
		/// </summary>
		[DataMember(Name = "BnIm")]
		private byte[] _varBannersImage;
		/// <summary>
		/// BannersType
		/// </summary>
		[DataMember(Name = "BnTp")]
		private int _varBannersType;
		/// <summary>
		/// BannersOrder
		/// </summary>
		[DataMember(Name = "BnOr")]
		private int? _varBannersOrder;
		/// <summary>
		/// BannersLocationID
		/// </summary>
		[DataMember(Name = "BnLcID")]
		private System.Guid _varBannersLocationID;
		/// <summary>
		/// BannersDateStart
		/// </summary>
		[DataMember(Name = "BnDtSt")]
		private System.DateTime? _varBannersDateStart;
		/// <summary>
		/// BannersDateStop
		/// </summary>
		[DataMember(Name = "BnnDtStp")]
		private System.DateTime? _varBannersDateStop;
		
		/// <summary>
		/// The state is set after FillProperties because every property setter calls SetModified.
		/// Assigning Added last means the new object reports Added, whatever state those setter
		/// calls left behind.
		/// </summary>
		public Banners(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// An empty object starts as Added. Its fields keep their defaults: null strings and
		/// arrays, 0 for numbers, Guid.Empty for the location, and null for the nullable dates and
		/// order.
		/// </summary>
		public Banners() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект Banners
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static Banners FromObject(object obj) {
			// This is a direct cast. A null argument returns null, and an object of any other type
			// throws InvalidCastException.
			return (Banners)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			// The base class fills its own fields first, before the fields declared here are read.
			base.FillProperties(GetNamedValue);
			// Values for non-nullable columns are cast without a DBNull check. If the source
			// returns DBNull.Value for BannersDisplayTime, BannersType or BannersLocationID, the
			// cast throws InvalidCastException. For the string and byte[] columns, DBNull.Value
			// also throws, because DBNull is not a string or an array.
			this.BannersURL = (string)GetNamedValue("BannersURL");
			this.BannersCaption = (string)GetNamedValue("BannersCaption");
			this.BannersDisplayTime = (double)GetNamedValue("BannersDisplayTime");
			this.BannersImage = (byte[])GetNamedValue("BannersImage");
			this.BannersType = (int)GetNamedValue("BannersType");
			// DBNull.Value is tested before casting because casting DBNull to int? throws. A
			// missing order becomes null instead.
			if (GetNamedValue("BannersOrder") != DBNull.Value)
				this.BannersOrder = (int?)GetNamedValue("BannersOrder"); else 
				this.BannersOrder = null;
			// The location is a required link, so it is read without a DBNull check.
			this.BannersLocationID = (System.Guid)GetNamedValue("BannersLocationID");
			// The start and stop dates are optional. DBNull maps to null, so a banner may have an
			// open start, an open end, or both.
			if (GetNamedValue("BannersDateStart") != DBNull.Value)
				this.BannersDateStart = (System.DateTime?)GetNamedValue("BannersDateStart"); else 
				this.BannersDateStart = null;
			if (GetNamedValue("BannersDateStop") != DBNull.Value)
				this.BannersDateStop = (System.DateTime?)GetNamedValue("BannersDateStop"); else 
				this.BannersDateStop = null;
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			// The base class writes its columns first. The order of the SetNamedValue calls below
			// does not matter, because each call is keyed by column name.
			base.FillData(SetNamedValue);
			SetNamedValue("BannersURL", this.BannersURL);
			SetNamedValue("BannersCaption", this.BannersCaption);
			SetNamedValue("BannersDisplayTime", this.BannersDisplayTime);
			SetNamedValue("BannersImage", this.BannersImage);
			SetNamedValue("BannersType", this.BannersType);
			// A null order is written as DBNull.Value, which mirrors the DBNull check in
			// FillProperties. Only the unwrapped int value is passed otherwise.
			if (this.BannersOrder != null)
				SetNamedValue("BannersOrder", this.BannersOrder.Value); else
				SetNamedValue("BannersOrder", DBNull.Value);
			SetNamedValue("BannersLocationID", this.BannersLocationID);
			// The same null-to-DBNull mapping as BannersOrder applies to both dates, so a round
			// trip through FillData and FillProperties keeps null as null.
			if (this.BannersDateStart != null)
				SetNamedValue("BannersDateStart", this.BannersDateStart.Value); else
				SetNamedValue("BannersDateStart", DBNull.Value);
			if (this.BannersDateStop != null)
				SetNamedValue("BannersDateStop", this.BannersDateStop.Value); else
				SetNamedValue("BannersDateStop", DBNull.Value);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			// The result holds the base references followed by the location link. Duplicates are
			// not removed.
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());
			// BannersLocationID is added unconditionally, so Guid.Empty is included when no
			// location has been assigned.
			result.Add(BannersLocationID);

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор Banners типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				// This is a fixed per-class type number. The shown classes use 39, 27, 5, 17, 11
				// and 31, and each class returns its own constant.
				return 39;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException if obj is not a Banners, and
			// NullReferenceException follows on the next line if obj is null.
			Banners res = (Banners)obj;
			res.BannersURL = this.BannersURL;
			res.BannersCaption = this.BannersCaption;
			res.BannersDisplayTime = this.BannersDisplayTime;
			// Only the array reference is copied. Both objects then share the same image bytes, so
			// changing an element in one is visible in the other.
			res.BannersImage = this.BannersImage;
			res.BannersType = this.BannersType;
			res.BannersOrder = this.BannersOrder;
			res.BannersLocationID = this.BannersLocationID;
			res.BannersDateStart = this.BannersDateStart;
			res.BannersDateStop = this.BannersDateStop;
			// The base fields are copied last, after this class's own properties have been set on
			// the target.
			base.CopyTo(obj);
		}

		/// <summary>
		///  URL баннера
		/// </summary>
		[Description("Get or set banner URL")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=2048, Unique=false, Nullable=false)]
		public string BannersURL {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersURL; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersURL = value; SetModified();}
		}

		/// <summary>
		///  Надпись на банере
		/// </summary>
		[Description("Get or set banner caption")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=1024, Unique=false, Nullable=false)]
		public string BannersCaption {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersCaption; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersCaption = value; SetModified();}
		}

		/// <summary>
		///  Время отображения (сек)
		/// </summary>
		[Description("Get or set banner display time")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.Float, Length=0, Unique=false, Nullable=false)]
		public double BannersDisplayTime {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersDisplayTime; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersDisplayTime = value; SetModified();}
		}

		/// <summary>
		///  Картинка
		/// </summary>
		[Description("Get or set binary image")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.VarBinary, Length=2147483647, Unique=false, Nullable=false)]
		public byte[] BannersImage {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersImage; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersImage = value; SetModified();}
		}

		/// <summary>
		///  Тип баннера
		/// </summary>
		[Description("Get or set banner type")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.Int, Length=0, Unique=false, Nullable=false)]
		public int BannersType {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersType; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersType = value; SetModified();}
		}

		/// <summary>
		///  Параметр сортировки
		/// </summary>
		[Description("Get or set order parameter")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.Int, Length=0, Unique=false, Nullable=true)]
		public int? BannersOrder {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersOrder; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersOrder = value; SetModified();}
		}

		/// <summary>
		///  Локация    
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Locations), Unique=false, Nullable=false)]
		[Category("Link")]
		[Description("Get or set location GUID")]
		public System.Guid BannersLocationID {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersLocationID; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersLocationID = value; SetModified();}
		}

		/// <summary>
		///  Дата начала действия рекламы
		/// </summary>
		[Description("Get or set adv. start date")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.DateTime, Length=0, Unique=false, Nullable=true)]
		public System.DateTime? BannersDateStart {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersDateStart; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersDateStart = value; SetModified();}
		}

		/// <summary>
		///  Дата окончания действия рекламы
		/// </summary>
		[Description("Get or set adv. stop date")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.DateTime, Length=0, Unique=false, Nullable=true)]
		public System.DateTime? BannersDateStop {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varBannersDateStop; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varBannersDateStop = value; SetModified();}
		}
		
}
	
	/// <summary>
	/// Реализация класса Languages
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "Ln")]
public class Languages : BaseObject {
		/// <summary>
		/// LanguageCulture
		/// </summary>
		[DataMember(Name = "LnCl")]
		private string _varLanguageCulture;
		/// <summary>
		/// LanguageServer
		/// </summary>
		[DataMember(Name = "LnSr")]
		private string _varLanguageServer;
		
		/// <summary>
		/// As in Banners, Added is assigned after filling so that the setters' SetModified calls do
		/// not decide the final state.
		/// </summary>
		public Languages(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		public Languages() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект Languages
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static Languages FromObject(object obj) {
			return (Languages)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			base.FillProperties(GetNamedValue);
			// The culture is read without a DBNull check, so DBNull.Value here throws
			// InvalidCastException.
			this.LanguageCulture = (string)GetNamedValue("LanguageCulture");
			// The server column is optional. DBNull is turned into null before the string cast.
			if (GetNamedValue("LanguageServer") == DBNull.Value) 
				this.LanguageServer = null; else
				this.LanguageServer = (string)GetNamedValue("LanguageServer");
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("LanguageCulture", this.LanguageCulture);
			SetNamedValue("LanguageServer", this.LanguageServer);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			// Languages declares no links of its own, so only the base references are returned.
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор Languages типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return 27;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException for any type other than Languages.
			Languages res = (Languages)obj;
			res.LanguageCulture = this.LanguageCulture;
			res.LanguageServer = this.LanguageServer;
			// Strings are immutable, so sharing the references does not couple the two objects.
			base.CopyTo(obj);
		}

		/// <summary>
		///  Текущий язык
		/// </summary>
		[Description("Get or set current language culture")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=true, Nullable=false)]
		public string LanguageCulture {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varLanguageCulture; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varLanguageCulture = value; SetModified();}
		}

		/// <summary>
		///  Сервер данных для данного языка
		/// </summary>
		[Description("Data server for this language")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=false, Nullable=true)]
		public string LanguageServer {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varLanguageServer; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varLanguageServer = value; SetModified();}
		}
		
}
	
}
namespace RenmeVio.LORRAVAN.Faults {
    /// <summary>
    /// Ошибка аутентификации
    /// </summary>
    [DataContract]
    public class UserAuthenticationFault
    {
        /// <summary>
        /// The reason and user name are sent through the DataMember properties below. The static
        /// Code is not a data member and is not serialized.
        /// </summary>
        private UserAuthenticationFaultReason _reason;
        public static string Code
        {
            // The code is returned as a string with leading zeros, so compare it as text, not as a
            // number.
            get { return "0003"; }
        }
        [DataMember]
        public UserAuthenticationFaultReason Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }	

        private string _userName;
        [DataMember]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }	

        /// <summary>
        /// Both values are stored as given. No null check is made on the user name.
        /// </summary>
        public UserAuthenticationFault(UserAuthenticationFaultReason reason, string aUserName)
        {
            _reason = reason;
            _userName = aUserName;
        }
    }

    /// <summary>
    /// Не был передан один из параметров, являющихся обязательными
    /// </summary>
    [DataContract]
    public class NullArgumentFault
    {
        private string _argName;
        public static string Code
        {
            // The code is returned as a string with leading zeros, so compare it as text, not as a
            // number.
            get { return "0005"; }
        }

        [DataMember]
        public string ArgumentName
        {
            get { return _argName; }
            set { _argName = value; }
        }

        /// <summary>
        /// The argument name is stored as given and may be null.
        /// </summary>
        public NullArgumentFault(string argName)
        {
            _argName = argName;
        }
    }
    /// <summary>
	/// Класс сбоя IO.
	/// </summary>
	[DataContract]
	public class IOFault
    {
		#region Light Properties

		public static string Code
        {
			// The code is returned as a string with leading zeros, so compare it as text, not as a
			// number.
			get { return "0007"; }
		}

		private IOFaultReason _reason;

		[DataMember]
		public IOFaultReason Reason
        {
			get { return _reason; }
			set { _reason = value; }
		}

		#endregion

		/// <summary>
		/// The reason is the only state this fault carries.
		/// </summary>
		public IOFault(IOFaultReason aReason) 
        {
			_reason = aReason;
		}
	}
}
namespace RenmeVio.LORRAVAN {
	
	/// <summary>
	/// Реализация класса Departments
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "Dp")]
public class Departments : BaseObject {
		/// <summary>
		/// DepartmentName
		/// </summary>
		[DataMember(Name = "DpNm")]
		private string _varDepartmentName;
		/// <summary>
		/// DepartmentChief
		/// </summary>
		[DataMember(Name = "DpCh")]
		private System.Guid _varDepartmentChief;
		
		/// <summary>
		/// As in Banners, the state is set to Added after filling.
		/// </summary>
		public Departments(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		public Departments() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект Departments
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static Departments FromObject(object obj) {
			return (Departments)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			base.FillProperties(GetNamedValue);
			this.DepartmentName = (string)GetNamedValue("DepartmentName");
			// The chief is a required link and is cast without a DBNull check. DBNull.Value here
			// throws InvalidCastException.
			this.DepartmentChief = (System.Guid)GetNamedValue("DepartmentChief");
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("DepartmentName", this.DepartmentName);
			SetNamedValue("DepartmentChief", this.DepartmentChief);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());
			// The chief is always added, so Guid.Empty is included when no chief has been
			// assigned.
			result.Add(DepartmentChief);

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор Departments типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return 5;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException for any type other than Departments.
			Departments res = (Departments)obj;
			res.DepartmentName = this.DepartmentName;
			res.DepartmentChief = this.DepartmentChief;
			base.CopyTo(obj);
		}

		/// <summary>
		///  Название
		/// </summary>
		[Description("Full name of department")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=false, Nullable=false)]
		public string DepartmentName {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varDepartmentName; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varDepartmentName = value; SetModified();}
		}

		/// <summary> 
		///  Начальник отдела
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Users), Unique=false, Nullable=false)]
		[Category("Link")]
		[Description("Chief of the department")]
		public System.Guid DepartmentChief {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varDepartmentChief; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varDepartmentChief = value; SetModified();}
		}
		
}
	
	/// <summary>
	/// Реализация класса SearchProviders
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "SrPr")]
public class SearchProviders : BaseObject {
		/// <summary>
		/// SearchProvidersCaption
		/// </summary>
		[DataMember(Name = "SrPrCp")]
		private string _varSearchProvidersCaption;
		/// <summary>
		/// SearchProvidersLink
		/// </summary>
		[DataMember(Name = "SrPrLn")]
		private string _varSearchProvidersLink;
		/// <summary>
		/// SearchProvidersIcon
		/// </summary>
		[DataMember(Name = "SrPrIc")]
		private System.Guid? _varSearchProvidersIcon;
		/// <summary>
		/// SearchProvidersDefault
		/// </summary>
		[DataMember(Name = "SrPrDf")]
		private bool _varSearchProvidersDefault;
		
		/// <summary>
		/// As in Banners, the state is set to Added after filling.
		/// </summary>
		public SearchProviders(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		public SearchProviders() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект SearchProviders
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static SearchProviders FromObject(object obj) {
			return (SearchProviders)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			base.FillProperties(GetNamedValue);
			this.SearchProvidersCaption = (string)GetNamedValue("SearchProvidersCaption");
			// The link column is optional. DBNull is turned into null before the string cast.
			if (GetNamedValue("SearchProvidersLink") == DBNull.Value) 
				this.SearchProvidersLink = null; else
				this.SearchProvidersLink = (string)GetNamedValue("SearchProvidersLink");
			// The icon is an optional link. DBNull maps to null rather than Guid.Empty.
			if (GetNamedValue("SearchProvidersIcon") != DBNull.Value)
				this.SearchProvidersIcon = (System.Guid?)GetNamedValue("SearchProvidersIcon"); else 
				this.SearchProvidersIcon = null;
			// The default flag is cast straight to bool, so DBNull.Value throws here.
			this.SearchProvidersDefault = (bool)GetNamedValue("SearchProvidersDefault");
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("SearchProvidersCaption", this.SearchProvidersCaption);
			SetNamedValue("SearchProvidersLink", this.SearchProvidersLink);
			// A null icon is written as DBNull.Value, and otherwise the unwrapped Guid is written.
			if (this.SearchProvidersIcon != null)
				SetNamedValue("SearchProvidersIcon", this.SearchProvidersIcon.Value); else
				SetNamedValue("SearchProvidersIcon", DBNull.Value);
			SetNamedValue("SearchProvidersDefault", this.SearchProvidersDefault);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());
			// The icon is added only when it has a value, so a provider without an icon
			// contributes nothing beyond the base references.
			if (SearchProvidersIcon != null)
				result.Add(SearchProvidersIcon.Value);

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор SearchProviders типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return 17;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException for any type other than SearchProviders.
			SearchProviders res = (SearchProviders)obj;
			res.SearchProvidersCaption = this.SearchProvidersCaption;
			res.SearchProvidersLink = this.SearchProvidersLink;
			res.SearchProvidersIcon = this.SearchProvidersIcon;
			res.SearchProvidersDefault = this.SearchProvidersDefault;
			base.CopyTo(obj);
		}

		/// <summary>
		///  Наименование провайдера
		/// </summary>
		[Description("Наименование провайдера")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=false, Nullable=false)]
		public string SearchProvidersCaption {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varSearchProvidersCaption; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varSearchProvidersCaption = value; SetModified();}
		}

		/// <summary>
		///  Строка поиска
		/// </summary>
		[Description("Строка поиска")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=2048, Unique=false, Nullable=true)]
		public string SearchProvidersLink {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varSearchProvidersLink; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varSearchProvidersLink = value; SetModified();}
		}

		/// <summary>
		///  Icon
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Icons), Unique=false, Nullable=true)]
		[Category("Link")]
		[Description("Icon for search provider")]
		public System.Guid? SearchProvidersIcon {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varSearchProvidersIcon; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varSearchProvidersIcon = value; SetModified();}
		}

		/// <summary>
		///  По умолчанию
		/// </summary>
		[Description("Default search provider")]
		[Category("Data")]
		[DataCoreValueProperyAttribute(DbType=SqlDbType.Bit, Length=0, Unique=false, Nullable=false)]
		public bool SearchProvidersDefault {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varSearchProvidersDefault; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varSearchProvidersDefault = value; SetModified();}
		}
		
}
	
	/// <summary>
	/// Реализация класса Friends
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "Fr")]
public class Friends : Contacts {
		/// <summary>
		/// FriendClientID
		/// </summary>
		[DataMember(Name = "FrClID")]
		private System.Guid _varFriendClientID;
		/// <summary>
		/// FriendUserID
		/// </summary>
		[DataMember(Name = "FrUsID")]
		private System.Guid? _varFriendUserID;
		
		/// <summary>
		/// Friends derives from Contacts, so the base constructor and base.FillProperties fill the
		/// inherited contact fields as well. As in the other classes, Added is assigned last.
		/// </summary>
		public Friends(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		public Friends() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект Friends
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static Friends FromObject(object obj) {
			return (Friends)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			// The inherited Contacts columns are read first, then the two friend links.
			base.FillProperties(GetNamedValue);
			this.FriendClientID = (System.Guid)GetNamedValue("FriendClientID");
			// The friend user is optional. DBNull maps to null, so the friend need not correspond
			// to a user.
			if (GetNamedValue("FriendUserID") != DBNull.Value)
				this.FriendUserID = (System.Guid?)GetNamedValue("FriendUserID"); else 
				this.FriendUserID = null;
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("FriendClientID", this.FriendClientID);
			// A null friend user is written as DBNull.Value.
			if (this.FriendUserID != null)
				SetNamedValue("FriendUserID", this.FriendUserID.Value); else
				SetNamedValue("FriendUserID", DBNull.Value);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			// The owner is always added, and the friend user is added only when it is set. The
			// base references come first.
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());
			result.Add(FriendClientID);
			if (FriendUserID != null)
				result.Add(FriendUserID.Value);

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор Friends типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return 11;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException for any type other than Friends.
			Friends res = (Friends)obj;
			res.FriendClientID = this.FriendClientID;
			res.FriendUserID = this.FriendUserID;
			// Copying through the base class also copies the inherited contact fields.
			base.CopyTo(obj);
		}

		/// <summary>
		///  Владелец друга
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Users), Unique=false, Nullable=false)]
		[Description("Владелец друга")]
		[Category("Link")]
		public System.Guid FriendClientID {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varFriendClientID; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varFriendClientID = value; SetModified();}
		}

		/// <summary>
		///  Друг пользователь
		/// </summary>
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Users), Unique=false, Nullable=true)]
		[Description("Друг пользователь")]
		[Category("Link")]
		public System.Guid? FriendUserID {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varFriendUserID; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varFriendUserID = value; SetModified();}
		}
		
}
	
	/// <summary>
	/// Реализация класса News
	/// </summary>
[Serializable()]
[DataCoreClassAttribute(HasCollections=false, HasBackLinks=false)]
[DataContract(Namespace = "", Name = "Nw")]
public class News : BaseObject {
		/// <summary>
		/// NewsType
		/// </summary>
		[DataMember(Name = "NwTp")]
		private System.Guid _varNewsType;
		/// <summary>
		/// NewsLang
		/// </summary>
		[DataMember(Name = "NwLn")]
		private System.Guid? _varNewsLang;
		/// <summary>
		/// NewsCaption
		/// </summary>
		[DataMember(Name = "NwCp")]
		private string _varNewsCaption;
		/// <summary>
		/// NewsText
		/// </summary>
		[DataMember(Name = "NwTx")]
		private string[] _varNewsText;
		
		/// <summary>
		/// As in Banners, the state is set to Added after filling.
		/// </summary>
		public News(GetNamedValueFunction GetNamedValue) : base(GetNamedValue) {
			FillProperties(GetNamedValue);
			CurrentState = DataRowState.Added;
		}
		
		public News() {
			CurrentState = DataRowState.Added;
		}
		
		/// <summary>
		/// Преобразует передаваемый тип в объект News
		/// </summary>
		/// <param name="obj">Объект приводимый к типу</param>
		/// <returns></returns>
		public static News FromObject(object obj) {
			return (News)obj;
		}
		/// <summary>
		///  Данная функция вызывается при создании или обновлении данного объекта. Сделано это для ускорения обновления. При обновлении происходит обновление только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			base.FillProperties(GetNamedValue);
			// The news type is a required link, so DBNull.Value here throws InvalidCastException.
			this.NewsType = (System.Guid)GetNamedValue("NewsType");
			// The language is optional. DBNull maps to null.
			if (GetNamedValue("NewsLang") != DBNull.Value)
				this.NewsLang = (System.Guid?)GetNamedValue("NewsLang"); else 
				this.NewsLang = null;
			this.NewsCaption = (string)GetNamedValue("NewsCaption");
			// The text is cast straight to string[], so the source must supply an array.
			// DBNull.Value or a plain string throws InvalidCastException.
			this.NewsText = (string[])GetNamedValue("NewsText");
		}
		/// <summary>
		/// Данная функция вызывается при заполнении данного объекта. Сделано это для ускорения обновления. При заполенении происходит заполнение только тех параметров объекка, которые были изменены
		/// </summary>
		/// <param name="GetNamedValue">Функця, через которую происходит заполнение объекта</param>
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("NewsType", this.NewsType);
			// A null language is written as DBNull.Value.
			if (this.NewsLang != null)
				SetNamedValue("NewsLang", this.NewsLang.Value); else
				SetNamedValue("NewsLang", DBNull.Value);
			SetNamedValue("NewsCaption", this.NewsCaption);
			// The array itself is handed to SetNamedValue as one object.
			SetNamedValue("NewsText", this.NewsText);
		}
		/// <summary>
		/// Возвращает список ссылок на другие объекты 
		/// </summary>
		public override List<System.Guid> GetReferences() {
			// The type is always added, and the language is added only when it has a value.
			List<System.Guid> result = new List<System.Guid>();
			result.AddRange(base.GetReferences());
			result.Add(NewsType);
			if (NewsLang != null)
				result.Add(NewsLang.Value);

			return result;
		}
	
		/// <summary>
		/// Идентифиыктор News типа
		/// </summary>
		public static int TypeID {
			[System.Diagnostics.DebuggerStepThrough()]
			get {
				return 31;
			}
		}
	
		/// <summary>
		/// Копирует свойства текущего объекта в объект переданный вторым параметром 
		/// </summary>
		/// <param name="obj">Объект, в который происходит копирование свойств </param>
		public override void CopyTo(object obj) {
			// The cast throws InvalidCastException for any type other than News.
			News res = (News)obj;
			res.NewsType = this.NewsType;
			res.NewsLang = this.NewsLang;
			res.NewsCaption = this.NewsCaption;
			// The text array is shared by reference, not cloned, so edits to its elements affect
			// both objects.
			res.NewsText = this.NewsText;
			base.CopyTo(obj);
		}

		/// <summary>
		///  Тип новости
		/// </summary>
		[Description("Тип новости")]
		[DataCoreLinkProperyAttribute(LinkTo=typeof(NewsTypes), Unique=false, Nullable=false)]
		[Category("Link")]
		public System.Guid NewsType {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varNewsType; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varNewsType = value; SetModified();}
		}

		/// <summary>
		///  Язык новости
		/// </summary>
		[Description("Язык новости")]
		[DataCoreLinkProperyAttribute(LinkTo=typeof(Languages), Unique=false, Nullable=true)]
		[Category("Link")]
		public System.Guid? NewsLang {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varNewsLang; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varNewsLang = value; SetModified();}
		}

		/// <summary>
		///  Заголовок новости
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=512, Unique=false, Nullable=false)]
		[Description("Заголовок новости")]
		[Category("Data")]
		public string NewsCaption {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varNewsCaption; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varNewsCaption = value; SetModified();}
		}

		/// <summary>
		///  Текст новости
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NText, Length=0, Unique=false, Nullable=false)]
		[Description("Текст новости")]
		[Category("Data")]
		public string[] NewsText {
		[System.Diagnostics.DebuggerStepThrough()]
		get { return _varNewsText; }
		[System.Diagnostics.DebuggerStepThrough()]
		set {_varNewsText = value; SetModified();}
		}
		
}
	
}
