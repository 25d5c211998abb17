using RenmeVio.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;

namespace RenmeVio.UI.Controls
{
    /// <summary>
    /// Shortcut path selector control
    /// </summary>
    public partial class ShortcutPathSelector : UserControl
    {
        /// <summary>
        /// Die LetterShortcuts Abhängigkeitseigenschaft
        /// </summary>
        public static readonly DependencyProperty LetterShortcutsProperty = DependencyProperty.Register(nameof(LetterShortcuts), typeof(List<Shortcut>), typeof(ShortcutPathSelector), new UIPropertyMetadata(null, HandlerLetterShortcutsChange));
        /// <summary>
        /// Gets or sets the letter shortcuts.
        /// </summary>
        /// <value>
        /// The letter shortcuts.
        /// </value>
        public List<Shortcut> LetterShortcuts
        {
            get => (List<Shortcut>)GetValue(LetterShortcutsProperty);
            set => SetValue(LetterShortcutsProperty, value);
        }
        /// <summary>
        /// Handlers the letter shortcuts change.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void HandlerLetterShortcutsChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is ShortcutPathSelector sps)
            {
                if (e.NewValue != null)
                {
                    // Any non-null list is enumerable, so this always succeeds once the value is
                    // set.
                    if (e.NewValue is System.Collections.IEnumerable qc)
                    {
                        SetSortingView(qc);
                    }
                }

                // A new list replaces the items but can leave an existing selection, so the child
                // levels are rebuilt to match it.
                if (sps._comboBox_LetterSelector.SelectedValue is Shortcut sc)
                    sps.CreateShortcutLevel(sc, 1);
            }
        }

