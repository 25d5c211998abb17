/*
 * A WPF window that shows update download progress and resists being closed by the user. Once the
 * Win32 handle exists, a message hook greys the system-menu Close item whenever the window is
 * shown, and marks WM_CLOSE as handled while the close-blocking flag is set. Total length,
 * progress, status text and version are dependency properties, so bound controls follow each value
 * code sets. Code closes the window through CloseForced, which clears the flag before calling
 * Close.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace RenmeVio.UI
{
	public partial class UpdateProgressDialog : Window
	{
		public UpdateProgressDialog()
		{
			this.InitializeComponent();
		}
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
		[DllImport("user32.dll")]
		private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
		private const uint MF_BYCOMMAND = 0u;
		private const uint MF_GRAYED = 1u;
		private const uint MF_ENABLED = 0u;
		private const uint SC_CLOSE = 61536u;
		private const int WM_SHOWWINDOW = 24;
		private const int WM_CLOSE = 16;
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// The hook needs the native window, which exists only from OnSourceInitialized on;
			// without an HwndSource no hook is added and none of the close blocking applies.
			HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
			if (hwndSource != null)
			{
				hwndSource.AddHook(new HwndSourceHook(this.hwndSourceHook));
			}
		}
		private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// On each show, SC_CLOSE in the system menu is greyed, which also greys the title-bar
			// close button.
			if (msg == WM_SHOWWINDOW)
			{
				IntPtr systemMenu = UpdateProgressDialog.GetSystemMenu(hwnd, false);
				if (systemMenu != IntPtr.Zero)
				{
					UpdateProgressDialog.EnableMenuItem(systemMenu, SC_CLOSE, MF_GRAYED);
				}
			}
			else if (msg == WM_CLOSE && this._bIsCantClose)
			{
				// Setting handled keeps WPF from processing this WM_CLOSE, so it does not close
				// the window while the flag is true.
				handled = true;
			}
			// Zero is returned for every message; only the handled flag decides whether WPF goes
			// on to process it.
			return IntPtr.Zero;
		}
		public double DownloadLength
		{
			get
			{
				return (double)base.GetValue(UpdateProgressDialog.DownloadLenghtProperty);
			}
			set
			{
				base.SetValue(UpdateProgressDialog.DownloadLenghtProperty, value);
			}
		}
		public double DownloadProgress
		{
			get
			{
				return (double)base.GetValue(UpdateProgressDialog.DownloadProgressProperty);
			}
			set
			{
				base.SetValue(UpdateProgressDialog.DownloadProgressProperty, value);
			}
		}
		public string DownloadStatus
		{
			get
			{
				return (string)base.GetValue(UpdateProgressDialog.DownloadStatusProperty);
			}
			set
			{
				base.SetValue(UpdateProgressDialog.DownloadStatusProperty, value);
			}
		}
		public Version DownloadVersion
		{
			get
			{
				return (Version)base.GetValue(UpdateProgressDialog.DownloadVersionProperty);
			}
			set
			{
				base.SetValue(UpdateProgressDialog.DownloadVersionProperty, value);
			}
		}
		/// <summary>
		/// With the defaults of 100.0 total and 0.0 progress, an unset dialog reads as 0 of 100.
		/// </summary>
		public static readonly DependencyProperty DownloadLenghtProperty = DependencyProperty.Register("DownloadLength", typeof(double), typeof(UpdateProgressDialog), new UIPropertyMetadata(100.0));
		public static readonly DependencyProperty DownloadProgressProperty = DependencyProperty.Register("DownloadProgress", typeof(double), typeof(UpdateProgressDialog), new UIPropertyMetadata(0.0));
		public static readonly DependencyProperty DownloadStatusProperty = DependencyProperty.Register("DownloadStatus", typeof(string), typeof(UpdateProgressDialog), new UIPropertyMetadata(string.Empty));
		public static readonly DependencyProperty DownloadVersionProperty = DependencyProperty.Register("DownloadVersion", typeof(Version), typeof(UpdateProgressDialog), new UIPropertyMetadata(new Version()));
		/// <summary>
		/// Starts true, so closing is blocked from the first message; only CloseForced clears it,
		/// and nothing sets it back.
		/// </summary>
		private bool _bIsCantClose = true;
		public void CloseForced()
		{
			// Cleared before Close so the hook no longer marks WM_CLOSE as handled.
			this._bIsCantClose = false;
			base.Close();
		}
	}
}
