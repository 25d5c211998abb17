using System;
using System.Threading;
using RenmeVio.Communication.WCFClient;
using RenmeVio.Communication.WCFClient.Statistics;
using RenmeVio.LORRAVAN.Enums;
using RenmeVio.Tools;

namespace RenmeVio.Data
{
    /// <summary>
    /// Reports what the user does to the server's statistics. Each report is sent on a pool thread
    /// with the installation's ticket, so the caller (the UI) never waits; a report that cannot be
    /// sent, or one made before registration, is dropped.
    /// </summary>
    public static class Statistics
    {
        public static void CheckBannerImpression(Guid aBannerID)
        {
            Send(c => c.ChekStatistic(DataManager.Ticket, StatTypeID.BannerImpression, aBannerID, null));
        }

        public static void CheckBannerClick(Guid aBannerID)
        {
            Send(c => c.ChekStatistic(DataManager.Ticket, StatTypeID.BannerClick, aBannerID, null));
        }

        public static void CheckShortcutClick(Guid aShortcutID)
        {
            Send(c => c.ChekStatistic(DataManager.Ticket, StatTypeID.LinkClick, aShortcutID, null));
        }

        public static void SearchQueryExecuted(string aSearchQuery, Guid aSearchProviderID)
        {
            Send(c => c.ChekStatistic(DataManager.Ticket, StatTypeID.UserSearchQuery, aSearchProviderID, aSearchQuery));
        }

        public static void GoUrlAddress(string aUrl)
        {
            Send(c => c.ChekUrlStatistic(DataManager.Ticket, aUrl));
        }

        private static void Send(Action<WHStatisticsClient> aCall)
        {
            if (!DataManager.IsRegistered)
                return;
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    DataManager.Call(WCFClient.GetStatisticsClient(), c => { aCall(c); return true; });
                }
                catch (Exception ex)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Error, "Statistics not sent: " + ex.Message);
                }
            });
        }
    }
}
