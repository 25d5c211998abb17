/*
 * Converts between bool and Visibility for WPF bindings. Hidden and Collapsed both convert back to
 * false.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace RenmeVio.UI
{
  public class BoolToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value must be a boxed bool. False maps to Collapsed, not Hidden.
      return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return ((Visibility)value) == Visibility.Visible;
    }

  }
}
