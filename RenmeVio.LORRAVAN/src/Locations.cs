using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Data;
namespace RenmeVio.LORRAVAN
{
    /// <summary>
    /// Класс Locations реализует свойства и методы объекта "Регион" (кодовое имя "Lc")
    /// </summary>
    [DataContract(Name = "Lc", Namespace="")]
    [DataCoreClass(HasCollections=false, HasBackLinks=false)]
    [Serializable]
    public class Locations: BaseObject
    {
        /// <summary>
        /// The caption column allows up to 1024 characters, which is longer than the 255-character
        /// captions of other entities.
        /// </summary>
        [DataMember(Name="LcCp")]
        private System.String _varLocationCaption;
        [DataMember(Name="LcPp")]
        private Nullable<Int32> _varLocationPopulation;
        [DataMember(Name="LcLnID")]
        private Nullable<System.Guid> _varLocationLanguageID;
        [DataMember(Name="LcPrID")]
        private Nullable<System.Guid> _varLocationParentID;
        [DataMember(Name="LcSr")]
        private System.String _varLocationServer;
        public Locations(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
        {
            FillProperties(GetNamedValue);
            CurrentState = DataRowState.Added;
        }
        public Locations()
        {
            CurrentState = DataRowState.Added;
        }
        public static Locations FromObject(Object obj)
        {
            return ((Locations)obj);
        }
        /// <summary>
        /// Функция FillProperties вызывается при инициализации объекта и служит для заполнения свойств объекта
        /// </summary>
        /// <param name="GetNamedValue">
        /// Делегат для получения данных готового объекта. Принимает имя свойства (кодовое имя столбца таблицы определенное при разработке)
        /// </param>
        public override void FillProperties(GetNamedValueFunction GetNamedValue)
        {
            base.FillProperties(GetNamedValue);
            // Инициализируем свойство "Caption":
            LocationCaption = ((System.String)(GetNamedValue("LocationCaption")));
            // Инициализируем свойство "Get or set current population for location":
            if (GetNamedValue("LocationPopulation") != DBNull.Value)
            {
                this.LocationPopulation = ((Nullable<Int32>)(GetNamedValue("LocationPopulation")));
            }
            else
            {
                this.LocationPopulation = null;
            }
            // Инициализируем свойство "Primary language for current location":
            if (GetNamedValue("LocationLanguageID") != DBNull.Value)
            {
                this.LocationLanguageID = ((Nullable<System.Guid>)(GetNamedValue("LocationLanguageID")));
            }
            else
            {
                this.LocationLanguageID = null;
            }
            // Инициализируем свойство "Parent location":
            if (GetNamedValue("LocationParentID") != DBNull.Value)
            {
                // A DBNull parent makes this a top-level location. The parent points to another
                // Locations row, which forms a tree.
                this.LocationParentID = ((Nullable<System.Guid>)(GetNamedValue("LocationParentID")));
            }
            else
            {
                this.LocationParentID = null;
            }
            // Инициализируем свойство "Data server for current location":
            if (GetNamedValue("LocationServer") != DBNull.Value)
            {
                // The server name is optional and is read as null when the column holds DBNull.
                this.LocationServer = ((System.String)(GetNamedValue("LocationServer")));
            }
            else
            {
                this.LocationServer = null;
            }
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
            // Заполняем свойство "Caption":
            SetNamedValue("LocationCaption", LocationCaption);
            // Заполняем свойство "Get or set current population for location":
            if ((this.LocationPopulation != null))
            {
                SetNamedValue("LocationPopulation", LocationPopulation.Value);
            }
            else
            {
                SetNamedValue("LocationPopulation", DBNull.Value);
            }
            // Заполняем свойство "Primary language for current location":
            if ((this.LocationLanguageID != null))
            {
                SetNamedValue("LocationLanguageID", LocationLanguageID.Value);
            }
            else
            {
                SetNamedValue("LocationLanguageID", DBNull.Value);
            }
            // Заполняем свойство "Parent location":
            if ((this.LocationParentID != null))
            {
                SetNamedValue("LocationParentID", LocationParentID.Value);
            }
            else
            {
                SetNamedValue("LocationParentID", DBNull.Value);
            }
            // Заполняем свойство "Data server for current location":
            SetNamedValue("LocationServer", LocationServer);
        }
        /// <summary>
        /// Функция GetReferences возвращает список объектов на которые есть ссылки из данного объекта
        /// </summary>
        public override List<Guid> GetReferences()
        {
            List<Guid> refsList = new List<System.Guid>();
            refsList.AddRange(base.GetReferences());
            // Формируем связь со свойством Primary language for current location:
            if ((this._varLocationLanguageID != null))
            {
                refsList.Add(LocationLanguageID.Value);
            }
            // Формируем связь со свойством Parent location:
            if ((this._varLocationParentID != null))
            {
                refsList.Add(LocationParentID.Value);
            }
            return refsList;
        }
        /// <summary>
        /// This number identifies the Locations type to the data layer and must stay unique.
        /// </summary>
        public static int TypeID
        {
            get
            {
                return 37;
            }
        }
        /// <summary>
        /// Функция CopyTo предназначена для заполнения свойств объекта из другого объекта указанного в параметре
        /// </summary>
        public override void CopyTo(Object obj)
        {
            Locations destObj = ((Locations)(obj));
            destObj.LocationCaption = this.LocationCaption;
            destObj.LocationPopulation = this.LocationPopulation;
            destObj.LocationLanguageID = this.LocationLanguageID;
            destObj.LocationParentID = this.LocationParentID;
            destObj.LocationServer = this.LocationServer;
            base.CopyTo(obj);
        }
        /// <summary>
        /// Для получения или установки значения свойства "Caption" типа String (DbType = NVarChar, Length = 1024, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.NVarChar, Length = 1024, Unique = false, Nullable = false)]
        [Description("Caption")]
        [Category("Data")]
        public System.String LocationCaption
        {
            get
            {
                return this._varLocationCaption;
            }
            set
            {
                this._varLocationCaption = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Get or set current population for location" типа Int32 (DbType = Int, Length = Undefinied, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.Int, Length = 0, Unique = false, Nullable = true)]
        [Description("Get or set current population for location")]
        [Category("Data")]
        public Nullable<Int32> LocationPopulation
        {
            get
            {
                return this._varLocationPopulation;
            }
            set
            {
                this._varLocationPopulation = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Primary language for current location" типа object (LinkTo = Languages, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Languages), Unique = false, Nullable = true)]
        [Description("Primary language for current location")]
        [Category("Link")]
        public Nullable<System.Guid> LocationLanguageID
        {
            get
            {
                return this._varLocationLanguageID;
            }
            set
            {
                this._varLocationLanguageID = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Parent location" типа object (LinkTo = Locations, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Locations), Unique = false, Nullable = true)]
        [Description("Parent location")]
        [Category("Link")]
        public Nullable<System.Guid> LocationParentID
        {
            get
            {
                return this._varLocationParentID;
            }
            set
            {
                this._varLocationParentID = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Data server for current location" типа String (DbType = NVarChar, Length = 255, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = true)]
        [Description("Data server for current location")]
        [Category("Data")]
        public System.String LocationServer
        {
            get
            {
                return this._varLocationServer;
            }
            set
            {
                this._varLocationServer = value;
                SetModified();
            }
        }
    }
}
