/*
 * Holds the caption, description and icon image for a notification dialog; the constructor sets
 * all three, and each property reads or replaces one field.
 */
using System.Windows.Media.Imaging;

namespace RenmeVio.UI.Notifications
{
    public class NotifyDialogOption
    {
        private string _strCaption;
        private string _strDescription;
        private BitmapSource _iconImage;

        /// <summary>
        /// No argument is checked, so null values are stored exactly as given.
        /// </summary>
        public NotifyDialogOption(string aCaption, string aDescription, BitmapSource aIconImage)
        {
            _strCaption = aCaption;
            _strDescription = aDescription;
            _iconImage = aIconImage;
        }

        //------------------------
        // Public properties
        //------------------------

        public string Caption { get { return _strCaption; } set { _strCaption = value; } }
        public string Description { get { return _strDescription; } set { _strDescription = value; } }
        public BitmapSource IconImage { get { return _iconImage; } set { _iconImage = value; } }
    }
}
