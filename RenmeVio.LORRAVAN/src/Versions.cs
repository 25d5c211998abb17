/*
 * ВНИМАНИЕ: ДАННЫЙ ФАЙЛ ИЗМЕНЯТЬ ВРУЧНУЮ НЕ РЕКОМЕНДУЕТСЯ !!! 
 * Файл был создан автоматически на основании созданных в DataCore моделей данных
 * Пожалуйста, используйте DataCore Tools для модификации данного файла
 * Все объекты передающиеся по WCF процедурам должны быть объявлены с атрибутом [Serializable]
 * WCF может инсталлироваться с атрибутом IgnoreExtensionDataObject, но это нарушает совместимость с версиями
 * Класс наследуется от существующего в модели данных объекта или напрямую от BaseDataObject_ и помечается следущими атрибутами:
 * DataContractAttribute с параметрами, например [DataContract(Namespace = "", Name = "Bld")] содержит псевдоним типа объекта для передачи его по проводам
 * [DataCoreClass] содержит примари объекта
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Data;
using DataCore.Client.Runtime;

namespace RenmeVio.LORRAVAN {
	/// <summary>
	///Этот объект хранит информацию о версиях программы....
	/// </summary>
	[System.Serializable]
	[DataContract(Namespace="", Name="Vr")]
	[DataCoreClass(HasCollections=false, HasBackLinks=false)]
	public class Versions : BaseObject , INotifyPropertyChanged {
		[DataMember(Name="VrNm")]
		private string _varVersionsNumber;
		
		[DataMember(Name="VrNt")]
		private string[] _varVersionsNotes;
		
		[DataMember(Name="VrDwURL")]
		private string _varVersionsDownloadURL;
		
		[DataMember(Name="VrSt")]
		private Nullable<int> _varVersionsState;
		
		public Versions(GetNamedValueFunction GetNamedValue):
			base(GetNamedValue) {
			FillProperties(GetNamedValue);
			// CurrentState is assigned after FillProperties, so it replaces whatever state the
			// setters' SetModified calls left. A freshly loaded object therefore starts as Added.
			base.CurrentState = DataRowState.Added;
		}
		
		public Versions() {
			base.CurrentState = DataRowState.Added;
		}
		
		public static Versions FromObject(object obj) { 
			// A null obj returns null. Any other type throws InvalidCastException.
			return (Versions) obj;
		}
		
		public override void FillProperties(GetNamedValueFunction GetNamedValue) {
			base.FillProperties(GetNamedValue);
			// There is no DBNull check here because the column is declared not nullable. A DBNull
			// value would make this cast throw.
			this.VersionsNumber = ((string)(GetNamedValue("VersionsNumber")));
			if ((GetNamedValue("VersionsNotes") != global::System.DBNull.Value)) {
				this.VersionsNotes = ((string[])(GetNamedValue("VersionsNotes")));
			}
			else {
				this.VersionsNotes = default(string[]);
			}
			if ((GetNamedValue("VersionsDownloadURL") != global::System.DBNull.Value)) {
				this.VersionsDownloadURL = ((string)(GetNamedValue("VersionsDownloadURL")));
			}
			else {
				this.VersionsDownloadURL = default(string);
			}
			if ((GetNamedValue("VersionsState") != global::System.DBNull.Value)) {
				this.VersionsState = ((Nullable<int>)(GetNamedValue("VersionsState")));
			}
			else {
				this.VersionsState = default(Nullable<int>);
			}
		}
		
		public override void FillData(SetNamedValueFunction SetNamedValue) {
			base.FillData(SetNamedValue);
			SetNamedValue("VersionsNumber", this.VersionsNumber);
			SetNamedValue("VersionsNotes", this.VersionsNotes);
			SetNamedValue("VersionsDownloadURL", this.VersionsDownloadURL);
			// A null state is written as DBNull.Value, which FillProperties maps back to null on
			// reload.
			if (this.VersionsState.HasValue) {
				SetNamedValue("VersionsState", this.VersionsState.Value);
			}
			else {
				SetNamedValue("VersionsState", global::System.DBNull.Value);
			}
		}
		
		/// <summary>
		/// возвращает список связанных объектов, этот метод используется в BackLink при соединении 2х БД 
		/// может быть расширен пользователем
		/// </summary>
		public override List<Guid> GetReferences() {
			// A new list is built on each call, so callers can change it freely. This type adds no
			// references of its own.
			List<Guid> Result = new List<Guid>();
			Result.AddRange(base.GetReferences());
			return Result;
		}
		
		/// <summary>
		/// Идентификатор типа текущего объекта 
		/// </summary>
		public static int TypeID {
			get {
				return 21;
			}
		}
		
		public override void CopyTo(object obj) {
			// This throws InvalidCastException when obj is not a Versions.
			Versions t = ((Versions)(obj));
			t.VersionsNumber = this.VersionsNumber;
			// Only the array reference is copied, so both objects share one notes array. Editing
			// its elements affects both.
			t.VersionsNotes = this.VersionsNotes;
			t.VersionsDownloadURL = this.VersionsDownloadURL;
			t.VersionsState = this.VersionsState;
			base.CopyTo(obj);
		}
		
		/// <summary>
		/// Номер версии
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=true, Nullable=false)]
		[Category("Data")]
		[Description("Номер версии")]
		public string VersionsNumber {
			get {
				return this._varVersionsNumber;
			}
			set {
				this._varVersionsNumber = value;
				base.SetModified();
			}
		}
		
		/// <summary>
		/// Дополнительная информация
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NText, Length=0, Unique=false, Nullable=true)]
		[Category("Data")]
		[Description("Дополнительная информация")]
		public string[] VersionsNotes {
			get {
				return this._varVersionsNotes;
			}
			set {
				this._varVersionsNotes = value;
				base.SetModified();
			}
		}
		
		/// <summary>
		/// Ссылка загрузки
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.NVarChar, Length=255, Unique=false, Nullable=true)]
		[Category("Data")]
		[Description("Ссылка загрузки")]
		public string VersionsDownloadURL {
			get {
				return this._varVersionsDownloadURL;
			}
			set {
				this._varVersionsDownloadURL = value;
				base.SetModified();
			}
		}
		
		PropertyChangedEventHandler propertyChangedHandler;
		
		public event PropertyChangedEventHandler PropertyChanged {
			// Synchronized locks on this instance, so concurrent add and remove calls do not lose
			// subscribers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				propertyChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				propertyChangedHandler -= value;
			}
		}
		
		/// <summary>
		/// Get or set version state for Factory
		/// </summary>
		[DataCoreValueProperyAttribute(DbType=SqlDbType.Int, Length=0, Unique=false, Nullable=true)]
		[Category("Data")]
		[Description("Get or set version state for Factory")]
		public Nullable<int> VersionsState {
			get {
				return this._varVersionsState;
			}
			set {
				this._varVersionsState = value;
				base.SetModified();
			}
		}
		
		public Nullable<int> StateUI {
			get {
				return this.VersionsState;
			}
			set {
				// Only StateUI raises a change notification. Setting VersionsState directly
				// notifies no binding. The event fires even when the value is unchanged.
				this.VersionsState = value;
				OnNotifyPropertyChanged("StateUI");
			}
		}
		
		public System.Nullable<DateTime> DateEditUI {
			get {
				return this.DateEdit;
			}
			set {
				this.DateEdit = value;
				OnNotifyPropertyChanged("DateEditUI");
			}
		}
		public void OnNotifyPropertyChanged(string aPropertyName) {
			// Copying the handler to a local first means a remove between the null check and the
			// call cannot null it out.
			PropertyChangedEventHandler aL = propertyChangedHandler;
			if ((aL != null)) {
				aL(this, new PropertyChangedEventArgs(aPropertyName));
			}
		}
	}
}
