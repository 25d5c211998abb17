/*
 * Base for tracked data objects. Each object keeps a DataRowState that starts at Added, plus ID,
 * creation, edit, type and state properties. SetModified moves only Unchanged to Modified, so a
 * new object stays Added. ListChanged matches ChangedEventHandler and can be attached to a
 * NotifyList's Changed event, marking the owner as modified when the list changes. Filling from
 * and into named values, listing references and copying are virtual hooks for subclasses. Clone
 * builds an instance of the runtime type and passes it to CopyTo.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using DataCore.Client.Runtime;

namespace RenmeVio.LORRAVAN
{
    [Serializable]
	[DataContract]
    public class BaseObjectSimple: ICloneable
	{
		[DataMember]
		private DataRowState _varCurrentState;

		public BaseObjectSimple()
		{
			CurrentState    = DataRowState.Added;
		}

        public BaseObjectSimple(GetNamedValueFunction GetNamedValue)
        {
            CurrentState    = DataRowState.Added;
        }

		public static BaseObjectSimple FromObject(object obj)
		{
			// A plain cast: null comes back as null, and any other type throws
			// InvalidCastException.
			return (BaseObjectSimple)obj;
		}

		[Category("Fields"), Description("CurrentState")]
		public DataRowState CurrentState
		{
			get	{ return _varCurrentState; }
			set	{ _varCurrentState = value; }
		}

		public virtual Guid ObjectID                { get; set; }

        public virtual DateTime DateCreate          { get; set; }

        public virtual Guid? UserCreate             { get; set; }

        public virtual DateTime? DateEdit           { get; set; }

        public virtual Guid? UserEdit               { get; set; }

        public virtual int? ObjectType              { get; set; }

        public virtual int? ObjectState             { get; set; }

        public void SetModified()
		{
			// Added and Deleted are left alone, so a new or deleted object is not reported as
			// merely modified.
			if (CurrentState == DataRowState.Unchanged)
                CurrentState = DataRowState.Modified;
        }

		protected void ListChanged(object sender, EventArgs e)
		{
			SetModified();
        }

        public virtual void FillProperties( GetNamedValueFunction GetNamedValue )
        {
        }

        public virtual void FillData( SetNamedValueFunction SetNamedValue )
        {
        }

        public virtual List<Guid> GetReferences()
        {
            return new List<Guid>();
        }

		public static int TypeID
		{
			get { return -1; }
		}

		public object Clone()
		{
			// The runtime type needs a public parameterless constructor, or Activator throws.
			object obj = Activator.CreateInstance(GetType());
			CopyTo(obj);
			return obj;
		}

		public virtual void CopyTo(object obj)
		{
			BaseObjectSimple bo = (BaseObjectSimple)obj;
			// Only CurrentState is copied here. A clone made at this level has a default ObjectID
			// and empty creation and edit fields.
			bo.CurrentState			= CurrentState;
		}
	}
}
