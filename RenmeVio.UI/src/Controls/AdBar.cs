using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	/// <summary>
	/// The ad bar: a selector of banners (ItemsSource) that shows one banner at a time, in Order,
	/// each for its DisplaySeconds. The shown banner is the selected one; BannerDisplayed is raised
	/// for every banner shown. The template's context menu items PART_MenuItem_AddBanner and
	/// PART_MenuItem_EditDeleteBanner raise AddBanner and EditDeleteBanner.
	/// </summary>
	[TemplatePart(Name = "PART_MenuItem_AddBanner", Type = typeof(MenuItem))]
	[TemplatePart(Name = "PART_MenuItem_EditDeleteBanner", Type = typeof(MenuItem))]
	public class AdBar : Selector
	{
		/// <summary>
		/// Used for a banner whose DisplaySeconds is not positive.
		/// </summary>
		private const double DEFAULT_DISPLAY_SECONDS = 10d;

		private DispatcherTimer _timer;

		#region Routed events

		public static readonly RoutedEvent BannerClickEvent = EventManager.RegisterRoutedEvent(
			"BannerClick", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AdBar));

		/// <summary>
		/// Occurs when a user clicks on a banner; the clicked banner is the SelectedValue.
		/// </summary>
		public event RoutedEventHandler BannerClick
		{
			add { AddHandler(BannerClickEvent, value); }
			remove { RemoveHandler(BannerClickEvent, value); }
		}

		public static readonly RoutedEvent AddBannerEvent = EventManager.RegisterRoutedEvent(
			"AddBanner", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AdBar));

		public event RoutedEventHandler AddBanner
		{
			add { AddHandler(AddBannerEvent, value); }
			remove { RemoveHandler(AddBannerEvent, value); }
		}

		public static readonly RoutedEvent EditDeleteBannerEvent = EventManager.RegisterRoutedEvent(
			"EditDeleteBanner", RoutingStrategy.Direct, typeof(BannerContainedEventHandler), typeof(AdBar));

		public event BannerContainedEventHandler EditDeleteBanner
		{
			add { AddHandler(EditDeleteBannerEvent, value); }
			remove { RemoveHandler(EditDeleteBannerEvent, value); }
		}

		public static readonly RoutedEvent BannerDisplayedEvent = EventManager.RegisterRoutedEvent(
			"BannerDisplayed", RoutingStrategy.Direct, typeof(BannerContainedEventHandler), typeof(AdBar));

		/// <summary>
		/// Occurs each time a banner is shown.
		/// </summary>
		public event BannerContainedEventHandler BannerDisplayed
		{
			add { AddHandler(BannerDisplayedEvent, value); }
			remove { RemoveHandler(BannerDisplayedEvent, value); }
		}

		#endregion

		static AdBar()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AdBar), new FrameworkPropertyMetadata(typeof(AdBar)));
		}

		public AdBar()
		{
			_timer = new DispatcherTimer();
			_timer.Tick += new EventHandler(Timer_Tick);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			MenuItem miAddBanner = GetTemplateChild("PART_MenuItem_AddBanner") as MenuItem;
			if (miAddBanner != null)
				miAddBanner.Click += new RoutedEventHandler(MenuItem_AddBanner_Click);

			MenuItem miEditDeleteBanner = GetTemplateChild("PART_MenuItem_EditDeleteBanner") as MenuItem;
			if (miEditDeleteBanner != null)
				miEditDeleteBanner.Click += new RoutedEventHandler(MenuItem_EditDeleteBanner_Click);
		}

		/// <summary>
		/// Makes aBanner the selected one and raises BannerClick.
		/// </summary>
		public void DoClickOnBanner(Banner aBanner)
		{
			SelectedItem = aBanner;
			RaiseEvent(new RoutedEventArgs(BannerClickEvent));
		}

		/// <summary>
		/// A new list of banners is put in Order and starts again with its first banner.
		/// </summary>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			if (Items.CanSort && Items.SortDescriptions.Count == 0)
				Items.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
			SelectedIndex = -1;
			ShowNextBanner();
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			_timer.Stop();
			Banner banner = SelectedItem as Banner;
			if (banner != null)
			{
				RaiseEvent(new BannerContainedEventArgs(BannerDisplayedEvent, banner));

				double seconds = (banner.DisplaySeconds > 0) ? banner.DisplaySeconds : DEFAULT_DISPLAY_SECONDS;
				_timer.Interval = TimeSpan.FromSeconds(seconds);
				// One banner alone stays; there is nothing to turn to.
				if (Items.Count > 1)
					_timer.Start();
			}
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			ShowNextBanner();
		}

		private void ShowNextBanner()
		{
			if (Items.Count > 0)
				SelectedIndex = (SelectedIndex + 1) % Items.Count;
		}

		private void MenuItem_AddBanner_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs newEventArgs = new RoutedEventArgs(AddBannerEvent);
			RaiseEvent(newEventArgs);
			e.Handled = newEventArgs.Handled;
		}

		private void MenuItem_EditDeleteBanner_Click(object sender, RoutedEventArgs e)
		{
			Banner banner = SelectedItem as Banner;
			if (banner != null)
			{
				BannerContainedEventArgs newEventArgs = new BannerContainedEventArgs(EditDeleteBannerEvent, banner);
				RaiseEvent(newEventArgs);
				e.Handled = newEventArgs.Handled;
			}
		}
	}
}
