/*
 * Shows a filtered, name-sorted list of icons for choosing one, and passes add, delete and help
 * requests to the owner as direct routed events. The owner sets Icons and reads SelectedIcon once
 * the dialog closes with a true DialogResult. A selection made in the list box flows into
 * SelectedIcon. Its change callback then writes the icon back to the list box and turns the Select
 * and Delete buttons on or off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RenmeVio.Core;

namespace RenmeVio.UI
{
	#region public class IconsLibraryDialog : Window

	/// <summary>
	/// Interaction logic for IconsLibraryDialog.xaml
	/// </summary>
	public partial class IconsLibraryDialog : Window
	{
		#region public IEnumerable<Icon> Icons

		public static readonly DependencyProperty IconsProperty =
			DependencyProperty.Register("Icons", typeof(IEnumerable<Icon>), typeof(IconsLibraryDialog),
				new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the collection of icons.
		/// </summary>
		public IEnumerable<Icon> Icons
		{
			get { return (IEnumerable<Icon>)this.GetValue(IconsProperty); }
			set { this.SetValue(IconsProperty, value); }
		}

		#endregion

		#region public Icon SelectedIcon

		public static readonly DependencyProperty SelectedIconProperty =
			DependencyProperty.Register("SelectedIcon", typeof(Icon), typeof(IconsLibraryDialog), 
				new UIPropertyMetadata(null, HandleSelectedIconChanged));

		public Icon SelectedIcon
		{
			get { return (Icon)this.GetValue(SelectedIconProperty); }
			set { this.SetValue(SelectedIconProperty, value); }
		}

		/// <summary>
		/// Keeps the list box and both buttons in step with SelectedIcon, whether it was set in
		/// code or by the list box. The callback fires only when the value changes, so the round
		/// trip through ListBox_SelectionChanged settles after one pass.
		/// </summary>
		private static void HandleSelectedIconChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
		{
			var wnd = source as IconsLibraryDialog;
			if (wnd != null)
			{
				wnd._listBox_Icons.SelectedValue = e.NewValue;
				wnd._button_Select.IsEnabled = !(e.NewValue == null);
				wnd._button_Delete.IsEnabled = !(e.NewValue == null);
			}
		}

		#endregion

		#region public event RoutedEventHandler IconAdding

		/// <summary>
		/// Direct routing means only handlers attached to the dialog itself receive these events,
		/// not its ancestors.
		/// </summary>
		public static readonly RoutedEvent IconAddingEvent =
			EventManager.RegisterRoutedEvent("IconAdding", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(IconsLibraryDialog));

		/// <summary>
    /// Occurs when a new icon is added.
    /// </summary>
    public event RoutedEventHandler IconAdding
		{
			add { AddHandler(IconAddingEvent, value); }
			remove { RemoveHandler(IconAddingEvent, value); }
		}

		#endregion

		#region public event RoutedEventHandler IconDeleting

		public static readonly RoutedEvent IconDeletingEvent =
			EventManager.RegisterRoutedEvent("IconDeleting", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(IconsLibraryDialog));

		/// <summary>
    /// Occurs when an icon is deleted.
    /// </summary>
    public event RoutedEventHandler IconDeleting
		{
			add { AddHandler(IconDeletingEvent, value); }
			remove { RemoveHandler(IconDeletingEvent, value); }
		}

		#endregion

		#region public event RoutedEventHandler CallHelp

		public static readonly RoutedEvent CallHelpEvent =
			EventManager.RegisterRoutedEvent("CallHelp", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(IconsLibraryDialog));
		/// <summary>
    /// Событие, возникающее, когда пользователь запрашивает справку.
    /// </summary>
    public event RoutedEventHandler CallHelp
		{
			add { AddHandler(CallHelpEvent, value); }
			remove { RemoveHandler(CallHelpEvent, value); }
		}

		#endregion

		/// <summary>
		/// Holds the time of the previous left-button press on any item. MinValue ensures the first
		/// press never counts as a double click.
		/// </summary>
		private DateTime _dateTime_LastMouseLeftButtonDown = DateTime.MinValue;

		public IconsLibraryDialog()
		{
			InitializeComponent();
		}

		private void Button_Add_Click(object sender, RoutedEventArgs e)
		{
			RoutedEventArgs args = new RoutedEventArgs(IconAddingEvent);
			this.RaiseEvent(args);

			// Copying Handled back lets the click keep routing unless an IconAdding listener
			// marked it handled.
			e.Handled = args.Handled;
		}

		private void Button_Select_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes a dialog opened with ShowDialog, and the caller then
			// reads SelectedIcon.
			this.DialogResult = true;
		}

		private void Button_Delete_Click(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			if (button != null)
			{
				// An icon in the clicked button's Tag takes priority. Otherwise the list's current
				// selection is used, and with neither, no event is raised.
				var icon = button.Tag as Icon;
				if (icon == null)
				{
					icon = _listBox_Icons.SelectedValue as Icon;
				}
				if (icon != null)
				{
			    // The icon is passed as the event source so listeners know which one to remove.
			    RoutedEventArgs args = new RoutedEventArgs(IconDeletingEvent, icon);
					this.RaiseEvent(args);

					e.Handled = args.Handled;
				}
			}
		}

		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Takes the first newly selected item. When the selection is cleared, AddedItems is
			// empty and SelectedIcon becomes null.
			this.SelectedIcon = e.AddedItems.Count > 0 ? e.AddedItems[0] as Icon : null;
		}

		/// <summary>
		/// Detects a double click by hand. Two presses under 300 ms apart close the dialog, e.g. 0
		/// ms then 250 ms closes but 0 then 400 does not. The timestamp is shared by all items, so
		/// quick presses on two different items count too.
		/// </summary>
		private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DateTime now = DateTime.Now;
			TimeSpan interval = now - _dateTime_LastMouseLeftButtonDown;

			_dateTime_LastMouseLeftButtonDown = now;

			if (interval.TotalMilliseconds < 300)
			{
				this.DialogResult = true;
			}
		}

		/// <summary>
    /// Raises the <see cref="E:System.Windows.FrameworkElement.Initialized"/> event. This method is invoked whenever <see cref="P:System.Windows.FrameworkElement.IsInitialized"/> is set to true internally.
    /// </summary>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> that contains the event data.</param>
    protected override void OnInitialized(EventArgs e)
    {
			base.OnInitialized(e);

			// Применяем фильтр.
			_listBox_Icons.Items.Filter = FilterUserOrSharedIcons;
			// Применяем сортировку по имени.
			SortDescription sortDescrName = new SortDescription("Name", ListSortDirection.Ascending);
			// Clearing first makes Name the only sort key, even if other sort descriptions were
			// already present.
			if (_listBox_Icons.Items.SortDescriptions.Count > 0)
				_listBox_Icons.Items.SortDescriptions.Clear();
			_listBox_Icons.Items.SortDescriptions.Add(sortDescrName);
		}

		/// <summary>
    /// Фильтрация списка иконок.
    /// </summary>
    /// <param name="item">Icon, которую тестируем на соответстие фильтру.</param>
    /// <returns>True, если еконка отображается, и false - если не отображается.</returns>
    private bool FilterUserOrSharedIcons(object item)
    {
			Icon icon = item as Icon;
			// Null or non-Icon items are hidden, as are icons that are neither user-owned nor
			// shared.
			return (icon != null && (icon.IsUserOwned || icon.IsShared));
    }

		#region Commands

		/// <summary>
    /// Обработчик команды "Help".
    /// </summary>
    /// <param name="sender">Объект - источник события.</param>
    /// <param name="e">Параметры, связанные с событием.</param>
    private void HelpCmdExecuted(object sender, ExecutedRoutedEventArgs e)
    {
			RoutedEventArgs args = new RoutedEventArgs(CallHelpEvent);
			this.RaiseEvent(args);
			// The Help command counts as handled only if a CallHelp listener marks its event
			// handled.
			e.Handled = args.Handled;
		}

		#endregion
  }

	#endregion
}
