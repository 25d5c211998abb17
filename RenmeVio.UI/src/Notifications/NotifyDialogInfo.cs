namespace RenmeVio.UI.Notifications
{
    /// <summary>
    /// The "don't show again" flag of one notification, known by its id.
    /// </summary>
    public class NotifyDialogInfo
    {
        public NotifyDialogInfo(string id, bool isDontShowAgain)
        {
            Id = id;
            IsDontShowAgain = isDontShowAgain;
        }

        public string Id { get; }

        public bool IsDontShowAgain { get; set; }
    }
}
