using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Data;
namespace RenmeVio.LORRAVAN
{
    /// <summary>
    /// Класс Registrations реализует свойства и методы объекта "Регистрация" (кодовое имя "Rg")
    /// </summary>
    [DataContract(Name = "Rg", Namespace="")]
    [DataCoreClass(HasCollections=false, HasBackLinks=false)]
    [Serializable]
    public class Registrations: BaseObject
    {
        [DataMember(Name="RgVrID")]
        private System.Guid _varRegistrationsVersionID;
        [DataMember(Name="RgUsID")]
        private System.Guid _varRegistrationsUserID;
        [DataMember(Name="RgUID")]
        private System.Guid _varRegistrationsUID;
        public Registrations(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
        {
            FillProperties(GetNamedValue);
            CurrentState = DataRowState.Added;
        }
        public Registrations()
        {
            CurrentState = DataRowState.Added;
        }
        public static Registrations FromObject(Object obj)
        {
            return ((Registrations)obj);
        }
        /// <summary>
        /// Функция FillProperties вызывается при инициализации объекта и служит для заполнения свойств объекта
        /// </summary>
        /// <param name="GetNamedValue">
        /// Делегат для получения данных готового объекта. Принимает имя свойства (кодовое имя столбца таблицы определенное при разработке)
        /// </param>
        public override void FillProperties(GetNamedValueFunction GetNamedValue)
        {
            // The base properties are loaded first. Then all three Guids are unboxed with no
            // DBNull check, because every column is declared not nullable, so a missing value
            // throws.
            base.FillProperties(GetNamedValue);
            // Инициализируем свойство "Версия":
            this.RegistrationsVersionID = ((System.Guid)(GetNamedValue("RegistrationsVersionID")));
            // Инициализируем свойство "Пользователь":
            this.RegistrationsUserID = ((System.Guid)(GetNamedValue("RegistrationsUserID")));
            // Инициализируем свойство "Уникальный номер регистрации":
            this.RegistrationsUID = ((System.Guid)(GetNamedValue("RegistrationsUID")));
        }
        /// <summary>
        /// Функция FillData вызывается при обновлении объекта и служит для заполнения объекта данными из свойств
        /// </summary>
        /// <param name="SetNamedValue">
        /// Делегат для записи данных объекта в хранилище. Принимает имя свойства (кодовое имя столбца таблицы определенное при разработке) и значение, полученное из этого свойства
        /// </param>
        public override void FillData(SetNamedValueFunction SetNamedValue)
        {
            base.FillData(SetNamedValue);
            // Заполняем свойство "Версия":
            SetNamedValue("RegistrationsVersionID", RegistrationsVersionID);
            // Заполняем свойство "Пользователь":
            SetNamedValue("RegistrationsUserID", RegistrationsUserID);
            // Заполняем свойство "Уникальный номер регистрации":
            SetNamedValue("RegistrationsUID", RegistrationsUID);
        }
        /// <summary>
        /// Функция GetReferences возвращает список объектов на которые есть ссылки из данного объекта
        /// </summary>
        public override List<Guid> GetReferences()
        {
            List<Guid> refsList = new List<System.Guid>();
            refsList.AddRange(base.GetReferences());
            // Формируем связь со свойством Версия:
            if ((this._varRegistrationsVersionID != null))
            {
                refsList.Add(RegistrationsVersionID);
            }
            // Формируем связь со свойством Пользователь:
            if ((this._varRegistrationsUserID != null))
            {
                refsList.Add(RegistrationsUserID);
            }
            // RegistrationsUID is a plain data column, not a link, so it is left out of the
            // references.
            return refsList;
        }
        /// <summary>
        /// This number identifies the Registrations type to the data layer and must stay unique.
        /// </summary>
        public static int TypeID
        {
            get
            {
                return 23;
            }
        }
        /// <summary>
        /// Функция CopyTo предназначена для заполнения свойств объекта из другого объекта указанного в параметре
        /// </summary>
        public override void CopyTo(Object obj)
        {
            Registrations destObj = ((Registrations)(obj));
            destObj.RegistrationsVersionID = this.RegistrationsVersionID;
            destObj.RegistrationsUserID = this.RegistrationsUserID;
            destObj.RegistrationsUID = this.RegistrationsUID;
            base.CopyTo(obj);
        }
        /// <summary>
        /// Для получения или установки значения свойства "Версия" типа object (LinkTo = Versions, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Versions), Unique = false, Nullable = false)]
        [Description("Версия")]
        [Category("Link")]
        public System.Guid RegistrationsVersionID
        {
            get
            {
                return this._varRegistrationsVersionID;
            }
            set
            {
                this._varRegistrationsVersionID = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Пользователь" типа object (LinkTo = Users, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Users), Unique = false, Nullable = false)]
        [Description("Пользователь")]
        [Category("Link")]
        public System.Guid RegistrationsUserID
        {
            get
            {
                return this._varRegistrationsUserID;
            }
            set
            {
                this._varRegistrationsUserID = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Уникальный номер регистрации" типа Guid (DbType = UniqueIdentifier, Length = Undefinied, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.UniqueIdentifier, Length = 0, Unique = false, Nullable = false)]
        [Description("Уникальный номер регистрации")]
        [Category("Data")]
        public System.Guid RegistrationsUID
        {
            get
            {
                return this._varRegistrationsUID;
            }
            set
            {
                this._varRegistrationsUID = value;
                SetModified();
            }
        }
    }
}
