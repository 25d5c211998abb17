/*
 * Lists why authentication fails: unknown name, bad token, bad credentials, unreadable data.
 */
namespace RenmeVio.LORRAVAN.Faults
{
    public enum UserAuthenticationFaultReason
    {
        UnexistingUserName = 0,
        WrongSecurityToken = 1,
        WrongUserNameOrPassword = 2,
        CannotExtractUsersData = 3,
    }
}
