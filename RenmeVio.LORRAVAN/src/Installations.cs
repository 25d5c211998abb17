/*
 * Represents one installation record, a Guid link to a version plus a unique path, handled by the
 * DataCore client runtime. FillProperties reads values from a named-value source by property name,
 * and FillData writes them back under the same names. Each setter marks the object modified, and
 * both constructors leave it in the Added state. GetReferences adds the version link to the base
 * references, and CopyTo copies both values onto another instance before the base copy runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace RenmeVio.LORRAVAN
{
    [DataCore.Client.Runtime.DataCoreClassAttribute(HasCollections = false, HasBackLinks = false)]
    [Serializable]
    [DataContract(Name = "In", Namespace = "")]
    public class Installations : BaseObject 
    {
        #region Private fields

        /// <summary>
        /// Serialized under the short name InVrID within the contract named In, which has an empty
        /// namespace.
        /// </summary>
        [DataMember(Name = "InVrID")]
        private Guid _varInstallationVersionID;
        [DataMember(Name = "InPt")]
        private string _varInstallationPath;

        #endregion

        #region Public properties

        /// <summary>Get or set product version for current installation</summary>
        [DataCore.Client.Runtime.DataCoreLinkProperyAttribute(Unique = false, LinkTo = typeof(RenmeVio.LORRAVAN.Versions), Nullable = false)]
        [System.ComponentModel.Description("Get or set product version for current installation")]
        [System.ComponentModel.Category("Link")]
		public Guid InstallationVersionID
        {
            get { return _varInstallationVersionID; }
            set 
            { 
                _varInstallationVersionID = value; 
                // Called on every assignment, even if the value is unchanged, since no comparison
                // is made.
                this.SetModified(); 
            }
        }

        /// <summary>Get or set path for current installation</summary>
        [DataCore.Client.Runtime.DataCoreValueProperyAttribute(DbType = SqlDbType.NVarChar, Length = 255, Unique = true, Nullable = false)]
        [System.ComponentModel.Description("Get or set path for current installation")]
        [System.ComponentModel.Category("Data")]
		public string InstallationPath
        {
            get { return _varInstallationPath; }
            set 
            { 
                // Same as the version setter: any assignment marks the object modified.
                _varInstallationPath = value; 
                this.SetModified(); 
            }
        }

    #endregion

        #region c-tor

        public Installations(DataCore.Client.Runtime.GetNamedValueFunction GetNamedValue)
            : base(GetNamedValue)
        {
            // Setters run here and call SetModified; the next line then sets the state to Added
            // whatever those calls left.
            this.FillProperties(GetNamedValue);
            this.CurrentState = DataRowState.Added;
        }

        public Installations()
        {
            // A blank instance also starts as Added.
            this.CurrentState = DataRowState.Added;
        }
        #endregion

        #region Static Methods
        public static Installations FromObject(object obj)
        {
            // A plain cast: null returns null, and an object of another type throws
            // InvalidCastException.
            return (Installations)obj;
        }

        #endregion

        #region BaseObject Members
        public override void FillProperties(DataCore.Client.Runtime.GetNamedValueFunction GetNamedValue)
        {
            base.FillProperties(GetNamedValue);
            // Unboxing cast: a null or non-Guid value from the source throws.
            InstallationVersionID = (Guid)GetNamedValue("InstallationVersionID");
            // A null value passes this cast; a non-string throws InvalidCastException.
            InstallationPath = (string)GetNamedValue("InstallationPath");
        }

        public override void FillData(DataCore.Client.Runtime.SetNamedValueFunction SetNamedValue)
        {
            // Base values are written first, then this type's two properties under the same keys
            // FillProperties reads.
            base.FillData(SetNamedValue);
            SetNamedValue("InstallationVersionID", InstallationVersionID);
            SetNamedValue("InstallationPath", InstallationPath);
        }

        /// <summary>
        /// Returns the base references followed by the version Guid, so the list is one item longer
        /// than the base list; an empty Guid is still added.
        /// </summary>
        public override List<Guid> GetReferences()
        {
            List<Guid> guidList = new List<Guid>();
            guidList.AddRange(base.GetReferences());
            Guid newGuid;
            newGuid = this.InstallationVersionID;
            guidList.Add(newGuid);
            return guidList;
        }

        public static int TypeID { get { return 41; } }

        public override void CopyTo(object obj)
        {
            // Throws if obj is not an Installations; each assignment marks the target modified
            // before base.CopyTo copies the inherited values.
            Installations rObj = (Installations)obj;
            rObj.InstallationVersionID = InstallationVersionID;
            rObj.InstallationPath = InstallationPath;
            base.CopyTo(obj);
        }

        #endregion
    }
}
