/*
 * Declares the window events as pairs of delegates and the argument objects that handlers of the
 * browser events receive. In each pair, the internal delegate keeps the shape of the COM event and
 * the public delegate is for add-on code. Most argument classes copy the event values in their
 * constructor and expose them read-only. Setters exist only on values a handler may change, such
 * as Cancel, the new-window object or a client size.
 */
namespace ObroVik.IE
{
  using System;
  using System.Runtime.InteropServices;

  // The event-args classes of the public browser and module events, and the window event group
  // of delegates (see ADXIEDelegates.cs for the others). Settable properties are copied back to
  // the browser after the handlers return.

  [ComVisible(false)]
  internal delegate void ADXIEWindowClosingEventHandler_Internal(bool isChildWindow, ref bool cancel);
  /// <summary>
  /// The public form bundles the child-window flag and the cancel flag into one argument object
  /// whose Cancel a handler can set, in place of the internal form's by-ref bool.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIEWindowClosing_EventHandler(ADXIEWindowClosingEventArgs e);

  /// <summary>
  /// The size and position delegates pass one int by value in both forms and return void, so a
  /// handler can read the value but not send a different one back through the call.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIEWindowSetHeightEventHandler_Internal(int height);
  [ComVisible(false)]
  public delegate void ADXIEWindowSetHeight_EventHandler(int height);

  [ComVisible(false)]
  internal delegate void ADXIEWindowSetLeftEventHandler_Internal(int left);
  [ComVisible(false)]
  public delegate void ADXIEWindowSetLeft_EventHandler(int left);

  [ComVisible(false)]
  internal delegate void ADXIEWindowSetTopEventHandler_Internal(int top);
  [ComVisible(false)]
  public delegate void ADXIEWindowSetTop_EventHandler(int top);

  [ComVisible(false)]
  internal delegate void ADXIEWindowSetWidthEventHandler_Internal(int width);
  [ComVisible(false)]
  public delegate void ADXIEWindowSetWidth_EventHandler(int width);

  [ComVisible(false)]
  internal delegate void ADXIEWindowSetResizableEventHandler_Internal(bool resizable);
  [ComVisible(false)]
  public delegate void ADXIEWindowSetResizable_EventHandler(bool resizable);

  /// <summary>
  /// Takes the two values as raw uint, exactly as the COM WindowStateChanged method delivers them,
  /// while the public delegate below types the same two values as ADXIEWindowState.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIEWindowStateChangedEventHandler_Internal(uint dwWindowStateFlags, uint dwValidFlagsMask);
  [ComVisible(false)]
  public delegate void ADXIEWindowStateChanged_EventHandler(ADXIEWindowState flags, ADXIEWindowState validMask);

  /// <summary>
  /// The OLECMDIDF_WINDOWSTATE flags of the WindowStateChanged event.
  /// </summary>
  [Flags]
  [ComVisible(false)]
  public enum ADXIEWindowState
  {
    /// <summary>
    /// The low bits hold the state itself.
    /// </summary>
    wsUserVisible = 0x00000001,
    wsEnabled = 0x00000002,
    /// <summary>
    /// Each Valid flag is its state bit shifted left 16 places: 0x1 &lt;&lt; 16 = 0x10000 and 0x2
    /// &lt;&lt; 16 = 0x20000, so state bits and validity bits never overlap within one value.
    /// </summary>
    wsUserVisibleValid = 0x00010000,
    wsEnabledValid = 0x00020000
  }

