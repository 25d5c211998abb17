/*
 * Helper types for a browser-extension module that is split across partial class files. A hidden
 * native window routes key-down and application messages to the owning module. A pair of
 * register/unregister routines writes or deletes the COM class entries for a managed type under
 * the shared root key. A sink forwards each browser event to an optional delegate. Two COM-visible
 * dispatchers look up the module that belongs to the calling thread in CurrentInstance and run an
 * indexed command or context-menu item against the window's document. A toolbar control packs its
 * flags into style and state bytes, and a designer collection editor limits which item types can
 * be added.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.IO;
using System.Globalization;
using System.Security;

// ReSharper disable InconsistentNaming
// ReSharper disable CSharpWarnings::CS3008

namespace ObroVik.IE
{
    public partial class ADXIEModule
    {
        /// <summary>
        /// Shared map from a thread ID to the module for that thread. Both dispatchers below look
        /// up the key Win32.GetCurrentThreadId() and cast the value to ADXIEModule, so a module
        /// must be stored under the ID of the thread that later calls ExecuteMenuItem or
        /// ExecuteCommand.
        /// </summary>
        public static SortedList CurrentInstance = new SortedList();
        /// <summary>
        /// Hidden native window with a caption, used to receive window messages on the module's
        /// behalf. Each message is first offered to the module and then always passed on to the
        /// default handling.
        /// </summary>
        internal class InternalMessaging : NativeWindow, IDisposable
        {
            private const int WM_KEYDOWN = 0x0100;
            private const int WM_USER = 0x0400;
            /// <summary>
            /// This value is above WM_USER (2782 &gt; 1024), so it is handled in the WM_USER branch
            /// of WndProc, inside the lock.
            /// </summary>
            private const int WM_APP_LOADBARS = 2782;

            /// <summary>
            /// Set on the first Dispose call and kept true afterwards, so the handle is destroyed
            /// at most once.
            /// </summary>
            private bool disposed = false;
            /// <summary>
            /// Target of every forwarded message. It is assigned once in the constructor.
            /// </summary>
            private ADXIEModule module = null;

            /// <summary>
            /// The module is stored before the handle is created, so any message that arrives as
            /// soon as the window exists already has a target.
            /// </summary>
            public InternalMessaging(string caption, ADXIEModule module)
            {
                this.module = module;
                // A fresh CreateParams is used and only the caption is set, so the other window
                // settings keep their default values.
                CreateParams target = new CreateParams();
                target.Caption = caption;
                CreateHandle(target);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Explicit disposal and finalization take the same steps here. The handle is destroyed
            /// only when it is non-zero, and the flag is set even when the call finds the object
            /// already disposed.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!this.disposed)
                {
                    if (!Handle.Equals(IntPtr.Zero))
                        DestroyHandle();
                }
                this.disposed = true;
            }

            ~InternalMessaging()
            {
                Dispose(false);
            }

            /// <summary>
            /// A key-down message passes its wParam to DoShortcutAction as an ID. Only messages
            /// strictly above WM_USER go to the module, so WM_USER itself is ignored. Among those,
            /// WM_APP_LOADBARS triggers DoLoadBars and every other one goes to DoOnSendMessage.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                try
                {
                    if (m.Msg == WM_KEYDOWN)
                    {
                        // ToInt32 takes the whole wParam as the shortcut ID. For example, a wParam
                        // of 5 calls DoShortcutAction(5).
                        int loID = m.WParam.ToInt32();
                        module.DoShortcutAction(loID);
                    }
                    else if (m.Msg > WM_USER)
                    {
                        // Serializes the handling of application messages on this window object,
                        // so DoLoadBars and DoOnSendMessage calls made through it do not overlap.
                        lock (this)
                        {
                            if (m.Msg == WM_APP_LOADBARS)
                            {
                                module.DoLoadBars();
                            }
                            else
                                module.DoOnSendMessage(m);
                        }
                    }
                }
                catch{}
                finally
                {
                    // Runs in finally, so default processing happens for every message, whether it
                    // was handled, ignored, or threw an exception that the empty catch discarded.
                    base.WndProc(ref m);
                }
            }
        }

        /// <summary>
        /// Base key for all registration writes and deletes in this file. Every path below (ProgID,
        /// CLSID, component category) is created or removed relative to it.
        /// </summary>
        private static ADXRegistry rootKey = null;
        private static string rootKeyName = string.Empty;

        /// <summary>
        /// Creates
        /// &lt;rootKey&gt;\&lt;strComponentCategorySubKey&gt;\&lt;strManagedCategoryGuid&gt; and
        /// sets its value "0" to the category description. Each level is only entered when the key
        /// above it opened, so a failed create stops quietly without an exception.
        /// </summary>
        private void EnsureManagedCategoryExists()
        {
            using (ADXRegistry crRoot = ADXRegistry.CreateSubKey(rootKey, strComponentCategorySubKey))
            {
                if (crRoot.CurrentKey != null)
                {
                    using (ADXRegistry crNativeSafetyWrapper = ADXRegistry.CreateSubKey(crRoot, strManagedCategoryGuid))
                    {
                        if (crNativeSafetyWrapper.CurrentKey != null)
                            crNativeSafetyWrapper.CurrentKey.SetValue("0", strManagedCategoryDescription);
                    }
                }
            }
        }
        /// <summary>
        /// Marshal.GenerateProgIdForType takes the ProgID from the type's ProgIdAttribute, or
        /// otherwise from its full name. An empty result makes both registration routines skip the
        /// ProgID keys.
        /// </summary>
        private string GetProgIdForType(Type type)
        {
            return Marshal.GenerateProgIdForType(type);
        }
        /// <summary>
        /// Collects the assembly identity and then writes the registry entries before calling the
        /// user registration method with true. Because of this order, user code runs after the
        /// standard keys exist. The method returns true whenever no exception escapes.
        /// </summary>
        private bool RegisterType(Assembly assembly, Type t)
        {
            string fullName = assembly.FullName;
            string version = assembly.GetName().Version.ToString();
            string imageRuntimeVersion = assembly.ImageRuntimeVersion;
            string codeBase = assembly.CodeBase;

            RegisterManagedType(t, fullName, version, codeBase, imageRuntimeVersion);

            // call the user-defined registration function
            CallUserDefinedRegistrationMethod(t, true);

            return true;
        }

        /// <summary>
        /// Builds the COM class layout under rootKey: &lt;ProgId&gt; and &lt;ProgId&gt;\CLSID, then
        /// CLSID\{GUID} with its InprocServer32, an optional version subkey, ProgId and Implemented
        /// Categories. Every level is written only when the key above it opened, so keys that
        /// cannot be created are skipped without an error.
        /// </summary>
        private void RegisterManagedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
        {
            // Get the Prog Id, Guid strings, and server path
            string strTypeName = String.Concat("", type.FullName);

            Guid classGuid = Marshal.GenerateGuidForType(type);
            // Guid.ToString() gives the hyphenated lowercase form. It is upper-cased with the
            // invariant culture and wrapped in braces, for example
            // "{F3370091-6392-4710-8D35-16D5EEFA63BB}", the form used for CLSID key names.
            string strClassGuid = "{" + classGuid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

            string strProgId = GetProgIdForType(type);

            // Typename = ProgId
            if (!(strProgId == String.Empty))
            {
                using (ADXRegistry crTypeName = ADXRegistry.CreateSubKey(rootKey, strProgId))
                {
                    if (crTypeName.CurrentKey != null)
                    {
                        // The ProgID key's default value is the type name, and its CLSID subkey
                        // points back to the braced GUID written under CLSID below.
                        crTypeName.CurrentKey.SetValue("", strTypeName);
                        using (ADXRegistry crClsId = ADXRegistry.CreateSubKey(crTypeName, "CLSID"))
                        {
                            if (crClsId.CurrentKey != null)
                                crClsId.CurrentKey.SetValue("", strClassGuid);
                        }
                    }
                }
            }

            // HKCR\CLSID...
            using (ADXRegistry crRoot = ADXRegistry.CreateSubKey(rootKey, "CLSID"))
            {
                if (crRoot.CurrentKey != null)
                {
                    // {CLSID} = TypeName
                    using (ADXRegistry crTypeName = ADXRegistry.CreateSubKey(crRoot, strClassGuid))
                    {
                        if (crTypeName.CurrentKey != null)
                        {
                            crTypeName.CurrentKey.SetValue("", strTypeName);

                            using (ADXRegistry di = ADXRegistry.CreateSubKey(crTypeName, "InprocServer32"))
                            {
                                if (di.CurrentKey != null)
                                {
                                    // The in-process server path is the system folder joined with
                                    // strMsCorEEFileName. The managed class itself is named by the
                                    // Class, Assembly, RuntimeVersion and CodeBase values that
                                    // follow.
                                    di.CurrentKey.SetValue("", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), strMsCorEEFileName));
                                    di.CurrentKey.SetValue("ThreadingModel", strManagedTypeThreadingModel);
                                    di.CurrentKey.SetValue("Class", type.FullName);
                                    di.CurrentKey.SetValue("Assembly", strAsmName);
                                    di.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);

                                    // CodeBase is written only when the assembly reports one. With
                                    // a null code base, the Assembly value alone identifies where
                                    // the class comes from.
                                    if (strAsmCodeBase != null)
                                        di.CurrentKey.SetValue("CodeBase", strAsmCodeBase);

                                    // Optionally repeats the Class, Assembly, RuntimeVersion and
                                    // CodeBase values under a subkey named by the assembly
                                    // version, so that version's values are recorded under its own
                                    // key.
                                    if (createVersionKey)
                                    {
                                        using (ADXRegistry dj = ADXRegistry.CreateSubKey(di, strAsmVersion))
                                        {
                                            if (dj.CurrentKey != null)
                                            {
                                                dj.CurrentKey.SetValue("Class", type.FullName);
                                                dj.CurrentKey.SetValue("Assembly", strAsmName);
                                                dj.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);

                                                if (strAsmCodeBase != null)
                                                    dj.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
                                            }
                                        }
                                    }

                                    // The ProgId subkey is the reverse link of the <ProgId>\CLSID
                                    // entry written above. Both are skipped when the ProgID is
                                    // empty.
                                    if (!(strProgId == String.Empty))
                                    {
                                        using (ADXRegistry dk = ADXRegistry.CreateSubKey(crTypeName, "ProgId"))
                                        {
                                            if (dk.CurrentKey != null)
                                                dk.CurrentKey.SetValue("", strProgId);
                                        }
                                    }

                                    // Mark the control as requiring Fusion
                                    using (ADXRegistry dl = ADXRegistry.CreateSubKey(crTypeName, "Implemented Categories"))
                                    {
                                        // Lists the managed category GUID under Implemented
                                        // Categories. Once that key exists, the category
                                        // definition itself is created under the
                                        // component-category key.
                                        if (dl.CurrentKey != null)
                                        {
                                            using (ADXRegistry dc = ADXRegistry.CreateSubKey(dl, strManagedCategoryGuid))
                                            {
                                                if (dc.CurrentKey != null)
                                                    EnsureManagedCategoryExists();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses RegisterType in the opposite order: the user method is called with false while
        /// the keys still exist, and then the entries are deleted. The version string is computed
        /// but not passed on for deletion by name. The method returns true whenever no exception
        /// escapes.
        /// </summary>
        public bool UnregisterType(Assembly assembly, Type t)
        {
            string version = assembly.GetName().Version.ToString();

            // call the user-defined registration function
            CallUserDefinedRegistrationMethod(t, false);

            // remove the entries in the registry
            UnregisterManagedType(t, version);

            return true;
        }

        /// <summary>
        /// Deletes the CLSID\{GUID} tree and then the ProgID tree under rootKey. Deletion failures
        /// are swallowed, and retCode is never changed, so the method returns true on every path.
        /// </summary>
        private bool UnregisterManagedType(Type type, string strAsmVersion)
        {
            bool retCode = true;
            Guid classGuid = Marshal.GenerateGuidForType(type);
            // Builds the same braced upper-case GUID as RegisterManagedType, so the key that was
            // written is the key found here.
            string strClassGuid = "{" + classGuid.ToString().ToUpper() + "}";
            string strProgId = GetProgIdForType(type);

            // Clean up the CLSID
            using (ADXRegistry crClsId = ADXRegistry.OpenSubKey(rootKey, "CLSID", true))
            {
                if (crClsId.CurrentKey != null)
                {
                    // The GUID key is opened only to test whether it exists. The delete goes
                    // through the parent key, because DeleteSubKeyTree removes a named child of
                    // the key it is called on.
                    using (ADXRegistry crType = ADXRegistry.OpenSubKey(crClsId, strClassGuid, true))
                    {
                        if (crType.CurrentKey != null)
                        {
                            try
                            {
                                crClsId.CurrentKey.DeleteSubKeyTree(strClassGuid);
                            }
                            catch {}
                        }
                    }
                }

                // This ProgID block sits inside the CLSID using block but not inside its null
                // check, so it runs even when the CLSID key could not be opened.
                if (!(strProgId == String.Empty))
                {
                    // Read-only open used only as an existence test. When the ProgID key is
                    // absent, the method returns at once, and the test key is closed before the
                    // tree is deleted.
                    using (ADXRegistry crProgId = ADXRegistry.OpenSubKey(rootKey, strProgId, false))
                    {
                        if (crProgId.CurrentKey == null)
                            return retCode;

                    }
                    try
                    {
                        if (rootKey.CurrentKey != null)
                            rootKey.CurrentKey.DeleteSubKeyTree(strProgId);
                    }
                    catch {}
                }
            }

            return retCode;
        }

#region "ADXIEWebBrowserEvents2_SinkHelper"
        /// <summary>
        /// ClassInterfaceType.None keeps the runtime from generating a class interface, so COM
        /// callers reach this object only through the event interface it implements.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        internal sealed class ADXIEWebBrowserEvents2_SinkHelper : ADXIEWebBrowserEvents
        {
            /// <summary>
            /// Starts with every delegate null, so any event that is not hooked up is received and
            /// ignored.
            /// </summary>
            internal ADXIEWebBrowserEvents2_SinkHelper()
            {
            }
            public int m_dwCookie;
            /// <summary>
            /// One delegate per browser event. Each event method below calls its delegate only when
            /// it is non-null.
            /// </summary>
            public ADXIEBeforeNavigate2EventHandler_Internal m_BeforeNavigate2Delegate;
            public ADXIEClientToHostWindowEventHandler_Internal m_ClientToHostWindowDelegate;
            public ADXIECommandStateChangeEventHandler_Internal m_CommandStateChangeDelegate;
            public ADXIEDocumentCompleteEventHandler_Internal m_DocumentCompleteDelegate;
            public ADXIEDownloadBeginEventHandler_Internal m_DownloadBeginDelegate;
            public ADXIEDownloadCompleteEventHandler_Internal m_DownloadCompleteDelegate;
            public ADXIEFileDownloadEventHandler_Internal m_FileDownloadDelegate;
            public ADXIENavigateComplete2EventHandler_Internal m_NavigateComplete2Delegate;
            public ADXIENavigateErrorEventHandler_Internal m_NavigateErrorDelegate;
            public ADXIENewWindow2EventHandler_Internal m_NewWindow2Delegate;
            public ADXIENewWindow3EventHandler_Internal m_NewWindow3Delegate;
            public ADXIEOnFullScreenEventHandler_Internal m_OnFullScreenDelegate;
            public ADXIEOnMenuBarEventHandler_Internal m_OnMenuBarDelegate;
            public ADXIEOnQuitEventHandler_Internal m_OnQuitDelegate;
            public ADXIEOnStatusBarEventHandler_Internal m_OnStatusBarDelegate;
            public ADXIEOnTheaterModeEventHandler_Internal m_OnTheaterModeDelegate;
            public ADXIEOnToolBarEventHandler_Internal m_OnToolBarDelegate;
            public ADXIEOnVisibleEventHandler_Internal m_OnVisibleDelegate;
            public ADXIEPrintTemplateInstantiationEventHandler_Internal m_PrintTemplateInstantiationDelegate;
            public ADXIEPrintTemplateTeardownEventHandler_Internal m_PrintTemplateTeardownDelegate;
            public ADXIEPrivacyImpactedStateChangeEventHandler_Internal m_PrivacyImpactedStateChangeDelegate;
            public ADXIEProgressChangeEventHandler_Internal m_ProgressChangeDelegate;
            public ADXIEPropertyChangeEventHandler_Internal m_PropertyChangeDelegate;
            public ADXIESetSecureLockIconEventHandler_Internal m_SetSecureLockIconDelegate;
            public ADXIEStatusTextChangeEventHandler_Internal m_StatusTextChangeDelegate;
            public ADXIETitleChangeEventHandler_Internal m_TitleChangeDelegate;
            public ADXIEUpdatePageStatusEventHandler_Internal m_UpdatePageStatusDelegate;
            public ADXIEWindowClosingEventHandler_Internal m_WindowClosingDelegate;
            public ADXIEWindowSetHeightEventHandler_Internal m_WindowSetHeightDelegate;
            public ADXIEWindowSetLeftEventHandler_Internal m_WindowSetLeftDelegate;
            public ADXIEWindowSetResizableEventHandler_Internal m_WindowSetResizableDelegate;
            public ADXIEWindowSetTopEventHandler_Internal m_WindowSetTopDelegate;
            public ADXIEWindowSetWidthEventHandler_Internal m_WindowSetWidthDelegate;
            public ADXIESetPhishingFilterStatusEventHandler_Internal m_SetPhishingFilterStatusDelegate;
            public ADXIEWindowStateChangedEventHandler_Internal m_WindowStateChangedDelegate;

            /// <summary>
            /// Passes the URL, target frame, post data, headers and cancel flag by reference, so
            /// changes the delegate makes, such as setting cancel, reach the event source. The
            /// flags value is unboxed to int and passed by value, so the cast needs the boxed value
            /// to be an int, and the delegate cannot change flags.
            /// </summary>
            public void BeforeNavigate2(object pDisp, ref object url, ref object flags, ref object targetFrameName, ref object postData, ref object headers, ref bool cancel)
            {
                if (m_BeforeNavigate2Delegate != null)
                {
                    this.m_BeforeNavigate2Delegate(pDisp, ref url, (int)flags, ref targetFrameName, ref postData, ref headers, ref cancel);
                }
            }
            /// <summary>
            /// Width and height are passed by reference, so the delegate can adjust the values the
            /// caller receives back.
            /// </summary>
            public void ClientToHostWindow(ref int cx, ref int cy)
            {
                if (m_ClientToHostWindowDelegate != null)
                {
                    this.m_ClientToHostWindowDelegate(ref cx, ref cy);
                }
            }
            public void CommandStateChange(int command, bool enable)
            {
                if (this.m_CommandStateChangeDelegate != null)
                {
                    this.m_CommandStateChangeDelegate(command, enable);
                }
            }
            public void DocumentComplete(object pDisp, ref object url)
            {
                if (this.m_DocumentCompleteDelegate != null)
                {
                    this.m_DocumentCompleteDelegate(pDisp, ref url);
                }
            }
            public void DownloadBegin()
            {
                if (this.m_DownloadBeginDelegate != null)
                {
                    this.m_DownloadBeginDelegate();
                }
            }
            public void DownloadComplete()
            {
                if (this.m_DownloadCompleteDelegate != null)
                {
                    this.m_DownloadCompleteDelegate();
                }
            }
            /// <summary>
            /// The cancel flag is passed by reference, so a delegate that sets it to true reports
            /// that choice back to the event source.
            /// </summary>
            public void FileDownload(bool bActiveDocument, ref bool cancel)
            {
                if (this.m_FileDownloadDelegate != null)
                {
                    m_FileDownloadDelegate(bActiveDocument, ref cancel);
                }
            }
            public void NavigateComplete2(object pDisp, ref object url)
            {
                if (this.m_NavigateComplete2Delegate != null)
                {
                    m_NavigateComplete2Delegate(pDisp, ref url);
                }
            }
            /// <summary>
            /// URL, frame, status code and cancel all go through by reference, and the delegate's
            /// changes are returned to the caller.
            /// </summary>
            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                if (this.m_NavigateErrorDelegate != null)
                {
                    this.m_NavigateErrorDelegate(pDisp, ref url, ref frame, ref statusCode, ref cancel);
                }
            }
            /// <summary>
            /// Both the window object and cancel are by reference, so the delegate can supply its
            /// own window object or cancel the new window.
            /// </summary>
            public void NewWindow2(ref object ppDisp, ref bool cancel)
            {
                if (this.m_NewWindow2Delegate != null)
                {
                    this.m_NewWindow2Delegate(ref ppDisp, ref cancel);
                }
            }
            /// <summary>
            /// Same as NewWindow2, with the flags and both URL strings passed by value for the
            /// delegate to read.
            /// </summary>
            public void NewWindow3(ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
            {
                if (this.m_NewWindow3Delegate != null)
                {
                    m_NewWindow3Delegate(ref ppDisp, ref cancel, dwFlags, bstrUrlContext, bstrUrl);
                }
            }
            public void OnFullScreen(bool fullScreen)
            {
                if (this.m_OnFullScreenDelegate != null)
                {
                    this.m_OnFullScreenDelegate(fullScreen);
                }
            }
            public void OnMenuBar(bool menuBar)
            {
                if (this.m_OnMenuBarDelegate != null)
                {
                    this.m_OnMenuBarDelegate(menuBar);
                }
            }
            public void OnQuit()
            {
                if (this.m_OnQuitDelegate != null)
                {
                    this.m_OnQuitDelegate();
                }
            }
            public void OnStatusBar(bool statusBar)
            {
                if (this.m_OnStatusBarDelegate != null)
                {
                    this.m_OnStatusBarDelegate(statusBar);
                }
            }
            public void OnTheaterMode(bool theaterMode)
            {
                if (this.m_OnTheaterModeDelegate != null)
                {
                    this.m_OnTheaterModeDelegate(theaterMode);
                }
            }
            public void OnToolBar(bool toolBar)
            {
                if (this.m_OnToolBarDelegate != null)
                {
                    this.m_OnToolBarDelegate(toolBar);
                }
            }
            public void OnVisible(bool visible)
            {
                if (this.m_OnVisibleDelegate != null)
                {
                    this.m_OnVisibleDelegate(visible);
                }
            }
            public void PrintTemplateInstantiation(object pDisp)
            {
                if (this.m_PrintTemplateInstantiationDelegate != null)
                {
                    this.m_PrintTemplateInstantiationDelegate(pDisp);
                }
            }
            public void PrintTemplateTeardown(object pDisp)
            {
                if (this.m_PrintTemplateTeardownDelegate != null)
                {
                    this.m_PrintTemplateTeardownDelegate(pDisp);
                }
            }
            public void PrivacyImpactedStateChange(bool impacted)
            {
                if (this.m_PrivacyImpactedStateChangeDelegate != null)
                {
                    this.m_PrivacyImpactedStateChangeDelegate(impacted);
                }
            }
            /// <summary>
            /// Both values are forwarded unchanged. For example, 50 and 100 reach the delegate as
            /// 50 and 100, with no scaling.
            /// </summary>
            public void ProgressChange(int progress, int progressMax)
            {
                if (this.m_ProgressChangeDelegate != null)
                {
                    this.m_ProgressChangeDelegate(progress, progressMax);
                }
            }
            public void PropertyChange(string szProperty)
            {
                if (this.m_PropertyChangeDelegate != null)
                {
                    this.m_PropertyChangeDelegate(szProperty);
                }
            }
            public void SetSecureLockIcon(int secureLockIcon)
            {
                if (this.m_SetSecureLockIconDelegate != null)
                {
                    this.m_SetSecureLockIconDelegate(secureLockIcon);
                }
            }
            public void StatusTextChange(string text)
            {
                if (this.m_StatusTextChangeDelegate != null)
                {
                    this.m_StatusTextChangeDelegate(text);
                }
            }
            public void TitleChange(string text)
            {
                if (this.m_TitleChangeDelegate != null)
                {
                    this.m_TitleChangeDelegate(text);
                }
            }
            /// <summary>
            /// The page number and done flag are by reference, so the delegate's changes are
            /// returned to the caller.
            /// </summary>
            public void UpdatePageStatus(object pDisp, ref object nPage, ref object fDone)
            {
                if (this.m_UpdatePageStatusDelegate != null)
                {
                    this.m_UpdatePageStatusDelegate(pDisp, ref nPage, ref fDone);
                }
            }
            /// <summary>
            /// The cancel flag is by reference, so the delegate can stop the window from closing.
            /// </summary>
            public void WindowClosing(bool isChildWindow, ref bool cancel)
            {
                if (this.m_WindowClosingDelegate != null)
                {
                    this.m_WindowClosingDelegate(isChildWindow, ref cancel);
                }
            }
            public void WindowSetHeight(int height)
            {
                if (this.m_WindowSetHeightDelegate != null)
                {
                    this.m_WindowSetHeightDelegate(height);
                }
            }
            public void WindowSetLeft(int left)
            {
                if (this.m_WindowSetLeftDelegate != null)
                {
                    this.m_WindowSetLeftDelegate(left);
                }
            }
            public void WindowSetResizable(bool resizable)
            {
                if (this.m_WindowSetResizableDelegate != null)
                {
                    this.m_WindowSetResizableDelegate(resizable);
                }
            }
            public void WindowSetTop(int top)
            {
                if (this.m_WindowSetTopDelegate != null)
                {
                    this.m_WindowSetTopDelegate(top);
                }
            }
            public void WindowSetWidth(int width)
            {
                if (this.m_WindowSetWidthDelegate != null)
                {
                    this.m_WindowSetWidthDelegate(width);
                }
            }
            public void SetPhishingFilterStatus(int phishingFilterStatus)
            {
                if (this.m_SetPhishingFilterStatusDelegate != null)
                {
                    this.m_SetPhishingFilterStatusDelegate(phishingFilterStatus);
                }
            }
            /// <summary>
            /// Both flag words are forwarded unchanged. This method does not check the state flags
            /// against the valid-flags mask.
            /// </summary>
            public void WindowStateChanged(uint dwWindowStateFlags, uint dwValidFlagsMask)
            {
                if (this.m_WindowStateChangedDelegate != null)
                {
                    this.m_WindowStateChangedDelegate(dwWindowStateFlags, dwValidFlagsMask);
                }
            }
        }
#endregion

        /// <summary>
        /// The fixed Guid makes this class's CLSID stable across builds. ComVisible lets COM
        /// callers create it and call ExecuteMenuItem with a window object and an item index.
        /// </summary>
        [DesignTimeVisible(false)]
        [Guid("F3370091-6392-4710-8D35-16D5EEFA63BB")]
        [ComVisible(true)]
        [ToolboxItem(false)]
        public class ADXIEContextMenuCommandDispatcher : Component
        {
            private bool disposed = false;

            public ADXIEContextMenuCommandDispatcher(IContainer container)
            {
                InitializeComponent();
            }

            public ADXIEContextMenuCommandDispatcher()
            {
                // Required for Windows.Forms Class Composition Designer support
                InitializeComponent();
            }

            /// <summary>
            /// Marks the component disposed on the first disposing call and then always defers to
            /// the base Component disposal.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && !disposed)
                {
                    disposed = true;
                    GC.SuppressFinalize(this);
                }
                base.Dispose(disposing);
            }

            private void InitializeComponent()
            {
            }

            /// <summary>
            /// Shows a modal error dialog whose heading names the sender's full type name, with the
            /// exception available for details. It is used by ExecuteMenuItem's catch block.
            /// </summary>
            internal void DoError(object sender, Exception e)
            {
                string submitMsg = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";

                ADXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName), submitMsg, e, MessageBoxButtons.OK, MessageBoxIcon.Hand, ADXExceptionManager.UserErrorDefaultButton.Default);
            }

            /// <summary>
            /// Finds the module registered for the calling thread, checks the index against its
            /// ContextMenu list, reads the window's document, and runs that item's DoClick with the
            /// document. If the thread has no entry, or the index is out of range, the call does
            /// nothing. Any exception along the way is reported through DoError rather than passed
            /// back to the caller.
            /// </summary>
            public void ExecuteMenuItem(object htmlWindow, int index)
            {
                try
                {
                    // The key is the native thread ID, which matches how CurrentInstance is read.
                    // The caller must therefore be on the thread whose module is registered.
                    int currentThreadId = Win32.GetCurrentThreadId();

                    if (ADXIEModule.CurrentInstance != null)
                        if (ADXIEModule.CurrentInstance.ContainsKey(currentThreadId))
                        {
                            ADXIEModule module = ADXIEModule.CurrentInstance[currentThreadId] as ADXIEModule;

                            // Only indexes 0 to Count-1 are accepted. With three items, index 2
                            // runs the last item, while 3 or -1 are skipped silently.
                            if (index >= 0 && index < module.ContextMenu.Count)
                            {
                                object htmlDocument = null;

                                try
                                {
                                    // Late-bound property get by name through reflection, so the
                                    // window object does not need a compile-time type. On a COM
                                    // object, this goes through its dispatch interface.
                                    htmlDocument = htmlWindow.GetType().InvokeMember("document", BindingFlags.GetProperty, null, htmlWindow, null);

                                    ADXIEContextMenuCommandItem contextMenu = module.ContextMenu[index];

                                    contextMenu.DoClick(htmlDocument);
                                }
                                finally
                                {
                                    // Releases the document's runtime-callable wrapper in finally,
                                    // so it is released even when DoClick throws. Nothing in this
                                    // method touches the document after this point.
                                    if (htmlDocument != null) 
                                        Marshal.ReleaseComObject(htmlDocument);
                                }
                            }
                        }
                }
                catch (Exception exc)
                {
                    DoError(this, exc);
                }
            }

            /// <summary>
            /// ComRegisterFunction makes COM registration call this method with the registered
            /// type. If CLSID\{guid} already exists under classes root, the in-process server
            /// values go there. Otherwise they go to the per-user Software\Classes\CLSID\{guid}.
            /// Every exception is swallowed so registration can continue.
            /// </summary>
            [ComRegisterFunction]
            public static void RegisterIEContextMenuCommand(Type t)
            {
                bool clsidExists = false;
                // The "B" format gives the braced GUID, matching the CLSID key name.
                string clsid = t.GUID.ToString("B");

                try
                {
                    // Opened read-only only to learn whether the class is already registered
                    // machine-wide. The key is closed before being reopened for writing.
                    using (ADXRegistry crClassesRoot = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + clsid, false))
                    {
                        if (crClassesRoot.CurrentKey != null) clsidExists = true;
                    }

                    if (clsidExists)
                    {
                        using (ADXRegistry crClassesRoot = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + clsid, true))
                        {
                            if (crClassesRoot.CurrentKey != null) ADXIEModule.SetInprocServer(crClassesRoot, t);
                        }
                    }
                    else
                    {
                        using (ADXRegistry crCurrentUser = ADXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\" + clsid, true))
                        {
                            if (crCurrentUser.CurrentKey != null) ADXIEModule.SetInprocServer(crCurrentUser, t);
                        }
                    }
                }
                catch {}
            }        
        }

        /// <summary>
        /// Same pattern as ADXIEContextMenuCommandDispatcher, with its own fixed CLSID. It indexes
        /// the module's Commands list instead of ContextMenu.
        /// </summary>
        [DesignTimeVisible(false)]
        [ToolboxItem(false)]
        [Guid("2374AB4C-B356-4380-9328-C575EA3B3700")]
        [ComVisible(true)]
        public class ADXIECommandDispatcher : Component
        {
            private bool disposed = false;

            public ADXIECommandDispatcher(IContainer container)
            {
                InitializeComponent();
            }

            public ADXIECommandDispatcher()
            {
                // Required for Windows.Forms Class Composition Designer support
                InitializeComponent();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !disposed)
                {
                    disposed = true;
                    GC.SuppressFinalize(this);
                }
                base.Dispose(disposing);
            }

            private void InitializeComponent()
            {
            }

            internal void DoError(object sender, Exception e)
            {
                string submitMsg = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";

                ADXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName), submitMsg, e, MessageBoxButtons.OK, MessageBoxIcon.Hand, ADXExceptionManager.UserErrorDefaultButton.Default);
            }

            /// <summary>
            /// Resolves the module for the calling thread and runs Commands[index].DoClick on the
            /// window's document. The rules are the same as ExecuteMenuItem: an unknown thread or
            /// an out-of-range index does nothing, the document is always released, and errors go
            /// to DoError.
            /// </summary>
            public void ExecuteCommand(object htmlWindow, int index)
            {
                try
                {
                    int currentThreadId = Win32.GetCurrentThreadId();

                    if (ADXIEModule.CurrentInstance != null)
                        if (ADXIEModule.CurrentInstance.ContainsKey(currentThreadId))
                        {
                            ADXIEModule module = ADXIEModule.CurrentInstance[currentThreadId] as ADXIEModule;

                            if (index >= 0 && index < module.Commands.Count)
                            {
                                object htmlDocument = null;

                                try
                                {
                                    htmlDocument = htmlWindow.GetType().InvokeMember("document", BindingFlags.GetProperty, null, htmlWindow, null);
                                    ADXIECommandItem command = module.Commands[index];
                                    command.DoClick(htmlDocument);
                                }
                                finally
                                {
                                    if (htmlDocument != null)
                                        Marshal.ReleaseComObject(htmlDocument);
                                }
                            }
                        }
                }
                catch (Exception exc)
                {
                    DoError(this, exc);
                }
            }

            /// <summary>
            /// Same choice as RegisterIEContextMenuCommand: an existing machine-wide CLSID key gets
            /// the in-process server values, otherwise the per-user classes key does. Exceptions
            /// are swallowed.
            /// </summary>
            [ComRegisterFunction]
            public static void RegisterIECommand(Type t)
            {
                bool clsidExists = false;
                string clsid = t.GUID.ToString("B");

                try
                {
                    using (ADXRegistry crClassesRoot = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + clsid, false))
                    {
                        if (crClassesRoot.CurrentKey != null) clsidExists = true;
                    }

                    if (clsidExists)
                    {
                        using (ADXRegistry crClassesRoot = ADXRegistry.ClassesRoot.OpenKey("CLSID\\" + clsid, true))
                        {
                            if (crClassesRoot.CurrentKey != null)
                                ADXIEModule.SetInprocServer(crClassesRoot, t);
                        }
                    }
                    else
                    {
                        using (ADXRegistry crCurrentUser = ADXRegistry.CurrentUser.OpenKey("Software\\Classes\\CLSID\\" + clsid, true))
                        {
                            if (crCurrentUser.CurrentKey != null)
                                ADXIEModule.SetInprocServer(crCurrentUser, t);
                        }
                    }
                }
                catch {}
            }
        }
    }

    /// <summary>
    /// Base toolbar item for the designer. It holds the display flags and converts them into the
    /// style and state bytes that GetStyle and GetState produce. It is not visible to COM.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [ComVisible(false)]
    public class ADXIEToolbarControl : Component
    {
        private bool disposed = false;
        /// <summary>
        /// The owning collection, set through SetCollection. Dispose uses it to remove this control
        /// from that collection.
        /// </summary>
        private ADXIEToolbarControlCollection collection = null;
        private ADXIEModule ieModule;
        private bool autoSize;
        private bool showCaption = true;
        private string caption = string.Empty;
        private bool enabled = true;
        private bool visible = true;

        public ADXIEToolbarControl()
        {
            // This call is required by the Component designer.
            InitializeComponent();
        }

        /// <summary>
        /// The container must not be null, because Add is called on it before initialization.
        /// </summary>
        public ADXIEToolbarControl(IContainer container)
        {
            // Required for designer support
            container.Add(this);

            // This call is required by the Component designer.
            InitializeComponent();
        }

        // Component overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Removal from the owning collection happens once, on the first disposing call, so a
            // disposed control does not stay in its toolbar's list.
            if (disposing && !this.disposed)
            {
                this.disposed = true;

                if (collection != null)
                    collection.Remove(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        [DefaultValue(false)]
        [Description("")]
        [Browsable(true)]
        public bool AutoSize
        {
            get { return autoSize; }
            set { autoSize = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("")]
        public bool ShowCaption
        {
            get { return showCaption; }
            set { showCaption = value; }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [Description("")]
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("")]
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("")]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        [Browsable(false)]
        public ADXIEToolbarControlCollection Collection
        {
            get { return collection; }
        }

        /// <summary>
        /// Packs the flags into one byte: 0x10 when autoSize is set, 0x40 when showCaption is set,
        /// and 0x20 unless the caption contains '&amp;' and is shown. For example, autoSize false,
        /// showCaption true and "File" give 0x40|0x20 = 0x60, while autoSize true, showCaption true
        /// and "&amp;File" give 0x10|0x40 = 0x50. It is virtual, so derived items can return a
        /// different byte.
        /// </summary>
        internal virtual byte GetStyle()
        {
            byte style = 0;

            style |= (byte)((autoSize) ? 0x10 : 0x0);
            style |= (byte)((showCaption) ? 0x40 : 0x0);
            // The 0x20 bit is cleared only when both conditions hold. A caption with '&' that is
            // hidden (showCaption false) still sets 0x20.
            style |= (byte)(((Caption.IndexOf('&') != -1 && showCaption)) ? 0x0 : 0x20);

            return style;
        }

        /// <summary>
        /// Sets 0x4 when enabled and 0x8 when hidden. For example, enabled and visible give 0x4,
        /// disabled and hidden give 0x8, and enabled but hidden give 0xC.
        /// </summary>
        internal virtual byte GetState()
        {
            byte state = 0;

            state |= (byte)((enabled == true) ? 0x4 : 0x0);
            state |= (byte)((visible == true) ? 0x0 : 0x8);

            return state;
        }

        /// <summary>
        /// Set from outside this class. This class only stores the module it is given.
        /// </summary>
        internal ADXIEModule IEModule
        {
            get { return ieModule; }
            set { ieModule = value; }
        }

        /// <summary>
        /// The only way the collection link is set, so Collection stays null until the owning
        /// collection calls this.
        /// </summary>
        internal void SetCollection(ADXIEToolbarControlCollection collection)
        {
            this.collection = collection;
        }
    }

    /// <summary>
    /// Designer editor for toolbar control lists. It only lets the user add buttons and drop-downs,
    /// and it relabels the standard editor form.
    /// </summary>
    internal class ADXIEToolbarControlCollectionEditor : CollectionEditor
    {
        private Type[] types;
        private Type collectionType;
        private CollectionForm collectionForm;

        public ADXIEToolbarControlCollectionEditor(Type type)
            : base(type)
        {
            // Saved so EditValue can build a second editor of the same collection type.
            collectionType = type;

            // The fixed set offered when a new item is added. CreateNewItemTypes returns this
            // array.
            types = new Type[] { 
                typeof(ADXIEToolbarButton), 
                typeof(ADXIEToolbarDropDown)};
        }

        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }

        /// <summary>
        /// When this editor's form is already showing, a nested edit gets a separate editor
        /// instance and form instead of reusing the open one. Otherwise the base editor handles the
        /// edit.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (collectionForm != null && collectionForm.Visible)
            {
                ADXIEToolbarControlCollectionEditor editor = 
                    new ADXIEToolbarControlCollectionEditor(collectionType);
                
                return editor.EditValue(context, provider, value);
            }

            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// Adjusts the base editor's form by finding child controls through their internal names. A
        /// child whose name does not match is left unchanged.
        /// </summary>
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm newForm = base.CreateCollectionForm();

            Form form = newForm;
            form.Text = "ADXIEToolbarControl Collection Editor";

            // The first child of the form is taken as the panel that holds the label and buttons
            // being renamed.
            Control collectionFormContent = form.Controls[0];

            foreach (Control control in collectionFormContent.Controls)
            {
                switch (control.Name)
                {
                    case "membersLabel":
                        control.Text = "Controls";
                        break;

                    // OK is renamed "Close" and moved to column 1, while Cancel is hidden in
                    // column 0. The panel therefore shows a single close button in the right-hand
                    // cell.
                    case "okCancelTableLayoutPanel":
                        TableLayoutPanel buttonsPanel = control as TableLayoutPanel;

                        // The width is saved before the buttons are removed and re-added, and
                        // restored afterwards, so the panel keeps its width after the
                        // rearrangement.
                        int savedWidth = control.Width;

                        Control okButton = control.Controls[0];
                        Control cancelButton = control.Controls[1];

                        okButton.Text = "Close";
                        cancelButton.Visible = false;

                        buttonsPanel.Controls.Remove(okButton);
                        buttonsPanel.Controls.Remove(cancelButton);
                        buttonsPanel.Controls.Add(okButton, 1, 0);
                        buttonsPanel.Controls.Add(cancelButton, 0, 0);

                        control.Width = savedWidth;
                        break;
                }
            }

            // The sizable tool-window border lets the user resize the editor.
            form.FormBorderStyle = FormBorderStyle.SizableToolWindow;

            return newForm;
        }
  }
}
