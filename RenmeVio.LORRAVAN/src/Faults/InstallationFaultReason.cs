/*
 * Numbers the ways an installation can fail, from a null owner (0) to an installation that cannot
 * be found (5).
 */
namespace RenmeVio.LORRAVAN.Faults
{
    public enum InstallationFaultReason
    {
        InstallationOwnerIsNULL = 0,
        InstallationDataIsNotSubmittedBefore = 1,
        InstallationOwnerIsNotExisted = 2,
        VersionCanNotBeFound = 3,
        NoInstallationForUserAndVersion = 4,
        CanNotFindInstallation = 5,
    }
}
