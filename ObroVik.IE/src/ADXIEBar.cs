/*
 * Hosts a Windows Forms user control as an Internet Explorer band object through the
 * IObjectWithSite, IDeskBand and IInputObject interfaces. When it is constructed,
 * InitializeComponent looks up the ADXIEModule for the creating thread, creating it from the
 * Explorer Bars registry entry if needed, and copies the bar's title and sizes from it. SetSite
 * then binds the bar to the browser: it gets the browser object and creates the private message
 * window, hooks focus tracking and optional keyboard hooks, and posts a creation message. ShowDW
 * and CloseDW drive show, hide and teardown. User event handlers are wrapped so that their
 * exceptions reach DoError. Static COM registration functions point InprocServer32 at a loader DLL
 * found beside the assembly.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.IE {
  /// <summary>
  ///  Represents an Internet Explorer bar.
  /// </summary>
  [DesignerAttribute(typeof(IEBarDesigner), typeof(IRootDesigner))]
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
  [GuidAttribute("5E1D608C-5873-4de9-9FAA-1C25B4E93996")]
  [ComVisible(true)]
  public class ADXIEBar : ADXIEUserControl, IObjectWithSite, IDeskBand, IInputObject {
    private const int WH_KEYBOARD = 2;
    private const uint WM_CHAR = 0x0102;
    /// <summary>
    /// Private message numbers posted to nativeWindow to report focus gain, focus loss, show/hide
    /// requests and bar creation.
    /// </summary>
    private const uint WM_IE_BAR_FOCUS = 2778;
    private const uint WM_IE_BAR_LOSEFOCUS = 2779;
    private const uint WM_IE_BAR_SHOWHIDE = 2780;
    private const uint WM_CREATEIE_BAR = 2781;

    private bool disposed;
    /// <summary>
    /// Site given by SetSite; focus changes are reported to it through OnFocusChangeIS.
    /// </summary>
    private IInputObjectSite BandObjectSite;
    private string title = string.Empty;
    /// <summary>
    /// Both sizes stay -1 unless InitializeComponent finds this bar's item in the module and copies
    /// its MinSize and MaxSize.
    /// </summary>
    private int minSize = -1;
    private int maxSize = -1;
    private int bandID = -1;
    private IntPtr hwndParent = IntPtr.Zero;
    /// <summary>
    /// Tracks whether ShowDW last showed the bar; OnVisibleChanged compares it with Visible to
    /// detect visibility changes not made by the host.
    /// </summary>
    private bool isShown;
    private int viewMode;
    private Timer time;
    /// <summary>
    /// Set while the bar or one of its child controls holds focus, so a focus notification is
    /// posted only once per focus gain.
    /// </summary>
    private bool focused;
    private bool handleShortcuts;
    /// <summary>
    /// Becomes true once SetSite obtains a browser object and false in CloseDW; OnVisibleChanged
    /// posts show/hide requests only while it is true.
    /// </summary>
    internal bool connected;
    private string moduleName = string.Empty;
    /// <summary>
    /// Id of the thread that created the bar, set in InitializeComponent; it keys
    /// ADXIEModule.CurrentInstance and is the thread for the local keyboard hook.
    /// </summary>
    private int currentThread = 0;
    /// <summary>
    /// These handles pin the hook and async delegates so the garbage collector cannot free them
    /// while native code still holds pointers to them.
    /// </summary>
    private GCHandle keyboardProcHandle1;
    private GCHandle keyboardProcHandle2;
    private GCHandle sendAsyncProcHandle;
    private IContainer ieComponents;
    private bool hideInWE;
    private ADXIEConnect_EventHandler connectHandler;
    private EventHandler disconnectHandler;
    private EventHandler beforeShowHandler;
    private EventHandler beforeHideHandler;
    private EventHandler beforeDestroyHandler;
    private EventHandler activateHandler;
    private EventHandler deactivateHandler;
    private ADXIESendMessage_EventHandler sendMessageHandler;
    private ADXIEError_EventHandler errorHandler;
    /// <summary>
    /// Set only by the int constructor; InitializeComponent and Dispose skip all module and hook
    /// work when it is true.
    /// </summary>
    private bool isRegmode;
    private object htmlDocObj;
    /// <summary>
    /// True only while ShowDW runs, so the Show and Hide calls it makes do not send show/hide
    /// requests back through OnVisibleChanged.
    /// </summary>
    private bool locked;
    private IContainer components;
    ///<summary>Occurs when IE loads the bar.</summary>
    [Description(" Occurs when IE loads the bar.")]
    [Category("ObroVik IE Bar")]
    public event ADXIEConnect_EventHandler OnConnect
    {
      add
      {
        connectHandler += value;
      }
      remove
      {
        connectHandler -= value;
      }
    }
    ///<summary>Occurs when IE unloads the bar.</summary>
    [Category("ObroVik IE Bar")]
    [Description(" Occurs when IE unloads the bar.")]
    public event EventHandler OnDisconnect
    {
      add
      {
        disconnectHandler += value;
      }
      remove
      {
        disconnectHandler -= value;
      }
    }
    ///<summary>Occurs before the bar is shown.</summary>
    [Description(" Occurs before the bar is shown.")]
    [Category("ObroVik IE Bar")]
    public event EventHandler OnBeforeShow
    {
      add
      {
        beforeShowHandler += value;
      }
      remove
      {
        beforeShowHandler -= value;
      }
    }
    ///<summary>Occurs before the bar is hidden.</summary> 
    [Category("ObroVik IE Bar")]
    [Description(" Occurs before the bar is hidden.")]
    public event EventHandler OnBeforeHide
    {
      add
      {
        beforeHideHandler += value;
      }
      remove
      {
        beforeHideHandler -= value;
      }
    }
    ///<summary>Occurs before the bar is destroyed.</summary> 
    [Category("ObroVik IE Bar")]
    [Description(" Occurs before the bar is destroyed.")]
    public event EventHandler OnBeforeDestroy
    {
      add
      {
        beforeDestroyHandler += value;
      }
      remove
      {
        beforeDestroyHandler -= value;
      }
    }
    ///<summary>Occurs when the bar is activated.</summary>
    [Description(" Occurs when the bar is activated.")]
    [Category("ObroVik IE Bar")]
    public event EventHandler OnActivate
    {
      add
      {
        activateHandler += value;
      }
      remove
      {
        activateHandler -= value;
      }
    }
    ///<summary>Occurs when the bar is deactivated.</summary>
    [Description(" Occurs when the bar is deactivated.")]
    [Category("ObroVik IE Bar")]
    public event EventHandler OnDeactivate
    {
      add
      {
        deactivateHandler += value;
      }
      remove
      {
        deactivateHandler -= value;
      }
    }
    /// <summary>
    /// Occurs after the SendMessage method is called.
    /// </summary>
    [Category("ObroVik IE Bar")]
    [Description("Occurs after the SendMessage method is called.")]
    [Browsable(true)]
    public event ADXIESendMessage_EventHandler OnSendMessage
    {
      add
      {
        sendMessageHandler += value;
      }
      remove
      {
        sendMessageHandler -= value;
      }
    }

    ///<summary>Occurs when an exception fires in the code of ADXIEBar event handlers.</summary>
    [Browsable(true)]
    [Description(" Occurs when an exception fires in the code of ADXIEBar event handlers.")]
    [Category("ObroVik IE Bar")]
    public event ADXIEError_EventHandler OnError
    {
      add
      {
        errorHandler += value;
      }
      remove
      {
        errorHandler -= value;
      }
    }

    ///<summary>Constructs a new ADXIEBar instance.</summary>
    public ADXIEBar(int mode) {
      // The mode value is not used; only the flag is set, and it must be set before
      // InitializeComponent so that no thread id, container or module lookup happens.
      isRegmode = true;
      InitializeComponent();
    }
    ///<summary>Constructs a new ADXIEBar instance.</summary>
    public ADXIEBar() {
      InitializeComponent();
    }
    ///<summary>Gets the required creation parameters when the control handle is created.</summary>
    protected override CreateParams CreateParams {
      get {
        CreateParams createParams = base.CreateParams;
        // The window text of the bar's handle becomes the title copied from the module's bar item,
        // or empty if no item was found.
        createParams.Caption = title;
        return createParams;
      }
    }
    /// <summary>Returns a pointer to the IDispatch interface of the webbrowser OLE control which is hosting in your bar.</summary>
    [Browsable(false)]
    public object IEObj {
      get {
        return ieObj;
      }
    }
    /// <summary>Returns a pointer to the HTML document loaded in the browser.</summary>
    [Browsable(false)]
    public object HTMLDocumentObj {
      get {
        // Each get releases the document object fetched by the previous get and then reads the
        // browser's Document property again by late binding, so a value returned earlier should
        // not be kept across gets.
        if (ieObj != null) {
          if (htmlDocObj != null) {
            try {
              try {
                Marshal.ReleaseComObject(htmlDocObj);
              } catch { }
            } finally {
              htmlDocObj = null;
            }
          }
          htmlDocObj = ieObj.GetType().InvokeMember("Document", BindingFlags.GetProperty, null, ieObj, null);
          return htmlDocObj;
        }
        return null;
      }
    }

    /// <summary> Returns or sets a boolean value specifying if keyboard shortcuts are processed by the bar. </summary>
    [Browsable(true)]
    [Category("ObroVik IE Bar")]
    [DefaultValue(false)]
    [Description("Returns or sets a boolean value specifying if keyboard shortcuts are processed by the bar.")]
    public bool HandleShortcuts {
      get {
        return handleShortcuts;
      }
      set {
        handleShortcuts = value;
      }
    }
    /// <summary> Returns the handle to the IE bar parent window.</summary>
    [Browsable(false)]
    public IntPtr ParentHandle {
      get {
        return hwndParent;
      }
    }

    /// <summary> 
    ///  Places a message in the message queue associated with the creation thread of the bar's window 
    ///  and then returns without waiting for the thread to process the message.
    /// </summary>
    /// <param name="message">A specified message to be sent.</param>
    /// <param name="wParam">A first parameter of a message.</param>
    /// <param name="lParam">A second parameter of a message.</param>
    public void SendMessage(int message, IntPtr wParam, IntPtr lParam) {
      // The message is posted to the private message window, not to the bar's own window, and the
      // call returns at once; nativeWindow exists only after a successful SetSite.
      Win32.PostMessage(nativeWindow.Handle, (uint) message, wParam, lParam);
    }
    /// <summary>
    /// Stores the band id and view mode and fills only the DESKBANDINFO fields whose DBIM bits the
    /// host set in dwMask.
    /// </summary>
    void IDeskBand.GetBandInfo(int bandID, int viewMode, ref DESKBANDINFO info) {
      this.bandID = bandID;
      this.viewMode = viewMode;
      if ((info.dwMask & DBIM.TITLE) == DBIM.TITLE) {
        info.wszTitle = title;
      }
      if ((info.dwMask & DBIM.ACTUAL) == DBIM.ACTUAL) {
        info.ptActual.X = 0;
        info.ptActual.Y = 0;
      }
      // Max and min sizes use the same value for both axes, and the value is -1 when no bar item
      // was found.
      if ((info.dwMask & DBIM.MAXSIZE) == DBIM.MAXSIZE) {
        info.ptMaxSize.X = maxSize;
        info.ptMaxSize.Y = maxSize;
      }
      if ((info.dwMask & DBIM.MINSIZE) == DBIM.MINSIZE) {
        info.ptMinSize.X = minSize;
        info.ptMinSize.Y = minSize;
      }
      if ((info.dwMask & DBIM.INTEGRAL) == DBIM.INTEGRAL) {
        info.ptIntegral.X = 1;
        info.ptIntegral.Y = 1;
      }
      if ((info.dwMask & DBIM.MODEFLAGS) == DBIM.MODEFLAGS) {
        // Variable height lets the host resize the band freely; an integral step of 1 pixel was
        // set above.
        info.dwModeFlags = DBIMF.DBIMF_VARIABLEHEIGHT;
      }
      if ((info.dwMask & DBIM.BKCOLOR) == DBIM.BKCOLOR) {
        // Clearing the BKCOLOR bit tells the host to use its default background instead of reading
        // crBkgnd.
        info.dwMask &= ~DBIM.BKCOLOR;
      }
    }
    /// <summary>
    /// Show does nothing if the bar is already shown. Hide always raises OnBeforeHide and calls
    /// Hide, even if the bar is already hidden. Handler exceptions go to DoError, so Show or Hide
    /// still runs after a failing handler.
    /// </summary>
    void IDeskBand.ShowDW(bool show) {
      locked = true;
      try {
        if (show) {
          if (!isShown) {
            if (hideInWE) {
              if (nativeWindow != null) {
                Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_SHOWHIDE, IntPtr.Zero, (IntPtr) 0);
              }
            } else {
              isShown = true;
              if (beforeShowHandler != null) {
                try {
                  beforeShowHandler(this, EventArgs.Empty);
                } catch (Exception e) {
                  DoError(this, ADXIEExternalException.Wrap(e));
                }
              }
              Show();
            }
          }
        } else {
          isShown = false;
          if (beforeHideHandler != null) {
            try {
              beforeHideHandler(this, EventArgs.Empty);
            } catch (Exception e) {
              DoError(this, ADXIEExternalException.Wrap(e));
            }
          }
          Hide();
        }
      } finally {
        locked = false;
      }
    }
    /// <summary>
    /// Teardown order: stop the focus timer, mark the bar disconnected, hide it (raising
    /// OnBeforeHide), dispose the message window, raise OnBeforeDestroy, and dispose the control
    /// last so handlers can still use it.
    /// </summary>
    void IDeskBand.CloseDW(int reserved) {
      time.Enabled = false;
      // Clearing connected before the hide keeps OnVisibleChanged from posting to a message window
      // that is about to be disposed.
      connected = false;
      ((IDeskBand) this).ShowDW(false);

      if (nativeWindow != null) {
        nativeWindow.Dispose();
      }
      if (beforeDestroyHandler != null) {
        try {
          beforeDestroyHandler(this, EventArgs.Empty);
        } catch (Exception e) {
          DoError(this, ADXIEExternalException.Wrap(e));
        }
      }
      Dispose(true);
    }

    ///	<summary>See the Help topic for more information.</summary>
    protected override void OnVisibleChanged(EventArgs e) {
      base.OnVisibleChanged(e);
      // Runs only when visibility changes outside ShowDW. It posts WM_IE_BAR_SHOWHIDE with lParam
      // 1 when the control became visible but the host has it hidden, and with lParam 0 when the
      // reverse holds.
      if (connected && !locked) {
        if (Visible) {
          if (!isShown) {
            Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_SHOWHIDE, IntPtr.Zero, (IntPtr) 1);
          }
        } else {
          if (isShown) {
            Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_SHOWHIDE, IntPtr.Zero, (IntPtr) 0);
          }
        }
      }
    }

    void IDeskBand.ResizeBorderDW(IntPtr borderRectangle, object toolbarSite, bool reserved) {
      return;
    }
    void IDeskBand.GetWindow(out IntPtr hwnd) {
      // Reading Handle creates the control's window if it does not exist yet, so the host always
      // gets a valid window.
      hwnd = this.Handle;
    }
    void IDeskBand.ContextSensitiveHelp(bool enterMode) { return; }

    ///	<summary>See the Help topic for more information.</summary>
    public virtual IContainer GetContainer() {
      return null;
    }
    void IObjectWithSite.SetSite(object site) {
      // A new site (or null, on unload) raises OnDisconnect for the previous browser and releases
      // the previous site and browser objects; setting the same site again skips this and only
      // connects again.
      if (site != BandObjectSite) {
        if (ieObj != null && disconnectHandler != null) {
          try {
            if (!hideInWE) {
              disconnectHandler(this, EventArgs.Empty);
            }
          } catch (Exception e) {
            DoError(this, ADXIEExternalException.Wrap(e));
          }
        }
        if (BandObjectSite != null) {
          Marshal.ReleaseComObject(BandObjectSite);
        }
        if (ieObj != null) {
          Marshal.ReleaseComObject(ieObj);
          ieObj = null;
        }
      }
      // A site that does not implement IInputObjectSite leaves BandObjectSite null, and the bar
      // stays unconnected.
      BandObjectSite = site as IInputObjectSite;
      if (BandObjectSite != null) {
        IServiceProviderCOM provider = (IServiceProviderCOM) BandObjectSite;
        Guid guid1 = ExplorerGUIDs.IID_IWebBrowserApp;
        Guid guid2 = ExplorerGUIDs.IID_IUnknown;
        try {
          object obj;
          // Asks the site for the browser application object as IUnknown; a null result leaves the
          // bar unconnected.
          provider.QueryService(ref guid1, ref guid2, out obj);
          if (obj != null) {
            ieObj = obj;
            // The message window's name is the title plus a fresh braced GUID, for example
            // "Notes_{...}", so each bar instance gets a distinct name.
            nativeWindow = new ADXIEUserControl.InternalMessaging(title + "_" + Guid.NewGuid().ToString("B"), this);
            connected = true;
            InitEvents(ieObj);
            {
              ADXIEModule mdl = ADXIEModule.CurrentInstance[currentThread] as ADXIEModule;
              if (mdl != null) {
                // A module that is not yet connected, is set to load on demand and names this bar
                // type in LoadOnBehalfOf is handed the same site, so it connects together with the
                // bar.
                if (!mdl.connected && mdl.LoadBehavior == ADXIELoadBehavior.lbLoadOnDemand && Globals.CompareADXStrings(mdl.LoadOnBehalfOf, this.GetType().FullName)) {
                  ((IObjectWithSite) mdl).SetSite(site);
                }
              }
            }
            IOleWindow ole = site as IOleWindow;
            ole.GetWindow(out hwndParent);

            // The 300 ms timer delays the report that focus was lost: a child control's LostFocus
            // starts it, and another child's GotFocus stops it, so moving focus between children
            // is not reported to the host.
            time = new Timer();
            time.Enabled = false;
            time.Interval = 300;
            time.Tick += new EventHandler(timer_Tick);

            // Only immediate child controls present at this point get focus handlers; nested or
            // later-added controls are not tracked this way.
            foreach (Control control in Controls) {
              control.GotFocus += new EventHandler(control_GotFocus);
              control.LostFocus += new EventHandler(control_LostFocus);
            }

            ieComponents = GetContainer();
            if (ieComponents != null) {
              for (int i = 0; i < ieComponents.Components.Count; i++) {
                Component ieComp = ieComponents.Components[i] as Component;
                if (ieComp is ADXIEKeyboardShortcut) {
                  ADXIEKeyboardShortcut shortcut = ieComp as ADXIEKeyboardShortcut;
                  // Shortcuts with empty text are skipped. Keys go through
                  // Globals.ToUpperADXString, so two shortcuts whose converted text matches share
                  // one key, and the later one in the container replaces the earlier.
                  if (shortcut.ShortcutText != string.Empty) {
                    shortcuts[Globals.ToUpperADXString(shortcut.ShortcutText)] = shortcut;
                  }
                }
              }
            }

            // Hooks are installed only if HandleShortcuts is already true when SetSite runs;
            // changing it later does not add or remove hooks.
            if (handleShortcuts) {
              keyboardProc1 = new Win32.KeyboardHookProc(GetMsgProc1);
              if (keyboardProc1 != null) {
                keyboardProcHandle1 = GCHandle.Alloc(keyboardProc1);
              }
              keyboardProc2 = new Win32.KeyboardHookProc(GetMsgProc2);
              if (keyboardProc2 != null) {
                keyboardProcHandle2 = GCHandle.Alloc(keyboardProc2);
              }
              sendAsyncProc = new Win32.SendAsyncProc(SendAsyncProcHandler);
              if (sendAsyncProc != null) {
                sendAsyncProcHandle = GCHandle.Alloc(sendAsyncProc);
              }

              // The call returns the id of the thread that created the process's main window. A
              // second keyboard hook is placed on that thread only when it differs from the bar's
              // own thread.
              int processID = Win32.GetWindowThreadProcessId(Process.GetCurrentProcess().MainWindowHandle, IntPtr.Zero);
              if (processID != currentThread) {
                hostWndHook = Win32.SetWindowsHookEx(WH_KEYBOARD, keyboardProc2, IntPtr.Zero, processID);
              }

              currentWndHook = Win32.SetWindowsHookEx(WH_KEYBOARD, keyboardProc1, IntPtr.Zero, currentThread);
            }

            // Posted last, so the creation message is handled from the message loop after SetSite
            // has finished its setup.
            Win32.PostMessage(nativeWindow.Handle, WM_CREATEIE_BAR, IntPtr.Zero, IntPtr.Zero);
          }
        } catch (COMException) {
        }
      }
    }

    internal override void DoConnect() {
      if (connectHandler != null) {
        try {
          // The creating thread's id is passed to OnConnect handlers as the second argument.
          connectHandler(this, currentThread);
        } catch (Exception e) {
          DoError(this, ADXIEExternalException.Wrap(e));
        }
      }
    }

    void IObjectWithSite.GetSite(ref Guid riid, out object site) {
      site = BandObjectSite;
    }
    void IInputObject.UIActivateIO(int activate, ref MSG msg) {
      Trace.WriteLine("UIActivateIO: " + activate);
      // A non-zero value means activation: focus moves to the first tab control, or to the last
      // one when Shift alone is held (reverse tabbing into the band), and a focus message is
      // posted. Zero clears the focus flag and posts a focus-loss message.
      if (activate != 0) {
        if (CanFocus) {
          focused = true;
          Control next = GetNextControl(this, true);
          if (ModifierKeys == Keys.Shift) {
            next = GetNextControl(this, false);
          }
          Focus();
          if (next != null) {
            next.Select();
            next.Focus();
          }
          if (nativeWindow != null) {
            Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_FOCUS, IntPtr.Zero, IntPtr.Zero);
          }
        }
      }
      else {
        focused = false;
        if (nativeWindow != null) {
          Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_LOSEFOCUS, IntPtr.Zero, IntPtr.Zero);
        }
      }
    }
    int IInputObject.HasFocusIO() {
      // Follows the HRESULT convention: 0 (S_OK) when focus is inside the bar, 1 (S_FALSE)
      // otherwise.
      return !ContainsFocus ? 1 : 0;
    }
    /// <summary>
    /// Returns 0 when the key was handled inside the bar and 1 to let the host process it.
    /// </summary>
    int IInputObject.TranslateAcceleratorIO(ref MSG msg) {
      if (msg.message == Win32.WM_KEYDOWN) {
        switch (msg.wParam) {
          case Win32.VK_TAB:
          case Win32.VK_F6:
            {
              GetNextControl(ActiveControl, ModifierKeys != Keys.Shift);
              // Tab and F6 move to the next tab stop, or the previous one with Shift, without
              // wrapping. At the last control the site is told the band lost focus and 1 is
              // returned, so the host can move focus onward.
              if (SelectNextControl(ActiveControl, ModifierKeys != Keys.Shift, true, true, false)) {
                return 0;
              }
              BandObjectSite.OnFocusChangeIS(this, 0);
              break;
            }
          case Win32.VK_BACK:
            {
              // Backspace is sent to the target window as WM_CHAR, and it counts as handled only
              // when that window returns 1.
              if (Win32.SendMessage(msg.hwnd, WM_CHAR, (uint) msg.wParam, (uint) msg.lParam) == 1) {
                return 0;
              }
              break;
            }
          case Win32.VK_HOME:
          case Win32.VK_END:
          case Win32.VK_LEFT:
          case Win32.VK_UP:
          case Win32.VK_RIGHT:
          case Win32.VK_DOWN:
          case Win32.VK_DELETE:
            {
              // Navigation and Delete keys are sent straight to the target window as the same
              // message, and are handled only if that window returns 1.
              if (Win32.SendMessage(msg.hwnd, (uint) msg.message, (uint) msg.wParam, (uint) msg.lParam) == 1) {
                return 0;
              }
              break;
            }
        }
      }
      return 1;
    }
    private void timer_Tick(object sender, EventArgs e) {
      // Runs once per LostFocus, 300 ms later, unless a child regained focus first; it reports
      // focus leaving the band and clears the flag.
      time.Enabled = false;
      if (BandObjectSite != null) {
        try {
          BandObjectSite.OnFocusChangeIS(this, 0);
          focused = false;
        } catch { }
      }
    }
    private void control_GotFocus(object sender, EventArgs e) {
      // Stops a pending loss report, tells the site the band has focus, and posts WM_IE_BAR_FOCUS
      // only on the first gain after focus was lost.
      time.Enabled = false;
      if (BandObjectSite != null) {
        try {
          BandObjectSite.OnFocusChangeIS(this, 1);
          if (!focused) {
            focused = true;
            if (nativeWindow != null) {
              Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_FOCUS, IntPtr.Zero, IntPtr.Zero);
            }
          }
        } catch { }
      }
    }
    private void control_LostFocus(object sender, EventArgs e) {
      time.Enabled = true;
    }
    ///	<summary>See the Help topic for more information.</summary>
    protected override void OnGotFocus(EventArgs e) {
      base.OnGotFocus(e);
      if (BandObjectSite != null) {
        try {
          BandObjectSite.OnFocusChangeIS(this, 1);
        } catch { }
      }
      if (nativeWindow != null) {
        Win32.PostMessage(nativeWindow.Handle, WM_IE_BAR_FOCUS, IntPtr.Zero, IntPtr.Zero);
      }
    }
    ///	<summary>See the Help topic for more information.</summary>
    protected override void OnLostFocus(EventArgs e) {
      base.OnLostFocus(e);
      // Focus loss is reported only when no child control is active, so focus passing from the bar
      // into one of its children is not reported as leaving.
      if (ActiveControl == null && BandObjectSite != null) {
        try {
          BandObjectSite.OnFocusChangeIS(this, 0);
        } catch { }
      }
    }

    ///	<summary>See the Help topic for more information.</summary>
    protected override void WndProc(ref Message m) {
      if (m.Msg == Win32.WM_SETFOCUS) {
        // WM_SETFOCUS raises the bar's GotFocus event before default processing runs.
        this.InvokeGotFocus(this, EventArgs.Empty);
      }
      base.WndProc(ref m);
    }
    /// <summary>See the Help topic for more information.</summary>
    protected override void OnPaintBackground(PaintEventArgs e) {
      // With the theme module loaded, outside design mode and with a theme active, the parent's
      // themed background is painted over the whole client rectangle; otherwise default painting
      // is used.
      if (hThemeModule != IntPtr.Zero && !this.DesignMode && IsThemeActive()) {
        IntPtr hdc = IntPtr.Zero;
        Win32.RECT rc = new Win32.RECT(0, 0, this.Width, this.Height);
        try {
          hdc = e.Graphics.GetHdc();
          DrawThemeParentBackground(this.Handle, hdc, ref rc);
        } finally {
          if (hdc != IntPtr.Zero) {
            // The device context taken from Graphics must be released before Graphics is used
            // again, so this runs even if drawing throws.
            e.Graphics.ReleaseHdc(hdc);
          }
        }
      } else {
        base.OnPaintBackground(e);
      }
    }

    /// <summary>
    /// Raises OnError first. If no handler marks the error handled, a dialog is shown whose text
    /// depends on whether the exception was wrapped as coming from user handler code or came from
    /// the library itself.
    /// </summary>
    internal override void DoError(object sender, Exception e) {
      ADXIEErrorEventArgs args = new ADXIEErrorEventArgs(e);
      if (errorHandler != null) {
        errorHandler(args);
      }
      if (!args.Handled) {
        string moduleMessage;
        if (e is ADXIEExternalException) {
          moduleMessage = String.Format("An error occured in the code of the {0} Browser extension. See 'Details' section to get more detailed information about the error.", moduleName);
        } else {
          moduleMessage = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";
        }
        ADXExceptionManager.ShowDialog(
          String.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName),
          moduleMessage,
          e,
          MessageBoxButtons.OK,
          MessageBoxIcon.Error,
          ADXExceptionManager.UserErrorDefaultButton.Default
        );
      }
    }

    internal override void DoIEBarActivate() {
      if ( activateHandler != null ) {
        try {
          activateHandler(this, EventArgs.Empty);
        }
        catch ( Exception e ) {
          DoError( this, ADXIEExternalException.Wrap( e ) );
        }
      }
    }
    internal override void DoIEBarDeactivate() {
      if ( deactivateHandler != null ) {
        try {
          deactivateHandler(this, EventArgs.Empty);
        }
        catch ( Exception e ) {
          DoError( this, ADXIEExternalException.Wrap( e ) );
        }
      }
    }

    internal override void DoOnSendMessage(Message msg) {
      if (sendMessageHandler != null) {
        try {
          ADXIESendMessageEventArgs e = new ADXIESendMessageEventArgs(msg.Msg, msg.WParam, msg.LParam);
          sendMessageHandler(e);
        } catch (Exception e) {
          DoError(this, ADXIEExternalException.Wrap(e));
        }
      }
    }

    internal override void DoShortcutAction(int index) {
      try {
        // The index selects a position in the shortcuts list's values. An out-of-range index or a
        // non-shortcut value throws inside the try and is reported through DoError.
        ADXIEKeyboardShortcut shortcut = shortcuts.GetValueList()[index] as ADXIEKeyboardShortcut;
        shortcut.DoAction();
      } catch (Exception e) {
        DoError(this, ADXIEExternalException.Wrap(e));
      }
    }

    [System.Runtime.InteropServices.ComRegisterFunction]
    internal static void RegisterIEBarInternal(Type t) {
      // The name is kept as is: the flag is true when the CLSID key already exists under
      // HKEY_CLASSES_ROOT, and then that key is edited. Otherwise the per-user key under
      // HKEY_CURRENT_USER\Software\Classes is edited.
      bool isUserRegistration = false;
      string id = t.GUID.ToString("B");
      using (ADXRegistry clsidKey = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + id, false)) {
        if (clsidKey.CurrentKey != null) {
          isUserRegistration = true;
        }
      }
      if (isUserRegistration) {
        using (ADXRegistry clsidKey = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + id, true)) {
          if (clsidKey.CurrentKey != null) {
            // A non-empty MenuText value is copied into the key's default value.
            string str = (string) clsidKey.CurrentKey.GetValue("MenuText", string.Empty);
            if (str != string.Empty) {
              clsidKey.CurrentKey.SetValue(null, str);
            }
            SetInprocServer(clsidKey, t);
          }
        }
      } else {
        using (ADXRegistry clsidKey = ADXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\" + id, true)) {
          if (clsidKey.CurrentKey != null) {
            string str = (string) clsidKey.CurrentKey.GetValue("MenuText", string.Empty);
            if (str != string.Empty) {
              clsidKey.CurrentKey.SetValue(null, str);
            }
            SetInprocServer(clsidKey, t);
          }
        }
      }
    }
    private static void SetInprocServer(ADXRegistry key, Type t) {
      using (ADXRegistry server = ADXRegistry.OpenSubKey(key, "InprocServer32", true)) {
        if (server.CurrentKey != null) {
          bool assemblyExist = false;
          string path = string.Empty;
          path = (string) server.CurrentKey.GetValue("CodeBase", string.Empty);
          if (path == string.Empty) {
            path = t.Assembly.CodeBase;
          }
          path = path.Replace("file:///", string.Empty);
          path = Path.GetDirectoryName(path);
          string fileName = Path.Combine(path, "adxloader.dll");
          assemblyExist = File.Exists(fileName);
          if (!assemblyExist) {
            fileName = Path.Combine(path, "adxloader." + t.Assembly.GetName().Name + ".dll");
            assemblyExist = File.Exists(fileName);
          }
          if (assemblyExist) {
            server.CurrentKey.SetValue("", fileName);
          }
        }
      }
    }
    [System.Runtime.InteropServices.ComUnregisterFunction]
    internal static void UnregisterIEBarInternal(Type t) {
      // Chooses HKEY_CLASSES_ROOT or the per-user classes key with the same test as registration,
      // then deletes the whole CLSID subtree; a failed delete is ignored.
      bool isUserRegistration = false;
      string id = t.GUID.ToString("B");
      using (ADXRegistry clsidKey = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + id, false)) {
        if (clsidKey.CurrentKey != null) {
          isUserRegistration = true;
        }
      }
      if (isUserRegistration) {
        using (ADXRegistry rootKey = ADXRegistry.ClassesRoot.OpenKey("CLSID", true)) {
          if (rootKey.CurrentKey != null) {
            try {
              rootKey.CurrentKey.DeleteSubKeyTree(id);
            } catch { }
          }
        }
      } else {
        using (ADXRegistry rootKey = ADXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID", true)) {
          if (rootKey.CurrentKey != null) {
            try {
              rootKey.CurrentKey.DeleteSubKeyTree(id);
            } catch { }
          }
        }
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // Runs its cleanup once and only when called with disposing true; base.Dispose is still
      // called on every call.
      if (disposing && !disposed) {
        disposed = true;
        try {
          try {
            components.Dispose();
            if (!isRegmode) {
              if (keyboardProcHandle1.IsAllocated) {
                keyboardProcHandle1.Free();
              }
              if (keyboardProcHandle2.IsAllocated) {
                keyboardProcHandle2.Free();
              }
              if (sendAsyncProcHandle.IsAllocated) {
                sendAsyncProcHandle.Free();
              }
              lock (ADXIEModule.CurrentInstance) {
                // Removes this bar's type from the thread's module. When the module is not loaded
                // at startup and has no live bars or toolbars left, the module is disposed too.
                // The lock serializes this with other users of the shared instance map.
                if (ADXIEModule.CurrentInstance != null && ADXIEModule.CurrentInstance.ContainsKey(currentThread)) {
                  ADXIEModule mdl = ADXIEModule.CurrentInstance[currentThread] as ADXIEModule;
                  int barIndex = mdl.Bars.IndexOf(this.GetType().FullName);
                  if (barIndex != -1) {
                    mdl.Bars.RemoveAt(barIndex);
                  }
                  if (mdl.LoadBehavior != ADXIELoadBehavior.lbLoadAtStartup && !mdl.Bars.IsSomethingAlive() && !mdl.ToolBars.IsSomethingAlive()) {
                    mdl.Dispose();
                  }
                }
              }
            }
          } catch { }
        } finally {
          // Any failure in cleanup is swallowed, and finalization is suppressed regardless.
          GC.SuppressFinalize(this);
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      if (!isRegmode) {
        currentThread = Win32.GetCurrentThreadId();
        components = new Container();
        AutoScaleMode = AutoScaleMode.Font;

        try {
          if (ADXIEModule.CurrentInstance != null) {
            if (!ADXIEModule.CurrentInstance.ContainsKey(currentThread)) {
              bool isUserRegistration = false;
              string id = this.GetType().GUID.ToString("B");
              using (ADXRegistry clsidKey = ADXRegistry.LocalMachine.OpenKey("Software\\Classes\\CLSID\\" + id, false)) {
                if (clsidKey.CurrentKey != null) {
                  isUserRegistration = true;
                }
              }
              ADXRegistry rootKey = null;
              if (isUserRegistration) {
                rootKey = ADXRegistry.LocalMachine;
              } else {
                rootKey = ADXRegistry.CurrentUser;
              }
              using (ADXRegistry ieKey = ADXRegistry.OpenSubKey(rootKey, "Software\\Microsoft\\Internet Explorer\\Explorer Bars", false)) {
                if (ieKey.CurrentKey != null) {
                  using (ADXRegistry barKey = ADXRegistry.OpenSubKey(ieKey, id, false)) {
                    if (barKey.CurrentKey != null) {
                      string barKeyVal = (string) barKey.CurrentKey.GetValue(string.Empty, string.Empty);
                      Type foundType = this.GetType().Assembly.GetType(barKeyVal, false);
                      if (foundType != null) {
                        ADXIEModule.CurrentInstance[currentThread] = Activator.CreateInstance(foundType) as ADXIEModule;
                      }
                    }
                  }
                }
              }
            }
            if (ADXIEModule.CurrentInstance.ContainsKey(currentThread)) {
              ADXIEModule mdl = ADXIEModule.CurrentInstance[currentThread] as ADXIEModule;
              moduleName = mdl.ModuleName;
              int idx = mdl.Bars.IndexOf(this.GetType().FullName);
              if (idx != -1) {
                ADXIEBarItem barItem = mdl.Bars[idx];
                barItem.SetBarObj(this);
                title = barItem.Title;
                minSize = barItem.MinSize;
                maxSize = barItem.MaxSize;
              }
            }
          }
        } catch { }
      }
    }
    #endregion
  }
}
