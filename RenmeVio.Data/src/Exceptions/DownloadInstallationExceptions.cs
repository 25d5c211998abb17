/*
 * Turns an installation fault's reason code into a typed exception, so callers can catch one
 * specific subclass or the DownloadInstallationExceptions base. The subclasses carry no data
 * beyond their type, and none passes a message or inner exception to Exception. The factory
 * switches on InstallationFault.Reason and returns the matching subclass.
 */
using System;
using RenmeVio.LORRAVAN.Faults;

namespace RenmeVio.Data.Exceptions
{
    public class DownloadInstallationExceptions : Exception
    {
        public DownloadInstallationExceptions() : base()
        { }
    }

    public class NullInstallationOwnerException : DownloadInstallationExceptions
    {
        public NullInstallationOwnerException() : base()
        { }
    }

    public class NoInstallationDataException : DownloadInstallationExceptions
    {
        public NoInstallationDataException() : base()
        {}
    }

    public class InstallationOwnerIsNotExistException : DownloadInstallationExceptions
    {
        public InstallationOwnerIsNotExistException():base()
        {}
    }

    public class VersionCouldNotBeFoundException : DownloadInstallationExceptions
    {
        public VersionCouldNotBeFoundException() : base ()
        {}
    }

    public class NoInstallationForUserAndVersionException : DownloadInstallationExceptions
    {
        public NoInstallationForUserAndVersionException() : base()
        {}
    }

    public class InstallationCouldNotBeFoundException : DownloadInstallationExceptions
    {
        public InstallationCouldNotBeFoundException() : base()
        {}
    }

    public class DownloadInstallationExceptionsFactory
    {
        /// <summary>
        /// Returns the exception instead of throwing it, so the caller decides where to throw;
        /// fault must not be null because Reason is read at once.
        /// </summary>
        public static DownloadInstallationExceptions GetException(InstallationFault fault)
        {
            switch (fault.Reason)
            {
                case InstallationFaultReason.InstallationOwnerIsNULL:
                    return new NullInstallationOwnerException();

                case InstallationFaultReason.InstallationDataIsNotSubmittedBefore:
                    return new NoInstallationDataException();

                case InstallationFaultReason.InstallationOwnerIsNotExisted:
                    return new InstallationOwnerIsNotExistException();

                case InstallationFaultReason.VersionCanNotBeFound:
                    return new VersionCouldNotBeFoundException();

                case InstallationFaultReason.NoInstallationForUserAndVersion:
                    return new NoInstallationForUserAndVersionException();

                case InstallationFaultReason.CanNotFindInstallation:
                    return new InstallationCouldNotBeFoundException();

                // Any reason value without its own case falls back to the base type, which a catch
                // on the base still handles.
                default:
                    return new DownloadInstallationExceptions();
            }
        }
    }
}
