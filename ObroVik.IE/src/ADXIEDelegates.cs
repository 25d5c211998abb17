/*
 * Declares the delegate types for browser events and add-in callbacks, each marked
 * ComVisible(false) so COM clients do not see them. Most browser events come as a pair: an
 * internal delegate whose parameters keep the raw shape, with plain int codes and ref object or
 * ref bool arguments, and a public delegate with the same name stem that takes typed values or one
 * event-args object. The send-message handler and the utility group at the end have no internal
 * partner.
 */
namespace ObroVik.IE
{
  using System.Runtime.InteropServices;

  #region ObroVik IE Events

  // Events types declarations
  [ComVisible(false)]
  internal delegate void ADXIEClientToHostWindowEventHandler_Internal(ref int cx, ref int cy);
  /// <summary>
  /// The internal form passes cx and cy by ref, so a handler's new sizes are seen by the invoker;
  /// the public form carries them inside one args object instead.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIEClientToHostWindow_EventHandler(ADXIEClientToHostWindowEventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIECommandStateChangeEventHandler_Internal(int command, bool enable);
  /// <summary>
  /// The raw int command becomes ADXIECommandStateChangeConstants, so -1 means update commands, 1
  /// navigate forward and 2 navigate back, with enable telling whether that command is available.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIECommandStateChange_EventHandler(ADXIECommandStateChangeConstants command, bool enable);

  [ComVisible(false)]
  internal delegate void ADXIEDownloadBeginEventHandler_Internal();
  [ComVisible(false)]
  public delegate void ADXIEDownloadBegin_EventHandler();

  [ComVisible(false)]
  internal delegate void ADXIEDownloadCompleteEventHandler_Internal();
  [ComVisible(false)]
  public delegate void ADXIEDownloadComplete_EventHandler();

  [ComVisible(false)]
  internal delegate void ADXIEDocumentCompleteEventHandler_Internal(object pDisp, ref object url);
  /// <summary>
  /// The url arrives as a ref object on the internal side but as a plain string here, so a public
  /// handler cannot write a new url back.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIEDocumentComplete_EventHandler(object pDisp, string url);

