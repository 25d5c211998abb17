using System.Windows;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Provides an argument stating which banner is concerned by the event.
	/// </summary>
	public class BannerContainedEventArgs : RoutedEventArgs
	{
		private Banner _banner;

		public BannerContainedEventArgs(RoutedEvent aRoutedEvent, Banner aBanner)
			: base(aRoutedEvent)
		{
			_banner = aBanner;
		}

		public BannerContainedEventArgs(RoutedEvent aRoutedEvent, object aOriginalSource, Banner aBanner)
			: base(aRoutedEvent, aOriginalSource)
		{
			_banner = aBanner;
		}

		/// <summary>
		/// Gets the banner contained in this event args.
		/// </summary>
		public Banner Banner
		{
			get { return _banner; }
		}
	}
}
