/*
 * Stores last-update times for each user and for each language and location pair, plus one package
 * time, as a DataContract with short member names. The getters return MIN_DATE for keys that were
 * never set, and the setters insert a new entry or overwrite an existing one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RenmeVio.Data.Utilities
{
    /// <summary>
    /// The empty Namespace means the serialized elements carry no XML namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class UpdateDatesStorage
    {

        [DataMember(Name="lufu")]
        private Dictionary<Guid, DateTime> _lastUpdatedForUser;

        [DataMember(Name="lufl")]
        private Dictionary<String, DateTime> _lastUpdatedShortcuts;

        [DataMember(Name="LsUpPc")]
        public DateTime LastUpdatedPackage = MIN_DATE;

        public static readonly DateTime MIN_DATE = new DateTime(2000, 1, 1);

        /// <summary>
        /// DataContractSerializer builds instances without running constructors or field
        /// initializers, so after deserialization the fields hold only what the serialized data
        /// held.
        /// </summary>
        public UpdateDatesStorage()
        {
            _lastUpdatedForUser = new Dictionary<Guid, DateTime>();
            _lastUpdatedShortcuts = new Dictionary<String, DateTime>();
            LastUpdatedPackage = MIN_DATE;
        }


        public DateTime GetDateForShortcuts(Guid aLanguageID, Guid aLocationID)
        {
            // The key joins both Guids with "+", language first, so swapping the arguments
            // addresses a different entry.
            String locLngStr = String.Format("{0}+{1}", aLanguageID, aLocationID);
            if (_lastUpdatedShortcuts.ContainsKey(locLngStr))
                return _lastUpdatedShortcuts[locLngStr];

            return MIN_DATE;
        }

        public void SetDateForShortcuts(Guid aLanguageID, Guid aLocationID, DateTime dtLast)
        {
            String locLngStr = String.Format("{0}+{1}", aLanguageID, aLocationID);
            if (_lastUpdatedShortcuts.ContainsKey(locLngStr))
                _lastUpdatedShortcuts[locLngStr] = dtLast;
            else
                _lastUpdatedShortcuts.Add(locLngStr, dtLast);
        }

        public DateTime GetDateForUsersData(Guid aUserID)
        {
            if (_lastUpdatedForUser.ContainsKey(aUserID))
                return _lastUpdatedForUser[aUserID];

            return MIN_DATE;
        }

        public void SetDateForUsersData(Guid aUserID, DateTime dtLast)
        {
            if (_lastUpdatedForUser.ContainsKey(aUserID))
                _lastUpdatedForUser[aUserID] = dtLast;
            else
                _lastUpdatedForUser.Add(aUserID, dtLast);
        }


    }
}
