namespace RenmeVio.Data.Events
{
    #region delegate types

    /// <summary>
    /// Represents the method that will handle updates on the system.
    /// </summary>
    /// <param name="e">Event data.</param>
    public delegate void UpdateAvailableEventHandler(UpdateAvailableEventArgs e);

    /// <summary>
    /// Represents a method that will handle update information received events.
    /// </summary>
    /// <param name="e">Event data.</param>
    public delegate void UpdateInformationReceivedEventHandler(UpdateInformationReceivedEventArgs e);

    /// <summary>
    /// Represents a method that will handle update download progress events.
    /// </summary>
    /// <param name="e">Event data.</param>
    public delegate void UpdateDownloadProgressEventHandler(UpdateDownloadProgressEventArgs e);

    #endregion
}
