using System.Windows;
using System.Windows.Controls;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// Shows the signed-in user, the connection state and whether data is being updated. Its
	/// PART_Button_Login raises CallLoginDialog.
	/// </summary>
	[TemplatePart(Name = "PART_Button_Login", Type = typeof(Button))]
	public class LoginBarL : Control
	{
		/// <summary>
		/// Defaults to User.DefaultUser, the shared instance that means "nobody signed in".
		/// </summary>
		public static readonly DependencyProperty CurrentUserProperty =
			DependencyProperty.Register("CurrentUser", typeof(User), typeof(LoginBarL),
				new UIPropertyMetadata(User.DefaultUser));

		public User CurrentUser
		{
			get { return (User)GetValue(CurrentUserProperty); }
			set { SetValue(CurrentUserProperty, value); }
		}

		public static readonly DependencyProperty ConnectionStateProperty =
			DependencyProperty.Register("ConnectionState", typeof(ConnectionState), typeof(LoginBarL),
				new UIPropertyMetadata(ConnectionState.Connected));

		public ConnectionState ConnectionState
		{
			get { return (ConnectionState)GetValue(ConnectionStateProperty); }
			set { SetValue(ConnectionStateProperty, value); }
		}

		private static readonly DependencyPropertyKey IsDataUpdatingPropertyKey =
			DependencyProperty.RegisterReadOnly("IsDataUpdating", typeof(bool), typeof(LoginBarL),
				new UIPropertyMetadata(false));

		public static readonly DependencyProperty IsDataUpdatingProperty = IsDataUpdatingPropertyKey.DependencyProperty;

		/// <summary>
		/// True between OnBeginDataUpdating and OnEndDataUpdating.
		/// </summary>
		public bool IsDataUpdating
		{
			get { return (bool)GetValue(IsDataUpdatingProperty); }
		}

		public static readonly RoutedEvent CallLoginDialogEvent = EventManager.RegisterRoutedEvent(
			"CallLoginDialog", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LoginBarL));

		/// <summary>
		/// Occurs when a user clicks on the sign in button.
		/// </summary>
		public event RoutedEventHandler CallLoginDialog
		{
			add { AddHandler(CallLoginDialogEvent, value); }
			remove { RemoveHandler(CallLoginDialogEvent, value); }
		}

		static LoginBarL()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(LoginBarL), new FrameworkPropertyMetadata(typeof(LoginBarL)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			Button buttonLogin = GetTemplateChild("PART_Button_Login") as Button;
			if (buttonLogin != null)
				buttonLogin.Click += new RoutedEventHandler(ButtonLogin_Click);
		}

		private void ButtonLogin_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs(CallLoginDialogEvent);
			RaiseEvent(newEventArgs);
			e.Handled = newEventArgs.Handled;
		}

		/// <summary>
		/// Called when the data manager starts its work.
		/// </summary>
		public void OnBeginDataUpdating()
		{
			SetValue(IsDataUpdatingPropertyKey, true);
		}

		/// <summary>
		/// Called when the data manager has finished its work.
		/// </summary>
		public void OnEndDataUpdating()
		{
			SetValue(IsDataUpdatingPropertyKey, false);
		}
	}
}
