using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Data;
namespace RenmeVio.LORRAVAN
{
    /// <summary>
    /// Класс Labels реализует свойства и методы объекта "Метка" (кодовое имя "Lb")
    /// </summary>
    [DataContract(Name = "Lb", Namespace="")]
    [DataCoreClass(HasCollections=false, HasBackLinks=false)]
    [Serializable]
    public class Labels: BaseObject
    {
        [DataMember(Name="LbCp")]
        private System.String _varLabelCaption;
        public Labels(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
        {
            FillProperties(GetNamedValue);
            CurrentState = DataRowState.Added;
        }
        public Labels()
        {
            CurrentState = DataRowState.Added;
        }
        public static Labels FromObject(Object obj)
        {
            return ((Labels)obj);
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
            // Инициализируем свойство "Наименование":
            LabelCaption = ((System.String)(GetNamedValue("LabelCaption")));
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
            // Заполняем свойство "Наименование":
            SetNamedValue("LabelCaption", LabelCaption);
        }
        /// <summary>
        /// Функция GetReferences возвращает список объектов на которые есть ссылки из данного объекта
        /// </summary>
        public override List<Guid> GetReferences()
        {
            // Labels hold no links, so only the base references are returned.
            List<Guid> refsList = new List<System.Guid>();
            refsList.AddRange(base.GetReferences());
            return refsList;
        }
        /// <summary>
        /// This number identifies the Labels type to the data layer and must stay unique.
        /// </summary>
        public static int TypeID
        {
            get
            {
                return 25;
            }
        }
        /// <summary>
        /// Функция CopyTo предназначена для заполнения свойств объекта из другого объекта указанного в параметре
        /// </summary>
        public override void CopyTo(Object obj)
        {
            Labels destObj = ((Labels)(obj));
            destObj.LabelCaption = this.LabelCaption;
            base.CopyTo(obj);
        }
        /// <summary>
        /// Для получения или установки значения свойства "Наименование" типа String (DbType = NVarChar, Length = 255, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = false)]
        [Description("Наименование")]
        [Category("Data")]
        public System.String LabelCaption
        {
            get
            {
                return this._varLabelCaption;
            }
            set
            {
                this._varLabelCaption = value;
                SetModified();
            }
        }
    }
}
