/*
 * Implements a templated pin button whose state is held in four dependency properties, each of
 * which raises a matching routed event when its value changes. Changes to IsAutohide or DockedTo
 * also rotate the pin icon path found in the template, and DockedTo changes update check marks on
 * a dock-to submenu. OnApplyTemplate looks up the named template parts and wires the submenu
 * items, whose Tag holds a Dock value, so that clicking one sets DockedTo; it also wires the exit
 * item to raise ClickExit. Property callbacks that run before the template is applied find no
 * parts and skip the visual updates, which OnApplyTemplate then performs itself.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RenmeVio.UI.Controls
{
    /// <summary>
    /// Names the parts the template is expected to contain; any of them may be absent, since each
    /// lookup is checked for null before use.
    /// </summary>
    [
        TemplatePart(Name = "PART_PinIconPath", Type=typeof(Path)), 
        TemplatePart(Name = "PART_MenuItemHeader", Type=typeof(MenuItem)), 
        TemplatePart(Name = "PART_MenuItemExit", Type=typeof(MenuItem))
    ]
    public class PinButtonL : Control
    {
        /// <summary>
        /// Defaults to false; when true it takes precedence over DockedTo for the icon, which is
        /// then drawn at 45 degrees whatever the dock side.
        /// </summary>
        public static readonly DependencyProperty IsAutohideProperty =
            DependencyProperty.Register("IsAutohide", typeof(bool), typeof(PinButtonL), new UIPropertyMetadata(false, HandleIsAutohideProperyChange));

        public bool IsAutohide
        {
            get { return (bool) GetValue(IsAutohideProperty); }
            set { SetValue(IsAutohideProperty, value); }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting the same value again
        /// neither refreshes the icon nor raises IsAutohideChanged.
        /// </summary>
        private static void HandleIsAutohideProperyChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PinButtonL pinButtonL = source as PinButtonL;
            if (pinButtonL != null)
            {
                // The icon is refreshed before the event is raised, so handlers already see the
                // new rotation.
                pinButtonL.SetPinIcon();

                RoutedEventArgs newEventArgs = new RoutedEventArgs(IsAutohideChangedEvent);
                pinButtonL.RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Only announces its changes through IsDropSpotDisplayedChanged; nothing in this class
        /// reads the value.
        /// </summary>
        public static readonly DependencyProperty IsDropSpotDisplayedProperty =
            DependencyProperty.Register("IsDropSpotDisplayed", typeof(bool), typeof(PinButtonL), new UIPropertyMetadata(false, HandleIsDropSpotDisplayedProperyChange));

        public bool IsDropSpotDisplayed
        {
            get { return (bool) GetValue(IsDropSpotDisplayedProperty); }
            set { SetValue(IsDropSpotDisplayedProperty, value); }
        }

        private static void HandleIsDropSpotDisplayedProperyChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PinButtonL pinButtonL = source as PinButtonL;
            if (pinButtonL != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(IsDropSpotDisplayedChangedEvent);
                pinButtonL.RaiseEvent(newEventArgs);
            }
        }


        /// <summary>
        /// Defaults to Top, which leaves the icon unrotated; a click on a dock-to menu item sets it
        /// from that item's Tag.
        /// </summary>
        public static readonly DependencyProperty DockedToProperty =
            DependencyProperty.Register("DockedTo", typeof(System.Windows.Controls.Dock), typeof(PinButtonL), new PropertyMetadata(System.Windows.Controls.Dock.Top, HandleDockedToProperyChange));

        public System.Windows.Controls.Dock DockedTo
        {
            get { return (System.Windows.Controls.Dock) GetValue(DockedToProperty); }
            set { SetValue(DockedToProperty, value); }
        }

        /// <summary>
        /// Updates both the icon and the menu check marks before raising DockedToChanged; both
        /// updates do nothing until the template parts have been found.
        /// </summary>
        private static void HandleDockedToProperyChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PinButtonL pinButtonL = source as PinButtonL;
            if (pinButtonL != null)
            {
                pinButtonL.SetPinIcon();
                pinButtonL.SetCheckMarkOnDockToMenuItem();

                RoutedEventArgs newEventArgs = new RoutedEventArgs(DockedToChangedEvent);
                pinButtonL.RaiseEvent(newEventArgs);
            }
        }


        /// <summary>
        /// Like IsDropSpotDisplayed, it only forwards value changes as PositionChanging events.
        /// </summary>
        public static readonly DependencyProperty IsPositionChangingProperty =
            DependencyProperty.Register("IsPositionChanging", typeof(bool), typeof(PinButtonL), new UIPropertyMetadata(false, HandlePositionChanging));

        public bool IsPositionChanging
        {
            get { return (bool) GetValue(IsPositionChangingProperty); }
            set { SetValue(IsPositionChangingProperty, value); }
        }

        private static void HandlePositionChanging(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            PinButtonL pinButtonL = source as PinButtonL;
            if (pinButtonL != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(PositionChangingEvent);
                pinButtonL.RaiseEvent(newEventArgs);
            }
        }


        /// <summary>
        /// All five events use the Direct strategy, so only handlers attached to this control
        /// itself receive them; they do not bubble to ancestors.
        /// </summary>
        public static readonly RoutedEvent IsAutohideChangedEvent =
            EventManager.RegisterRoutedEvent("IsAutohideChanged", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (PinButtonL));

        public event RoutedEventHandler IsAutohideChanged
        {
            add { AddHandler(IsAutohideChangedEvent, value); }
            remove { RemoveHandler(IsAutohideChangedEvent, value); }
        }

        public static readonly RoutedEvent DockedToChangedEvent =
            EventManager.RegisterRoutedEvent("DockedToChanged", RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (PinButtonL));

        public event RoutedEventHandler DockedToChanged
        {
            add { AddHandler(DockedToChangedEvent, value); }
            remove { RemoveHandler(DockedToChangedEvent, value); }
        }

        /// <summary>
        /// Raised only from the exit menu item's click, never by a property change.
        /// </summary>
        public static readonly RoutedEvent ClickExitEvent =
            EventManager.RegisterRoutedEvent("ClickExit", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PinButtonL));

        public event RoutedEventHandler ClickExit
        {
            add { AddHandler(ClickExitEvent, value); }
            remove { RemoveHandler(ClickExitEvent, value); }
        }

        public static readonly RoutedEvent IsDropSpotDisplayedChangedEvent =
            EventManager.RegisterRoutedEvent("IsDropSpotDisplayedChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PinButtonL));

        public event RoutedEventHandler IsDropSpotDisplayedChanged
        {
            add { AddHandler(IsDropSpotDisplayedChangedEvent, value); }
            remove { RemoveHandler(IsDropSpotDisplayedChangedEvent, value); }
        }

        public static readonly RoutedEvent PositionChangingEvent =
            EventManager.RegisterRoutedEvent("PositionChanging", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PinButtonL));


        public event RoutedEventHandler PositionChanging
        {
            add { AddHandler(PositionChangingEvent, value); }
            remove { RemoveHandler(PositionChangingEvent, value); }
        }

        /// <summary>
        /// Points the default style key at this type so the control takes its template from the
        /// theme style keyed by PinButtonL.
        /// </summary>
        static PinButtonL()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PinButtonL), new FrameworkPropertyMetadata(typeof(PinButtonL)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Null when the template has no matching Path, in which case SetPinIcon does nothing.
            _pathPinIcon = GetTemplateChild("PART_PinIconPath") as Path;
            // Applies the current state at once, because property callbacks that ran before this
            // point found no icon.
            SetPinIcon();

            {
                MenuItem item = GetTemplateChild("PART_MenuItemHeader") as MenuItem;
                if (item != null)
                {
                    _menuItemHeader = item;

                    // Only the header's direct child items are scanned; nested submenus are not
                    // visited.
                    foreach (Object obj in item.Items)
                    {
                        MenuItem childItem = obj as MenuItem;

                        if (childItem != null && childItem.Tag != null)
                        {
                            try
                            {
                                // The unboxing cast throws if Tag is not a boxed Dock, for example
                                // a string, and the catch then skips the item, so it gets no click
                                // handler.
                                Dock tag = (Dock) childItem.Tag;

                                childItem.Click += new RoutedEventHandler(miDockTo_Click);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            // Runs after _menuItemHeader is stored, so the initial check mark matches the current
            // DockedTo.
            SetCheckMarkOnDockToMenuItem();

            {
                MenuItem item = GetTemplateChild("PART_MenuItemExit") as MenuItem;
                if (item != null)
                {
                    item.Click += new RoutedEventHandler(miExit_Click);
                }
            }
        }

        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ClickExitEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Reads the dock side from the clicked item's Tag and ignores the click if the cast fails;
        /// setting DockedTo runs its change callback, which refreshes the icon and check marks and
        /// raises DockedToChanged.
        /// </summary>
        private void miDockTo_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;

            if (item != null && item.Tag != null)
            {
                try
                {
                    Dock tag = (Dock) item.Tag;
                    DockedTo = tag;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Assigned in OnApplyTemplate and null until then, which SetPinIcon treats as nothing to
        /// update.
        /// </summary>
        private Path _pathPinIcon = null;

        /// <summary>
        /// Shared by all instances; the same transform objects are assigned to each icon's
        /// RenderTransform.
        /// </summary>
        private static RotateTransform _rotateTransform45 = new RotateTransform(45);
        private static RotateTransform _rotateTransform90 = new RotateTransform(90);
        private static RotateTransform _rotateTransform180 = new RotateTransform(180);
        private static RotateTransform _rotateTransform_90 = new RotateTransform(-90);

        /// <summary>
        /// Autohide wins over docking: IsAutohide true with DockedTo Left gives 45 degrees; with
        /// IsAutohide false, Left gives -90, Right 90 and Bottom 180, while Top clears the
        /// transform back to the path's own orientation.
        /// </summary>
        private void SetPinIcon()
        {
            if (_pathPinIcon == null)
                return;

            if (IsAutohide)
            {
                _pathPinIcon.RenderTransform = _rotateTransform45;
                return;
            }

            switch (DockedTo)
            {
                case System.Windows.Controls.Dock.Top:
                {
                    _pathPinIcon.RenderTransform = null;
                    break;
                }

                case System.Windows.Controls.Dock.Right:
                {
                    _pathPinIcon.RenderTransform = _rotateTransform90;
                    break;
                }

                case System.Windows.Controls.Dock.Bottom:
                {
                    _pathPinIcon.RenderTransform = _rotateTransform180;
                    break;
                }

                case System.Windows.Controls.Dock.Left:
                {
                    _pathPinIcon.RenderTransform = _rotateTransform_90;
                    break;
                }

                default:
                    break;
            }
        }

        /// <summary>
        /// The submenu whose child items carry Dock tags; stored only if that template part exists.
        /// </summary>
        private MenuItem _menuItemHeader = null;

        /// <summary>
        /// Checks each child whose Tag equals DockedTo and unchecks the rest, so with one item per
        /// side exactly one is checked; children whose Tag is not a Dock are left unchanged.
        /// </summary>
        private void SetCheckMarkOnDockToMenuItem()
        {
            if (_menuItemHeader != null)
            {
                foreach (Object obj in _menuItemHeader.Items)
                {
                    MenuItem childItem = obj as MenuItem;

                    if (childItem != null && childItem.Tag != null)
                    {
                        try
                        {
                            Dock tag = (Dock) childItem.Tag;

                            childItem.IsChecked = (DockedTo == tag);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
