/*
 * Marks an object's lifecycle state: Deleted is -1, Normal is 0.
 */
namespace RenmeVio.LORRAVAN.Enums
{
    public enum BaseObjectState
    {
        Deleted = -1,
        Normal = 0,
    }
}
