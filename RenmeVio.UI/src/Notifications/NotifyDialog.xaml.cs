using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI.Notifications
{
    /// <summary>
    /// Interaction logic for NotifyDialog.xaml
    /// </summary>
    public partial class NotifyDialog : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyDialog"/> class.
        /// </summary>
        public NotifyDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the Click event of the Button_Option control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Button_Option_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // Each button's DataContext is the option it was created for by the ItemsControl
                // template.
                SelectedOption = button.DataContext as NotifyDialogOption;
                // Setting DialogResult closes a window opened with ShowDialog and makes that call
                // return true. A window shown without ShowDialog throws here.
                DialogResult = true;
            }
        }
    }
}
