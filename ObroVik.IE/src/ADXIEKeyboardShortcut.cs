namespace ObroVik.IE
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A keyboard shortcut of an add-on. The module, bar or toolbar collects the shortcuts from its
  /// container by ShortcutText (e.g. "Ctrl+Shift+S") and calls DoAction when the keys are pressed
  /// while it handles shortcuts.
  /// </summary>
  [ToolboxItem(false)]
  [ComVisible(false)]
  [DesignTimeVisible(false)]
  public class ADXIEKeyboardShortcut : Component
  {
    private string shortcutText = string.Empty;
    private bool enabled = true;
    private ADXIEKeyboardShortcut_EventHandler action;

    public ADXIEKeyboardShortcut()
    {
    }

    public ADXIEKeyboardShortcut(IContainer container)
    {
      container.Add(this);
    }

    [DefaultValue("")]
    [Category("ObroVik IE Shortcut")]
    public string ShortcutText
    {
      get { return this.shortcutText; }
      set { this.shortcutText = value == null ? string.Empty : value; }
    }

    [DefaultValue(true)]
    [Category("ObroVik IE Shortcut")]
    public bool Enabled
    {
      get { return this.enabled; }
      set { this.enabled = value; }
    }

    /// <summary>Occurs when the shortcut keys are pressed.</summary>
    public event ADXIEKeyboardShortcut_EventHandler Action
    {
      add { this.action += value; }
      remove { this.action -= value; }
    }

    internal void DoAction()
    {
      ADXIEKeyboardShortcut_EventHandler handler = this.action;
      if (handler != null)
        handler(this);
    }
  }
}
