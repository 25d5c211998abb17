using System.Collections.Generic;
using System.Windows;

namespace RenmeVio.Utilities
{
    /// <summary>
    /// Keeps the dialogs the main window opens while they are open, so that a data update can reach
    /// them.
    /// </summary>
    public static class SubwindowsManager
    {
        private static readonly List<Window> _openedSubWindows = new List<Window>();

        /// <summary>
        /// The registered windows not closed yet (a copy, so a window may close during a walk).
        /// </summary>
        public static IEnumerable<Window> OpenedSubWindows
        {
            get { return _openedSubWindows.ToArray(); }
        }

        /// <summary>
        /// Keeps aWindow until it closes. It is made top-most, as the main panel is, so that it
        /// does not open behind the panel.
        /// </summary>
        public static void RegisterSubWindow(Window aWindow)
        {
            _openedSubWindows.Add(aWindow);
            aWindow.Topmost = true;
            aWindow.Closed += delegate { _openedSubWindows.Remove(aWindow); };
        }
    }
}
