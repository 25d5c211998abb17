/*
 * Event data holding one long download progress value, given to the constructor and writable
 * afterwards.
 */
using System;

namespace RenmeVio.Data.Events
{
    public class UpdateDownloadProgressEventArgs
    {
        private long _progress;

        public long Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public UpdateDownloadProgressEventArgs(long aProgress)
        {
            _progress = aProgress;
        }
    }
}
