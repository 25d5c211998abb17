using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Data;
namespace RenmeVio.LORRAVAN
{
    /// <summary>
    /// Класс EmbeddedObj реализует свойства и методы объекта "Дополнительное свойство обекта" (кодовое имя "EmOb")
    /// </summary>
    [DataContract(Name = "EmOb", Namespace="")]
    [DataCoreClass(HasCollections=false, HasBackLinks=false)]
    [Serializable]
    public class EmbeddedObj: BaseObject
    {
        /// <summary>
        /// The value column is VarBinary with length 2147483647, and DBNull is stored as null here,
        /// so readers must allow a null array.
        /// </summary>
        [DataMember(Name="EmObVl")]
        private System.Byte[] _varEmbdObjValue;
        [DataMember(Name="EmObShID")]
        private System.Guid _varEmbdObjShortcutID;
        [DataMember(Name="EmObTp")]
        private Nullable<Int32> _varEmbdObjType;
        /// <summary>
        /// This runs the base reader first and then FillProperties, yet it still marks the object
        /// Added. A loaded row is therefore not treated as Unchanged unless the caller resets
        /// CurrentState afterwards.
        /// </summary>
        public EmbeddedObj(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
        {
            FillProperties(GetNamedValue);
            CurrentState = DataRowState.Added;
        }
        public EmbeddedObj()
        {
            CurrentState = DataRowState.Added;
        }
        public static EmbeddedObj FromObject(Object obj)
        {
            // This is a direct cast, so a wrong type throws InvalidCastException and null passes
            // through as null.
            return ((EmbeddedObj)obj);
        }
        /// <summary>
        /// Функция FillProperties вызывается при инициализации объекта и служит для заполнения свойств объекта
        /// </summary>
        /// <param name="GetNamedValue">
        /// Делегат для получения данных готового объекта. Принимает имя свойства (кодовое имя столбца таблицы определенное при разработке)
        /// </param>
        public override void FillProperties(GetNamedValueFunction GetNamedValue)
        {
            // The base columns are read before this class's own columns, and FillData and CopyTo
            // keep the same base-first or base-last pairing.
            base.FillProperties(GetNamedValue);
            // Инициализируем свойство "Embeded Object Value":
            if (GetNamedValue("EmbdObjValue") != DBNull.Value)
            {
                this.EmbdObjValue = ((System.Byte[])(GetNamedValue("EmbdObjValue")));
            }
            else
            {
                this.EmbdObjValue = null;
            }
            // Инициализируем свойство "Shortcut":
            this.EmbdObjShortcutID = ((System.Guid)(GetNamedValue("EmbdObjShortcutID")));
            // Инициализируем свойство "Embeded Object Type":
            if (GetNamedValue("EmbdObjType") != DBNull.Value)
            {
                this.EmbdObjType = ((Int32?)(GetNamedValue("EmbdObjType")));
            }
            else
            {
                this.EmbdObjType = null;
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
            // Заполняем свойство "Embeded Object Value":
            SetNamedValue("EmbdObjValue", EmbdObjValue);
            // Заполняем свойство "Shortcut":
            SetNamedValue("EmbdObjShortcutID", EmbdObjShortcutID);
            // Заполняем свойство "Embeded Object Type":
            if ((this.EmbdObjType != null))
            {
                SetNamedValue("EmbdObjType", EmbdObjType.Value);
            }
            else
            {
                SetNamedValue("EmbdObjType", DBNull.Value);
            }
        }
        /// <summary>
        /// Функция GetReferences возвращает список объектов на которые есть ссылки из данного объекта
        /// </summary>
        public override List<Guid> GetReferences()
        {
            List<Guid> refsList = new List<System.Guid>();
            refsList.AddRange(base.GetReferences());
            // Формируем связь со свойством Shortcut:
            if ((this._varEmbdObjShortcutID != null))
            {
                refsList.Add(EmbdObjShortcutID);
            }
            return refsList;
        }
        /// <summary>
        /// This number identifies the EmbeddedObj type to the data layer and must not change or
        /// collide with another class's TypeID.
        /// </summary>
        public static int TypeID
        {
            get
            {
                return 35;
            }
        }
        /// <summary>
        /// Функция CopyTo предназначена для заполнения свойств объекта из другого объекта указанного в параметре
        /// </summary>
        public override void CopyTo(Object obj)
        {
            // Each assignment goes through a setter, so the destination is marked modified once
            // per property. The byte array is shared by reference, not cloned.
            EmbeddedObj destObj = ((EmbeddedObj)(obj));
            destObj.EmbdObjValue = this.EmbdObjValue;
            destObj.EmbdObjShortcutID = this.EmbdObjShortcutID;
            destObj.EmbdObjType = this.EmbdObjType;
            base.CopyTo(obj);
        }
        /// <summary>
        /// Для получения или установки значения свойства "Embeded Object Value" типа object (DbType = VarBinary, Length = 2147483647, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.VarBinary, Length = 2147483647, Unique = false, Nullable = true)]
        [Description("Значение объекта")]
        [Category("Data")]
        public System.Byte[] EmbdObjValue
        {
            get
            {
                return this._varEmbdObjValue;
            }
            set
            {
                this._varEmbdObjValue = value;
                // Every assignment marks the object modified, even when the new value equals the
                // old one.
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Shortcut" типа object (LinkTo = Shortcut, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Shortcuts), Unique = false, Nullable = false)]
        [Description("Shortcut")]
        [Category("Link")]
        public System.Guid EmbdObjShortcutID
        {
            get
            {
                return this._varEmbdObjShortcutID;
            }
            set
            {
                this._varEmbdObjShortcutID = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Embeded Object Type" типа Int32 (DbType = Int, Length = Undefinied, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.Int, Length = 0, Unique = false, Nullable = true)]
        [Description("Embeded Object Type")]
        [Category("Data")]
        public Nullable<Int32> EmbdObjType
        {
            get
            {
                return this._varEmbdObjType;
            }
            set
            {
                this._varEmbdObjType = value;
                SetModified();
            }
        }
    }
}
