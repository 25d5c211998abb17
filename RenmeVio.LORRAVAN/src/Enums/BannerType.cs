/*
 * Lists banner kinds; Regular, value zero, is the only one.
 */
namespace RenmeVio.LORRAVAN.Enums
{
    public enum BannerType
    {
        Regular = 0,
    }
}
