/*
 * Declares three delegate types for shortcut, search and banner events, each taking the source
 * object and its matching event-args class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace RenmeVio.UI.Controls
{
    #region Event Handlers Declaration

    public delegate void ShortcutContainedEventHandler(Object source, ShortcutContainedEventArgs e);
    public delegate void ExecuteSearchEventHandler(Object source, ExecuteSearchEventArgs e);
    public delegate void BannerContainedEventHandler(Object source, BannerContainedEventArgs e);

    #endregion
}
