/*
 * Event data carrying the RegistrationResult that explains a failed registration; handlers can
 * read Reason or replace it.
 */
using System;

namespace RenmeVio.Data.Events
{
    public class RegistrationFailedEventArgs : EventArgs
    {
        private RegistrationResult _reason;

        public RegistrationResult Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }

        public RegistrationFailedEventArgs(RegistrationResult reason)
        {
            _reason = reason;
        }

    }
}
