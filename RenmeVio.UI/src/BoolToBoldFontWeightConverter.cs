/*
 * Converts a Boolean binding value into a WPF font weight: true gives Bold and false gives Normal.
 * Converting back is not supported and throws.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace RenmeVio.UI
{
	public class BoolToBoldFontWeightConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (Boolean) value ? FontWeights.Bold : FontWeights.Normal;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

	}
}