        /// <summary>
        /// De CurrentShortcut Abhängigkeitseigenschaft
        /// </summary>
        public static readonly DependencyProperty CurrentShortcutProperty = DependencyProperty.Register(nameof(CurrentShortcut), typeof(Shortcut), typeof(ShortcutPathSelector), new UIPropertyMetadata(null, HandlerCurrentShortcutChange));
        /// <summary>
        /// Gets or sets the current shortcut.
        /// </summary>
        /// <value>
        /// The current shortcut.
        /// </value>
        public Shortcut CurrentShortcut
        {
            get => (Shortcut)GetValue(CurrentShortcutProperty);
            set => SetValue(CurrentShortcutProperty, value);
        }
        /// <summary>
        /// Handlers the current shortcut change.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void HandlerCurrentShortcutChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            if (source is ShortcutPathSelector c)
            {
                if (e.NewValue is Shortcut sc)
                {
                    // reverse parent shortcut
                    var sps = new Stack<Shortcut>();
                    // Walks up through Parent to the root, so the stack pops from the top level
                    // down to the shortcut itself.
                    do
                    {
                        sps.Push(sc);
                        sc = sc.Parent;
                    } while (sc != null);
                    // evaluate stacked sortcut with parenting
                    var cb = c._comboBox_LetterSelector;
                    int cb_level = 1;
                    while (sps.Count > 0 &&
                           cb != null)
                    {
                        sc = sps.Pop();
                        cb.SelectedValue = sc;
                        // SelectedValue stays null when the shortcut isn't among the items, for
                        // example one hidden by the filter.
                        if (cb.SelectedValue == null)
                        {
                            // when value doesn't exist, force display
                            cb.Text = sc.Name;
                            // and remove comboSelector added
                            if (c._wrapPanel.Children.Count > cb_level)
                            {
                                // Removes the child boxes after this combo, so stale children
                                // don't sit after a value typed in by hand.
                                c._wrapPanel.Children.RemoveRange(cb_level, c._wrapPanel.Children.Count - cb_level);
                            }
                        }
                        // retrieve new combo availlable for next shortcut
                        cb = c.CreateShortcutLevel(sc, cb_level);
                        ++cb_level;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShortcutPathSelector"/> class.
        /// </summary>
        public ShortcutPathSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evaluates the selected shortcut.
        /// </summary>
        /// <returns></returns>
        public Shortcut EvaluateSelectedShortcut()
        {
            Shortcut result = _comboBox_LetterSelector.SelectedValue as Shortcut;
            // Index 0 is the letter combo; each later box refines the result until a blank,
            // unselected or non-combo child is met, so the deepest chosen level wins.
            for (int i = 1; i < _wrapPanel.Children.Count; ++i)
            {
                if (_wrapPanel.Children[i] is ComboBox cb)
                {
                    if (cb.SelectedValue is Shortcut sc)
                    {
                        if (string.IsNullOrEmpty(sc.Name))
                            break;
                        result = sc;
                        continue;
                    }
                }
                break;
            }
            return result;
        }

        /// <summary>
        /// Creates the shortcut level.
        /// </summary>
        /// <param name="aShortcut">A shortcut.</param>
        /// <param name="aLevel">A level.</param>
        private ComboBox CreateShortcutLevel(Shortcut aShortcut, int aLevel)
        {
            if (aShortcut == null)
                return null;

            // dynamic create child comboboxes (for each level > 1)
            if (_wrapPanel.Children.Count >= aLevel)
            {
                // Drops every combo box after index aLevel, so choosing again at one level clears
                // all deeper levels. The letter combo sits at index 0, so level 1 keeps only it.
                _wrapPanel.Children.RemoveRange(aLevel, _wrapPanel.Children.Count - aLevel);
            }

            if (!aShortcut.HasChildren)
                return null;

            // create combo box
            var new_cb = new ComboBox();
            // The Tag is the level handed to CreateShortcutLevel when this box changes, so its
            // children always land at index aLevel + 1 and replace everything after it.
            new_cb.Tag = aLevel + 1; // on incremente le niveau avant création cb
            new_cb.SelectionChanged += ComboBox_ShortcutLevel_SelectionChanged;
            _wrapPanel.Children.Add(new_cb);
            var col = new List<Shortcut>(aShortcut.Children);
            // A blank first entry with an empty name lets the user pick "no deeper level";
            // EvaluateSelectedShortcut stops at it.
            col.Insert(0, new Shortcut(Guid.Empty, string.Empty));
            Binding lb = new Binding();
            lb.Source = col;
            new_cb.SetBinding(ComboBox.ItemsSourceProperty, lb);
            // Sorting and filtering apply to the default view of this new list, so each level gets
            // its own view rather than one shared with another level.
            SetSortingView(new_cb.ItemsSource);
            return new_cb;
        }

        /// <summary>
        /// Sets the sorting view.
        /// </summary>
        /// <param name="aCollection">A collection.</param>
        private static void SetSortingView(System.Collections.IEnumerable aCollection)
        {
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(aCollection);
            // Only adds a sort and filter when none are set, because the default view is shared by
            // every control bound to the same collection and repeated calls would stack
            // duplicates.
            if (defaultView.SortDescriptions.Count == 0)
            {
                // by name
                SortDescription sd = new SortDescription("Name", ListSortDirection.Ascending);
                defaultView.SortDescriptions.Add(sd);
            }
            if (defaultView.Filter == null)
            {
                // no delegate: filter shortcut user and filter combobox letter
                defaultView.Filter = UIUtilities.FilterUserShortcutsAndLetter;
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ComboBox_LetterSelector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void ComboBox_LetterSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_comboBox_LetterSelector.SelectedValue is Shortcut sc)
                CreateShortcutLevel(sc, 1);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ComboBox_ShortcutLevel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void ComboBox_ShortcutLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // select shortcut
            if (sender is ComboBox comboBox)
            {
                int level = (int)comboBox.Tag;
                if (comboBox.SelectedValue is Shortcut sc)
                {
                    // create child comboBox
                    CreateShortcutLevel(sc, level);
                    // Picking the blank entry clears the selection. This raises SelectionChanged
                    // again with a null value, which creates nothing, so the level stays empty and
                    // its children are gone.
                    if (string.IsNullOrEmpty(sc.Name))
                        comboBox.SelectedValue = null; // to force create childs
                }
            }
        }
    }
}
