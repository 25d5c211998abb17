using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RenmeVio.UI.Notifications
{
    /// <summary>
    /// Notify dialog box
    /// </summary>
    public partial class NotifyDialog : Window
    {
        /// <summary>
        /// Die Caption Abhängigkeitseigenschaft
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(string), typeof(NotifyDialog), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(NotifyDialog), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// The default is null; the Options getter gives each dialog its own list on first access.
        /// </summary>
        public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register(nameof(Options), typeof(List<NotifyDialogOption>), typeof(NotifyDialog), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IsDontShowAgainProperty = DependencyProperty.Register(nameof(IsDontShowAgain), typeof(bool), typeof(NotifyDialog), new UIPropertyMetadata(false));

        /// <summary>
        /// The checkbox starts collapsed; callers must set this to Visible to offer "don't show
        /// again".
        /// </summary>
        public static readonly DependencyProperty VisibilityDontShowAgainCheckBoxProperty = DependencyProperty.Register(nameof(VisibilityDontShowAgainCheckBox), typeof(Visibility), typeof(NotifyDialog), new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Die Details Abhängigkeitseigenschaft
        /// </summary>
        public static readonly DependencyProperty DetailsProperty = DependencyProperty.Register(nameof(Details), typeof(string), typeof(NotifyDialog), new UIPropertyMetadata(string.Empty, HandleDetailsChanged));

        /// <summary>
        /// Die SelectedOption Abhängigkeitseigenschaft
        /// </summary>
        public static readonly DependencyProperty SelectedOptionProperty = DependencyProperty.Register(nameof(SelectedOption), typeof(NotifyDialogOption), typeof(NotifyDialog), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the selected option.
        /// </summary>
        /// <value>
        /// The selected option.
        /// </value>
        public NotifyDialogOption SelectedOption
        {
            get => (NotifyDialogOption)GetValue(SelectedOptionProperty);
            set => SetValue(SelectedOptionProperty, value);
        }
        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>
        /// The options.
        /// </value>
        public List<NotifyDialogOption> Options
        {
            get
            {
                var options = (List<NotifyDialogOption>)GetValue(OptionsProperty);
                if (options == null)
                {
                    options = new List<NotifyDialogOption>();
                    SetValue(OptionsProperty, options);
                }
                return options;
            }
            set => SetValue(OptionsProperty, value);
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is dont show again.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dont show again; otherwise, <c>false</c>.
        /// </value>
        public bool IsDontShowAgain
        {
            get => (bool)GetValue(IsDontShowAgainProperty);
            set => SetValue(IsDontShowAgainProperty, value);
        }

        public Visibility VisibilityDontShowAgainCheckBox
        {
            get => (Visibility)GetValue(VisibilityDontShowAgainCheckBoxProperty);
            set => SetValue(VisibilityDontShowAgainCheckBoxProperty, value);
        }

        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        public string Details
        {
            get => (string)GetValue(DetailsProperty);
            set => SetValue(DetailsProperty, value);
        }
        /// <summary>
        /// Handles the details changed.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void HandleDetailsChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // Runs only when Details actually changes. The expander starts collapsed in XAML, so
            // the empty default needs no handler run.
            if (source is NotifyDialog nd)
            {
                // hide details button if empty 
                nd._expander_Details.Visibility = string.IsNullOrEmpty((string)e.NewValue) ?
                    Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
