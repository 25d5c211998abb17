/*
 * Manages the lifetime of an Internet Explorer add-on module, from construction through attaching
 * to a browser site to teardown. When IE calls IObjectWithSite.SetSite, the module asks the site
 * for the browser object and registers itself as its thread's entry in CurrentInstance. If another
 * module already held that entry, it takes over that module's bar and toolbar objects first. It
 * then copies context-menu registrations from the machine to the user registry, wires browser
 * events, creates a messaging window, raises OnConnect, collects keyboard shortcuts and can
 * install keyboard hooks. A changed site raises OnDisconnect, releases the COM references and
 * disposes the module, and Dispose undoes the hooks, registry copies, handles and child
 * components.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.IE
{
	public partial class ADXIEModule : Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
	{
		/// <summary>
		/// Main window of the current process, captured by SetSite when a browser object is
		/// obtained.
		/// </summary>
		private IntPtr hwndParent;
		/// <summary>
		/// First child window of class InternetToolbarHost under hwndParent; zero until SetSite
		/// finds one.
		/// </summary>
		private IntPtr hwndMainToolbar;
		private string moduleName;
		private ADXIELoadBehavior loadBehavior;
		private string onDemandType;
		/// <summary>
		/// Window procedure replaced by WindowProc; every message is chained to it, and it is
		/// restored on WM_NCDESTROY.
		/// </summary>
		private IntPtr oldWndProc;
		/// <summary>
		/// Window procedure replaced by WindowProcParent, chained to and restored the same way as
		/// oldWndProc.
		/// </summary>
		private IntPtr oldWndProcParent;
		/// <summary>
		/// Command ID of the button built by getButton, used to detect whether the toolbar already
		/// holds that button.
		/// </summary>
		private uint BUTTON_CID = 1000;
		private bool createVersionKey = true; 
		/// <summary>
		/// Parsed from strManagedCategoryGuid in both constructors.
		/// </summary>
		private Guid s_ManagedCategoryGuid;

		#region Events

		/// <summary>
		/// Each add stores the handler in windowSetHeight and subscribes DoWindowSetHeight to the
		/// same-named event of the browser-event interface this class implements, and each remove
		/// undoes one of each. Delegate removal matches on target and method, so the counts stay
		/// paired. Locking on the instance keeps the two updates together.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires when the object changes its height.")]
		public event ADXIEWindowSetHeight_EventHandler WindowSetHeight
		{
			add
			{
				lock (this)
				{
					windowSetHeight += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetHeight += 
						new ADXIEWindowSetHeightEventHandler_Internal(
						this.DoWindowSetHeight);
				}
			}
			remove
			{
				lock (this)
				{
					windowSetHeight -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetHeight -= 
						new ADXIEWindowSetHeightEventHandler_Internal(
						this.DoWindowSetHeight);
				}
			}
		}

		/// <summary>
		/// Pairs handler storage with DoWindowSetLeft subscriptions, as WindowSetHeight does.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires when the object changes its left position.")]
		public event ADXIEWindowSetLeft_EventHandler WindowSetLeft
		{
			add
			{
				lock (this)
				{
					windowSetLeft += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetLeft += 
						new ADXIEWindowSetLeftEventHandler_Internal(
						this.DoWindowSetLeft);
				}
			}
			remove
			{
				lock (this)
				{
					windowSetLeft -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetLeft -= 
						new ADXIEWindowSetLeftEventHandler_Internal(
						this.DoWindowSetLeft);
				}
			}
		}

		/// <summary>
		/// Pairs handler storage with DoWindowSetResizable subscriptions under the instance lock.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires to indicate whether the host window should allow resizing " +
		"of the object.")]
		public event ADXIEWindowSetResizable_EventHandler WindowSetResizable
		{
			add
			{
				lock (this)
				{
					windowSetResizable += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetResizable += 
						new ADXIEWindowSetResizableEventHandler_Internal(
						this.DoWindowSetResizable);
				}
			}
			remove
			{
				lock (this)
				{
					windowSetResizable -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetResizable -= 
						new ADXIEWindowSetResizableEventHandler_Internal(
						this.DoWindowSetResizable);
				}
			}
		}

		/// <summary>
		/// Pairs handler storage with DoWindowSetTop subscriptions under the instance lock.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires when the object changes its top position.")]
		public event ADXIEWindowSetTop_EventHandler WindowSetTop
		{
			add
			{
				lock (this)
				{
					windowSetTop += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetTop += 
						new ADXIEWindowSetTopEventHandler_Internal(
						this.DoWindowSetTop);
				}
			}
			remove
			{
				lock (this)
				{
					windowSetTop -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetTop -= 
						new ADXIEWindowSetTopEventHandler_Internal(
						this.DoWindowSetTop);
				}
			}
		}

		/// <summary>
		/// Pairs handler storage with DoWindowSetWidth subscriptions under the instance lock.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires when the object changes its width.")]
		public event ADXIEWindowSetWidth_EventHandler WindowSetWidth
		{
			add
			{
				lock (this)
				{
					windowSetWidth += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetWidth += 
						new ADXIEWindowSetWidthEventHandler_Internal(
						this.DoWindowSetWidth);
				}
			}
			remove
			{
				lock (this)
				{
					windowSetWidth -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetWidth -= 
						new ADXIEWindowSetWidthEventHandler_Internal(
						this.DoWindowSetWidth);
				}
			}
		}
		
		/// <summary>
		/// Pairs handler storage with DoSetPhishingFilterStatus subscriptions under the instance
		/// lock.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires to indicate the progress and status of Microsoft Phishing " +
		"Filter analysis of the current webpage.")]
		public event ADXIESetPhishingFilterStatus_EventHandler SetPhishingFilterStatus
		{
			add
			{
				lock (this)
				{
					setPhishingFilterStatus += value;
					((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus += 
						new ADXIESetPhishingFilterStatusEventHandler_Internal(
						this.DoSetPhishingFilterStatus);
				}
			}
			remove
			{
				lock (this)
				{
					setPhishingFilterStatus -= value;
					((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus -= 
						new ADXIESetPhishingFilterStatusEventHandler_Internal(
						this.DoSetPhishingFilterStatus);
				}
			}
		}

		/// <summary>
		/// Pairs handler storage with DoWindowStateChanged subscriptions under the instance lock.
		/// </summary>
		[Category("ObroVik IE Application"), 
		Description(" Fires when the visibility state of a content window, such as " +
		"the browser window or a tab, changes.")]
		public event ADXIEWindowStateChanged_EventHandler WindowStateChanged
		{ 
			add
			{
				lock (this)
				{
					windowStateChanged += value;
					((ADXIEWebBrowserEvents_Event)this).WindowStateChanged += 
						new ADXIEWindowStateChangedEventHandler_Internal(
						this.DoWindowStateChanged);
				}
			}
			remove
			{
				lock (this)
				{
					windowStateChanged -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowStateChanged -= 
						new ADXIEWindowStateChangedEventHandler_Internal(
						this.DoWindowStateChanged);
				}
			}
		}

		/// <summary>
		/// Synchronized accessors lock the instance while combining into or removing from da.
		/// SetSite invokes the handlers with the module and the creating thread's ID, after the
		/// messaging window exists.
		/// </summary>
		[Category("ObroVik IE Module"), 
		Description(" Occurs when IE loads your add-on.")]
		public event ADXIEConnect_EventHandler OnConnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.da = (ADXIEConnect_EventHandler)
					MulticastDelegate.Combine(this.da, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.da = (ADXIEConnect_EventHandler)
					 MulticastDelegate.Remove(this.da, value); }
		}

		/// <summary>
		/// SetSite invokes these handlers when the site changes while a browser object is held,
		/// unless inactiveInWE is set.
		/// </summary>
		[Category("ObroVik IE Module"), 
		Description(" Occurs when IE unloads your add-on.")]
		public event System.EventHandler OnDisconnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.db = (System.EventHandler)
					MulticastDelegate.Combine(this.db, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.db = (System.EventHandler)
					 MulticastDelegate.Remove(this.db, value); }
		}

		/// <summary>
		/// Handlers are combined into dc under the same synchronized locking as OnConnect.
		/// </summary>
		[Browsable(true)]
		[Category("ObroVik IE Module")]
		[Description("Occurs after the SendMessage method is called.")]
		public event ADXIESendMessage_EventHandler OnSendMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.dc = (ADXIESendMessage_EventHandler)
					MulticastDelegate.Combine(this.dc, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.dc = (ADXIESendMessage_EventHandler)
					 MulticastDelegate.Remove(this.dc, value); }
		}

		/// <summary>
		/// Handlers are kept in dd. SetSite passes exceptions thrown by OnConnect and OnDisconnect
		/// handlers to DoError, wrapped in ADXIEExternalException.
		/// </summary>
		[Browsable(true)]
		[Category("ObroVik IE Module"), 
		Description(" Occurs when an exception fires in the code of ADXIEModule event handlers.")]
		public event ADXIEError_EventHandler OnError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.dd = (ADXIEError_EventHandler)
					MulticastDelegate.Combine(this.dd, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.dd = (ADXIEError_EventHandler)
					 MulticastDelegate.Remove(this.dd, value); }
		}
		#endregion

		#region Common

		/// <summary>
		/// Sets defaults before InitializeComponent creates the collections. The Guid constructor
		/// throws if strManagedCategoryGuid is not a valid GUID string.
		/// </summary>
		public ADXIEModule()
		{
			hwndParent = IntPtr.Zero;
			hwndMainToolbar = IntPtr.Zero;
			moduleName = String.Empty;
			loadBehavior = ADXIELoadBehavior.lbLoadAtStartup;
			onDemandType = String.Empty;
			oldWndProc = IntPtr.Zero;
			oldWndProcParent = IntPtr.Zero;
			s_ManagedCategoryGuid = new Guid(strManagedCategoryGuid);
			InitializeComponent();
		}
		
		/// <summary>
		/// Runs the same initialization as the parameterless constructor.
		/// </summary>
		public ADXIEModule(System.ComponentModel.IContainer container)
        {
			hwndParent = IntPtr.Zero;
			hwndMainToolbar = IntPtr.Zero;
			moduleName = String.Empty;
			loadBehavior = ADXIELoadBehavior.lbLoadAtStartup;
			onDemandType = String.Empty;
			oldWndProc = IntPtr.Zero;
			oldWndProcParent = IntPtr.Zero;
			s_ManagedCategoryGuid = new Guid(strManagedCategoryGuid);
			InitializeComponent();
		}

		/// <summary>
		/// The disposed flag makes the cleanup run only once, though SetSite can reach Dispose both
		/// for this module and for a replaced module on the same thread. Unhooking happens before
		/// the delegate handles are freed. Otherwise a hook could still call into a delegate that
		/// the collector is free to reclaim.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !disposed)
			{
				disposed = true;
				try
				{
					// CurrentInstance is keyed by thread ID, so this removes whatever module is
					// registered for the creating thread.
					if (ADXIEModule.CurrentInstance != null)
					{
						ADXIEModule.CurrentInstance.Remove(currentThread);
					}
					if (bars != null)
					{
						bars.Dispose();
					}
					if (toolbars != null)
					{
						toolbars.Dispose();
					}
					if (commands != null)
					{
						commands.Dispose();
					}
					// For each captioned command that still has a machine-wide MenuExt key,
					// deletes the per-user copy that SetSite created. Passing false to
					// DeleteSubKey means a missing key raises no error.
					if (menuCommands != null)
					{
						if (menuCommands.Count > 0)
						{
							foreach (ADXIEContextMenuCommandItem cmd in menuCommands)
							{
								if (!string.IsNullOrEmpty(cmd.Caption))
								{
									using (ADXRegistry rK = ADXRegistry.LocalMachine.OpenKey(@"SOFTWARE\Microsoft\Internet Explorer\MenuExt\" +
										cmd.Caption, false))
									{
										if (rK.CurrentKey != null)
										{
											using (ADXRegistry key = ADXRegistry.CurrentUser.OpenKey(@"SOFTWARE\Microsoft\Internet Explorer\MenuExt", true))
											{
												if (key.CurrentKey != null)
												{
													key.CurrentKey.DeleteSubKey(cmd.Caption, false);
												}
											}
										}
									}
								}
							}
						}
						menuCommands.Dispose();
					}
					crlByShortcut.Clear();
					m_aEventSinkHelpers.Clear();
					if (nativeWindow != null)
					{
						nativeWindow.Dispose();
					}
					// Each hook handle is zeroed after unhooking, so the handle is not released
					// twice.
					if (hostWndHook != 0)
					{
						Win32.UnhookWindowsHookEx(hostWndHook);
						hostWndHook = 0;
					}
					if (currentWndHook != 0)
					{
						Win32.UnhookWindowsHookEx(currentWndHook);
						currentWndHook = 0;
					}
					// These handles kept the hook delegates reachable while unmanaged code held
					// only their function pointers.
					if (this.keyboardProcHandle1.IsAllocated)
					{
						keyboardProcHandle1.Free();
					}
					if (this.keyboardProcHandle2.IsAllocated)
					{
						keyboardProcHandle2.Free();
					}
					if (this.sendAsyncProcHandle.IsAllocated)
					{
						sendAsyncProcHandle.Free();
					}
					// GetContainer returns null unless overridden. Each component is removed
					// before it is disposed, so index 0 always names the next remaining component.
					if(this.GetContainer() != null)
					{
						IComponent c;
						while (this.GetContainer().Components.Count > 0)
						{
							try
							{
								c = this.GetContainer().Components[0];
								this.GetContainer().Remove(c);
								c.Dispose();
							}
							catch{}
						}
					}
				}
				finally
				{ 	// should suppress finalize
					// In the finally block so that finalization is suppressed even when a cleanup
					// step throws.
					System.GC.SuppressFinalize(this);
				}
			}
			// Runs on every call, including repeated calls and calls with disposing false.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Records the creating thread, which keys CurrentInstance and is the thread SetSite hooks.
		/// It also creates the shortcut map, the sink list and the four item collections that
		/// Dispose later releases.
		/// </summary>
		private void InitializeComponent()
		{
			this.currentThread = Win32.GetCurrentThreadId();
			this.m_aEventSinkHelpers = new ArrayList();
			this.crlByShortcut = new SortedList();

			this.bars = new ADXIEBarCollection(this);
			this.toolbars = new ADXIEToolBarCollection(this);
			this.commands = new ADXIECommandCollection(this);
			this.menuCommands = new ADXIEContextMenuCommandCollection(this);
		}

		/// <summary>
		/// Default lbLoadAtStartup matches the value set in both constructors.
		/// </summary>
		[Description("Returns or sets the load behavior of the add-on.")]
		[Category("ObroVik IE Module")]
		[Browsable(true)]
		[DefaultValue(ADXIELoadBehavior.lbLoadAtStartup)]
		[TypeConverter(typeof(ADXIELoadBehaviorConvertor))]
		public ADXIELoadBehavior LoadBehavior
		{
			get{ return loadBehavior; }
			set{ loadBehavior = value; }
		}

		[Description("The type name of a toolbar or explorer bar which loads the add-on on " +
		"demand. Only makes sense when ADXIEModule.LoadBehaivior is ADXIELoadBehavior.lbLoadOnDemand.")]
		[Editor(typeof(ADXIEItemTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("ObroVik IE Module")]
		[DefaultValue("")]
		[Browsable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(ADXIEForCheckingPurposesConverter))]
		public string LoadOnBehalfOf
		{
			// Stored as given; the shown code does not check it against LoadBehavior.
			get{ return onDemandType; }
			set{ onDemandType = value; }
		}

		[Description("Returns an ADXIECommandCollection which contains commands for the " +
		"Command Bar toolbar in IE.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("ObroVik IE Module")]
		[Browsable(true)]
		public ADXIECommandCollection Commands
		{
			get { return commands; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("ObroVik IE Module")]
		[Browsable(true)]
		[Description("Returns an ADXIEContextMenuCommandCollection which contains commands for the context menu " +
		"in IE.")]
		public ADXIEContextMenuCommandCollection ContextMenu
		{
			get{ return menuCommands; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("ObroVik IE Module")]
		[Browsable(true)]
		[Description("Returns an ADXIEBarCollection which contains Internet Explorer bars.")]
		public ADXIEBarCollection Bars
		{
			get { return bars; }
		}

		[Description("Returns an ADXIEToolBarCollection collection of Internet Explorer toolbars.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("ObroVik IE Module")]
		[Browsable(true)]
		public ADXIEToolBarCollection ToolBars
		{
			get { return toolbars; }
		}

		[Description("Returns or sets the name of the module.")]
		[Category("ObroVik IE Module")]
		[DefaultValue("")]
		[Browsable(true)]
		public string ModuleName
		{
			// Null or empty values are ignored, so the previous name stays. The name prefixes the
			// messaging window title, such as "Mod_" followed by a braced GUID.
			set { if (!string.IsNullOrEmpty(value)) { moduleName = value; } }
			get { return moduleName; }
		}

		[Description("Returns or sets a booleanvalue specifying if keyboard shortcuts are processed by the add-on.")]
		[Category("ObroVik IE Module")]
		[DefaultValue(false)]
		[Browsable(true)]
		public bool HandleShortcuts
		{
			// SetSite checks this when it obtains a browser, to decide whether to install the
			// keyboard hooks.
			set { this.handleShortcuts = value; }
			get { return this.handleShortcuts; }
		}

		[Browsable(false)]
		public object IEObj { get { return ieObj; } }

		/// <summary>
		/// Each read releases the document object returned by the previous read and fetches a new
		/// one through late-bound access to the browser's Document property. An object returned by
		/// an earlier read is released by the next read. Returns null while no browser object is
		/// held.
		/// </summary>
		[Browsable(false)]
		public object HTMLDocumentObj
		{
			get
			{
				if (ieObj != null)
				{
					if (htmlDocObj != null)
					{
						try
						{
							Marshal.ReleaseComObject(htmlDocObj);
						}
						catch { }
						finally
						{ htmlDocObj = null; }
					}
					htmlDocObj = ieObj.GetType().InvokeMember("Document",
						BindingFlags.GetProperty, null, ieObj, null);
					return htmlDocObj;
				}
				return null;
			}
		}

		[Browsable(false)]
		public IntPtr NativeWindowHandle
		{
			// Zero until SetSite has created the messaging window.
			get
			{
				if(nativeWindow != null) 
                        return nativeWindow.Handle;
				else
				{
 					return IntPtr.Zero;
				}
			}
		}

		[Browsable(false)]
		public int ThreadID { get { return currentThread; } }

        /// <summary>
        /// Returns the Win32 parent window of the given handle.
        /// </summary>
        private IntPtr GetToolBarParentHWND(IntPtr hwnd)
        {
            return Win32.GetParent(hwnd);
        }

        /// <summary>
        /// Walks the child windows of the process's main window and keeps the first ToolbarWindow32
        /// whose text is "Command Bar". Returning false from the callback stops the enumeration.
        /// The result is zero if no window matches. The 256-character buffer is reused for both the
        /// class name and the window text.
        /// </summary>
        private IntPtr GetToolBarHWND()
        {
            IntPtr hwndToolbar = IntPtr.Zero;
            Win32.EnumChildWindows(Process.GetCurrentProcess().MainWindowHandle,
                delegate(IntPtr hWndEnum, IntPtr param)
                    {
                        StringBuilder className = new StringBuilder(256);
                        Win32.GetClassName(hWndEnum, className, className.Capacity);
                        if (Globals.CompareADXStrings(className.ToString(),
                            "ToolbarWindow32"))
                        {
                            Win32.GetWindowText(hWndEnum, className, className.Capacity);
                            if (Globals.CompareADXStrings(className.ToString(), "Command Bar"))
                            {
                                hwndToolbar = hWndEnum;
                                return false;
                            }
                        }
                        return true;
                    }, IntPtr.Zero);
            return hwndToolbar;
        }

		/// <summary>
		/// Builds a toolbar button with command ID BUTTON_CID and the caption "Button", which is
		/// copied into unmanaged global memory. The style and state bits are set from literal
		/// values.
		/// </summary>
		private Win32.TBBUTTON getButton()
		{
			Win32.TBBUTTON btn = new Win32.TBBUTTON();
			btn.fsStyle = 0x40;
			btn.iString = Marshal.StringToHGlobalAuto("Button").ToInt32();
			btn.idCommand = (int)BUTTON_CID;
			btn.fsState = 0x15;
			return btn;
		}

		/// <summary>
		/// Subclass procedure for a toolbar window. On TB_ADDBUTTONSW, if the toolbar has no button
		/// with BUTTON_CID, it appends getButton's button to the incoming array and hands the
		/// enlarged copy to the original procedure. Example: with wParam 3, the post-increment
		/// reads 3 structures, then wParam becomes 4. Entries 0 to 2 are copied and entry 3 gets
		/// the new button.
		/// </summary>
		private int WindowProc(IntPtr hwnd, uint msg, uint wParam, int lParam)
		{
			// Writes the message number in hex, for example 0x111 as "111".
			Trace.WriteLine(String.Format("{0:x}", msg));
			switch (msg)
			{
				case Win32.TB_ADDBUTTONSW:
				{
					if (Win32.SendMessage(hwnd, Win32.TB_COMMANDTOINDEX, BUTTON_CID,
						0) == -1)
					{
						object[] btns = MarshalEx.PtrToStructureArray(new IntPtr(lParam),
							typeof(Win32.TBBUTTON), (int)wParam++);
						object[] btns2 = new object[wParam];
						for (int i = 0; i < wParam - 1; i++)
							btns2[i] = btns[i];
						btns2[wParam - 1] = getButton();
						
                        // The enlarged array goes into fresh COM task memory, and lParam is
                        // redirected to it for the chained call.
                        lParam = (int)Marshal.AllocCoTaskMem((int)(wParam * 
							Marshal.SizeOf(typeof(Win32.TBBUTTON)))).ToInt32();
						MarshalEx.StructureArrayToPtr(new IntPtr(lParam), btns2);
					}
                    break;
				}
				// Puts the original procedure back before the window's final message is forwarded
				// to it.
				case Win32.WM_NCDESTROY:
					Win32.SetWindowLong(hwnd, Win32.GWL_WNDPROC, oldWndProc);
					break;
			}
    		return Win32.CallWindowProc(oldWndProc, hwnd, msg, wParam, lParam);
		}

		/// <summary>
		/// Subclass procedure for the toolbar's parent. On TBN_GETBUTTONINFO for item 1, it fills
		/// the notification with getButton's button and writes it back. It then returns 1 without
		/// calling the original procedure. cchText is 6, the length of "Button". All other messages
		/// are chained to oldWndProcParent.
		/// </summary>
		private int WindowProcParent(IntPtr hwnd, uint msg, uint wParam, int lParam)
		{
			switch (msg)
			{
                case Win32.WM_COMMAND:
					break;
				case Win32.WM_NOTIFY:
				{
					// Only the header is read first, so that the notification code can choose
					// whether to read the larger NMTOOLBAR structure.
					Win32.NMHDR nmhdr = new Win32.NMHDR();
					Marshal.PtrToStructure(new IntPtr(lParam), nmhdr);
					if (nmhdr.code == Win32.TBN_DROPDOWN)
					{
						Win32.NMTOOLBAR tb = (Win32.NMTOOLBAR)Marshal.PtrToStructure(
							new IntPtr(lParam), typeof(Win32.NMTOOLBAR));
						if (tb.iItem == BUTTON_CID)
						{
							;
						}
					}
					else if (nmhdr.code == Win32.TBN_GETBUTTONINFO)
					{
						Win32.NMTOOLBAR tb = (Win32.NMTOOLBAR)Marshal.PtrToStructure(
							new IntPtr(lParam), typeof(Win32.NMTOOLBAR));
						IntPtr tt = new IntPtr(tb.tbButton.iString);
						string strT = Marshal.PtrToStringAuto(tt);
						if (tb.iItem == 1)
						{
							Win32.TBBUTTON button = getButton();
							tb.tbButton = button;
							tb.cchText = 6;
							tb.pszText = new IntPtr(button.iString);

							Marshal.StructureToPtr(tb, new IntPtr(lParam), true);
							return 1;
						}
					}
					break;
				}
				case Win32.WM_NCDESTROY:
					Win32.SetWindowLong(hwnd, Win32.GWL_WNDPROC, oldWndProcParent);
					break;
			}
			return Win32.CallWindowProc(oldWndProcParent, hwnd, msg, wParam, lParam);
		}

		/// <summary>
		/// Posts rather than sends, so the call returns before the messaging window handles the
		/// message. Before SetSite has created nativeWindow, the call throws
		/// NullReferenceException.
		/// </summary>
		public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
		{
			Win32.PostMessage(nativeWindow.Handle, (uint)message, wParam, lParam);
		}

		/// <summary>
		/// Returns null here. With a null container, SetSite collects no shortcuts and Dispose
		/// disposes no components.
		/// </summary>
		public virtual IContainer GetContainer()
		{
			return null;
		}

		void IObjectWithSite.SetSite(object site)
		{
			// A different site, including null, first disconnects. It raises OnDisconnect,
			// releases the old site, document and browser, and disposes the module. Passing the
			// same site skips this and still reruns the connection steps below.
			if (site != BandObjectSite)
			{
				if (ieObj != null)
				{
					if (db != null)
					{
						try
						{
							if (!inactiveInWE)
							{
								db(this, EventArgs.Empty);
							}
						}
						catch (Exception ex){ DoError(this, ADXIEExternalException.Wrap(ex)); }
					}
				}
				if (BandObjectSite != null)
				{
					Marshal.ReleaseComObject(BandObjectSite);
				}
				if (currentDoc != null)
				{
					Marshal.ReleaseComObject(currentDoc);
					currentDoc = null;
				}
				if (ieObj != null)
				{
					Marshal.ReleaseComObject(ieObj);
					ieObj = null;
					// Releasing the browser ends the module's life. Later Dispose calls find the
					// disposed flag set and skip the cleanup.
					this.Dispose(true);
				}
			}
			// Sites that do not implement IServiceProviderCOM become null here, so no connection
			// is attempted.
			BandObjectSite = site as IServiceProviderCOM;
            if (BandObjectSite != null)
			{
                Guid SID_SWebBrowserApp = ExplorerGUIDs.IID_IWebBrowserApp;
                Guid IID_IUnknown = ExplorerGUIDs.IID_IUnknown;
				try
				{
					object webBrowser;
					BandObjectSite.QueryService(ref SID_SWebBrowserApp, ref IID_IUnknown, out webBrowser);
					if (webBrowser != null)
					{
						ieObj = webBrowser;
						connected = true;
						// The first module on a thread registers itself. A different registered
						// module passes on its bar and toolbar objects, matched by bar or toolbar
						// type, and is then replaced.
						if (!ADXIEModule.CurrentInstance.Contains(currentThread))
						{
							ADXIEModule.CurrentInstance[currentThread] = this;
						}
						else
						{
							ADXIEModule temp = ADXIEModule.CurrentInstance[currentThread] as ADXIEModule;
							if (!this.Equals(temp))
							{
								try
								{
									if (this.Bars.Count > 0)
									{
										int index;
										foreach (ADXIEBarItem bar in this.Bars)
										{
											index = temp.Bars.IndexOf(bar.BarType);
											if (index >= 0)
											{
												bar.SetBarObj(temp.Bars[index].BarObj);
											}
										}
									}
									if (this.ToolBars.Count > 0)
									{
										int index;
										foreach (ADXIEToolBarItem tb in this.ToolBars)
										{
											index = temp.ToolBars.IndexOf(tb.ToolBarType);
											if (index >= 0)
											{
												tb.SetToolBarObj(temp.ToolBars[index].ToolBarObj);
											}
										}
									}
								}
								finally
								{
									// The old module is disposed before this one is stored. The
									// old module's Dispose removes the thread's entry, so doing
									// the steps in the other order would leave the thread with no
									// registered module.
									temp.Dispose(); 
									ADXIEModule.CurrentInstance[currentThread] = this;
								}
							}
						}
						// For each captioned command registered machine-wide under MenuExt, copies
						// that key to the current user. Empty strings, missing Contexts and a
						// Flags value of 0 are not written.
						if (this.ContextMenu.Count > 0)
						{
							ADXIEContextMenuCommandItem curCmd;
							for (int i = 0; i < this.ContextMenu.Count; i++)
							{
								curCmd = this.ContextMenu[i];
								if (!string.IsNullOrEmpty(curCmd.Caption))
								{
									using (ADXRegistry rK = ADXRegistry.LocalMachine.OpenKey(@"SOFTWARE\Microsoft\Internet Explorer\MenuExt\" +  
										curCmd.Caption, false))
									{
										if (rK.CurrentKey != null)
										{
											// Missing values come back as the supplied defaults:
											// empty strings, null for Contexts and 0 for Flags.
											string strModuleType = (string)rK.CurrentKey.GetValue("ModuleType",string.Empty);
											string strExec = (string)rK.CurrentKey.GetValue(string.Empty, string.Empty);
											byte[] aContexts = (byte[])rK.CurrentKey.GetValue("Contexts", null);
											int iFlags = (int)rK.CurrentKey.GetValue("Flags", 0);

											using (ADXRegistry key = ADXRegistry.CurrentUser.CreateKey(
												@"SOFTWARE\Microsoft\Internet Explorer\MenuExt\" + curCmd.Caption))
											{
												if (key.CurrentKey != null)
												{
													if (!string.IsNullOrEmpty(strModuleType))
													{
														key.CurrentKey.SetValue("ModuleType", strModuleType);
													}
													if (!string.IsNullOrEmpty(strExec))
													{
														key.CurrentKey.SetValue(string.Empty, strExec);
													}
													if (aContexts != null)
													{
														key.CurrentKey.SetValue("Contexts", aContexts);
													}
													if (iFlags > 0)
													{
														key.CurrentKey.SetValue("Flags", iFlags);
													}
												}
											}
										}
									}
								}
							}
						}

						// Browser events are wired before the toolbar search, the messaging window
						// and OnConnect.
						InitEvents(ieObj);
						hwndParent = Process.GetCurrentProcess().MainWindowHandle;
						hwndMainToolbar = IntPtr.Zero;
                        // Keeps the first InternetToolbarHost child of the main window; the
                        // callback returns false to stop once it is found.
                        Win32.EnumChildWindows(hwndParent,
                            delegate(IntPtr hWndEnum, IntPtr param)
                            {
                                StringBuilder className = new StringBuilder(256);
                                Win32.GetClassName(hWndEnum, className, className.Capacity);
                                if (Globals.CompareADXStrings(className.ToString(), 
                                    "InternetToolbarHost"))
                                {
                                    hwndMainToolbar = hWndEnum;
                                    return false;
                                }
                                return true;
                            }, IntPtr.Zero);
						// A new GUID in every name keeps windows from several modules or tabs
						// distinct even when they share a module name.
						this.nativeWindow = new ADXIEModule.InternalMessaging(
							moduleName + "_" +
							System.Guid.NewGuid().ToString("B"), this);

                        // Raised only after nativeWindow exists, so handlers can already call
                        // SendMessage or read NativeWindowHandle.
                        if (da != null)
                        {
                            try
                            {
                                da(this, currentThread);
                            }
                            catch (Exception ex) { DoError(this, ADXIEExternalException.Wrap(ex)); }
                        }
						// Keys are the upper-cased shortcut text. Components with empty text are
						// skipped, and a later component with the same text replaces an earlier
						// one.
						ieComponents = this.GetContainer();
						if (ieComponents != null)
						{
                            Component curComponent;
							for (int i = 0; i < ieComponents.Components.Count; i++)
							{
								curComponent = (ieComponents.Components[i] as Component);
								if(curComponent is ADXIEKeyboardShortcut)
								{
									ADXIEKeyboardShortcut ks = curComponent as ADXIEKeyboardShortcut;
									if (ks.ShortcutText != String.Empty)
									{
										crlByShortcut[Globals.ToUpperADXString(ks.ShortcutText)] = ks;
									}
								}
							}
						}
						if (handleShortcuts)
						{
							// The GCHandles keep the delegates reachable while Windows holds only
							// their function pointers. Dispose frees the handles after unhooking.
							keyboardProc1 = new Win32.KeyboardHookProc(this.GetMsgProc1);
							if (keyboardProc1 != null)
							{
								this.keyboardProcHandle1 = GCHandle.Alloc(keyboardProc1);
							}
							keyboardProc2 = new Win32.KeyboardHookProc(this.GetMsgProc2);
							if (keyboardProc2 != null)
							{
								this.keyboardProcHandle2 = GCHandle.Alloc(keyboardProc2);
							}
							sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);
							if (sendAsyncProc != null)
							{
								sendAsyncProcHandle = GCHandle.Alloc(sendAsyncProc);
							}
							// Returns the ID of the thread that created the main window. When that
							// thread differs from this module's thread, it gets its own hook with
							// the second procedure.
							int hostThread = Win32.GetWindowThreadProcessId(Process.GetCurrentProcess().MainWindowHandle, IntPtr.Zero);
							if (hostThread != currentThread)
							{
								hostWndHook = Win32.SetWindowsHookEx(Win32.WH_KEYBOARD,
									keyboardProc2, IntPtr.Zero, hostThread);
							}
							currentWndHook = Win32.SetWindowsHookEx(Win32.WH_KEYBOARD,
								keyboardProc1, IntPtr.Zero, currentThread);
						}
						// Posted last, so the messaging window receives it only after this setup
						// has finished and the thread's message loop runs.
						Win32.PostMessage(nativeWindow.Handle, 2782, 
							IntPtr.Zero, IntPtr.Zero);
					}
				}
				catch (COMException)
				{
				}
			}
		}
		#endregion
	}
}
