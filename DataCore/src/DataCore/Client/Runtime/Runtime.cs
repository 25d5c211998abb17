/*
 * Declares the attributes that describe a class and its properties to DataCore. A class attribute
 * flags collections and back-links. Value properties carry a SQL type, length, uniqueness and
 * nullability, and link properties add a target type. List properties are either a collection of a
 * type or back-links from a field of a type. The two delegates give read and write access to
 * values by name, and FillProperties and FillData in BaseObjectSimple take them as parameters.
 */
using System;
using System.Data;

namespace DataCore.Client.Runtime
{
	public delegate object GetNamedValueFunction(string name);

	public delegate void SetNamedValueFunction(string name, object value);

	public class DataCoreClassAttribute : Attribute
	{
		bool hasCollections = false;
		bool hasBackLinks = false;

		public DataCoreClassAttribute()
		{
		}

		public DataCoreClassAttribute( bool HasCollections, bool HasBackLinks )
		{
			this.HasBackLinks = HasBackLinks;
			this.HasCollections = HasCollections;
		}

		public bool HasCollections
		{
			get			{ return hasCollections; }
			set			{ hasCollections = value; }
		}

		public bool HasBackLinks
		{
			get			{ return hasBackLinks; }
			set			{ hasBackLinks = value; }
		}
	}

    public abstract class DataCorePropertyAttribute : Attribute
    {
    }

    public class DataCoreValueProperyAttribute : DataCorePropertyAttribute
    {
		/// <summary>
		/// Until named arguments set them, the defaults are type Variant, length 0, not unique and
		/// not nullable.
		/// </summary>
		private SqlDbType dbType = SqlDbType.Variant;
		private int length = 0;
		private bool unique = false;
		private bool nullable = false;

        public DataCoreValueProperyAttribute()
        {
		}

	    public SqlDbType DbType
		{
			get				{ return dbType; }
			set				{ dbType = value; }
		}

		public int Length
		{
			get				{ return length; }
			set				{ length = value; }
		}

		public bool Unique
		{
			get				{ return unique; }
			set				{ unique = value; }
		}

		public bool Nullable
		{
			get				{ return nullable; }
			set				{ nullable = value; }
		}
	}

    /// <summary>
    /// Keeps every value setting (type, length, unique, nullable) and adds the type the link points
    /// to.
    /// </summary>
    public class DataCoreLinkProperyAttribute : DataCoreValueProperyAttribute
    {
	    private Type linkTo;

        public DataCoreLinkProperyAttribute()
        {
			DbType		= SqlDbType.UniqueIdentifier;
			// These are only defaults. Named DbType or Length arguments still win, since attribute
			// named arguments are applied after the constructor runs.
			Length		= 0;
        }

	    public Type LinkTo
	    {
		    get { return linkTo; }
		    set { linkTo = value; }
	    }
    }

    /// <summary>
    /// Kept apart from the value branch, so list properties carry no SqlDbType, length or
    /// nullability.
    /// </summary>
    public abstract class DataCoreListPropertyAttribute : DataCorePropertyAttribute
    {
    }

    public class DataCoreCollectionProperyAttribute : DataCoreListPropertyAttribute
    {
		private Type collectionOf;

        public Type CollectionOf
        {
	        get { return collectionOf; }
	        set { collectionOf = value; }
        }
    }

    public class DataCoreBackLinkProperyAttribute : DataCoreListPropertyAttribute
    {
		private Type backLinkFrom;
		/// <summary>
		/// Paired with BackLinkFrom. It is a plain string, so nothing here checks it against that
		/// type's members.
		/// </summary>
		private string fieldName;

        public Type BackLinkFrom
        {
	        get { return backLinkFrom; }
	        set { backLinkFrom = value; }
        }

		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}
	}
}
