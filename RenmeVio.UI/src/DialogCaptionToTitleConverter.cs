/*
 * Turns a dialog caption into a window title by prefixing the application name, and works in one
 * direction only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RenmeVio.UI
{
    public class DialogCaptionToTitleConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Prepends the app name with a leading space, e.g. "Settings" becomes " RenmeVio -
            // Settings".
            return " RenmeVio - " + (string)value;
        }

        /// <summary>
        /// Titles are never parsed back, so a two-way binding through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
