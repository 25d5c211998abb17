/*
 * Hosts a .NET user control as a browser toolbar band and adds a context menu command component.
 * The host passes its site to SetSite. From that site the toolbar queries the browser object,
 * creates an internal messaging window, collects keyboard shortcut components and, if enabled,
 * installs keyboard hooks. GetBandInfo, ShowDW and CloseDW then drive sizing, visibility and
 * teardown. Exceptions from user event handlers are wrapped and routed to DoError. Toolbars and
 * their per-thread module share ADXIEModule.CurrentInstance, keyed by native thread id. The module
 * is created or looked up in InitializeComponent and released in Dispose.
 */
namespace ObroVik.IE
{
#region Usings

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Threading;

#endregion

#region ADXIEToolbar

[ToolboxItem(false)]
[Guid("5BA298A9-FC3C-4183-9913-AFEE81F89DFD")]
[Designer(typeof(IEToolBarDesigner), typeof(IRootDesigner))]
[ComVisible(true)]
[DesignTimeVisible(false)]
public class ADXIEToolbar : ADXIEUserControl, IObjectWithSite, IDeskBand
{
	#region Inner fields

	private const uint ADXWM_SHOW = 2780;
	private const uint ADXWM_CONNECTED = 2781;
	/// <summary>
	/// Win32 keyboard hook type passed to SetWindowsHookEx in SetSite.
	/// </summary>
	private const int WH_KEYBOARD = 2;

	/// <summary>
	/// Makes Dispose run its cleanup once even if called again, for example by CloseDW and then by
	/// a container.
	/// </summary>
	private bool disposed;
	/// <summary>
	/// The site the host passed to SetSite. It is released and replaced whenever a different site
	/// arrives, and GetSite returns it.
	/// </summary>
	private IInputObjectSite BandObjectSite;

	string title = string.Empty;
	/// <summary>
	/// bandID and viewMode only record the last values the host passed to GetBandInfo.
	/// </summary>
	private int bandID = -1;
	private bool shown;
	private int viewMode;

	private bool handleShortcuts;

	/// <summary>
	/// Native thread id captured in InitializeComponent. It keys ADXIEModule.CurrentInstance and
	/// names the thread that always gets a keyboard hook.
	/// </summary>
	private int currentThread;
	private IntPtr hwndParent = IntPtr.Zero;

	/// <summary>
	/// These handles keep the delegates passed to native hook code reachable, so the garbage
	/// collector cannot free them while native code may call them. Dispose frees them.
	/// </summary>
	System.Runtime.InteropServices.GCHandle  keyboardProcHandle1;
	System.Runtime.InteropServices.GCHandle  keyboardProcHandle2;
	System.Runtime.InteropServices.GCHandle sendAsyncProcHandle;
	string moduleName = string.Empty;
	ADXIEToolBarPosition position = ADXIEToolBarPosition.tbpNewRow;
	IContainer ieComponents;
	/// <summary>
	/// Snapshot of the control size taken at the end of each GetBandInfo call.
	/// </summary>
	int startWidth;
	int startHeight;
	/// <summary>
	/// True from a successful browser lookup in SetSite until CloseDW. OnVisibleChanged does
	/// nothing while it is false.
	/// </summary>
	internal bool connected = false;

	/// <summary>
	/// When true, ShowDW posts ADXWM_SHOW instead of showing directly, and SetSite skips
	/// OnDisconnect.
	/// </summary>
	bool hideInWE = false;
	bool noGripper;

	private System.ComponentModel.IContainer components;

	#endregion

	#region Constructors

	public ADXIEToolbar() : base() 
	{
		this.InitializeComponent();
	}

	public ADXIEToolbar(int mode) : base() 
	{
		this.InitializeComponent();
	}

	#endregion

	#region Inner events

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs when IE loads the toolbar.")]
	public event ADXIEConnect_EventHandler OnConnect;

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs when IE unloads the toolbar.")]
	public event EventHandler OnDisconnect;

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs before the toolbar is shown.")]
	public event EventHandler OnBeforeShow;

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs before the toolbar is hidden.")]
	public event EventHandler OnBeforeHide;

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs before the toolbar is destroyed.")]
	public event EventHandler OnBeforeDestroy;
	
	#endregion

	#region SendMessage event

	[Browsable(true), Category("ObroVik IE ToolBar")]
	[Description("Occurs after the SendMessage method is called.")]
	public event ADXIESendMessage_EventHandler OnSendMessage;	
	
