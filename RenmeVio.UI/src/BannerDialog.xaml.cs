/*
 * Provides a window for adding, editing or deleting a banner. Setting CurrentBanner copies that
 * banner's values into the dialog's own properties and switches the caption and buttons between
 * add mode and edit mode. The dialog never stores banners itself. The Add/Save click checks the
 * input and then raises BannerAdded or BannerChanged. The window closes with a true DialogResult
 * only when a handler marks that event handled, and Delete works the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RenmeVio.Localization;

using RenmeVio.Core;
using RenmeVio.UI;

namespace RenmeVio.UI
{
	/// <summary>
	/// Interaction logic for BannerDialog.xaml
	/// </summary>
	public partial class BannerDialog : Window
	{
		#region routed events

		/// <summary>
		/// With the Direct strategy, only handlers attached to the dialog itself receive these
		/// events; they do not bubble up or tunnel down the element tree.
		/// </summary>
		public static readonly RoutedEvent BannerAddedEvent = EventManager.RegisterRoutedEvent("BannerAdded", RoutingStrategy.Direct,
			typeof(RoutedEventHandler), typeof(BannerDialog));

		public static readonly RoutedEvent BannerChangedEvent = EventManager.RegisterRoutedEvent("BannerChanged", RoutingStrategy.Direct,
			typeof(RoutedEventHandler), typeof(BannerDialog));

		public static readonly RoutedEvent BannerDeletedEvent = EventManager.RegisterRoutedEvent("BannerDeleted", RoutingStrategy.Direct,
			typeof(RoutedEventHandler), typeof(BannerDialog));

		public static readonly RoutedEvent SelectBannerImageEvent = EventManager.RegisterRoutedEvent("SelectBannerImage", RoutingStrategy.Direct,
			typeof(RoutedEventHandler), typeof(BannerDialog));

		public static readonly RoutedEvent CallHelpEvent = EventManager.RegisterRoutedEvent("CallHelp", RoutingStrategy.Direct,
			typeof(RoutedEventHandler), typeof(BannerDialog));

		/// <summary>
		/// This CLR wrapper lets an owner subscribe with +=, while storage and dispatch go through
		/// the routed event system.
		/// </summary>
		public event RoutedEventHandler BannerAdded
		{
			add { AddHandler(BannerAddedEvent, value); }
			remove { RemoveHandler(BannerAddedEvent, value); }
		}

		public event RoutedEventHandler BannerChanged
		{
			add { AddHandler(BannerChangedEvent, value); }
			remove { RemoveHandler(BannerChangedEvent, value); }
		}

		public event RoutedEventHandler BannerDeleted
		{
			add { AddHandler(BannerDeletedEvent, value); }
			remove { RemoveHandler(BannerDeletedEvent, value); }
		}

		public event RoutedEventHandler SelectBannerImage
		{
			add { AddHandler(SelectBannerImageEvent, value); }
			remove { RemoveHandler(SelectBannerImageEvent, value); }
		}

		public event RoutedEventHandler CallHelp
		{
			add { AddHandler(CallHelpEvent, value); }
			remove { RemoveHandler(CallHelpEvent, value); }
		}

		#endregion

		#region dependency properties

		public static readonly DependencyProperty BannerToolTipProperty =
			DependencyProperty.Register("BannerToolTip", typeof(string), typeof(BannerDialog), new UIPropertyMetadata(String.Empty));
		public string BannerToolTip
		{
			get { return (string)GetValue(BannerToolTipProperty); }
			set { SetValue(BannerToolTipProperty, value); }
		}

		public static readonly DependencyProperty BannerUrlProperty =
			DependencyProperty.Register("BannerUrl", typeof(string), typeof(BannerDialog), new UIPropertyMetadata(String.Empty));
		public string BannerUrl
		{
			get { return (string)GetValue(BannerUrlProperty); }
			set { SetValue(BannerUrlProperty, value); }
		}

		public static readonly DependencyProperty BannerImageProperty =
			DependencyProperty.Register("BannerImage", typeof(BitmapSource), typeof(BannerDialog), new UIPropertyMetadata(null));
		public BitmapSource BannerImage
		{
			get { return (BitmapSource)GetValue(BannerImageProperty); }
			set { SetValue(BannerImageProperty, value); }
		}

		/// <summary>
		/// Defaults to 10.0. Button_Add_Click rejects any value below 1.
		/// </summary>
		public static readonly DependencyProperty BannerDisplayTimeProperty =
			DependencyProperty.Register("BannerDisplayTime", typeof(double), typeof(BannerDialog), new UIPropertyMetadata(10.0));
		public double BannerDisplayTime
		{
			get { return (double)GetValue(BannerDisplayTimeProperty); }
			set { SetValue(BannerDisplayTimeProperty, value); }
		}

		public static readonly DependencyProperty BannerOrderProperty =
			DependencyProperty.Register("BannerOrder", typeof(int), typeof(BannerDialog), new UIPropertyMetadata(0));
		public int BannerOrder
		{
			get { return (int)GetValue(BannerOrderProperty); }
			set { SetValue(BannerOrderProperty, value); }
		}

		/// <summary>
		/// Its change callback, HandleCurrentBannerChanged, is what switches the dialog between add
		/// mode and edit mode.
		/// </summary>
		public static readonly DependencyProperty CurrentBannerProperty = 
			DependencyProperty.Register("CurrentBanner", typeof(Banner), typeof(BannerDialog), new UIPropertyMetadata(null, HandleCurrentBannerChanged));
		public Banner CurrentBanner
		{
			get { return (Banner)GetValue(CurrentBannerProperty); }
			set { SetValue(CurrentBannerProperty, value); }
		}

		/// <summary>
		/// A non-null banner has its image, tooltip, URL, order and display seconds copied into the
		/// dialog, and Delete and Save become visible. A null banner shows Add and hides Delete and
		/// Save. In the null case the other properties are not cleared, so they keep their previous
		/// values.
		/// </summary>
		private static void HandleCurrentBannerChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			BannerDialog bannerDialog = source as BannerDialog;
			if (bannerDialog != null)
			{
				Banner currentBanner = e.NewValue as Banner;
				if (currentBanner != null)
				{
					bannerDialog.BannerImage = currentBanner.Image;
					bannerDialog.BannerToolTip = currentBanner.ToolTip;
					bannerDialog.BannerUrl = currentBanner.Url;
					bannerDialog.BannerOrder = currentBanner.Order;

					bannerDialog.BannerDisplayTime = currentBanner.DisplaySeconds;
					bannerDialog._button_Delete.Visibility = Visibility.Visible;

					bannerDialog._textBlock_Add.Visibility = Visibility.Collapsed;
					bannerDialog._textBlock_Save.Visibility = Visibility.Visible;

					bannerDialog.Caption = CulturedStringManager.Source.EditBannerDialog_Caption;
				}
				else
				{
					bannerDialog._button_Delete.Visibility = Visibility.Collapsed;
					bannerDialog._textBlock_Save.Visibility = Visibility.Collapsed;
					bannerDialog._textBlock_Add.Visibility = Visibility.Visible;

					bannerDialog.Caption = CulturedStringManager.Source.AddBannerDialog_Caption;
				}
			}
		}

		/// <summary>
		/// The default caption is read from the localization source once, when the static field is
		/// initialized, not for each dialog.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register("Caption", typeof(string), typeof(BannerDialog), new UIPropertyMetadata(CulturedStringManager.Source.AddBannerDialog_Caption));
		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		#endregion

		public BannerDialog()
		{
			// This must run before the focus call because it creates _textBox_BannerURL.
			InitializeComponent();

			// Puts the cursor in the banner URL text field.
			_textBox_BannerURL.Focus();
		}

		/// <summary>
		/// The checks run in a fixed order: image, empty URL, URL format, tooltip and display time.
		/// The first failure opens its popup and returns, so only one error shows at a time.
		/// BannerOrder is not checked here.
		/// </summary>
		private void Button_Add_Click(object sender, RoutedEventArgs e)
		{
			this.HideAllErrors();

			if (BannerImage == null)
			{
				_popup_ErrorMessage_NoImage.IsOpen = true;
				return;
			}

			// The corrected URL is written back before the emptiness check, so the field shows the
			// corrected text even when a later check fails.
			string url = UrlUtility.SimpleUrlCorrection(_textBox_BannerURL.Text);
			BannerUrl = url;

			if (String.IsNullOrEmpty(url))
			{
				_popup_ErrorMessage_URLEmpty.IsOpen = true;
				return;
			}

			bool isUrlCorrect = UrlUtility.IsUrlCorrect(url);
			if (!isUrlCorrect)
			{
				_popup_ErrorMessage_WrongURL.IsOpen = true;
				return;
			}

			// The tooltip is trimmed and stored back. For example, "   " becomes "" and opens the
			// NoTextMessage popup.
			string toolTip = this.BannerToolTip.Trim();
			BannerToolTip = toolTip;

			if (String.IsNullOrEmpty(toolTip))
			{
				_popup_ErrorMessage_NoTextMessage.IsOpen = true;
				return;
			}

			// A display time of 0.5 fails this check, while 1.0 passes.
			if (this.BannerDisplayTime < 1)
			{
				_popup_ErrorMessage_WrongDisplayTime.IsOpen = true;
				return;
			}

			// A null CurrentBanner means add mode, so BannerAdded is raised; otherwise
			// BannerChanged is raised.
			RoutedEventArgs args;
			if (CurrentBanner == null)
			{
				args = new RoutedEventArgs(BannerAddedEvent);
			}
			else
			{
				args = new RoutedEventArgs(BannerChangedEvent);
			}

			RaiseEvent(args);

			// When no handler sets Handled, the dialog stays open with the user's input intact.
			if (args.Handled)
			{
				DialogResult = true;
			}
		}

		/// <summary>
		/// This also closes popups that Button_Add_Click never opens, such as NoDisplayTime,
		/// NoOrder and WrongOrder, so no popup from an earlier state remains visible.
		/// </summary>
		private void HideAllErrors()
		{
			_popup_ErrorMessage_NoDisplayTime.IsOpen = false;
			_popup_ErrorMessage_NoImage.IsOpen = false;
			_popup_ErrorMessage_NoOrder.IsOpen = false;
			_popup_ErrorMessage_NoTextMessage.IsOpen = false;
			_popup_ErrorMessage_URLEmpty.IsOpen = false;
			_popup_ErrorMessage_WrongDisplayTime.IsOpen = false;
			_popup_ErrorMessage_WrongOrder.IsOpen = false;
			_popup_ErrorMessage_WrongURL.IsOpen = false;
		}


		/// <summary>
		/// This acts only in edit mode, matching the Delete button, which
		/// HandleCurrentBannerChanged collapses when there is no banner.
		/// </summary>
		private void Button_Delete_Click(object sender, RoutedEventArgs e)
		{
			if (CurrentBanner != null)
			{
				var args = new RoutedEventArgs(BannerDeletedEvent);
				this.RaiseEvent(args);

				if (args.Handled)
					this.DialogResult = true;
			}
		}

		/// <summary>
		/// This method does not set BannerImage itself. A handler of SelectBannerImage must assign
		/// it, or the next Add click fails with the NoImage popup.
		/// </summary>
		private void Button_SelectBannerImage_Click(object sender, RoutedEventArgs e)
		{
			var args = new RoutedEventArgs(SelectBannerImageEvent);
			this.RaiseEvent(args);
			// Handled is copied back so the button click counts as handled only when the owner
			// handled the request.
			e.Handled = args.Handled;
		}

		/// <summary>
		/// This runs for the help command and forwards it as CallHelp, passing back whether the
		/// owner handled it.
		/// </summary>
		private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var args = new RoutedEventArgs(CallHelpEvent);
			RaiseEvent(args);
			e.Handled = args.Handled;
		}
	}
}
