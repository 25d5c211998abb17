using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;
using System.Windows.Controls.Primitives;

using RenmeVio.Core;

namespace RenmeVio.UI.Controls
{
	#region partial class AddressBar : Control

	partial class AddressBar
	{
		/// <summary>
    /// Serves the editable text box element.
    /// </summary>
    private ComboBox _comboBox_Address;

		#region Button _buttonGo;

		/// <summary>
    /// Serves the button element.
    /// </summary>
		private Button _buttonGo;

		#endregion
		#region Button _buttonAdd;

		/// <summary>
    /// Button Add (for creation a new shortcut)
    /// </summary>
    private Button _buttonAdd;

		#endregion

		private TextBox _textBox_Address;

		private Popup _popup_Message;

		private TextBlock _textBlock_Message;

		/// <summary>
    /// Выполняет действия во время применения элемента управления
    /// <see cref="AddressBar"/> к визуальному дереву. 
    /// Этот метод вызывается впоследствии после вызова 
    /// одного или нескольких вызовов <see cref="P:FrameworkElement.OnApplyTemplate"/>.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Every template part is optional. A missing part leaves its field null, and the methods
      // that use it skip their work.
      _comboBox_Address = GetTemplateChild("PART_ComboBox_Address") as ComboBox;
			if (_comboBox_Address != null)
			{
				_comboBox_Address.KeyDown += new KeyEventHandler(ComboBoxAddress_KeyDown);
				_comboBox_Address.PreviewGotKeyboardFocus += new KeyboardFocusChangedEventHandler(ComboBox_Address_PreviewGotKeyboardFocus);
			}

			// Reset because a new template brings a new combo box. Its editable TextBox is looked
			// up lazily on first focus, when the combo's own template is in place.
			_textBox_Address = null;

			_buttonGo = GetTemplateChild("PART_Button_Go") as Button;
      if (_buttonGo != null)
        _buttonGo.Click += new RoutedEventHandler(ButtonGo_Click);

			_buttonAdd = GetTemplateChild("PART_Button_Add") as Button;
			if (_buttonAdd != null)
        _buttonAdd.Click += new RoutedEventHandler(ButtonAdd_Click);

			_popup_Message = GetTemplateChild("PART_Popup_Message") as Popup;
			_textBlock_Message = GetTemplateChild("PART_TextBlock_Message") as TextBlock;
		}

		/// <summary>
    /// Handles the PreviewGotKeyboardFocus event of the ComboBox_Address control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
    private void ComboBox_Address_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
			// Runs the lookup only once per template, so the PreviewKeyDown handler is attached a
			// single time.
			if (_textBox_Address == null && _comboBox_Address != null)
			{
				_textBox_Address = UIUtilities.FindVisualTreeChild(_comboBox_Address, "PART_EditableTextBox") as TextBox;
				_textBox_Address.PreviewKeyDown += new KeyEventHandler(TextBox_Address_PreviewKeyDown);
			}
		}

		/// <summary>
    /// Handles the PreviewKeyDown event of the TextBox_Address control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
    void TextBox_Address_PreviewKeyDown(object sender, KeyEventArgs e)
    {
			// Any key typed into the address hides the previous error popup.
			HideMessage();
		}

		/// <summary>
    /// Обрабатывает событие нажатия кнопки "Add" (<see cref="_buttonAdd"/>.
    /// В ответ на него вызывается событие <see cref="AddShortcutClick"/>.
    /// </summary>
    /// <param name="sender">Объект - источник события.</param>
    /// <param name="e">Параметры, связанные с событием.</param>
    private void ButtonAdd_Click(object sender, RoutedEventArgs e)
    {
				// The address is corrected but not validated before the event is raised.
				CheckAndCorrectUrl();

				RoutedEventArgs eventArgs = new RoutedEventArgs(AddShortcutClickEvent);
				RaiseEvent(eventArgs);
    }

		/// <summary>
    /// Обрабатывает событие нажатия кнопки "Go!" (<see cref="_buttonGo"/>.
    /// В ответ на него вызывается метод <see cref="RunUrl"/>.
    /// </summary>
    /// <param name="sender">Объект - источник события.</param>
    /// <param name="e">Параметры, связанные с событием.</param>
    private void ButtonGo_Click(object sender, RoutedEventArgs e)
    {
      RunUrl();

      // Marking the click handled stops it from bubbling past the address bar.
      e.Handled = true;
    }

		/// <summary>
    /// Обрабатывает событие KeyDown элемента выпадающего списка.
    /// </summary>
    /// <param name="sender">Объект - источник события.</param>
    /// <param name="e">Параметры, связанные с событием.</param>
    private void ComboBoxAddress_KeyDown(object sender, KeyEventArgs e)
    {
      // Return is handled here so the combo box does not process it as well.
      if (e.Key == Key.Return)
      {
	        RunUrl();

					e.Handled = true;
      }
    }

		/// <summary>
    /// Если значение, переданное свойству <see cref="WebAddress"/> является 
    /// корректным URL (<see cref="UrlUtility.IsUrlCorrectDummy(string)"/>), то Web-страница, соответствующая 
    /// <see cref="P:WebAddress"/>, загружается и отображается в компоненте браузера элемента управления.
    /// В противном случае, запрос, сформированный на основе адреса, поступает на исполнение
    /// в компонент поиска.
    /// </summary>
    private void RunUrl()
    {
			if (_comboBox_Address != null)
			{
				if (string.IsNullOrEmpty(WebAddress))
				{
					ShowMessage(Localization.CulturedStringManager.Source.RunUrl_Err_WebAddressEmpty);
					return;
				}

				// The format check below reads WebAddress after the combo text has been rewritten.
				// It sees the corrected value only if WebAddress follows that text.
				CheckAndCorrectUrl();

				if (!UrlUtility.IsUrlCorrectDummy(WebAddress))
				{
					ShowMessage(string.Format(Localization.CulturedStringManager.Source.RunUrl_Err_WebAddressHasWrongFormat, _comboBox_Address.Text));
					var args = new RoutedEventArgs(DoSearchEvent);
					RaiseEvent(args);

					WebAddress = string.Empty;

					return;
				}

				var routedEvArgs = new RoutedEventArgs(GoClickEvent);
				RaiseEvent(routedEvArgs);

				// On success, focus moves to the Go button. Otherwise an error naming the typed
				// text is shown.
				if (!routedEvArgs.Handled)
					ShowMessage(Localization.CulturedStringManager.Source.RunUrl_Err_UnknownErrorOccured + _comboBox_Address.Text);
				else if (_buttonGo != null)
					_buttonGo.Focus();
			}
    }

		private void CheckAndCorrectUrl()
		{
			if (_comboBox_Address != null)
			{
				// Replaces the typed text with the corrected form returned by SimpleUrlCorrection.
				_comboBox_Address.Text = UrlUtility.SimpleUrlCorrection(_comboBox_Address.Text);
			}
		}

		/// <summary>
		/// Does nothing when the template lacks the popup or its text block.
		/// </summary>
		private void ShowMessage(string aMessage)
		{
			if (_popup_Message != null && _textBlock_Message != null)
			{
				_textBlock_Message.Text = aMessage;
				_popup_Message.IsOpen = true;
			}
		}

		private void HideMessage()
		{
			if (_popup_Message != null)
			{
				_popup_Message.IsOpen = false;
			}
		}

		/// <summary>
		/// Null before the template is applied, or when the template has no PART_ComboBox_Address.
		/// </summary>
		public ComboBox ComboBox_Address
		{
			get { return _comboBox_Address; }
		}

	}

	#endregion partial class AddressBar : Control
}
