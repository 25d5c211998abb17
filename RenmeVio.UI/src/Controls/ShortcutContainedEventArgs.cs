using System.Windows;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Provides an argument stating which shortcut is concerned by the event.
	/// </summary>
	public class ShortcutContainedEventArgs : RoutedEventArgs
	{
		private Shortcut _shortcut;

		public ShortcutContainedEventArgs(RoutedEvent aRoutedEvent, Shortcut aShortcut)
			: base(aRoutedEvent)
		{
			_shortcut = aShortcut;
		}

		public ShortcutContainedEventArgs(RoutedEvent aRoutedEvent, object aOriginalSource, Shortcut aShortcut)
			: base(aRoutedEvent, aOriginalSource)
		{
			_shortcut = aShortcut;
		}

		/// <summary>
		/// Gets the shortcut contained in this event args.
		/// </summary>
		public Shortcut Shortcut
		{
			get { return _shortcut; }
		}
	}
}
