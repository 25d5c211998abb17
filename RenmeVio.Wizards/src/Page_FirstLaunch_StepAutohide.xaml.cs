/*
 * Lets the user choose, with two groups of radio buttons, whether RenmeVio autohides and which
 * Dock side it is attached to, and shows a preview of that choice. Two dependency properties hold
 * the choice. Setting either one, from code or from a radio button, checks the matching button and
 * redraws the preview through SimulateRenmeVioAutohide. Each user choice also raises a direct
 * routed event (autohide, always visible, or one per side) so the host can apply it, and the
 * continue button raises NextPage. The page only stores the choice and signals it; acting on it is
 * left to whoever handles the events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.Wizards
{
	/// <summary>
	/// Interaction logic for Page_FirstLaunch_StepAutohide.xaml
	/// </summary>
	public partial class Page_FirstLaunch_StepAutohide : Page
	{
		/// <summary>
		/// Default true, so a new page starts in autohide mode. The callback runs only when the
		/// effective value changes, so the default alone neither checks a button nor updates the
		/// preview.
		/// </summary>
		public static readonly DependencyProperty IsAutohideProperty =
			DependencyProperty.Register("IsAutohide", typeof(Boolean), typeof(Page_FirstLaunch_StepAutohide),
			new UIPropertyMetadata(true, HandleIsAutohidePropertyChanged));

		public Boolean IsAutohide
		{
			get { return (Boolean)GetValue(IsAutohideProperty); }
			set { SetValue(IsAutohideProperty, value); }
		}

		/// <summary>
		/// Keeps the radio buttons in step with the property when it is set from outside, then
		/// redraws the preview. It reads aPage.IsAutohide, which already holds e.NewValue while the
		/// callback runs. If the source is not this page type, the cast gives null and nothing
		/// happens.
		/// </summary>
		private static void HandleIsAutohidePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			Page_FirstLaunch_StepAutohide aPage = source as Page_FirstLaunch_StepAutohide;
			if (aPage != null)
			{
				if ((Boolean)e.NewValue == true)
				{
					aPage.radioButton_Yes.IsChecked = true;
				}
				else
				{
					aPage.radioButton_No.IsChecked = true;
				}
				aPage.SimulateRenmeVioAutohide(aPage.IsAutohide);
			}
		}

		/// <summary>
		/// Default Dock.Top; as with IsAutohide, the callback does not run for the default value.
		/// </summary>
		public static readonly DependencyProperty RenmeVioAttachedToProperty =
			DependencyProperty.Register("RenmeVioAttachedTo", typeof(Dock), typeof(Page_FirstLaunch_StepAutohide),
			new UIPropertyMetadata(Dock.Top, HandleAttachedToPropertyChange));

		public Dock RenmeVioAttachedTo
		{
			get { return (Dock)GetValue(RenmeVioAttachedToProperty); }
			set { SetValue(RenmeVioAttachedToProperty, value); }
		}

		/// <summary>
		/// Checks the radio button for the new side, then redraws the preview with the current
		/// autohide setting, so a side change while autohide is off shows the matching second
		/// border. Dock has only the four handled members; any other cast value checks nothing but
		/// still redraws, which leaves every border hidden.
		/// </summary>
		private static void HandleAttachedToPropertyChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			Page_FirstLaunch_StepAutohide aPage = source as Page_FirstLaunch_StepAutohide;
			if (aPage != null)
			{
				Dock aDock = (Dock)e.NewValue;
				switch (aDock)
				{
					case Dock.Bottom:
						aPage.rbBottom.IsChecked = true;
						break;
					case Dock.Left:
						aPage.rbLeft.IsChecked = true;
						break;
					case Dock.Right:
						aPage.rbRight.IsChecked = true;
						break;
					case Dock.Top:
						aPage.rbTop.IsChecked = true;
						break;
					default:
						break;
				}
				aPage.SimulateRenmeVioAutohide(aPage.IsAutohide);
			}
		}

		/// <summary>
		/// All seven events in this page use Direct routing, so only handlers attached to this page
		/// instance receive them; they do not bubble to a containing Frame or Window.
		/// </summary>
		public static readonly RoutedEvent NextPageEvent =
			EventManager.RegisterRoutedEvent("NextPage", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler NextPage
		{
			add { AddHandler(NextPageEvent, value); }
			remove { RemoveHandler(NextPageEvent, value); }
		}

		public static readonly RoutedEvent SetAutohideModeEvent =
			EventManager.RegisterRoutedEvent("SetAutohideMode", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler SetAutohideMode
		{
			add { AddHandler(SetAutohideModeEvent, value); }
			remove { RemoveHandler(SetAutohideModeEvent, value); }
		}

		public static readonly RoutedEvent SetAlwaysVisibleModeEvent =
			EventManager.RegisterRoutedEvent("SetAlwaysVisibleMode", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler SetAlwaysVisibleMode
		{
			add { AddHandler(SetAlwaysVisibleModeEvent, value); }
			remove { RemoveHandler(SetAlwaysVisibleModeEvent, value); }
		}

		public static readonly RoutedEvent AttachToTopEvent =
			EventManager.RegisterRoutedEvent("AttachToTop", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler AttachToTop
		{
			add { AddHandler(AttachToTopEvent, value); }
			remove { RemoveHandler(AttachToTopEvent, value); }
		}

		public static readonly RoutedEvent AttachToBottomEvent =
			EventManager.RegisterRoutedEvent("AttachToBottom", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler AttachToBottom
		{
			add { AddHandler(AttachToBottomEvent, value); }
			remove { RemoveHandler(AttachToBottomEvent, value); }
		}

		public static readonly RoutedEvent AttachToLeftEvent =
			EventManager.RegisterRoutedEvent("AttachToLeft", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler AttachToLeft
		{
			add { AddHandler(AttachToLeftEvent, value); }
			remove { RemoveHandler(AttachToLeftEvent, value); }
		}

		public static readonly RoutedEvent AttachToRightEvent =
			EventManager.RegisterRoutedEvent("AttachToRight", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(Page_FirstLaunch_StepAutohide));

		public event RoutedEventHandler AttachToRight
		{
			add { AddHandler(AttachToRightEvent, value); }
			remove { RemoveHandler(AttachToRightEvent, value); }
		}

		public Page_FirstLaunch_StepAutohide()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.NextPageEvent);
			RaiseEvent(args);
		}
		/// <summary>
		/// Stores the choice before raising the event, so handlers reading IsAutohide see true. If
		/// the value was false, the property callback then checks this already checked button and
		/// redraws the preview.
		/// </summary>
		private void RadioButton_Yes_Checked(object sender, RoutedEventArgs e)
		{
			IsAutohide = true;

			RoutedEventArgs args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.SetAutohideModeEvent);
			RaiseEvent(args);
		}

		/// <summary>
		/// Mirrors the Yes handler: stores false first, then tells handlers to switch to always
		/// visible.
		/// </summary>
		private void RadioButton_No_Checked(object sender, RoutedEventArgs e)
		{
			IsAutohide = false;

			RoutedEventArgs args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.SetAlwaysVisibleModeEvent);
			RaiseEvent(args);
		}

		/// <summary>
		/// The side is stored before the event is raised, so handlers reading RenmeVioAttachedTo
		/// see the new side. Storing it runs HandleAttachedToPropertyChange, which checks the same,
		/// already checked button, and that raises no second Checked.
		/// </summary>
		private void RadioButton_WhichSide_Checked(object sender, RoutedEventArgs e)
		{
			// Stays null when sender is none of the four side buttons; in that case neither the
			// property nor any event changes.
			RoutedEventArgs args = null;
			if (sender == rbBottom)
			{
				args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.AttachToBottomEvent);
				this.RenmeVioAttachedTo = Dock.Bottom;
			}
			else if (sender == rbLeft)
			{
				args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.AttachToLeftEvent);
				this.RenmeVioAttachedTo = Dock.Left;
			}
			else if (sender == rbRight)
			{
				args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.AttachToRightEvent);
				this.RenmeVioAttachedTo = Dock.Right;
			}
			else if (sender == rbTop)
			{
				args = new RoutedEventArgs(Page_FirstLaunch_StepAutohide.AttachToTopEvent);
				this.RenmeVioAttachedTo = Dock.Top;
			}
			if (args != null)
				RaiseEvent(args);
		}

		/// <summary>
		/// Draws the preview. It clears all eight borders, then shows one chosen by
		/// RenmeVioAttachedTo: from the first set when aIsSimulate is true and from the "2" set
		/// when it is false. For example, true with Left shows only _borderLT_Left, and false with
		/// Right shows only _borderLT_Right2.
		/// </summary>
		private void SimulateRenmeVioAutohide(Boolean aIsSimulate)
		{
			// Hidden rather than Collapsed keeps each border's layout space, so the preview does
			// not shift when a different border is shown.
			_borderLT_Top.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Top2.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Left.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Left2.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Right.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Right2.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Bottom.Visibility = System.Windows.Visibility.Hidden;
			_borderLT_Bottom2.Visibility = System.Windows.Visibility.Hidden;

			if (aIsSimulate)
			{
				// RenmeVioAttachedTo
				switch (RenmeVioAttachedTo)
				{
					case Dock.Bottom:
						_borderLT_Bottom.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Left:
						_borderLT_Left.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Right:
						_borderLT_Right.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Top:
						_borderLT_Top.Visibility = System.Windows.Visibility.Visible;
						break;
					default:
						break;
				}
			}
			else
			{
				// RenmeVioAttachedTo
				switch (RenmeVioAttachedTo)
				{
					case Dock.Bottom:
						_borderLT_Bottom2.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Left:
						_borderLT_Left2.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Right:
						_borderLT_Right2.Visibility = System.Windows.Visibility.Visible;
						break;
					case Dock.Top:
						_borderLT_Top2.Visibility = System.Windows.Visibility.Visible;
						break;
					default:
						break;
				}
			}
		}
	}
}
