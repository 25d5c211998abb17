/*
 * Gives the reasons a registration fault can carry, numbered 0 to 2.
 */
namespace RenmeVio.LORRAVAN.Faults
{
    public enum ApplicationRegistrationFaultReason
    {
        ApplicationNotRegistered = 0,
        WrongApplicationRegistration = 1,
        CanNotRegister = 2,
    }
}
