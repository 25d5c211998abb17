using System.Collections.Generic;

namespace RenmeVio.UI.Notifications
{
    /// <summary>
    /// Keeps the "don't show again" flags of the notifications by id. The settings load them with
    /// SetDontShowDialog and save every entry of Accessor.DialogInfos.
    /// </summary>
    public class NotifyDialogInfoManager
    {
        private readonly List<NotifyDialogInfo> _dialogInfos = new List<NotifyDialogInfo>();

        private NotifyDialogInfoManager()
        {
        }

        /// <summary>
        /// The single instance.
        /// </summary>
        public static NotifyDialogInfoManager Accessor { get; } = new NotifyDialogInfoManager();

        public IEnumerable<NotifyDialogInfo> DialogInfos => _dialogInfos;

        /// <summary>
        /// Sets the flag of the notification aId, adding it when it is not known yet.
        /// </summary>
        public static void SetDontShowDialog(string aId, bool aIsDontShowAgain)
        {
            NotifyDialogInfo info = Accessor._dialogInfos.Find(i => i.Id == aId);
            if (info == null)
            {
                Accessor._dialogInfos.Add(new NotifyDialogInfo(aId, aIsDontShowAgain));
            }
            else
            {
                info.IsDontShowAgain = aIsDontShowAgain;
            }
        }

        /// <summary>
        /// An unknown notification is shown.
        /// </summary>
        public static bool IsDontShowDialog(string aId)
        {
            NotifyDialogInfo info = Accessor._dialogInfos.Find(i => i.Id == aId);
            return (info != null) && info.IsDontShowAgain;
        }
    }
}
