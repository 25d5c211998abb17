/*
 * Turns two inputs into Direct routed events on the bar itself: any change of the Location
 * dependency property raises LocationChanged from its property-changed callback, and a click on
 * the template's PART_Button_Location raises CallLocationDialog. Handlers must be attached to this
 * bar, since Direct events do not travel to its parents.
 */
using System.Windows;
using System.Windows.Controls;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Shows the current location. Setting Location raises LocationChanged; PART_Button_Location
	/// raises CallLocationDialog, so the handler (attached to this bar) gets the bar as sender.
	/// </summary>
	[TemplatePart(Name = "PART_Button_Location", Type = typeof(Button))]
	public class LocationBarL : Control
	{
		/// <summary>
		/// Defaults to null; the callback runs only when the value really changes, so setting the
		/// same location again raises nothing.
		/// </summary>
		public static readonly DependencyProperty LocationProperty =
			DependencyProperty.Register("Location", typeof(Location), typeof(LocationBarL),
				new UIPropertyMetadata(null, HandleLocationChanged));

		public Location Location
		{
			get { return (Location)GetValue(LocationProperty); }
			set { SetValue(LocationProperty, value); }
		}

		private static void HandleLocationChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			LocationBarL locationBar = source as LocationBarL;
			if (locationBar != null)
			{
				// The event carries neither the old nor the new value, so handlers read Location
				// from the bar.
				locationBar.RaiseEvent(new RoutedEventArgs(LocationChangedEvent));
			}
		}

		public static readonly RoutedEvent LocationChangedEvent = EventManager.RegisterRoutedEvent(
			"LocationChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LocationBarL));

		public event RoutedEventHandler LocationChanged
		{
			add { AddHandler(LocationChangedEvent, value); }
			remove { RemoveHandler(LocationChangedEvent, value); }
		}

		public static readonly RoutedEvent CallLocationDialogEvent = EventManager.RegisterRoutedEvent(
			"CallLocationDialog", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LocationBarL));

		/// <summary>
		/// Occurs when a user asks to choose another location.
		/// </summary>
		public event RoutedEventHandler CallLocationDialog
		{
			add { AddHandler(CallLocationDialogEvent, value); }
			remove { RemoveHandler(CallLocationDialogEvent, value); }
		}

		static LocationBarL()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(LocationBarL), new FrameworkPropertyMetadata(typeof(LocationBarL)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// A template without this button leaves CallLocationDialog never raised, with no
			// error.
			Button buttonLocation = GetTemplateChild("PART_Button_Location") as Button;
			if (buttonLocation != null)
				buttonLocation.Click += new RoutedEventHandler(ButtonLocation_Click);
		}

		private void ButtonLocation_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs(CallLocationDialogEvent);
			RaiseEvent(newEventArgs);
			// Copying Handled back stops the button's Click from bubbling further once a
			// CallLocationDialog handler marks it handled.
			e.Handled = newEventArgs.Handled;
		}
	}
}