	#endregion

	#region Error event

	[Category("ObroVik IE ToolBar")]
	[Description(" Occurs when an exception fires in the code of ADXIEToolBar event handlers.")]
	public event ADXIEError_EventHandler OnError;

	#endregion

	#region CreateParams

	/// <summary>
	/// The window caption is the band title, so the title must be set (InitializeComponent does it)
	/// before the handle is created.
	/// </summary>
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			cp.Caption = this.title;
			return cp;
		}
	}

	#endregion

	#region Public Properties

	[System.ComponentModel.Browsable(false)]
	public object IEObj
	{
		get{ return ieObj;}
	}

	object htmlDocObj = null;
	[System.ComponentModel.Browsable(false)]
	public object HTMLDocumentObj
	{
		// Each read releases the document object returned by the previous read and fetches
		// Document again by late binding. A caller must therefore not keep using an object from an
		// earlier read. Returns null while no browser object is held.
		get
		{
			if(ieObj != null)
			{
				if(htmlDocObj != null)
				{
					try
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(htmlDocObj);
					}
					catch{}
					finally
					{
						htmlDocObj = null;
					}
				}
				htmlDocObj = ieObj.GetType().InvokeMember("Document", BindingFlags.GetProperty, null, ieObj, null);
				return htmlDocObj;
				
			}
			return null;
		}
	}

	#region HandleShortcuts

	[DefaultValue(false)]	
	[Category("ObroVik IE ToolBar")]
	[Description("Returns or sets a boolean value specifying if keyboard shortcuts are processed by the toolbar.")]
	[Browsable(true)]	
	public bool HandleShortcuts
	{
		get{return handleShortcuts;}
		set{handleShortcuts = value;}
	}	
	
	#endregion	
	
	[System.ComponentModel.Browsable(false)]
	public IntPtr ParentHandle
	{
		get { return hwndParent; }
	}	

	#endregion

	#region SendMessage method

	/// <summary>
	/// Despite the name, the message is queued with PostMessage and the call returns before it is
	/// handled.
	/// </summary>
	public void SendMessage(int message, IntPtr wParam, IntPtr lParam)
	{
		Win32.PostMessage(this.nativeWindow.Handle, (uint) message, wParam, lParam);
	}

	#endregion
	
	#region TBInternal methods

	/// <summary>
	/// Fills only the fields whose DBIM bit the host set. For a 300x26 control asked for ACTUAL and
	/// MINSIZE, ptActual becomes (300,26) and ptMinSize becomes (-1,26). The band can then never be
	/// shorter than its current height.
	/// </summary>
	void IDeskBand.GetBandInfo(int bandID, int viewMode, ref DESKBANDINFO info)
	{
		this.bandID = bandID;
		this.viewMode = viewMode;
				
		if ((info.dwMask & DBIM.TITLE) == DBIM.TITLE)
		{
			info.wszTitle = this.title;
		}

		if ((info.dwMask & DBIM.ACTUAL) == DBIM.ACTUAL)
		{
			info.ptActual.Y = this.Size.Height;
			info.ptActual.X = this.Size.Width;
		}

		if ((info.dwMask & DBIM.MAXSIZE) == DBIM.MAXSIZE)
		{
			info.ptMaxSize.X = -1;
			info.ptMaxSize.Y = -1;
		}

		if ((info.dwMask & DBIM.MINSIZE) == DBIM.MINSIZE)
		{
			info.ptMinSize.X = -1;
			info.ptMinSize.Y = this.Height;
		}

		if ((info.dwMask & DBIM.INTEGRAL) == DBIM.INTEGRAL)
		{
			info.ptIntegral.X = 1;
			info.ptIntegral.Y = 1;
		}

		if ((info.dwMask & DBIM.MODEFLAGS) == DBIM.MODEFLAGS)
		{
			info.dwModeFlags = DBIMF.DBIMF_VARIABLEHEIGHT;
		}

		// Clearing the bit tells the host that crBkgnd was not filled in, so it keeps its own
		// background.
		if ((info.dwMask & DBIM.BKCOLOR) == DBIM.BKCOLOR) 
		{
			info.dwMask &= ~DBIM.BKCOLOR;
		}
		
		// These bits are ORed in even when the host did not request MODEFLAGS. tbpNewRow forces
		// the band onto its own row.
		if(this.position == ADXIEToolBarPosition.tbpNewRow)
		{
			info.dwModeFlags |= DBIMF.DBIMF_BREAK;
		}

		if(this.noGripper)
		{
			info.dwModeFlags |= DBIMF.DBIMF_NOGRIPPER;
		}
		
		this.startWidth = this.Width;
		this.startHeight = this.Height;
	}
		
	/// <summary>
	/// Set while ShowDW runs so the Show and Hide calls below do not make OnVisibleChanged post
	/// ADXWM_SHOW back to the messaging window.
	/// </summary>
	bool locked = false;
	/// <summary>
	/// A show request when already shown does nothing, but a hide request always raises
	/// OnBeforeHide and hides. A handler exception is reported through DoError and the Show or Hide
	/// still happens. The finally block ensures locked is cleared even if Show or Hide throws.
	/// </summary>
	void IDeskBand.ShowDW(bool show)
	{
		locked = true;
		try
		{
			if (show)
			{
				if (!shown)
				{
					if(this.hideInWE)
					{
						if(this.nativeWindow != null)
						{
							Win32.PostMessage(this.nativeWindow.Handle, ADXWM_SHOW, IntPtr.Zero, (IntPtr) 0);
						}
					}
					else
					{
						this.shown = true;
						if(OnBeforeShow != null) 
						{
							try 
							{
								OnBeforeShow(this, EventArgs.Empty);
							}
							catch(Exception ex) 
							{
								this.DoError(this, ADXIEExternalException.Wrap(ex));
							}
						}
						this.Show();
					}
				}
			}
			else
			{
				shown = false;
				if(OnBeforeHide != null) 
				{
					try 
					{
						OnBeforeHide(this, EventArgs.Empty);
					}
					catch(Exception ex) 
					{
						this.DoError(this, ADXIEExternalException.Wrap(ex));
					}
				}
				this.Hide();
				
			}
		}
		finally
		{
			locked = false;
		}
	}
	
	/// <summary>
	/// connected is cleared first, so the hide below does not post messages through
	/// OnVisibleChanged. The messaging window is disposed before OnBeforeDestroy, so those handlers
	/// cannot rely on SendMessage.
	/// </summary>
	void IDeskBand.CloseDW(int reserved)
	{
		connected = false;
		((IDeskBand) this).ShowDW(false);

		if (nativeWindow != null) 
		{
			nativeWindow.Dispose();
		}

		if(OnBeforeDestroy != null) 
		{
			try 
			{
				OnBeforeDestroy(this, EventArgs.Empty);
			}
			catch(Exception ex) 
			{
				this.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}
		
		this.Dispose(true);
	}

	/// <summary>
	/// Handles visibility changed by code rather than by the host. When the new Visible value
	/// disagrees with shown, it posts ADXWM_SHOW with lParam 1 to show or 0 to hide, so the change
	/// is reconciled through the messaging window.
	/// </summary>
	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged (e);

		if(this.connected && !locked)
		{
			if(this.Visible)
			{
				if(!this.shown)
				{
					Win32.PostMessage(this.nativeWindow.Handle, ADXWM_SHOW, IntPtr.Zero, (IntPtr) 1);
				}
			}
			else
			{
				if(this.shown)
				{
					Win32.PostMessage(this.nativeWindow.Handle, ADXWM_SHOW, IntPtr.Zero, (IntPtr) 0);
				}
			}
		}
	}


	void IDeskBand.ResizeBorderDW(IntPtr borderRectangle, object toolbarSite, bool reserved)
	{
	}

	/// <summary>
	/// Reading Handle creates the window if needed, which applies the CreateParams caption.
	/// </summary>
	void IDeskBand.GetWindow(out IntPtr hwnd)
	{
		hwnd = this.Handle;
	}

	void IDeskBand.ContextSensitiveHelp(bool enterMode)
	{
	}

	/// <summary>
	/// Override to return the container whose ADXIEKeyboardShortcut components SetSite registers.
	/// With the default null, no shortcuts are collected.
	/// </summary>
	public virtual IContainer GetContainer()
	{
		return null;
	}
	
	/// <summary>
	/// The host calls this with its site on load and with null on unload. On a changed site,
	/// OnDisconnect is raised if a browser object was held, then the old site and browser object
	/// are released. A null or non-IInputObjectSite site leaves the toolbar without a browser
	/// object.
	/// </summary>
	void IObjectWithSite.SetSite(object site)
	{
		if (site != BandObjectSite)
		{						
			if(this.ieObj != null && OnDisconnect != null)
			{
				try 
				{
					if(!this.hideInWE)
					{
						OnDisconnect(this, EventArgs.Empty);
					}
				}
				catch(Exception ex) 
				{
					this.DoError(this, ADXIEExternalException.Wrap(ex));
				}
			}
		    	
			if (BandObjectSite != null)
			{
				Marshal.ReleaseComObject(BandObjectSite);
			}

			if(this.ieObj != null)
			{
				Marshal.ReleaseComObject(this.ieObj);
				ieObj = null;
			}
		}

		BandObjectSite = site as IInputObjectSite;
		if (BandObjectSite != null) 
		{
			// Asks the site's service provider for the browser application as IUnknown. A
			// COMException from any step in this block is swallowed, and setup stops at that
			// point.
			IServiceProviderCOM serviceProvider = (IServiceProviderCOM)BandObjectSite;

			Guid guid = ExplorerGUIDs.IID_IWebBrowserApp;
			Guid guid1 = ExplorerGUIDs.IID_IUnknown;
			try
			{
				object lpUnkDest;
				serviceProvider.QueryService(ref guid, ref guid1, out lpUnkDest);
				if(lpUnkDest != null)
				{					
					this.ieObj = lpUnkDest;
					// A new braced GUID makes the window name unique per instance, for example "My
					// Bar_{...}".
					this.nativeWindow = new InternalMessaging(this.title + "_" + System.Guid.NewGuid().ToString("B"), this);
           			this.connected = true;
					this.InitEvents(this.ieObj);
					// A load-on-demand module that is not yet connected and names this type in
					// LoadOnBehalfOf gets the same site, so it connects together with the toolbar.
					ADXIEModule module = ADXIEModule.CurrentInstance[this.currentThread] as ADXIEModule;
					if(module != null && !module.connected && module.LoadBehavior == ADXIELoadBehavior.lbLoadOnDemand && 
						Globals.CompareADXStrings(module.LoadOnBehalfOf, this.GetType().FullName))
					{
						((IObjectWithSite) module).SetSite(site);
					}
					
					IOleWindow wnd = site as IOleWindow;
					// The host window handle is kept for ParentHandle.
					wnd.GetWindow(out this.hwndParent);

					this.ieComponents = this.GetContainer();
					Component component;
					ADXIEKeyboardShortcut shortcut;
					int i;
					if(this.ieComponents != null)
					{
						for(i= 0; i<this.ieComponents.Components.Count; i++)
						{
							component = this.ieComponents.Components[i] as System.ComponentModel.Component;
							if((component is ADXIEKeyboardShortcut))
							{
								shortcut = component as ADXIEKeyboardShortcut;
								if(shortcut.ShortcutText != string.Empty)
								{	
									// Keys are upper-cased shortcut texts, so a later component
									// with the same text replaces an earlier one, and empty texts
									// are skipped.
									this.shortcuts[Globals.ToUpperADXString(shortcut.ShortcutText)] = shortcut;
								}
							}
						}
					}
					
					// The current thread is always hooked with GetMsgProc1. The thread owning the
					// process main window gets a second hook with GetMsgProc2 only when it is a
					// different thread, which avoids hooking one thread twice.
					if(this.handleShortcuts)
					{
						this.keyboardProc1 = new Win32.KeyboardHookProc(this.GetMsgProc1);
						if(this.keyboardProc1 != null)
						{
							this.keyboardProcHandle1 = System.Runtime.InteropServices.GCHandle.Alloc(this.keyboardProc1);
						}
						
						this.keyboardProc2 = new Win32.KeyboardHookProc(this.GetMsgProc2);
						if(this.keyboardProc2 != null)
						{
							this.keyboardProcHandle2 = System.Runtime.InteropServices.GCHandle.Alloc(this.keyboardProc2);
						}
					
						this.sendAsyncProc = new Win32.SendAsyncProc(this.SendAsyncProcHandler);
						if(this.sendAsyncProc != null)
						{
							this.sendAsyncProcHandle = System.Runtime.InteropServices.GCHandle.Alloc(this.sendAsyncProc);
						}
						
						int iWndThreadID = Win32.GetWindowThreadProcessId(Process.GetCurrentProcess().MainWindowHandle, IntPtr.Zero);
						if(iWndThreadID != this.currentThread)
						{
							this.hostWndHook = Win32.SetWindowsHookEx(WH_KEYBOARD, this.keyboardProc2, IntPtr.Zero, iWndThreadID);
						}
						this.currentWndHook = Win32.SetWindowsHookEx(WH_KEYBOARD, this.keyboardProc1, IntPtr.Zero, this.currentThread);
					}
					// Posted last, so it is handled from the message loop after SetSite has
					// returned and all setup above is in place.
					Win32.PostMessage(this.nativeWindow.Handle, ADXWM_CONNECTED, IntPtr.Zero, IntPtr.Zero);
				}
			}
			catch(System.Runtime.InteropServices.COMException)
			{
			}
		}	
	}

	/// <summary>
	/// Passes the native thread id to OnConnect handlers. Handler exceptions go to DoError.
	/// </summary>
	internal override void DoConnect()
	{	
		if(this.OnConnect != null) 
		{
			try
			{
				this.OnConnect(this, this.currentThread);
			}
			catch(Exception ex) 
			{
				this.DoError(this, ADXIEExternalException.Wrap(ex));
			}	
		}
	}

	/// <summary>
	/// riid is ignored, and the stored site is returned as is.
	/// </summary>
	void IObjectWithSite.GetSite(ref System.Guid riid, out object site)
	{
		site = this.BandObjectSite;
	}
	#endregion

	#region Themed painting
	/// <summary>
	/// When theming is available and active outside design mode, the parent's themed background is
	/// drawn into this control's device context so the band blends with its host. Otherwise default
	/// painting is used. The HDC is released in finally because Graphics cannot be used while it is
	/// held.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs e) 
    {
		if(this.hThemeModule != IntPtr.Zero && !this.DesignMode && IsThemeActive()) 
		{
			Trace.WriteLine("paint: " + DateTime.Now.ToString());

			IntPtr hdc = IntPtr.Zero;
			Win32.RECT rc = new Win32.RECT(0, 0, this.Width, this.Height);
			try 
			{
				hdc = e.Graphics.GetHdc();	
				DrawThemeParentBackground(this.Handle, hdc, ref rc);
				Trace.WriteLine("paint: Ok");
			}
			finally 
			{
				if(hdc != IntPtr.Zero)
				{
					e.Graphics.ReleaseHdc(hdc);			
				}
			}

			return;
		}

		base.OnPaintBackground(e);
	}

	protected override void WndProc(ref System.Windows.Forms.Message m) 
    {
		switch (m.Msg) 
		{				
			// Moving the band changes which part of the parent background lies under it, so the
			// background is repainted at once.
			case 0x0047: // WM_WINDOWPOSCHANGED		
				Graphics gr = null;
				try 
				{
					gr = Graphics.FromHwnd(this.Handle);
					Rectangle rc = new Rectangle(this.Location, this.Size);
					this.InvokePaintBackground(this, new PaintEventArgs(gr, rc));	
				}
				finally 
				{
					gr.Dispose();
				}
				break;
			default: break;
		}

		base.WndProc(ref m);
	}
	
	#endregion
		
	#region Internal handlers

	/// <summary>
	/// OnError handlers run first and may set Handled. Otherwise a dialog is shown, whose text
	/// names the extension module for wrapped handler exceptions and the library for all others.
	/// </summary>
	internal override void DoError(object sender, Exception ex) 
	{
		ADXIEErrorEventArgs e = new ADXIEErrorEventArgs(ex);
		if(this.OnError != null) 
		{
			this.OnError(e);
		}
		if(!e.Handled) 
		{
			string msg;
			if(ex is ADXIEExternalException) 
			{
				msg = string.Format("An error occured in the code of the {0} Browser extension. See 'Details' section to get more detailed information about the error.", this.moduleName);
			}
			else 
			{
				msg = "An error occured in the code of ObroVik library. See 'Details' section to get more detailed information about the error.";
			}
			ADXExceptionManager.ShowDialog(string.Format("{0} error: the Browser extension has fired an exception. ", sender.GetType().FullName), 
				msg, ex, MessageBoxButtons.OK, MessageBoxIcon.Hand, ADXExceptionManager.UserErrorDefaultButton.Default);
		}
	}
	
	/// <summary>
	/// Copies the message id and both parameters into the event args. Handler exceptions go to
	/// DoError.
	/// </summary>
	internal override void DoOnSendMessage(Message msg)
	{
		if(OnSendMessage != null)
		{
			try
			{
				ADXIESendMessageEventArgs data = new ADXIESendMessageEventArgs(msg.Msg, msg.WParam, msg.LParam);
				OnSendMessage(data);
			}
			catch(Exception ex) 
			{
				this.DoError(this, ADXIEExternalException.Wrap(ex));
			}	
		}
	}

	/// <summary>
	/// index is a position in the value list of shortcuts. A bad index or a failing action is
	/// reported through DoError instead of escaping.
	/// </summary>
	internal override void DoShortcutAction(int index)
	{
		try
		{
			ADXIEKeyboardShortcut shortcut = this.shortcuts.GetValueList()[index] as ADXIEKeyboardShortcut;
			shortcut.DoAction();
		}
		catch(Exception ex) 
		{
			this.DoError(this, ADXIEExternalException.Wrap(ex));
		}	
	}
	
	#region InprocServer
	
	/// <summary>
	/// When the CLSID key opens under ClassesRoot, that key is edited, otherwise the per-user
	/// Software\Classes copy. A non-empty MenuText value is copied into the key's default value
	/// before the InprocServer32 path is set.
	/// </summary>
	[ComRegisterFunction]
	internal static void RegisterIEToolBarInternal(Type t)
	{
		bool bClassRoot = false;
		string progid = t.GUID.ToString("B");
		ADXRegistry root = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\" + progid, false);
		try
		{
			if(root.CurrentKey != null)
			{
				bClassRoot = true;
			}
		}
		finally
		{
			if(root != null)
			{
				root.Dispose();				
			}
		}
		
		ADXRegistry key;
		if(bClassRoot)
		{
			key = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\" + progid, true);
			try
			{
				if(key.CurrentKey != null)
				{
					string menuText = (string) key.CurrentKey.GetValue("MenuText", string.Empty);
					if(!(menuText.Length == 0))
					{
						key.CurrentKey.SetValue("", menuText);
					}

					SetInprocServer(key, t);
				}
			}
			finally
			{
				if(key != null)
				{
					key.Dispose();
				}
			}
		}
		else
		{
			key = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID\" + progid, true);
			try
			{
				if(key.CurrentKey != null)
				{
					string menuText = (string) key.CurrentKey.GetValue("MenuText", string.Empty);
					if(!(menuText.Length == 0))
					{
						key.CurrentKey.SetValue("", menuText);
					}

					SetInprocServer(key, t);
				}
			}
			finally
			{
				if(key != null)
				{
					key.Dispose();
				}
			}
		}
	}

	private static void SetInprocServer(ADXRegistry key, Type t)
	{
		using (ADXRegistry ri = ADXRegistry.OpenSubKey(key, "InprocServer32", true))
		{
			if(ri.CurrentKey != null)
			{

				bool bExist = false;
				string adxLoaderDir = string.Empty;
				
				adxLoaderDir = (string) ri.CurrentKey.GetValue("CodeBase", string.Empty);
				if(adxLoaderDir.Length == 0)
				{
					adxLoaderDir = t.Assembly.CodeBase;
				}

				adxLoaderDir = adxLoaderDir.Replace("file:///", string.Empty);
				adxLoaderDir = System.IO.Path.GetDirectoryName(adxLoaderDir);
				string adxLoaderDLL = System.IO.Path.Combine(adxLoaderDir, "adxloader.dll");
				bExist = System.IO.File.Exists(adxLoaderDLL);

				if(!bExist)
				{
					adxLoaderDLL = System.IO.Path.Combine(adxLoaderDir, "adxloader." + t.Assembly.GetName().Name + ".dll");
					bExist = System.IO.File.Exists(adxLoaderDLL);
				}
				if (bExist)
				{
					ri.CurrentKey.SetValue("", adxLoaderDLL);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same ClassesRoot-or-per-user choice as registration, then deletes the whole CLSID
	/// subtree. A failed delete is ignored.
	/// </summary>
	[ComUnregisterFunction]
	internal static void UnregisterIEToolBarInternal(Type t)
	{
		bool bClassRoot = false;
		string progid = t.GUID.ToString("B");
		ADXRegistry root = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\" + progid, false);
		try
		{
			if(root.CurrentKey != null)
			{
				bClassRoot = true;
			}
		}
		finally
		{
			if(root != null)
			{
				root.Dispose();				
			}
		}
		
		ADXRegistry key;
		
		if(bClassRoot)
		{
			key = ADXRegistry.ClassesRoot.OpenKey(@"CLSID", true);
			try
			{
				if(key.CurrentKey != null)
				{
					try
					{
						key.CurrentKey.DeleteSubKeyTree(progid);
					}
					catch{}
				}
			}
			finally
			{
				if(key != null)
				{
					key.Dispose();
				}
			}
		}
		else
		{
			key = ADXRegistry.CurrentUser.OpenKey(@"Software\Classes\CLSID", true);
			try
			{
				if(key.CurrentKey != null)
				{
					try
					{
						key.CurrentKey.DeleteSubKeyTree(progid);		
					}
					catch{}
				}
			}
			finally
			{
				if(key != null)
				{
					key.Dispose();
				}
			}
		}					
	}				
	
	#endregion

	#endregion
	
	#region IDispose pattern implementation

	/// <summary>
	/// Frees the delegate handles, then, while holding a lock on CurrentInstance, removes this
	/// toolbar type from its thread's module. The module is disposed when it is not load-at-startup
	/// and none of its bars or toolbars is alive. Errors in this cleanup are swallowed, and
	/// SuppressFinalize runs regardless.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && !disposed)
		{
			this.disposed = true;

			try
			{
				this.components.Dispose();
				if(this.keyboardProcHandle1.IsAllocated)
				{
					this.keyboardProcHandle1.Free();
				}

				if(this.keyboardProcHandle2.IsAllocated)
				{
					this.keyboardProcHandle2.Free();
				}

				if(this.sendAsyncProcHandle.IsAllocated)
				{
					this.sendAsyncProcHandle.Free();
				}
				
				
				Monitor.Enter(ADXIEModule.CurrentInstance);
				try
				{
					if(ADXIEModule.CurrentInstance != null)
					{
						if(ADXIEModule.CurrentInstance.ContainsKey(this.currentThread))
						{
							ADXIEModule module = ADXIEModule.CurrentInstance[this.currentThread] as ADXIEModule;
							int idx = module.ToolBars.IndexOf(this.GetType().FullName);
							if(idx != -1)
							{
								module.ToolBars.RemoveAt(idx);
							}

							if(module.LoadBehavior != ADXIELoadBehavior.lbLoadAtStartup && 
								!module.Bars.IsSomethingAlive() && !module.ToolBars.IsSomethingAlive())
							{
								module.Dispose();
							}
						}
					}
				}
				finally
				{
					Monitor.Exit(ADXIEModule.CurrentInstance);
				}
			}
			catch{}
			finally
			{
				GC.SuppressFinalize(this);
			}
		}
		base.Dispose(disposing);

	}

	#endregion

	#region Designer generated code

	/// <summary>
	/// Records the thread id and, if that thread has no module yet, creates one. The progid is
	/// looked up under the toolbar registry key of LocalMachine (when the CLSID is in ClassesRoot)
	/// or CurrentUser, and the value read there is the name of a type in this assembly to
	/// instantiate. Title, position and gripper settings are then copied from the module's entry
	/// for this type. Every failure is swallowed, leaving those defaults in place.
	/// </summary>
	private void InitializeComponent()
	{
		
		this.currentThread = Win32.GetCurrentThreadId();
		this.components = new System.ComponentModel.Container();
		this.AutoScaleMode = AutoScaleMode.Font;
		try
		{
			if(ADXIEModule.CurrentInstance != null)
			{

				if(!ADXIEModule.CurrentInstance.ContainsKey(this.currentThread))
				{
					bool bClassRoot = false;
					string progid = this.GetType().GUID.ToString("B");
					ADXRegistry root = ADXRegistry.ClassesRoot.OpenKey(@"CLSID\" + progid, false);
					try
					{
						if(root.CurrentKey != null)
						{
							bClassRoot = true;
						}
					}
					finally
					{
						if(root != null)
						{
							root.Dispose();				
						}
					}

					ADXRegistry key = null;
					if(bClassRoot)
					{
						key = ADXRegistry.LocalMachine;
					}
					else
					{
						key = ADXRegistry.CurrentUser;
					}
					ADXRegistry key1 = ADXRegistry.OpenSubKey(key, @"SOFTWARE\Microsoft\Internet Explorer\Toolbar", false);
					try
					{
						if(key1.CurrentKey != null)
						{
							string typeName = (string) key1.CurrentKey.GetValue(progid, string.Empty);
							Type type = this.GetType().Assembly.GetType(typeName, false);
							if(type != null)
							{
								ADXIEModule.CurrentInstance[this.currentThread] = Activator.CreateInstance(type) as ADXIEModule;
							}
						}
					}
					finally
					{
						if(key1 != null)
						{
							key1.Dispose();
						}
					}
				}
				
				if(ADXIEModule.CurrentInstance.ContainsKey(this.currentThread))
				{
					ADXIEModule module = ADXIEModule.CurrentInstance[this.currentThread] as ADXIEModule;
					this.moduleName = module.ModuleName;
					int idx = module.ToolBars.IndexOf(this.GetType().FullName);
					if(idx != -1)
					{
						ADXIEToolBarItem tbItem = module.ToolBars[idx];
						tbItem.SetToolBarObj(this);
						this.title = tbItem.Title;
						this.position = tbItem.Position;
						this.noGripper = tbItem.NoGripper;
					}
				}
			}			
		}
		catch{}
	}

	#endregion
	
}

#endregion

#region ADXIEContextMenuCommandItem

/// <summary>
/// One context menu command. Its owning collection supplies the module that reports its errors.
/// </summary>
[ToolboxItem(false)]
[DesignTimeVisible(false)]
[ComVisible(false)]
[Designer(typeof(ADXIEContextMenuCommandItemDesigner))]
public sealed class ADXIEContextMenuCommandItem : Component
{
	public ADXIEContextMenuCommandItem() : base() 
	{
		InitializeComponent();
	}
	public ADXIEContextMenuCommandItem(IContainer container) : base() 
	{
		InitializeComponent();
	}

	#region IDispose pattern implementation

	bool disposed = false;
	/// <summary>
	/// Removes the item from its collection so the collection stops referring to a disposed item.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && !disposed)
		{
			this.disposed = true;
			if(this.collection != null)
			{
				this.collection.Remove(this);
			}
		}
		base.Dispose(disposing);
	}
	
	#endregion

	string caption = string.Empty;
	ADXIEContextMenuCommandCollection collection = null;
	ADXIEModule module = null;
	ADXIEMenuContexts contexts = ADXIEMenuContexts.mcAll;		

	[Category("ObroVik IE Context Menu")]
	[Description("Occurs when the user clicks on the context menu item.")]
	public event ADXIEMenuItemClick_EventHandler OnClick;
	bool inUse = false;
	
	#region designer generated code

	private void InitializeComponent()
	{

	}
	#endregion

	#region Designtime Properties

	[Browsable(true)]
	[Category("ObroVik IE Menu Command")]
	[DefaultValue("")]
	[Description(" The caption of the context menu item created by the ADXIEContextMenuCommandItem.")]
	public string Caption
	{
		get
		{
			return this.caption;
		}
		// Null or empty values are ignored, so setting "" keeps the previous caption.
		set
		{
			if (value != null && value.Length != 0)
			{
				this.caption = value;
			}
		}
	}
	
	[Category("ObroVik IE Menu Command")]
	[Description(" Contexts where the context menu item created by the ADXIEContextMenuCommandItem will be shown.")]
	[TypeConverter(typeof(ObroVik.IE.ADXIEContextsConvertor))]	
	[Browsable(true)]
	[Editor(typeof(ADXIEContextsEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[DefaultValue(ADXIEMenuContexts.mcAll)]
	public ADXIEMenuContexts Contexts
	{
		get
		{
			return this.contexts;
		}
		set
		{
			this.contexts = value;
		}		
	}
		
	[Browsable(false)]
	public ADXIEContextMenuCommandCollection Collection
	{
		get
		{
			return this.collection;
		}
	}

	#endregion

	/// <summary>
	/// Passing null clears the collection but keeps the previously assigned module.
	/// </summary>
	internal void SetCollection(ADXIEContextMenuCommandCollection collection)
	{
		this.collection = collection;
		if(collection != null)
		{
			this.module = collection.Owner;
		}
	}

	#region internal handlers

	/// <summary>
	/// inUse stops a click that arrives while a handler is still running from calling the handlers
	/// again. Exceptions are passed to the module set by SetCollection.
	/// </summary>
	internal void DoClick(object htmlDocument)
	{
		if(OnClick != null && !this.inUse)
		{
			this.inUse = true;
			try
			{
				OnClick(this, htmlDocument);
			}
			catch(Exception ex) 
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}	
			finally
			{
				this.inUse = false;
			}
		}
	}

	#endregion
}
#endregion

}
