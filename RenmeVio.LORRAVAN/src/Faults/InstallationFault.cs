/*
 * Wraps an InstallationFaultReason in a data contract so it serializes as a fault payload; unlike
 * the registration fault it carries no details text.
 */
using System.Runtime.Serialization;

namespace RenmeVio.LORRAVAN.Faults
{
    [DataContract]
    public class InstallationFault
    {
        private InstallationFaultReason _reason;

        /// <summary>
        /// Static, so it stays out of the serialized contract.
        /// </summary>
        public static string Code { get { return "0006"; } }

        #region Public Properties

        [DataMember]
        public InstallationFaultReason Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        #endregion

        #region c-tor

        public InstallationFault(InstallationFaultReason aReason)
        {
            this._reason = aReason;
        }

        #endregion
    }
}
