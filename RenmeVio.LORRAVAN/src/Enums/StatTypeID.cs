/*
 * Numbers statistic kinds 1000 through 1006 for banner, link, search and application events.
 */
namespace RenmeVio.LORRAVAN.Enums
{
    public enum StatTypeID
    {
        BannerImpression = 1000,
        BannerClick = 1001,
        LinkClick = 1002,
        UserUrl = 1003,
        UserSearchQuery = 1004,
        ApplicationActivity = 1005,
        ApplicationDownload = 1006,
    }
}
