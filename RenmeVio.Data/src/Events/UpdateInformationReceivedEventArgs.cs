/*
 * Event data carrying a single long Length value, given to the constructor and writable
 * afterwards.
 */
namespace RenmeVio.Data.Events
{
    public class UpdateInformationReceivedEventArgs
    {
        private long _length;

        public long Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public UpdateInformationReceivedEventArgs(long aLength)
        {
            _length = aLength;
        }
    }
}
