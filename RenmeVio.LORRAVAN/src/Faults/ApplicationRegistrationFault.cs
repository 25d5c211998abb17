/*
 * Carries a serializable payload explaining a failed application registration: a reason from
 * ApplicationRegistrationFaultReason plus free-text details, both data members so they travel with
 * the contract.
 */
using System.Runtime.Serialization;

namespace RenmeVio.LORRAVAN.Faults
{
    [DataContract]
    public class ApplicationRegistrationFault
    {
        private ApplicationRegistrationFaultReason _reason;
        private string _details;

        /// <summary>
        /// Static, so it is not serialized with an instance; every call returns the same string.
        /// </summary>
        public static string Code { get { return "0001"; } }

        #region Public Properties

        [DataMember]
        public ApplicationRegistrationFaultReason Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        [DataMember]
        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }

        #endregion

        #region c-tor

        /// <summary>
        /// Sets both fields directly rather than through the property setters.
        /// </summary>
        public ApplicationRegistrationFault(ApplicationRegistrationFaultReason aReason, string aDetails)
        {
            this._reason = aReason;
            this._details = aDetails;
        }

        #endregion
    }
}
