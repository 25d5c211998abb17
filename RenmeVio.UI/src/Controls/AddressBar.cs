using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI.Controls
{
	#region class AddressBar : Control

	/// <summary>
  /// Представляет панель адресов (бар), которая содержит выпадающий список, дополненный так,
  /// что он способен формировать поисковый запрос.<br/>
  /// Представляет собой элемент редактирования, содержащий список адресов Web, 
  /// в который можно вносить свои изменения, формируя 
  /// адрес запроса на поиск. Для ввода адреса используется элемент редактирования 
  /// <see cref="T:System.Windows.Controls.ComboBox"/>, но только не его вариант 
  /// <see cref="P:System.Windows.Controls.Primitives.Selector.SelectedItem"/>, 
  /// а вариант <see cref="P:System.Windows.Controls.Primitives.Selector.SelectedValue"/>, который 
  /// выполняет привязку к <see cref="WebAddress"/> свойству.
  /// </summary>
  [TemplatePart(Name="PART_Button_Go", Type=typeof(Button))]
  [TemplatePart(Name="PART_TextBlock_Message", Type=typeof(TextBlock))]
  [TemplatePart(Name="PART_ComboBox_Address", Type=typeof(ComboBox))]
  [TemplatePart(Name="PART_Button_Add", Type=typeof(Button))]
  [TemplatePart(Name="PART_Popup_Message", Type=typeof(System.Windows.Controls.Primitives.Popup))]
  public partial class AddressBar : Control
  {
		#region public static readonly RoutedEvent AddShortcutClickEvent

		/// <summary>
		/// Raised after the combo text has been corrected, but the address is not validated first.
		/// </summary>
		public static readonly RoutedEvent AddShortcutClickEvent = 
			EventManager.RegisterRoutedEvent("AddShortcutClick", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AddressBar));

		/// <summary>
    /// Occurs when a user clicks on "Add" button.
    /// </summary>
    public event RoutedEventHandler AddShortcutClick
		{
			add { AddHandler(AddShortcutClickEvent, value); }
			remove { RemoveHandler(AddShortcutClickEvent, value); }
		}

		#endregion

		#region public static readonly RoutedEvent GoClickEvent

		/// <summary>
    /// Идентифицирует маршрутизируемое событие <see cref="AddressBar.GoClick"/>
    /// </summary>
    public static readonly RoutedEvent GoClickEvent = 
			EventManager.RegisterRoutedEvent("GoClick", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AddressBar));

		/// <summary>
    /// Occurs when a user clicks on "Go" button.
    /// </summary>
    public event RoutedEventHandler GoClick
		{
			// If no handler sets Handled, RunUrl treats the address as not opened and shows an
			// error.
			add { AddHandler(GoClickEvent, value); }
			remove { RemoveHandler(GoClickEvent, value); }
		}

		#endregion

		#region public static readonly RoutedEvent DoSearchEvent

		/// <summary>
    /// Идентифицирует маршрутизируемое событие <see cref="AddressBar.DoSearch"/>
    /// </summary>
    public static readonly RoutedEvent DoSearchEvent = 
			EventManager.RegisterRoutedEvent("DoSearch", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AddressBar));

		/// <summary>
    /// Occurs when a user input incorrect URL.
    /// </summary>
    public event RoutedEventHandler DoSearch
		{
			// Raised when the corrected address fails the format check. WebAddress is cleared only
			// after the handlers return, so they can still read it.
			add { AddHandler(DoSearchEvent, value); }
			remove { RemoveHandler(DoSearchEvent, value); }
		}

		#endregion

		#region public List<string> ExistingUrls

		/// <summary>
    /// Идентифицирует зависимое свойство <see cref="AddressBar.ExistingUrls"/>.
    /// </summary>
    public static readonly DependencyProperty ExistingUrlsProperty = 
			DependencyProperty.Register("ExistingUrls", typeof(List<string>), typeof(AddressBar), 
				new UIPropertyMetadata(null));

		/// <summary>
		/// Gets or sets the list of all the existing URLs.
		/// </summary>
		public List<string> ExistingUrls
		{
			get { return (List<string>)GetValue(ExistingUrlsProperty); }
			set { SetValue(ExistingUrlsProperty, value); }
		}

		#endregion

		#region public string WebAddress

		/// <summary>
    /// Идентифицирует зависимое свойство <see cref="AddressBar.WebAddress"/>.
    /// </summary>
    public static readonly DependencyProperty WebAddressProperty = DependencyProperty.Register(
      "WebAddress",typeof(string),typeof(AddressBar),
      new UIPropertyMetadata(string.Empty));


		/// <summary>
		/// Gets or sets a Web URL.
		/// </summary>
		public string WebAddress
		{
			// Defaults to an empty string. RunUrl treats null and empty alike and shows an error
			// without raising any event.
			get { return (string)GetValue(WebAddressProperty); }
			set { SetValue(WebAddressProperty, value); }
		}

		#endregion

		/// <summary>
		/// Initializes the static fields of the class.
		/// </summary>
		static AddressBar()
    {
      // Without this override the control would keep the Control default style key and get no
      // template, so OnApplyTemplate would find none of its parts.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AddressBar), 
				new FrameworkPropertyMetadata(typeof(AddressBar))
			);
    }
  }

	#endregion
}
