/*
 * Lists I/O fault reasons; ReadProblem, value zero, is the only one.
 */
namespace RenmeVio.LORRAVAN.Faults
{
    public enum IOFaultReason
    {
        ReadProblem = 0,
    }
}
