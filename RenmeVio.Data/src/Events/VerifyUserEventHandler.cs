using RenmeVio.LORRAVAN;

namespace RenmeVio.Data.Events
{
    /// <summary>
    /// Represents a method than can handle VerifyUser event.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Events args.</param>
    public delegate void VerifyUserEventHandler(object sender, VerifyUserEventArgs e);
}
