using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// The menu of links, one root per letter (ShortcutLetters). Its template calls DoShortcutClick,
	/// DoCreateShortcut and DoEditShortcut, which raise the matching Direct events on this control.
	/// </summary>
	public class ShortcutsMenu : Control
	{
		public static readonly DependencyProperty ShortcutLettersProperty =
			DependencyProperty.Register("ShortcutLetters", typeof(List<Shortcut>), typeof(ShortcutsMenu),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the letter roots shown by the menu.
		/// </summary>
		public List<Shortcut> ShortcutLetters
		{
			get { return (List<Shortcut>)GetValue(ShortcutLettersProperty); }
			set { SetValue(ShortcutLettersProperty, value); }
		}

		public static readonly RoutedEvent ShortcutClickEvent = EventManager.RegisterRoutedEvent(
			"ShortcutClick", RoutingStrategy.Direct, typeof(ShortcutContainedEventHandler), typeof(ShortcutsMenu));

		/// <summary>
		/// Occurs when a user clicks on a shortcut, to open it.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutClick
		{
			add { AddHandler(ShortcutClickEvent, value); }
			remove { RemoveHandler(ShortcutClickEvent, value); }
		}

		public static readonly RoutedEvent ShortcutCreateEvent = EventManager.RegisterRoutedEvent(
			"ShortcutCreate", RoutingStrategy.Direct, typeof(ShortcutContainedEventHandler), typeof(ShortcutsMenu));

		/// <summary>
		/// Occurs when a user asks for a new shortcut under the given one.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutCreate
		{
			add { AddHandler(ShortcutCreateEvent, value); }
			remove { RemoveHandler(ShortcutCreateEvent, value); }
		}

		public static readonly RoutedEvent ShortcutEditEvent = EventManager.RegisterRoutedEvent(
			"ShortcutEdit", RoutingStrategy.Direct, typeof(ShortcutContainedEventHandler), typeof(ShortcutsMenu));

		/// <summary>
		/// Occurs when a user asks to edit the given shortcut.
		/// </summary>
		public event ShortcutContainedEventHandler ShortcutEdit
		{
			add { AddHandler(ShortcutEditEvent, value); }
			remove { RemoveHandler(ShortcutEditEvent, value); }
		}

		static ShortcutsMenu()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ShortcutsMenu), new FrameworkPropertyMetadata(typeof(ShortcutsMenu)));
		}

		public void DoShortcutClick(Shortcut aShortcut)
		{
			RaiseEvent(new ShortcutContainedEventArgs(ShortcutClickEvent, aShortcut));
		}

		public void DoCreateShortcut(Shortcut aShortcut)
		{
			RaiseEvent(new ShortcutContainedEventArgs(ShortcutCreateEvent, aShortcut));
		}

		public void DoEditShortcut(Shortcut aShortcut)
		{
			RaiseEvent(new ShortcutContainedEventArgs(ShortcutEditEvent, aShortcut));
		}
	}
}