  /// <summary>
  /// Five raw arguments, four of them by ref including cancel, which the public variant bundles
  /// into ADXIENavigateErrorEventArgs.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIENavigateErrorEventHandler_Internal
    (object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel);
  [ComVisible(false)]
  public delegate void ADXIENavigateError_EventHandler(ADXIENavigateErrorEventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIEPrintTemplateInstantiationEventHandler_Internal(object pDisp);
  [ComVisible(false)]
  public delegate void ADXIEPrintTemplateInstantiation_EventHandler(object pDisp);

  [ComVisible(false)]
  internal delegate void ADXIEPrintTemplateTeardownEventHandler_Internal(object pDisp);
  [ComVisible(false)]
  public delegate void ADXIEPrintTemplateTeardown_EventHandler(object pDisp);

  [ComVisible(false)]
  internal delegate void ADXIEProgressChangeEventHandler_Internal(int progress, int progressMax);
  [ComVisible(false)]
  public delegate void ADXIEProgressChange_EventHandler(int progress, int progressMax);

  [ComVisible(false)]
  internal delegate void ADXIEPrivacyImpactedStateChangeEventHandler_Internal(bool bImpacted);
  [ComVisible(false)]
  public delegate void ADXIEPrivacyImpactedStateChange_EventHandler(bool bImpacted);

  /// <summary>
  /// Unlike its neighbours, this event has only a public delegate and no internal raw form.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIESendMessage_EventHandler(ADXIESendMessageEventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIEOnFullScreenEventHandler_Internal(bool fullScreen);
  [ComVisible(false)]
  public delegate void ADXIEOnFullScreen_EventHandler(bool fullScreen);

  [ComVisible(false)]
  internal delegate void ADXIEOnMenuBarEventHandler_Internal(bool menuBar);
  [ComVisible(false)]
  public delegate void ADXIEOnMenuBar_EventHandler(bool menuBar);

  [ComVisible(false)]
  internal delegate void ADXIEOnTheaterModeEventHandler_Internal(bool theaterMode);
  [ComVisible(false)]
  public delegate void ADXIEOnTheaterMode_EventHandler(bool theaterMode);

  [ComVisible(false)]
  internal delegate void ADXIEOnToolBarEventHandler_Internal(bool toolBar);
  [ComVisible(false)]
  public delegate void ADXIEOnToolBar_EventHandler(bool toolBar);

  [ComVisible(false)]
  internal delegate void ADXIEOnVisibleEventHandler_Internal(bool visible);
  [ComVisible(false)]
  public delegate void ADXIEOnVisible_EventHandler(bool visible);

  [ComVisible(false)]
  internal delegate void ADXIEOnQuitEventHandler_Internal();
  [ComVisible(false)]
  public delegate void ADXIEOnQuit_EventHandler();

  [ComVisible(false)]
  internal delegate void ADXIEOnStatusBarEventHandler_Internal(bool statusBar);
  [ComVisible(false)]
  public delegate void ADXIEOnStatusBar_EventHandler(bool statusBar);

  /// <summary>
  /// Every argument except pDisp and flags is passed by ref, so changes a handler makes to url,
  /// frame name, post data, headers or cancel reach the invoker.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIEBeforeNavigate2EventHandler_Internal
    (object pDisp, ref object url, int flags, ref object targetFrameName, ref object postData, ref object headers, ref bool cancel);
  [ComVisible(false)]
  public delegate void ADXIEBeforeNavigate2_EventHandler(ADXIEBeforeNavigate2EventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIENavigateComplete2EventHandler_Internal(object pDisp, ref object url);
  [ComVisible(false)]
  public delegate void ADXIENavigateComplete2_EventHandler(ADXIENavigateComplete2EventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIENewWindow2EventHandler_Internal(ref object ppDisp, ref bool cancel);
  [ComVisible(false)]
  public delegate void ADXIENewWindow2_EventHandler(ADXIENewWindow2EventArgs e);

  /// <summary>
  /// Only ppDisp and cancel are by ref; dwFlags and the two url strings are passed by value and are
  /// read-only for the handler.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIENewWindow3EventHandler_Internal
    (ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl);
  [ComVisible(false)]
  public delegate void ADXIENewWindow3_EventHandler(ADXIENewWindow3EventArgs e);

  [ComVisible(false)]
  internal delegate void ADXIEPropertyChangeEventHandler_Internal(string szProperty);
  [ComVisible(false)]
  public delegate void ADXIEPropertyChange_EventHandler(string szProperty);

  [ComVisible(false)]
  internal delegate void ADXIESetSecureLockIconEventHandler_Internal(int secureLockIcon);
  /// <summary>
  /// The raw int is typed as ADXIESecureLockIconConstants, whose values run from 0 for unsecure to
  /// 6 for 128-bit.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIESetSecureLockIcon_EventHandler(ADXIESecureLockIconConstants secureLockIcon);

  [ComVisible(false)]
  internal delegate void ADXIESetPhishingFilterStatusEventHandler_Internal(int phishingFilterStatus);
  /// <summary>
  /// The status stays a plain int on both sides, with no enum mapping.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIESetPhishingFilterStatus_EventHandler(int phishingFilterStatus);

  [ComVisible(false)]
  internal delegate void ADXIEStatusTextChangeEventHandler_Internal(string text);
  [ComVisible(false)]
  public delegate void ADXIEStatusTextChange_EventHandler(string text);

  [ComVisible(false)]
  internal delegate void ADXIETitleChangeEventHandler_Internal(string text);
  [ComVisible(false)]
  public delegate void ADXIETitleChange_EventHandler(string text);

  /// <summary>
  /// Page number and done flag travel as ref object values, which the public variant wraps in
  /// ADXIEUpdatePageStatusEventArgs.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIEUpdatePageStatusEventHandler_Internal(object pDisp, ref object nPage, ref object fDone);
  [ComVisible(false)]
  public delegate void ADXIEUpdatePageStatus_EventHandler(ADXIEUpdatePageStatusEventArgs e);

  /// <summary>
  /// cancel is a ref bool on the internal side so a handler's choice reaches the invoker.
  /// </summary>
  [ComVisible(false)]
  internal delegate void ADXIEFileDownloadEventHandler_Internal(bool bActiveDocument, ref bool cancel);
  [ComVisible(false)]
  public delegate void ADXIEFileDownload_EventHandler(ADXIEFileDownloadEventArgs e);
  #endregion

  #region ObroVik IE utils
  /// <summary>
  /// Reports the sender together with an int thread id.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIEConnect_EventHandler(object sender, int threadId);

  [ComVisible(false)]
  public delegate void ADXIEMenuItemClick_EventHandler(object sender, object htmlDoc);
  /// <summary>
  /// ADXIECommandItem.OnClick uses this type; DoClick passes the item as sender plus the HTML
  /// document, skips the call while an earlier one is still running, and wraps any thrown exception
  /// before handing it to the module's DoError.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIECommandClick_EventHandler(object sender, object htmlDoc);
  [ComVisible(false)]
  public delegate void ADXIEKeyboardShortcut_EventHandler(object sender);

  /// <summary>
  /// Receives errors as one ADXIEErrorEventArgs object.
  /// </summary>
  [ComVisible(false)]
  public delegate void ADXIEError_EventHandler(ADXIEErrorEventArgs e);
  #endregion
}
