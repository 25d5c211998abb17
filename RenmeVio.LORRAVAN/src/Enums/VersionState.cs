/*
 * Orders a version's stages from NewTest (0) to Release (4), then Failed and Expired.
 */
namespace RenmeVio.LORRAVAN.Enums
{
    public enum VersionState 
    {
        NewTest         = 0,
        AlphaTest       = 1,
        BetaTest        = 2,
        PreRelease      = 3,
        Release         = 4,
        Failed          = 5,
        Expired         = 6,
    }
}
