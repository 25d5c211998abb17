/*
 * Keeps a small window placed relative to the bottom-right corner of the primary screen.
 * DropSpotPosition holds the offset from that corner. Its coercion clamps the offset so the spot
 * stays on screen; the spot's side is DropSpotSize times DropSpotScale. Its change callback turns
 * the offset into Left and Top and raises DropSpotPositionChanged. DropSpotScale is snapped to the
 * nearest scale listed under the context menu's miSize entry, scales _dropSpot through a layout
 * transform and places the window again for the new size. After a drag, the offset is worked back
 * out from Left and Top and stored, which clamps the window and moves it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RenmeVio.UI.Controls;

namespace RenmeVio
{
    /// <summary>
    /// Interaction logic for WindowDropSpot.xaml
    /// </summary>
    public partial class WindowDropSpot : Window
    {
        /// <summary>
        /// Unscaled side length of the spot, in device-independent units; every placement
        /// calculation uses it for both width and height.
        /// </summary>
        private const double DEFAULT_DROPSPOT_SIZE = 70d;
        private const double DEFAULT_DROPSPOT_SCALE = 1d;

        /// <summary>
        /// Default initiator.
        /// </summary>
        public WindowDropSpot()
        {
            this.InitializeComponent();
        }

        //-----------------------------
        //  DependencyProperty
        //-----------------------------
        #region DependencyProperty

        // Using a DependencyProperty as the backing store for DropSpotSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DropSpotSizeProperty =
            DependencyProperty.Register(
                "DropSpotSize", 
                typeof(double), 
                typeof(WindowDropSpot),
                new UIPropertyMetadata(DEFAULT_DROPSPOT_SIZE));

        /// <summary>
        /// Has no change callback, so setting it alone does not move the window; a new size takes
        /// effect at the next scale or position change.
        /// </summary>
        public double DropSpotSize
        {
            get { return (double)GetValue(DropSpotSizeProperty); }
            set { SetValue(DropSpotSizeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DropSpotScale.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DropSpotScaleProperty =
            DependencyProperty.Register(
                    "DropSpotScale", 
                    typeof(double), 
                    typeof(WindowDropSpot), 
                    new UIPropertyMetadata(
                            DEFAULT_DROPSPOT_SCALE, 
                            new PropertyChangedCallback(HandleDropSpotScaleChanged), 
                            new CoerceValueCallback(CoerceDropSpotScaleChanged)));

        /// <summary>
        /// Coerced to the nearest menu scale before it is stored, so reading it back may give a
        /// different value from the one set.
        /// </summary>
        public double DropSpotScale
        {
            get { return (double)GetValue(DropSpotScaleProperty); }
            set { SetValue(DropSpotScaleProperty, value); }
        }

        /// <summary>
        /// Snaps the requested scale to the Tag of the closest item under the context menu entry
        /// named miSize, and checks that item. Example: tags 0.5, 1, 1.5 and 2 with a request of
        /// 1.3 give differences 0.8, 0.3, 0.2 and 0.7, so 1.5 is stored. With no context menu, no
        /// miSize entry or no Tag that converts, the value passes through unchanged.
        /// </summary>
        private static object CoerceDropSpotScaleChanged(DependencyObject source, object aValue)
        {
            double value = (double)aValue;
            double result = value;

            WindowDropSpot winDropSpot = source as WindowDropSpot;
            if (winDropSpot != null && winDropSpot._dropSpot.ContextMenu != null)
            {
                //  Find size sub-menus
                //---------------------------------
                MenuItem miDropSpotSize = null;
                foreach (var item in winDropSpot._dropSpot.ContextMenu.Items)
                {
                    MenuItem miItem = item as MenuItem;
                    if (miItem != null && 
                        string.Equals(miItem.Name, "miSize", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The loop does not stop at a match, so if several entries match, the last
                        // one is used.
                        miDropSpotSize = miItem;
                    }
                }

                //  Set size to menu items IsChecked
                //-------------------------------------
                if (miDropSpotSize != null)
                {
                    MenuItem miSelectedSize = null;
                    double delta = System.Double.MaxValue;
                    foreach (var item in miDropSpotSize.Items)
                    {
                        MenuItem miItem = item as MenuItem;
                        if (miItem != null)
                        {
                            // Every item is cleared first, so only the chosen item ends up
                            // checked.
                            miItem.IsChecked = false;

                            // An item whose Tag fails to convert is skipped and stays unchecked.
                            try
                            {
                                double sizeItem = Convert.ToDouble(miItem.Tag);
                                double diff = Math.Abs(value - sizeItem);
                                // The strict comparison keeps the first of two equally close
                                // items.
                                if(delta > diff)
                                {
                                    delta       = diff;
                                    miSelectedSize = miItem;
                                    result      = sizeItem;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    
                    //  Select the size which closest to value.
                    //--------------------------------------------
                    if (miSelectedSize != null)
                        miSelectedSize.IsChecked = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs after coercion, so DropSpotScale already reads the snapped value and the size below
        /// uses the new scale.
        /// </summary>
        private static void HandleDropSpotScaleChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            WindowDropSpot winDropSpot = source as WindowDropSpot;

            if (winDropSpot != null)
            {
                double newValue = (double)e.NewValue;

                //  Set 
                //--------------
                winDropSpot._dropSpot.LayoutTransform = new ScaleTransform(newValue, newValue);

                //  Raise event.
                //--------------------
                winDropSpot.RaiseEvent(new RoutedEventArgs(DropSpotScaleChangedEvent));

                //  Check screen
                //-------------------
                double size = winDropSpot.DropSpotSize * winDropSpot.DropSpotScale;
                double screenDropSpotRight = SystemParameters.PrimaryScreenWidth - size;
                double screenDropSpotBottom = SystemParameters.PrimaryScreenHeight - size;
                // Offset of the window's current Left and Top from the bottom-right corner, using
                // the new size; negative when the larger spot would run past the right or bottom
                // edge.
                Point ptDropSpotCorner = new Point(screenDropSpotRight - winDropSpot.Left, screenDropSpotBottom - winDropSpot.Top);
                // Saved so the corner offset can be put back once the steps below are done.
                Point ptDropSpotOffset = winDropSpot.DropSpotPosition;


                //  Check for out of screen
                //----------------------------
                if (ptDropSpotCorner.X < 0)
                {
                    // WPF raises no change callback when a value equals the current one. So an
                    // offset already clamped to 0 is first moved to 1, and putting the offset back
                    // later is then a real change.
                    if (winDropSpot.DropSpotPosition.X == 0)
                    {
                        winDropSpot.DropSpotPosition = new Point(1, winDropSpot.DropSpotPosition.Y);
                    }
                }

                if (ptDropSpotCorner.Y < 0)
                {
                    if (winDropSpot.DropSpotPosition.Y == 0)
                    {
                        winDropSpot.DropSpotPosition = new Point(winDropSpot.DropSpotPosition.X,1);
                    }
                }

                // If the offset sits at its upper clamp, it is first stepped one unit below it,
                // for the same reason.
                if (ptDropSpotCorner.X >= screenDropSpotRight)
                {
                    if (winDropSpot.DropSpotPosition.X == screenDropSpotRight)
                    {
                        winDropSpot.DropSpotPosition = new Point(screenDropSpotRight - 1, winDropSpot.DropSpotPosition.Y);
                    }
                }

                if (ptDropSpotCorner.Y >= screenDropSpotBottom)
                {
                    if (winDropSpot.DropSpotPosition.Y == screenDropSpotBottom)
                    {
                        winDropSpot.DropSpotPosition = new Point(winDropSpot.DropSpotPosition.X, screenDropSpotBottom - 1);
                    }
                }

                //  Reapply the corner offset with the new size.
                //----------------------------
                winDropSpot.DropSpotPosition = ptDropSpotOffset;
                // Read back after coercion, which may have clamped the restored offset to fit the
                // new size.
                Point ptOffset = winDropSpot.DropSpotPosition;
                // Left and Top are also set here, because putting the offset back raises no
                // callback when the offset ends up unchanged. Example: width 1920 and size 70 at
                // scale 1.5 give a size of 105, so an X offset of 20 puts Left at 1795.
                winDropSpot.Left = SystemParameters.PrimaryScreenWidth - size - ptOffset.X;
                winDropSpot.Top = SystemParameters.PrimaryScreenHeight - size - ptOffset.Y;
            }
        }


        /// <summary>
        /// X grows leftward and Y upward from the screen corner; the default (0, 0) puts the spot's
        /// bottom-right corner in the screen's bottom-right corner.
        /// </summary>
        public static readonly DependencyProperty DropSpotPositionProperty =
            DependencyProperty.Register(
                "DropSpotPosition",
                typeof(Point),
                typeof(WindowDropSpot),
                new UIPropertyMetadata(
                        new Point(),
                        new PropertyChangedCallback(HandleDropSpotPositionChange),
                        new CoerceValueCallback(CoerceDropSpotPosition)));

        public Point DropSpotPosition
        {
            get { return (Point)GetValue(DropSpotPositionProperty); }
            set { SetValue(DropSpotPositionProperty, value); }
        }

        /// <summary>
        /// Clamps each axis to between 0 and screen size minus the scaled spot size. Example: width
        /// 1920 and scaled size 105 allow X from 0 to 1815, so 2000 becomes 1815 and -5 becomes 0.
        /// </summary>
        private static object CoerceDropSpotPosition(DependencyObject source, object aValue)
        {
            Point result = (Point)aValue;

            WindowDropSpot winDropSpot = source as WindowDropSpot;
            if (winDropSpot != null)
            {
                double size = winDropSpot.DropSpotSize * winDropSpot.DropSpotScale;
                double screenDropSpotRight  = SystemParameters.PrimaryScreenWidth  - size;
                double screenDropSpotBottom = SystemParameters.PrimaryScreenHeight - size;

                if (result.X < 0)
                    result.X = 0;
                if (result.X > screenDropSpotRight)
                    result.X = screenDropSpotRight;

                if (result.Y < 0)
                    result.Y = 0;
                if (result.Y  > screenDropSpotBottom)
                    result.Y  = screenDropSpotBottom;
            }

            return result;
        }

        private static void HandleDropSpotPositionChange(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            WindowDropSpot winDropSpot = source as WindowDropSpot;
            if(winDropSpot != null)
            {
                Point newValue  = (Point)e.NewValue;
                double size = winDropSpot.DropSpotSize * winDropSpot.DropSpotScale;
                // The reverse of the offset: Left is screen width minus size minus X, and Top
                // works the same way from the height.
                winDropSpot.Left = SystemParameters.PrimaryScreenWidth - size - newValue.X;
                winDropSpot.Top  = SystemParameters.PrimaryScreenHeight - size - newValue.Y;

                // Raised only when the coerced value actually changes, because WPF skips this
                // callback otherwise.
                winDropSpot.RaiseEvent(new RoutedEventArgs(DropSpotPositionChangedEvent));
            }
        }


        #endregion  // DependencyProperty

        //-------------------
        //  RoutedEvent
        //------------------
        #region RoutedEvent

        public static readonly RoutedEvent DropSpotScaleChangedEvent = 
            EventManager.RegisterRoutedEvent(
                "DropSpotScaleChanged", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(WindowDropSpot));
        /// <summary>
        /// Direct routing: only handlers attached to this window receive it.
        /// </summary>
        public event RoutedEventHandler DropSpotScaleChanged
        {
            add { this.AddHandler(DropSpotScaleChangedEvent, value); }
            remove { this.RemoveHandler(DropSpotScaleChangedEvent, value); }
        }

        public static readonly RoutedEvent HideDropSpotEvent = 
            EventManager.RegisterRoutedEvent(
                "HideDropSpot", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(WindowDropSpot));
        /// <summary>
        /// Raised from the context menu's hide action; nothing in this class changes the window's
        /// visibility in response.
        /// </summary>
        public event RoutedEventHandler HideDropSpot
        {
            add { this.AddHandler(HideDropSpotEvent, value); }
            remove { this.RemoveHandler(HideDropSpotEvent, value); }
        }

        public static readonly RoutedEvent DropSpotPositionChangedEvent = 
            EventManager.RegisterRoutedEvent(
                "DropSpotPositionChanged", 
                RoutingStrategy.Direct, 
                typeof(RoutedEventHandler), 
                typeof(WindowDropSpot));
        public event RoutedEventHandler DropSpotPositionChanged
        {
            add { this.AddHandler(DropSpotPositionChangedEvent, value); }
            remove { this.RemoveHandler(DropSpotPositionChangedEvent, value); }
        }

        #endregion  // RoutedEvent

        //--------------------
        //  Action
        //--------------------
        #region Action

        private void DropSpot_HideDropSpot_Click(object sender, RoutedEventArgs e)
        {
            //  Call drop spot hide event for other system feature to control visibility.
            this.RaiseEvent(new RoutedEventArgs(HideDropSpotEvent));
        }

        /// <summary>
        /// Reads the Tag of the clicked item through OriginalSource, so the handler can sit on the
        /// parent menu. A Tag that does not parse is ignored, and a parsed one is still snapped by
        /// the scale coercion.
        /// </summary>
        private void DropSpot_MenuItemSize_Click(object sender, RoutedEventArgs e)
        {
            MenuItem miSender = e.OriginalSource as MenuItem;
            if (miSender != null && miSender.Tag != null)
            {
                double size = 1;
                if (Double.TryParse(miSender.Tag.ToString(), out size))
                {
                    DropSpotScale = size;
                }
            }
        }

        #endregion  // Action

        #region Drag
        private void windowDropSpot_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove changes Left and Top directly, so DropSpotPosition is stale until the
            // button-up handler works it out again.
            this.DragMove();
        }

        /// <summary>
        /// Turns the dragged Left and Top back into a corner offset and stores it, so coercion
        /// pulls a spot dragged partly off screen back inside.
        /// </summary>
        private void windowDropSpot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            double size = DropSpotSize * DropSpotScale;
            double screenDropSpotRight = SystemParameters.PrimaryScreenWidth - size;
            double screenDropSpotBottom = SystemParameters.PrimaryScreenHeight - size;
            // Example: width 1920, size 70 and Left 1800 give an X offset of 1920 - 70 - 1800 =
            // 50. Left 1900 gives -50, which coercion turns into 0.
            Point ptDropSpotCorner = new Point(screenDropSpotRight - Left, screenDropSpotBottom - Top);


            // An offset already clamped at 0 is first stepped to 1. The final assignment is then a
            // change, and its callback moves the window back. Without this, a second drag past the
            // same edge would leave the window off screen.
            if (ptDropSpotCorner.X < 0)
            {
                if (DropSpotPosition.X == 0)
                {
                    DropSpotPosition = new Point(1,DropSpotPosition.Y);
                }
            }

            if (ptDropSpotCorner.Y < 0)
            {
                if (DropSpotPosition.Y == 0)
                {
                    DropSpotPosition = new Point(DropSpotPosition.X,1);
                }
            }

            // The same step for an offset at its upper clamp, moving it one unit below the limit.
            if (ptDropSpotCorner.X > screenDropSpotRight)
            {
                if (DropSpotPosition.X == screenDropSpotRight)
                {
                    DropSpotPosition = new Point(screenDropSpotRight - 1, DropSpotPosition.Y);
                }
            }

            if (ptDropSpotCorner.Y > screenDropSpotBottom)
            {
                if (DropSpotPosition.Y == screenDropSpotBottom)
                {
                    DropSpotPosition = new Point(DropSpotPosition.X, screenDropSpotBottom - 1);
                }
            }

            //  Do drag release
            //-----------------------
            DropSpotPosition = ptDropSpotCorner;
        }

        #endregion  // Drag
    }
}
