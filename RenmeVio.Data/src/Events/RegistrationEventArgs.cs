namespace RenmeVio.Data.Events
{
    /// <summary>
    /// Represents the method that will handle the RegistrationFailed event.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void RegistrationFailedEventHandler(object sender, RegistrationFailedEventArgs e);

    /// <summary>
    /// Represents the registration result type.
    /// </summary>
    public enum RegistrationResult
    {
        /// <summary>
        /// The client succeeded to registered.
        /// </summary>
        Succeed,

        /// <summary>
        /// The client did not connect to a server to register.
        /// </summary>
        ServerInaccessible,

        /// <summary>
        /// The registration ticket was wrong.
        /// </summary>
        WrongRegistrationTicket,

        /// <summary>
        /// The connection to the server has been stopped or aborted.
        /// </summary>
        ConnectionError,

        /// <summary>
        /// An unknown error occured on the server during the registration process.
        /// </summary>
        UnknownErrorOnServer,

        /// <summary>
        /// An unknown error occured on the client during the registration process.
        /// </summary>
        UnknownErrorOnClient,
    }
}
