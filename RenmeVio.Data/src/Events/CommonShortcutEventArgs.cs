using RenmeVio.LORRAVAN;

namespace RenmeVio.Data.Events
{
    /// <summary>
    /// Represents the method that will handle the CommonShortcutsUpdated event
    /// </summary>
    /// <param name="e">Event arguments</param>
    public delegate void CommonShortcutsUpdatedEventHandler(CommonShortcutsUpdatedEventArgs e);
}
