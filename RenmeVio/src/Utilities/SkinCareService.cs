using System;
using System.Threading;

namespace RenmeVio.Utilities
{
    /// <summary>
    /// This service is intended to apply "Skin Care". When the application is suspended for some time
    /// (as in case of laptop hibernating) the data displayed on UI becomes outdated. Skin Care service
    /// implements a timer that monitors if the application is suspended and triggers the SkinCare(Tick) event.
    /// In the event handler it is possible to refresh UI to make it ACTUAL
    /// </summary>
    public static class SkinCareService
    {
        #region Constants
        private const int SKIN_CARE_INTERVAL_MS = 1000;

        #endregion Constants


        #region Static functions

        public static void StartSkinCare()
        {
            if (_timer == null)
            {
                // Ticks run on a thread-pool thread, so SkinCare handlers run off the UI thread
                // and must marshal UI work themselves.
                _timer = new Timer(SkinCareTimerTick);
                _timer.Change(SKIN_CARE_INTERVAL_MS, SKIN_CARE_INTERVAL_MS);
            }
        }


        private static void SkinCareTimerTick(object state)
        {
            DateTime dtNow = DateTime.Now;
            double nTimeMs = (dtNow - _lastTick).TotalMilliseconds;
            _lastTick = dtNow;
            // A gap over five seconds between one-second ticks is taken as a suspend. The event
            // then fires on the fourth tick after waking, about three seconds later.
            if (nTimeMs > 5000)
            {
                nTickCounter = 3;
            }

            if (nTickCounter > 0)
            {
                --nTickCounter;
                return;
            }

            if (nTickCounter == 0)
            {
                OnSkinCare();
                // A value of -1 means idle until the next detected gap, so the event fires once
                // per wake.
                nTickCounter = -1;
            }
        }


        public static void StopSkinCare()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
        #endregion Static functions


        #region Events
        public static event EventHandler SkinCare;

        private static void OnSkinCare()
        {
            // The handler is copied so an unsubscribe on another thread cannot null it between the
            // check and the call.
            EventHandler handler = SkinCare;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
        #endregion Events


        #region Variables

        private static Timer _timer = null;
        /// <summary>
        /// MaxValue makes the first interval negative, so startup is never taken for a wake.
        /// </summary>
        private static DateTime _lastTick = DateTime.MaxValue;
        private static int nTickCounter = -1;
        #endregion Variables

    }
}
