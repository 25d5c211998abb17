/*
 * Converts a bound value to true only when it is a User other than User.DefaultUser whose UserName
 * is neither null nor empty; any other value gives false, and converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RenmeVio.Core;

namespace RenmeVio.UI
{
    /// <summary>
    /// IsValid will indicates weather the user name is valid. Not null Not Empty.
    /// </summary>
    public class UserToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            User user = value as User;
            if ((user != null) && !ReferenceEquals(user, User.DefaultUser))
            {
                return !string.IsNullOrEmpty(user.UserName);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