  /// <summary>
  /// Arguments of BeforeNavigate2. Cancel is the only settable member, so a handler can stop the
  /// navigation but cannot change the URL, flags, frame, post data or headers through this object.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEBeforeNavigate2EventArgs : EventArgs
  {
    /// <summary>
    /// Held as object, the way the IDispatch pointer of the COM event arrives.
    /// </summary>
    private object pDisp;
    /// <summary>
    /// Kept as object, unlike the string Url of the NavigateComplete2 and NavigateError arguments.
    /// </summary>
    private object url;
    private int flags;
    private string targetFrameName;
    private object postData;
    private string headers;
    private bool cancel;

    /// <summary>
    /// The cancel passed in is the starting value that handlers see and may overwrite.
    /// </summary>
    public ADXIEBeforeNavigate2EventArgs(object pDisp, object url, int flags, string targetFrameName, object postData, string headers, bool cancel)
    {
      this.pDisp = pDisp;
      this.url = url;
      this.flags = flags;
      this.targetFrameName = targetFrameName;
      this.postData = postData;
      this.headers = headers;
      this.cancel = cancel;
    }

    public object PDisp { get { return this.pDisp; } }
    public object Url { get { return this.url; } }
    public int Flags { get { return this.flags; } }
    public string TargetFrameName { get { return this.targetFrameName; } }
    public object PostData { get { return this.postData; } }
    public string Headers { get { return this.headers; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
  }

  /// <summary>
  /// Both Cx and Cy are settable, matching the by-ref cx and cy of the COM ClientToHostWindow
  /// event.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEClientToHostWindowEventArgs : EventArgs
  {
    private int cx;
    private int cy;

    public ADXIEClientToHostWindowEventArgs(int cx, int cy)
    {
      this.cx = cx;
      this.cy = cy;
    }

    public int Cx { get { return this.cx; } set { this.cx = value; } }
    public int Cy { get { return this.cy; } set { this.cy = value; } }
  }

  /// <summary>
  /// ActiveDocument is read-only; only Cancel can be changed.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEFileDownloadEventArgs : EventArgs
  {
    private bool activeDocument;
    private bool cancel;

    public ADXIEFileDownloadEventArgs(bool activeDocument, bool cancel)
    {
      this.activeDocument = activeDocument;
      this.cancel = cancel;
    }

    public bool ActiveDocument { get { return this.activeDocument; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
  }

  /// <summary>
  /// Unlike the other navigation arguments, Url here has a setter, while PDisp stays read-only.
  /// </summary>
  [ComVisible(false)]
  public class ADXIENavigateComplete2EventArgs : EventArgs
  {
    private object pDisp;
    private string url;

    public ADXIENavigateComplete2EventArgs(object pDisp, string url)
    {
      this.pDisp = pDisp;
      this.url = url;
    }

    public object PDisp { get { return this.pDisp; } }
    public string Url { get { return this.url; } set { this.url = value; } }
  }

  /// <summary>
  /// Every value except Cancel is read-only. StatusCode is held as an int.
  /// </summary>
  [ComVisible(false)]
  public class ADXIENavigateErrorEventArgs : EventArgs
  {
    private object pDisp;
    private string url;
    private string frame;
    private int statusCode;
    private bool cancel;

    public ADXIENavigateErrorEventArgs(object pDisp, string url, string frame, int statusCode, bool cancel)
    {
      this.pDisp = pDisp;
      this.url = url;
      this.frame = frame;
      this.statusCode = statusCode;
      this.cancel = cancel;
    }

    public object PDisp { get { return this.pDisp; } }
    public string Url { get { return this.url; } }
    public string Frame { get { return this.frame; } }
    public int StatusCode { get { return this.statusCode; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
  }

  /// <summary>
  /// PDisp is settable as well as Cancel, matching the by-ref ppDisp of the COM NewWindow2 event.
  /// </summary>
  [ComVisible(false)]
  public class ADXIENewWindow2EventArgs : EventArgs
  {
    private object pDisp;
    private bool cancel;

    public ADXIENewWindow2EventArgs(object pDisp, bool cancel)
    {
      this.pDisp = pDisp;
      this.cancel = cancel;
    }

    public object PDisp { get { return this.pDisp; } set { this.pDisp = value; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
  }

  /// <summary>
  /// Adds the flags and two URL strings to what NewWindow2 provides. As there, only PDisp and
  /// Cancel can be changed.
  /// </summary>
  [ComVisible(false)]
  public class ADXIENewWindow3EventArgs : EventArgs
  {
    private object pDisp;
    private bool cancel;
    private ADXIENWMF flags;
    private string urlContext;
    private string url;

    public ADXIENewWindow3EventArgs(object pDisp, bool cancel, ADXIENWMF flags, string urlContext, string url)
    {
      this.pDisp = pDisp;
      this.cancel = cancel;
      this.flags = flags;
      this.urlContext = urlContext;
      this.url = url;
    }

    public object PDisp { get { return this.pDisp; } set { this.pDisp = value; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
    public ADXIENWMF Flags { get { return this.flags; } }
    public string UrlContext { get { return this.urlContext; } }
    public string Url { get { return this.url; } }
  }

  /// <summary>
  /// IsChildWindow is read-only; Cancel is settable.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEWindowClosingEventArgs : EventArgs
  {
    private bool isChildWindow;
    private bool cancel;

    public ADXIEWindowClosingEventArgs(bool isChildWindow, bool cancel)
    {
      this.isChildWindow = isChildWindow;
      this.cancel = cancel;
    }

    public bool IsChildWindow { get { return this.isChildWindow; } }
    public bool Cancel { get { return this.cancel; } set { this.cancel = value; } }
  }

  /// <summary>
  /// An exception from a handler or from the library. A handler that sets Handled suppresses the
  /// error dialog.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEErrorEventArgs : EventArgs
  {
    /// <summary>
    /// Set only by the constructor; there is no setter.
    /// </summary>
    private Exception exception;
    /// <summary>
    /// Starts false, because the constructor never assigns it.
    /// </summary>
    private bool handled;

    public ADXIEErrorEventArgs(Exception exception)
    {
      this.exception = exception;
    }

    public Exception Exception { get { return this.exception; } }
    public bool Handled { get { return this.handled; } set { this.handled = value; } }
  }

  /// <summary>
  /// All three values are read-only. WParam and LParam are IntPtr, so they are pointer-sized and
  /// hold 64-bit values in a 64-bit process.
  /// </summary>
  [ComVisible(false)]
  public class ADXIESendMessageEventArgs : EventArgs
  {
    private int message;
    private IntPtr wParam;
    private IntPtr lParam;

    public ADXIESendMessageEventArgs(int message, IntPtr wParam, IntPtr lParam)
    {
      this.message = message;
      this.wParam = wParam;
      this.lParam = lParam;
    }

    public int Message { get { return this.message; } }
    public IntPtr WParam { get { return this.wParam; } }
    public IntPtr LParam { get { return this.lParam; } }
  }

  /// <summary>
  /// Named by ADXIEUpdatePageStatus_EventHandler only; no event raises it.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEUpdatePageStatusEventArgs : EventArgs
  {
  }
}
