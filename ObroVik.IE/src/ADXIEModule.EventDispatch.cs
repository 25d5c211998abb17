/*
 * Connects the module to a hosting browser object's events and forwards them to user handlers.
 * InitEvents finds the connection point on the host and advises every queued sink helper,
 * recording each cookie. RemoveEvents unadvises them all when the browser quits. Each Do*
 * dispatcher snapshots its delegate field, wraps arguments, copies ref results back, and routes
 * handler exceptions to DoError wrapped as external errors. A keyboard hook path turns key presses
 * into shortcut strings, looks them up in crlByShortcut, and posts the matching index to
 * nativeWindow. Startup bars and toolbars are opened through late-bound ShowBrowserBar calls.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;
using System.ComponentModel.Design;
using static ObroVik.IE.Win32;

namespace ObroVik.IE
{
	#region ADXIEBrowserModule
	/// <summary>
	/// Represents the ObroVik Browser Module
	/// </summary>
    public partial class ADXIEModule : Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
    {
        /// <summary>
        /// Opens every bar and toolbar marked LoadAtStartup whose object does not exist yet. Each
        /// one's type is looked up by its stored name in this module's assembly, and its GUID
        /// identifies it to the browser. Items whose type name does not resolve are skipped without
        /// error.
        /// </summary>
        internal void DoLoadBars()
        {
            Type nType;
            if (this.Bars.Count > 0)
                foreach (ADXIEBarItem item in this.Bars)
                {
                    if (item.LoadAtStartup && (item.BarObj == null))
                    {
                        // With throwOnError set to false, an unknown type name yields null instead
                        // of an exception, so the null check below is what filters such entries.
                        nType = this.GetType().Assembly.GetType(item.BarType, false);
                        if (nType != null)
                            this.ShowBrowserBar(nType.GUID, true);
                    }
                }
            if (this.ToolBars.Count > 0)
                foreach (ADXIEToolBarItem item in this.ToolBars)
                {
                    if (item.LoadAtStartup && (item.ToolBarObj == null))
                    {
                        // Toolbars reuse ShowBrowserBar with the toolbar type's GUID, exactly as
                        // bars do.
                        nType = this.GetType().Assembly.GetType(item.ToolBarType, false);
                        if (nType != null)
                            this.ShowBrowserBar(nType.GUID, true);
                    }
                }
        }

		/// <summary>
		/// Calls the browser's ShowBrowserBar through reflection, so IEObj only needs to expose
		/// that member by name. If IEObj is null, nothing happens. Any exception from the call is
		/// swallowed, so callers cannot tell whether the bar appeared.
		/// </summary>
		private void ShowBrowserBar(Guid g, bool bShow)
		{
			if (this.IEObj != null)
			{
				try
				{
					// When showing, the bar is first hidden and then shown by the next call. A bar
					// that is already open therefore goes through a close and reopen instead of
					// the request being a no-op.
					if (bShow)
						this.IEObj.GetType().InvokeMember(
							"ShowBrowserBar", 
							System.Reflection.BindingFlags.InvokeMethod,
							null,
							this.IEObj,
							new object[] {g.ToString("B"), false});
					// The "B" format renders the GUID as 32 hex digits with hyphens inside braces,
					// which is the form the browser method receives here.
					this.IEObj.GetType().InvokeMember(
						"ShowBrowserBar", 
						System.Reflection.BindingFlags.InvokeMethod,
						null,
						this.IEObj,
						new object[] {g.ToString("B"), bShow});
				}
				catch
				{
					// No implementation
				}
			}
		}

		/// <summary>
		/// Hooks this module in as the document's UI handler. This happens only the first time a
		/// document completes while currentDoc is still null; later completions leave the existing
		/// handler in place.
		/// </summary>
		private void ADXIEModule_DocumentComplete(object pDisp, string url)
		{
			try
			{
				if (this.ieObj != null && this.currentDoc == null)
				{		
					// Reads the Document property late-bound and casts it to ICustomDoc. If the
					// document does not support that interface, the cast throws and the exception
					// reaches DoError unwrapped, so it is reported as a library error.
					this.currentDoc = (ICustomDoc)this.ieObj.GetType().InvokeMember(
					    "Document", System.Reflection.BindingFlags.GetProperty, 
                        null, this.ieObj, null);
					// After this call, the document routes its UI handler calls to this object's
					// IDocHostUIHandler implementation.
					this.currentDoc.SetUIHandler((IDocHostUIHandler)this);
				}
			}
			catch(Exception ex)
			{
				this.DoError(this, ex);
			}
		}

        /// <summary>
        /// Subclasses the toolbar window and its parent, replacing each window procedure with
        /// WindowProc and WindowProcParent. The original procedures are kept in oldWndProc and
        /// oldWndProcParent.
        /// </summary>
        private void Install()
        {
            IntPtr currWnd = GetToolBarHWND();
            // TB_COMMANDTOINDEX returns -1 when no button has command id BUTTON_CID. Subclassing
            // therefore happens only while that button is absent, which keeps a second call from
            // chaining the procedures twice.
            if (Win32.SendMessage(currWnd, Win32.TB_COMMANDTOINDEX, BUTTON_CID, 0) == -1)
            {
                // The delegates are stored in fields because native code holds only the function
                // pointer. A delegate that nothing else references could be garbage collected
                // while the window still calls through that pointer.
                this.newWndProc = new Win32.WndProc(this.WindowProc);
                this.oldWndProc = Win32.SetWindowLong(currWnd, Win32.GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(this.newWndProc));
                this.newWndProcParent = new Win32.WndProc(this.WindowProcParent);
                this.oldWndProcParent = Win32.SetWindowLong(GetToolBarParentHWND(currWnd), Win32.GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(this.newWndProcParent));
            }	
		}

        /// <summary>
        /// Ignores the requested interface id and hands back BandObjectSite as it stands, which may
        /// be null.
        /// </summary>
        void IObjectWithSite.GetSite(ref Guid riid, out object site)
        {
            site = this.BandObjectSite;
        }

		/// <summary>
		/// Central error reporter. It first raises the dd callback with an args object. Only if no
		/// subscriber sets Handled is a modal dialog shown.
		/// </summary>
		internal void DoError(object sender, Exception e)
		{
			ADXIEErrorEventArgs args = new ADXIEErrorEventArgs(e);
			if (this.dd != null)
				this.dd(args);

			if (!args.Handled)
			{
				string sMsgText;
                // Exceptions thrown by user handlers arrive wrapped by ADXIEExternalException.Wrap
                // and get the message naming this extension (moduleName). Anything else, such as
                // the unwrapped error from ADXIEModule_DocumentComplete, gets the library message.
                if (e is ADXIEExternalException)
					sMsgText = String.Format("An error occured in the code of the {0} Browser extension. See 'Details' section to get more detailed information about the error.", moduleName);
				else
					sMsgText = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";

				// The dialog title names the sender's runtime type, which is this module's type
				// for every call in this file.
				ADXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName), 
				                               sMsgText,
				                               e, MessageBoxButtons.OK, MessageBoxIcon.Error,
				                               ADXExceptionManager.UserErrorDefaultButton.Default);
			}
		}

		/// <summary>
		/// Has the shape of a SendMessageCallback completion routine. Its body is empty, so the
		/// result of an asynchronous send is discarded.
		/// </summary>
		internal void SendAsyncProcHandler(int hwnd, uint uMsg, uint dwData, int lResult)
		{
		}

		/// <summary>
		/// Hook procedure bound to the currentWndHook handle. A key that ProcessKeys consumes
		/// returns 1 and is not passed along; otherwise the message continues down the hook chain.
		/// </summary>
		internal int GetMsgProc1(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// Windows hook rules require negative codes to be handed straight to CallNextHookEx
			// without processing.
			if (nCode < 0)
				return Win32.CallNextHookEx(this.currentWndHook, nCode, wParam, lParam);

			if (this.ProcessKeys(nCode, wParam, lParam))
				return 1;
			else
				return Win32.CallNextHookEx(this.currentWndHook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Same logic as GetMsgProc1 but chained through hostWndHook, so the two can serve two
		/// separately installed hooks sharing one ProcessKeys.
		/// </summary>
		internal int GetMsgProc2(int nCode, IntPtr wParam, IntPtr lParam)
		{
	
			if (nCode < 0)
				return Win32.CallNextHookEx(this.hostWndHook, nCode, wParam, lParam);

			if (this.ProcessKeys(nCode, wParam, lParam))
				return 1;
			else
				return Win32.CallNextHookEx(this.hostWndHook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Decides whether a key message matches an enabled shortcut. On a match it posts the
		/// shortcut's index to nativeWindow and returns true. Every failure, including exceptions,
		/// falls through to false, so the key then reaches the browser normally.
		/// </summary>
		private bool ProcessKeys(int nCode, IntPtr wParam, IntPtr lParam)
		{
			bool bIsProcessed = false;
			try
			{
				// Only HC_ACTION messages with non-zero wParam and lParam are examined; every
				// other code leaves the key untouched.
				if (nCode == Win32.HC_ACTION && !wParam.Equals(IntPtr.Zero) && !lParam.Equals(IntPtr.Zero))
				{
					// Bit 30 of a keyboard hook lParam is the previous key state, set on
					// auto-repeat. Bit 31 is the transition state, set on release. Requiring both
					// to be zero below limits matching to the first key-down of a press.
					uint bTransMask = (uint)((lParam.ToInt32() & 0x40000000) >> 30);
					uint bReleaseMask = (uint)((lParam.ToInt32() & 0x80000000) >> 31);
					if (this.nativeWindow != null)
					{
						int iKeyCode = wParam.ToInt32();
						if (!this.nativeWindow.Handle.Equals(IntPtr.Zero))
						{
						    // A modifier counts as down when bit 0x100 of GetKeyState is set for
						    // either its left or its right key.
						    bool bCtrl = ((Win32.GetKeyState(VK_LCONTROL) & 0x100) == 0x100 ||
						                  (Win32.GetKeyState(VK_RCONTROL) & 0x100) == 0x100);
						    bool bShift = ((Win32.GetKeyState(VK_LSHIFT) & 0x100) == 0x100 ||
						                   (Win32.GetKeyState(VK_RSHIFT) & 0x100) == 0x100);
						    bool bAlt = ((Win32.GetKeyState(VK_LMENU) & 0x100) == 0x100 ||
						                 (Win32.GetKeyState(VK_RMENU) & 0x100) == 0x100);

							// Pressing a bare Shift, Ctrl or Alt never forms a shortcut on its
							// own; only the non-modifier key completes the combination.
							if (iKeyCode != VK_SHIFT && iKeyCode != VK_CONTROL && iKeyCode != VK_MENU && bTransMask == 0 && bReleaseMask == 0)
							{
								string sShortcut = this.TranslateToString(bCtrl, bShift, bAlt, iKeyCode);
								// Lookup uses the normalised form from Globals.ToUpperADXString,
								// so keys in crlByShortcut must be stored in that same form.
								int index = this.crlByShortcut.IndexOfKey(Globals.ToUpperADXString(sShortcut)); 
								// Keys.Enter and Keys.Return share one value, and the enum name
								// produced may be "Return". For example, Ctrl with key 13 may give
								// "Ctrl+Return"; if "CTRL+RETURN" is not stored, "CTRL+ENTER" is
								// tried next.
								if (index == -1)
									if (Globals.IndexOfADXString(sShortcut, "return") > -1)
										index = this.crlByShortcut.IndexOfKey(Globals.ToUpperADXString(sShortcut).Replace("RETURN", "ENTER"));
								if (index >= 0)
								{
									// IndexOfKey and GetValueList share positions, so the same
									// index selects the value belonging to the matched key.
									ADXIEKeyboardShortcut item = this.crlByShortcut.GetValueList()[index] as ADXIEKeyboardShortcut;
									if (item.Enabled)
									{
										// The shortcut's list index travels in wParam, which
										// DoShortcutAction later takes as its position in
										// crlByShortcut. SendMessageCallback returns without
										// waiting for the window to run the action.
										Win32.SendMessageCallback(nativeWindow.Handle, Win32.WM_KEYDOWN, new IntPtr(index), IntPtr.Zero, this.sendAsyncProc, 0);
										return true;
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				// No implementation
			}
			return bIsProcessed;
		}

		/// <summary>
		/// Builds the shortcut text from the modifier flags and the key's Keys enum name. Prefixes
		/// always appear in the order Ctrl, Shift, Alt. For example, ctrl and shift with key 65
		/// give "Ctrl+Shift+A", and no modifiers with key 112 give "F1".
		/// </summary>
		private string TranslateToString(bool ctrl, bool shift, bool alt, int key)
		{
            string s = string.Empty;
            Keys x = (Keys)key;
            // Alt held alone yields "Alt+" followed by the key name, which is the same text the
            // general branch below would build.
            if (!ctrl && !shift && alt)
                s = "Alt+" + x.ToString();
			else
            {
                if (ctrl)
                    s += "Ctrl+";
                if (shift)
                    s += "Shift+";
                if (alt)
                    s += "Alt+";
                s += x.ToString();
            }
			return s;
		}
		
		/// <summary>
		/// Runs the action of the shortcut at the given position in crlByShortcut, the same index
		/// ProcessKeys posted. An index out of range or a throwing action ends in DoError as an
		/// external error.
		/// </summary>
		internal void DoShortcutAction(int index)
		{
			try
			{
                ADXIEKeyboardShortcut item = this.crlByShortcut.GetValueList()[index] as ADXIEKeyboardShortcut;
				item.DoAction();
			}
			catch(Exception ex)
			{
                this.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}
		/// <summary>
		/// Raises dc with a copy of the message id and both parameters. Nothing flows back into msg
		/// from the handler.
		/// </summary>
		internal virtual void DoOnSendMessage(Message msg)
		{
			if (this.dc != null)
			{
				try
				{
					ADXIESendMessageEventArgs args = new ADXIESendMessageEventArgs(msg.Msg, msg.WParam, msg.LParam);
					this.dc(args);
				}
				catch (Exception ex)
				{
                    this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Raises the before-navigate handler and copies its Cancel choice back to the caller. Null
		/// frame name or headers become empty strings. The url and post data are passed through as
		/// objects, and changes to url are not copied back.
		/// </summary>
		internal void DoBeforeNavigate2(object pDisp, ref object url, int flags, ref object targetFrameName, ref object postData, ref object headers, ref bool cancel)
		{
			// The delegate field is read once into a local so that the null test and the
			// invocation use the same value.
			ADXIEBeforeNavigate2_EventHandler handler = this.beforeNavigate2Handlers;
			if (handler != null)
			{
				try
				{
					ADXIEBeforeNavigate2EventArgs args = new ADXIEBeforeNavigate2EventArgs(pDisp, url, flags, (targetFrameName == null ? string.Empty : targetFrameName.ToString()),
                        postData, (headers == null ? string.Empty : headers.ToString()), cancel);
					handler(args);
					// This copy-back runs only if the handler returns normally; after an
					// exception, cancel keeps the value it came in with.
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Lets a handler adjust the proposed client size. Cx and Cy are written back to the ref
		/// arguments only when the handler returns without throwing.
		/// </summary>
		internal void DoClientToHostWindow(ref int cx, ref int cy)
		{
			ADXIEClientToHostWindow_EventHandler handler = this.clientToHostWindow;
			if (handler != null)
			{
				try
				{
					ADXIEClientToHostWindowEventArgs args = new ADXIEClientToHostWindowEventArgs(cx, cy);
					handler(args);
					cx = args.Cx;
					cy = args.Cy;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoCommandStateChange(int command, bool enable)
		{
			ADXIECommandStateChange_EventHandler handler = this.commandStateChange;
			if (handler != null)
			{
				try
				{
					// The raw command number is cast to ADXIECommandStateChangeConstants without
					// range checking, so unknown values pass through unchanged.
					handler((ADXIECommandStateChangeConstants)command, enable);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards document completion with the url as a string. A null or empty url becomes the
		/// empty string; any other value is passed as its ToString text.
		/// </summary>
		internal void DoDocumentComplete(object pDisp, ref object url)
		{
			ADXIEDocumentComplete_EventHandler handler = this.documentComplete;
			if (handler != null)
			{
				try
				{
					// The cast to string is made before the emptiness test, so a url object that
					// is not a string throws here and is reported through DoError.
					handler(pDisp, (string.IsNullOrEmpty((string)url) ? string.Empty : url.ToString()));
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoDownloadBegin()
		{
			ADXIEDownloadBegin_EventHandler handler = this.downloadBegin;
			if (handler != null)
			{
				try
				{
					handler();
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoDownloadComplete()
		{
			ADXIEDownloadComplete_EventHandler handler = this.downloadComplete;
			if (handler != null)
			{
				try
				{
					handler();
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Passes the incoming cancel value to the handler and writes the handler's Cancel back
		/// when it returns normally.
		/// </summary>
		internal void DoFileDownload(bool bActiveDocument, ref bool cancel)
		{
			ADXIEFileDownload_EventHandler handler = this.fileDownload;
			if (handler != null)
			{
				try
				{
					ADXIEFileDownloadEventArgs args = new ADXIEFileDownloadEventArgs(bActiveDocument, cancel);
					handler(args);
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Unlike DoBeforeNavigate2, this writes the handler's Url back into the caller's url,
		/// replacing the original object with a string.
		/// </summary>
		internal void DoNavigateComplete2(object pDisp, ref object url)
		{
			ADXIENavigateComplete2_EventHandler handler = this.navigateComplete2;
			if (handler != null)
			{
				try
				{
					ADXIENavigateComplete2EventArgs args = new ADXIENavigateComplete2EventArgs(pDisp, string.IsNullOrEmpty((string)url) ? string.Empty : url.ToString());
					handler(args);
                    url = args.Url;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Null url or frame become empty strings. The status code is unboxed directly as an int,
		/// and the handler's Cancel is written back.
		/// </summary>
		internal void DoNavigateError(object pDisp, ref object url, ref object frame, ref object statusCode,
            ref bool cancel)
		{
			ADXIENavigateError_EventHandler handler = this.navigateError;
			if (handler != null)
			{
				try
				{
					ADXIENavigateErrorEventArgs args = new ADXIENavigateErrorEventArgs(pDisp, (url == null ? string.Empty : url.ToString()),
						(frame == null ? string.Empty : frame.ToString()), ((int)statusCode), cancel);
					handler(args);
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// The handler may supply a different dispatch object through PDisp and may cancel. Both
		/// values are copied back to the caller.
		/// </summary>
		internal void DoNewWindow2(ref object ppDisp, ref bool cancel)
		{
			ADXIENewWindow2_EventHandler handler = this.newWindow2;
			if (handler != null)
			{
				try
				{
					ADXIENewWindow2EventArgs args = new ADXIENewWindow2EventArgs(ppDisp, cancel);
					handler(args);
					ppDisp = args.PDisp;
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Like DoNewWindow2, but it also passes the flags cast to ADXIENWMF plus the context url
		/// and the target url.
		/// </summary>
		internal void DoNewWindow3(ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
		{
			ADXIENewWindow3_EventHandler handler = this.newWindow3;
			if (handler != null)
			{
				try
				{
					ADXIENewWindow3EventArgs args = new ADXIENewWindow3EventArgs(ppDisp, cancel, (ADXIENWMF)((int)dwFlags), bstrUrlContext, bstrUrl);
					handler(args);
					ppDisp = args.PDisp;
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnFullScreen(bool fullScreen)
		{
			ADXIEOnFullScreen_EventHandler handler = this.onFullScreen;
			if (handler != null)
			{
				try
				{
					handler(fullScreen);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnMenuBar(bool menuBar)
		{
			ADXIEOnMenuBar_EventHandler handler = this.onMenuBar;
			if (handler != null)
			{
				try
				{
					handler(menuBar);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Informs onQuit subscribers and then disconnects every event sink. The disconnect happens
		/// even if a subscriber throws, because that exception is caught and reported first.
		/// </summary>
		internal void DoOnQuit()
		{
			#region OnQuitDelegate
			if (this.onQuit != null)
			{	
				try
				{
					this.onQuit();
				}
				catch (Exception exception)
				{
					this.DoError(this, ADXIEExternalException.Wrap(exception));
				}
				
			}
			#endregion

            // After this, m_ConnectionPoint is null, so later event subscriptions are only queued
            // and not advised.
            this.RemoveEvents();
		}
		internal void DoOnStatusBar(bool statusBar)
		{
			ADXIEOnStatusBar_EventHandler handler = this.onStatusBar;
			if (handler != null)
			{
				try
				{
					handler(statusBar);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnTheaterMode(bool theaterMode)
		{
			ADXIEOnTheaterMode_EventHandler handler = this.onTheaterMode;
			if (handler != null)
			{
				try
				{
					handler(theaterMode);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnToolBar(bool toolBar)
		{
			ADXIEOnToolBar_EventHandler handler = this.onToolBar;
			if (handler != null)
			{
				try
				{
					handler(toolBar);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoOnVisible(bool visible)
		{
			ADXIEOnVisible_EventHandler handler = this.onVisible;
			if (handler != null)
			{
				try
				{
					handler(visible);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Passes the dispatch object through untouched; the same holds for DoPrintTemplateTeardown
		/// below.
		/// </summary>
		internal void DoPrintTemplateInstantiation(object pDisp)
		{
			ADXIEPrintTemplateInstantiation_EventHandler handler = this.printTemplateInstantiation;
			if (handler != null)
			{
				try
				{
					handler(pDisp);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoPrintTemplateTeardown(object pDisp)
		{
			ADXIEPrintTemplateTeardown_EventHandler handler = this.printTemplateTeardown;
			if (handler != null)
			{
				try
				{
					handler(pDisp);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoPrivacyImpactedStateChange(bool bImpacted)
		{
			ADXIEPrivacyImpactedStateChange_EventHandler handler = this.privacyImpactedStateChange;
			if (handler != null)
			{
				try
				{
					handler(bImpacted);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Forwards both progress values as received, with no check on how progress compares to
		/// progressMax.
		/// </summary>
		internal void DoProgressChange(int progress, int progressMax)
		{
			ADXIEProgressChange_EventHandler handler = this.progressChange;
			if (handler != null)
			{
				try
				{
					handler(progress, progressMax);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoPropertyChange(string szProperty)
		{
			ADXIEPropertyChange_EventHandler handler = this.propertyChange;
			if (handler != null)
			{
				try
				{
					handler(szProperty);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// The integer is cast to ADXIESecureLockIconConstants without validation.
		/// </summary>
		internal void DoSetSecureLockIcon(int secureLockIcon)
		{
			ADXIESetSecureLockIcon_EventHandler handler = this.setSecureLockIcon;
			if (handler != null)
			{
				try
				{
					handler((ADXIESecureLockIconConstants)secureLockIcon);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoStatusTextChange(string text)
		{
			ADXIEStatusTextChange_EventHandler handler = this.statusTextChange;
			if (handler != null)
			{
				try
				{
					handler(text);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoTitleChange(string text)
		{
			ADXIETitleChange_EventHandler handler = this.titleChange;
			if (handler != null)
			{
				try
				{
					handler(text);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Has an event dispatcher's signature, but the body is empty, so page status updates reach
		/// no handler.
		/// </summary>
		internal void DoUpdatePageStatus(object pDisp, ref object nPage, ref object fDone)
		{
		}
		/// <summary>
		/// Lets a handler veto closing. The Cancel value is copied back only when the handler
		/// returns normally.
		/// </summary>
		internal void DoWindowClosing(bool isChildWindow, ref bool cancel)
		{
			ADXIEWindowClosing_EventHandler handler = this.windowClosing;
			if (handler != null)
			{
				try
				{
					ADXIEWindowClosingEventArgs args = new ADXIEWindowClosingEventArgs(isChildWindow, cancel);
					handler(args);
					cancel = args.Cancel;
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowSetHeight(int height)
		{
			ADXIEWindowSetHeight_EventHandler handler = this.windowSetHeight;
			if (handler != null)
			{
				try
				{
					handler(height);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowSetLeft(int left)
		{
			ADXIEWindowSetLeft_EventHandler handler = this.windowSetLeft;
			if (handler != null)
			{
				try
				{
					handler(left);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowSetResizable(bool resizable)
		{
			ADXIEWindowSetResizable_EventHandler handler = this.windowSetResizable;
			if (handler != null)
			{
				try
				{
					handler(resizable);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowSetTop(int top)
		{
			ADXIEWindowSetTop_EventHandler handler = this.windowSetTop;
			if (handler != null)
			{
				try
				{
					handler(top);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		internal void DoWindowSetWidth(int width)
		{
			ADXIEWindowSetWidth_EventHandler handler = this.windowSetWidth;
			if (handler != null)
			{
				try
				{
					handler(width);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// The status value is passed on as a plain int, with no enum conversion.
		/// </summary>
		internal void DoSetPhishingFilterStatus(int phishingFilterStatus)
		{
			ADXIESetPhishingFilterStatus_EventHandler handler = this.setPhishingFilterStatus;
			if (handler != null)
			{
				try
				{
					handler(phishingFilterStatus);
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}
		/// <summary>
		/// Both the state flags and the mask of valid flags are cast to ADXIEWindowState. Handlers
		/// can use the mask to tell which bits of the state are meaningful.
		/// </summary>
		internal void DoWindowStateChanged(uint dwWindowStateFlags, uint dwValidFlagsMask)
		{
			ADXIEWindowStateChanged_EventHandler handler = this.windowStateChanged;
			if (handler != null)
			{
				try
				{
					handler((ADXIEWindowState)((int)dwWindowStateFlags), (ADXIEWindowState)((int)dwValidFlagsMask));
				}
				catch(Exception ex)
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		}

		/// <summary>
		/// Connects to the host's event connection point for the sink interface whose id comes from
		/// the byte table below. It queues a sink helper that forwards OnQuit to DoOnQuit, then
		/// advises every queued helper, including any added earlier by the event accessors before a
		/// connection point existed.
		/// </summary>
		private void InitEvents(Object hostObj)
		{
			IConnectionPoint icp = null;
			byte[] idp= new byte[16] {0xA0, 0x15, 0xA7, 0x34, 0x87, 0x65, 0xD0, 0x11, 0x92, 0x4A, 0x00, 0x20, 0xAF, 0xC7, 0xAC, 0x4D}; // IID_DWebBrowserEvents2
			Guid iidSink = new Guid(idp);

			// The cast throws InvalidCastException if hostObj does not implement
			// IConnectionPointContainer. In that case no connection point is stored.
			this.m_ConnectionPointContainer = (IConnectionPointContainer)hostObj;
			this.m_ConnectionPointContainer.FindConnectionPoint(ref iidSink, out icp);
			this.m_ConnectionPoint = icp;
			
			if (this.m_ConnectionPoint != null)
			{
				int iCookie;
				int iEventSinkHelpersCount;
				ADXIEWebBrowserEvents2_SinkHelper oSinkHelper;
				
				ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEWebBrowserEvents2_SinkHelper();
				// This helper carries only the OnQuit delegate, so every host gets a quit
				// notification that leads to RemoveEvents.
				_Module_ADXIEWebBrowserEvents2_SinkHelper.m_OnQuitDelegate = new ADXIEOnQuitEventHandler_Internal(this.DoOnQuit);
				this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
				int i = 0;
				iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
				// The loop assumes at least one helper is present, which holds because one was
				// added just above. Each helper stores its own cookie so it can later be unadvised
				// individually.
				while (true)
				{
					iCookie = 0;
					oSinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
					this.m_ConnectionPoint.Advise(oSinkHelper, out iCookie);
					oSinkHelper.m_dwCookie = iCookie;
					i++;
					if (i >= iEventSinkHelpersCount) 
						break;
				}
			}
		}
		
		/// <summary>
		/// Unadvises every queued helper by its cookie, ignoring failures, then releases the
		/// connection point and clears the field. The helpers stay in m_aEventSinkHelpers, so a
		/// later InitEvents advises them again.
		/// </summary>
		private void RemoveEvents()
		{
			if (this.m_ConnectionPoint != null)
			{
				int i = 0;
				int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
				if (this.m_aEventSinkHelpers.Count > 0)
				{
					while (true)
					{
						try
						{
							ADXIEWebBrowserEvents2_SinkHelper sinkHelper = (ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						}
						catch
						{
						}
						i++;
						if (i >= iEventSinkHelpersCount) 
							break;
					}
				}
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
			}
		}

        #region ADXIEWebBrowserEvents Implementation

        /// <summary>
        /// Each subscription gets its own sink helper holding just this delegate. If the host is
        /// already connected, the helper is advised at once; otherwise InitEvents advises it later.
        /// Once the list has been set to null by a final removal, new subscriptions are dropped
        /// silently.
        /// </summary>
        event ADXIEBeforeNavigate2EventHandler_Internal ADXIEWebBrowserEvents_Event.BeforeNavigate2
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    _Module_ADXIEWebBrowserEvents2_SinkHelper.m_BeforeNavigate2Delegate = value;
                    this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        this.m_ConnectionPoint.Advise(_Module_ADXIEWebBrowserEvents2_SinkHelper, out iCookie);
                        _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            // Finds the first helper holding an equal delegate, removes it and unadvises it when
            // it has a cookie. If it was the only helper in the list, the connection point is
            // released and both the connection point and the list are nulled, which ends all event
            // delivery for this module.
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int i = 0;
                    int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
                    if (iEventSinkHelpersCount > 0)
                    {
                        while (true)
                        {
                            ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = (ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((_Module_ADXIEWebBrowserEvents2_SinkHelper.m_BeforeNavigate2Delegate != null) && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_BeforeNavigate2Delegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                if (this.m_ConnectionPoint != null && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(_Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // When other helpers remain, removal stops here and the connection
                                // point stays alive for them.
                                if (iEventSinkHelpersCount > 1)
                                    break;
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                return;
                            }
                            i++;
                            if (i >= iEventSinkHelpersCount) 
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same subscribe and unsubscribe scheme as BeforeNavigate2, but the delegate is stored in
        /// m_ClientToHostWindowDelegate.
        /// </summary>
        event ADXIEClientToHostWindowEventHandler_Internal ADXIEWebBrowserEvents_Event.ClientToHostWindow
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    _Module_ADXIEWebBrowserEvents2_SinkHelper.m_ClientToHostWindowDelegate = value;
                    this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        this.m_ConnectionPoint.Advise(_Module_ADXIEWebBrowserEvents2_SinkHelper, out iCookie);
                        _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int i = 0;
                    int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
                    if (iEventSinkHelpersCount > 0)
                    {
                        while (true)
                        {
                            ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = (ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((_Module_ADXIEWebBrowserEvents2_SinkHelper.m_ClientToHostWindowDelegate != null) && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_ClientToHostWindowDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                if (this.m_ConnectionPoint != null && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(_Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (iEventSinkHelpersCount > 1)
                                    break;
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                return;
                            }
                            i++;
                            if (i >= iEventSinkHelpersCount) 
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same scheme as BeforeNavigate2, but the delegate is stored in
        /// m_CommandStateChangeDelegate.
        /// </summary>
        event ADXIECommandStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.CommandStateChange
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    _Module_ADXIEWebBrowserEvents2_SinkHelper.m_CommandStateChangeDelegate = value;
                    this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        this.m_ConnectionPoint.Advise(_Module_ADXIEWebBrowserEvents2_SinkHelper, out iCookie);
                        _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int i = 0;
                    int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
                    if (iEventSinkHelpersCount > 0)
                    {
                        while (true)
                        {
                            ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = (ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((_Module_ADXIEWebBrowserEvents2_SinkHelper.m_CommandStateChangeDelegate != null) && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_CommandStateChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                if (this.m_ConnectionPoint != null && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(_Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                if (iEventSinkHelpersCount > 1)
                                    break;
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                return;
                            }
                            i++;
                            if (i >= iEventSinkHelpersCount) 
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same scheme as BeforeNavigate2, but the delegate is stored in
        /// m_DocumentCompleteDelegate.
        /// </summary>
        event ADXIEDocumentCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DocumentComplete
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    _Module_ADXIEWebBrowserEvents2_SinkHelper.m_DocumentCompleteDelegate = value;
                    this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        this.m_ConnectionPoint.Advise(_Module_ADXIEWebBrowserEvents2_SinkHelper, out iCookie);
                        _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int i = 0;
                    int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
                    if (iEventSinkHelpersCount > 0)
                    {
                        while (true)
                        {
                            ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = (ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((_Module_ADXIEWebBrowserEvents2_SinkHelper.m_DocumentCompleteDelegate != null) && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_DocumentCompleteDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                if (this.m_ConnectionPoint != null && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(_Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // As in the other remove accessors, releasing the last helper also
                                // nulls m_aEventSinkHelpers. Any later add accessor then does
                                // nothing.
                                if (iEventSinkHelpersCount > 1)
                                    break;
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                return;
                            }
                            i++;
                            if (i >= iEventSinkHelpersCount) 
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Same scheme as BeforeNavigate2, but the delegate is stored in m_DownloadBeginDelegate.
        /// </summary>
        event ADXIEDownloadBeginEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadBegin
        {
            add
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = new ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper();
                    _Module_ADXIEWebBrowserEvents2_SinkHelper.m_DownloadBeginDelegate = value;
                    this.m_aEventSinkHelpers.Add(_Module_ADXIEWebBrowserEvents2_SinkHelper);
                    if (this.m_ConnectionPoint != null)
                    {
                        int iCookie = 0;
                        this.m_ConnectionPoint.Advise(_Module_ADXIEWebBrowserEvents2_SinkHelper, out iCookie);
                        _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie = iCookie;
                    }
                }
            }
            remove
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int i = 0;
                    int iEventSinkHelpersCount = this.m_aEventSinkHelpers.Count;
                    if (iEventSinkHelpersCount > 0)
                    {
                        while (true)
                        {
                            ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper _Module_ADXIEWebBrowserEvents2_SinkHelper = (ADXIEModule.ADXIEWebBrowserEvents2_SinkHelper)this.m_aEventSinkHelpers[i];
                            if ((_Module_ADXIEWebBrowserEvents2_SinkHelper.m_DownloadBeginDelegate != null) && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_DownloadBeginDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                if (this.m_ConnectionPoint != null && _Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie != 0) this.m_ConnectionPoint.Unadvise(_Module_ADXIEWebBrowserEvents2_SinkHelper.m_dwCookie);
                                // A remaining helper, such as the OnQuit helper queued by
                                // InitEvents, keeps the connection point alive past this removal.
                                if (iEventSinkHelpersCount > 1)
                                    break;
                                if (this.m_ConnectionPoint != null) Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                return;
                            }
                            i++;
                            if (i >= iEventSinkHelpersCount) 
                                break;
                        }
                    }
                }
            }
        }

        #endregion ADXIEWebBrowserEvents Implemenation
    }
    #endregion
}
