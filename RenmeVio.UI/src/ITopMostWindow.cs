namespace RenmeVio.UI
{
    /// <summary>
    /// Marks the program's main window, which stays above other windows (Topmost); the windows it
    /// opens are made top-most too (SubwindowsManager), or they would open behind it. Nothing is
    /// called through it.
    /// </summary>
    public interface ITopMostWindow
    {
    }
}
