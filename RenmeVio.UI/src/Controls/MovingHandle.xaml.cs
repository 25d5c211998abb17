/*
 * Gives the control a default style looked up under its own type, so its look comes entirely from
 * the theme template.
 */
using System.Windows;
using System.Windows.Controls;
using RenmeVio.UI.Controls;
using System.Windows.Controls.Primitives;

namespace RenmeVio.UI.Controls
{
    public class MovingHandle : System.Windows.Controls.Control
    {
        static MovingHandle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MovingHandle), new FrameworkPropertyMetadata(typeof(MovingHandle)));
        }
    }
}
