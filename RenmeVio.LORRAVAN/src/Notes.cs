using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Data;
namespace RenmeVio.LORRAVAN
{
    /// <summary>
    /// Класс Notes реализует свойства и методы объекта "Сообщения" (кодовое имя "Nt")
    /// </summary>
    [DataContract(Name = "Nt", Namespace="")]
    [DataCoreClass(HasCollections=false, HasBackLinks=false)]
    [Serializable]
    public class Notes: BaseObject
    {
        [DataMember(Name="NtFrUs")]
        private Nullable<System.Guid> _varNoteFromUser;
        [DataMember(Name="NtTUs")]
        private System.Guid _varNoteToUser;
        [DataMember(Name="NtTt")]
        private System.String _varNoteTitle;
        /// <summary>
        /// The message text is a string array, while the column is declared NText.
        /// </summary>
        [DataMember(Name="NtTx")]
        private System.String[] _varNoteText;
        /// <summary>
        /// This is a free-form variant value. It is read in FillProperties and copied in CopyTo,
        /// and written in FillData.
        /// </summary>
        [DataMember(Name="NtTUsID")]
        private System.Object _varNoteToUserID;
        public Notes(GetNamedValueFunction GetNamedValue) : base(GetNamedValue)
        {
            FillProperties(GetNamedValue);
            CurrentState = DataRowState.Added;
        }
        public Notes()
        {
            CurrentState = DataRowState.Added;
        }
        public static Notes FromObject(Object obj)
        {
            return ((Notes)obj);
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
            // Инициализируем свойство "От кого":
            if (GetNamedValue("NoteFromUser") != DBNull.Value)
            {
                // The sender is optional, so DBNull becomes null and no sender Guid is recorded.
                this.NoteFromUser = ((Nullable<System.Guid>)(GetNamedValue("NoteFromUser")));
            }
            else
            {
                this.NoteFromUser = null;
            }
            // Инициализируем свойство "Кому":
            this.NoteToUser = ((System.Guid)(GetNamedValue("NoteToUser")));
            // Инициализируем свойство "Тема сообщения":
            this.NoteTitle = ((System.String)(GetNamedValue("NoteTitle")));
            // Инициализируем свойство "Текст сообщения":
            if (GetNamedValue("NoteText") != DBNull.Value)
            {
                this.NoteText = ((System.String[])(GetNamedValue("NoteText")));
            }
            else
            {
                this.NoteText = null;
            }
            // Инициализируем свойство "ID кому":
            if (GetNamedValue("NoteToUserID") != DBNull.Value)
            {
                this.NoteToUserID = GetNamedValue("NoteToUserID");
            }
            else
            {
                this.NoteToUserID = null;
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
            // Заполняем свойство "От кого":
            if ((this.NoteFromUser != null))
            {
                SetNamedValue("NoteFromUser", NoteFromUser.Value);
            }
            else
            {
                SetNamedValue("NoteFromUser", DBNull.Value);
            }
            // Заполняем свойство "Кому":
            SetNamedValue("NoteToUser", NoteToUser);
            // Заполняем свойство "Тема сообщения":
            SetNamedValue("NoteTitle", NoteTitle);
            // Заполняем свойство "Текст сообщения":
            SetNamedValue("NoteText", NoteText);
            // Заполняем свойство "ID кому":
            SetNamedValue("NoteToUserID", NoteToUserID ?? DBNull.Value);
        }
        /// <summary>
        /// Функция GetReferences возвращает список объектов на которые есть ссылки из данного объекта
        /// </summary>
        public override List<Guid> GetReferences()
        {
            List<Guid> refsList = new List<System.Guid>();
            refsList.AddRange(base.GetReferences());
            // Формируем связь со свойством От кого:
            if ((this._varNoteFromUser != null))
            {
                refsList.Add(NoteFromUser.Value);
            }
            // Формируем связь со свойством Кому:
            if ((this._varNoteToUser != null))
            {
                refsList.Add(NoteToUser);
            }
            return refsList;
        }
        /// <summary>
        /// This number identifies the Notes type to the data layer and must stay unique among the
        /// entity classes.
        /// </summary>
        public static int TypeID
        {
            get
            {
                return 13;
            }
        }
        /// <summary>
        /// Функция CopyTo предназначена для заполнения свойств объекта из другого объекта указанного в параметре
        /// </summary>
        public override void CopyTo(Object obj)
        {
            Notes destObj = ((Notes)(obj));
            destObj.NoteFromUser = this.NoteFromUser;
            destObj.NoteToUser = this.NoteToUser;
            destObj.NoteTitle = this.NoteTitle;
            // The text array is shared by reference with the source object.
            destObj.NoteText = this.NoteText;
            destObj.NoteToUserID = this.NoteToUserID;
            base.CopyTo(obj);
        }
        /// <summary>
        /// Для получения или установки значения свойства "От кого" типа object (LinkTo = Users, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Users), Unique = false, Nullable = true)]
        [Description("От кого")]
        [Category("Link")]
        public Nullable<System.Guid> NoteFromUser
        {
            get
            {
                return this._varNoteFromUser;
            }
            set
            {
                this._varNoteFromUser = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Кому" типа object (LinkTo = Users, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreLinkPropery(LinkTo = typeof(RenmeVio.LORRAVAN.Users), Unique = false, Nullable = false)]
        [Description("Кому")]
        [Category("Link")]
        public System.Guid NoteToUser
        {
            get
            {
                return this._varNoteToUser;
            }
            set
            {
                this._varNoteToUser = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Тема сообщения" типа String (DbType = NVarChar, Length = 255, Unique = False, Nullable = False)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.NVarChar, Length = 255, Unique = false, Nullable = false)]
        [Description("Тема сообщения")]
        [Category("Data")]
        public System.String NoteTitle
        {
            get
            {
                return this._varNoteTitle;
            }
            set
            {
                this._varNoteTitle = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "Текст сообщения" типа String (DbType = NText, Length = Undefinied, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.NText, Length = 0, Unique = false, Nullable = true)]
        [Description("Текст сообщения")]
        [Category("Data")]
        public System.String[] NoteText
        {
            get
            {
                return this._varNoteText;
            }
            set
            {
                this._varNoteText = value;
                SetModified();
            }
        }
        /// <summary>
        /// Для получения или установки значения свойства "ID кому" типа object (DbType = SqlVariant, Length = 2147483647, Unique = False, Nullable = True)
        /// </summary>
        [DataCoreValuePropery(DbType=SqlDbType.Variant, Length = 2147483647, Unique = false, Nullable = true)]
        [Description("ID кому")]
        [Category("Data")]
        public System.Object NoteToUserID
        {
            get
            {
                return this._varNoteToUserID;
            }
            set
            {
                this._varNoteToUserID = value;
                SetModified();
            }
        }
    }
}
