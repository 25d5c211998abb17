/*
 * Wraps a MembershipCreateStatus as a data contract, serialized through CreateStatus, with a fixed
 * static Code.
 */
using System.Runtime.Serialization;
using DataCore.Client.Runtime;
using System.Web;
using System.Web.Security;
namespace RenmeVio.LORRAVAN.Faults
{
    /// <summary>
    /// Класс MembershipCreateFault
    /// </summary>
    [DataContract]
    public class MembershipCreateFault
    {
        private MembershipCreateStatus _status;
        public static string Code
        {
            get
            {
                return "0002";
            }
        }
        /// <summary>
        /// Without an argument the status starts as MembershipCreateStatus.Success.
        /// </summary>
        public MembershipCreateFault()
        {
            this._status = MembershipCreateStatus.Success;
        }
        public MembershipCreateFault(MembershipCreateStatus createStatus)
        {
            this._status = createStatus;
        }
        /// <summary>
        /// This property, not the private field, is the data member, so the status is serialized
        /// through it.
        /// </summary>
        [DataMember]
        public MembershipCreateStatus CreateStatus
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }
    }
}
