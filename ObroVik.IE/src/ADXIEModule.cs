/*
 * Exposes browser events from the ADXIEWebBrowserEvents_Event interface as ordinary .NET events on
 * a COM-visible component. The component has a fixed GUID and no class interface, and it is hidden
 * from the toolbox and the design surface. For every event shown except OnQuit, the add accessor
 * stores the caller's delegate in a private field and attaches an internal DoX handler to the
 * matching event of the class's own interface implementation, and the remove accessor undoes both
 * steps. All accessors serialize on the instance monitor: the interface-backed events through
 * lock(this) and OnQuit through synchronized accessors. OnQuit only collects handlers in its own
 * field. The class is partial and also declares string constants, per-event delegate fields,
 * collection fields and connection-point fields.
 */
namespace ObroVik.IE
{
  #region Using directives
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Security;
  using System.Security.Permissions;
  using System.Collections;
  using System.Windows.Forms;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Collections.Generic;

  using IStream = System.Runtime.InteropServices.ComTypes.IStream;
  #endregion

  [Guid("CD168C87-348D-44f7-AD5F-7742F2C0D52C")]
  [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
  [Designer(typeof(ObroVik.IE.IEModuleDesigner), typeof(IRootDesigner))]
  [ToolboxItem(false), 
  DesignTimeVisible(false)]
  public partial class ADXIEModule : 
    System.ComponentModel.Component, IObjectWithSite, ADXIEWebBrowserEvents_Event
  {
    #region Fields

    /// <summary>
    /// "Component Categories" is the standard registry key name under which COM component
    /// categories are listed. The category description and GUID constants below go with it, and as
    /// constants they are the same for every instance.
    /// </summary>
    private const string strComponentCategorySubKey = "Component Categories";
    private const string strDocStringPrefix = "";
    /// <summary>
    /// Human-readable text paired with the category GUID on the next line.
    /// </summary>
    private const string strManagedCategoryDescription = ".NET Category";
    private const string strManagedCategoryGuid = "{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}";
    /// <summary>
    /// "Both" is the COM ThreadingModel value that lets an object be created in either a
    /// single-threaded or a multithreaded apartment.
    /// </summary>
    private const string strManagedTypeThreadingModel = "Both";
    /// <summary>
    /// mscoree.dll is the .NET runtime shim library named as the in-process server for managed
    /// classes exposed to COM.
    /// </summary>
    private const string strMsCorEEFileName = "mscoree.dll";
    private const string strRecordRootName = "Record";

    private bool disposed;
    /// <summary>
    /// Typed as plain object, so any code using it must cast it to an interface or call it
    /// late-bound. It is null until assigned.
    /// </summary>
    private object ieObj;
    private ICustomDoc currentDoc;
    private IServiceProviderCOM BandObjectSite;

    private int currentThread;
    /// <summary>
    /// A GCHandle keeps its target reachable by the garbage collector until Free is called. A
    /// default GCHandle has IsAllocated false, so these start unallocated.
    /// </summary>
    private GCHandle keyboardProcHandle1, keyboardProcHandle2;
    private GCHandle sendAsyncProcHandle;
    private ADXIEModule.InternalMessaging nativeWindow;
    private ADXIEBarCollection bars;
    private ADXIEToolBarCollection toolbars;
    private ADXIECommandCollection commands;
    private ADXIEContextMenuCommandCollection menuCommands;

    /// <summary>
    /// Backing field for BeforeNavigate2. Like the other handler fields whose events are declared
    /// below, it holds the combined public subscribers, and that event's accessors change it inside
    /// the instance lock.
    /// </summary>
    private ADXIEBeforeNavigate2_EventHandler beforeNavigate2Handlers;
    private ADXIEClientToHostWindow_EventHandler clientToHostWindow;
    private ADXIECommandStateChange_EventHandler commandStateChange;
    private ADXIEDocumentComplete_EventHandler documentComplete;
    private ADXIEDownloadBegin_EventHandler downloadBegin;
    private ADXIEDownloadComplete_EventHandler downloadComplete;
    private ADXIEFileDownload_EventHandler fileDownload;
    private ADXIENavigateComplete2_EventHandler navigateComplete2;
    private ADXIENavigateError_EventHandler navigateError;
    private ADXIENewWindow2_EventHandler newWindow2;
    private ADXIENewWindow3_EventHandler newWindow3;
    private ADXIEOnFullScreen_EventHandler onFullScreen;
    private ADXIEOnMenuBar_EventHandler onMenuBar;
    private ADXIEOnStatusBar_EventHandler onStatusBar;
    private ADXIEOnTheaterMode_EventHandler onTheaterMode;
    private ADXIEOnToolBar_EventHandler onToolBar;
    private ADXIEOnVisible_EventHandler onVisible;
    private ADXIEPrintTemplateInstantiation_EventHandler printTemplateInstantiation;
    private ADXIEPrintTemplateTeardown_EventHandler printTemplateTeardown;
    private ADXIEPrivacyImpactedStateChange_EventHandler privacyImpactedStateChange;
    private ADXIEProgressChange_EventHandler progressChange;
    private ADXIEPropertyChange_EventHandler propertyChange;
    private ADXIESetSecureLockIcon_EventHandler setSecureLockIcon;
    private ADXIEStatusTextChange_EventHandler statusTextChange;
    private ADXIETitleChange_EventHandler titleChange;
    private ADXIEWindowClosing_EventHandler windowClosing;
    private ADXIEWindowSetHeight_EventHandler windowSetHeight;
    private ADXIEWindowSetLeft_EventHandler windowSetLeft;
    private ADXIEWindowSetResizable_EventHandler windowSetResizable;
    private ADXIEWindowSetTop_EventHandler windowSetTop;
    private ADXIEWindowSetWidth_EventHandler windowSetWidth;
    private ADXIESetPhishingFilterStatus_EventHandler setPhishingFilterStatus;
    private ADXIEWindowStateChanged_EventHandler windowStateChanged;
    //ConnectionPoint-Root
    private System.Collections.ArrayList m_aEventSinkHelpers = default(ArrayList);
    /// <summary>
    /// An IConnectionPointContainer hands out connection points by interface ID. A connection
    /// point's Advise attaches an event sink and returns a cookie, and Unadvise takes that cookie
    /// to detach the sink.
    /// </summary>
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

    private bool handleShortcuts;
    private System.ComponentModel.IContainer ieComponents;
    /// <summary>
    /// A SortedList keeps entries ordered by key and throws ArgumentException when Add is given a
    /// key already present, so each key maps to at most one value. The field starts null.
    /// </summary>
    private System.Collections.SortedList crlByShortcut;
    private int hostWndHook;
    private int currentWndHook;
    /// <summary>
    /// Holding these delegates in fields keeps them reachable as long as this object is. This
    /// matters when native code receives a function pointer made from a delegate, because that
    /// pointer alone does not keep the delegate alive.
    /// </summary>
    private Win32.KeyboardHookProc keyboardProc1, keyboardProc2;
    private Win32.SendAsyncProc sendAsyncProc;
    internal bool connected;
    private bool inactiveInWE;
    /// <summary>
    /// As with the hook delegates, these window-procedure delegates stay reachable through the
    /// fields.
    /// </summary>
    private Win32.WndProc newWndProc;
    private Win32.WndProc newWndProcParent;

    private ADXIEConnect_EventHandler da;
    private System.EventHandler db;
    private ADXIESendMessage_EventHandler dc;
    private ADXIEError_EventHandler dd;

    private object htmlDocObj;

    #endregion

    #region Handlers events
    /// <summary> 
    /// Fires before a navigation occurs in the given object (on either a window or frameset element).
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires before a navigation occurs in the given object (on either a window or frameset element).")]
    public event ADXIEBeforeNavigate2_EventHandler BeforeNavigate2
    {
      // Each add does two things as one locked step: it combines value into
      // beforeNavigate2Handlers and attaches a new DoBeforeNavigate2 delegate to the interface
      // event. Three adds therefore leave three DoBeforeNavigate2 delegates attached.
      add
      {
        // Every event accessor in this class shares the instance lock, so no other accessor can
        // see the field and the interface subscription half-updated.
        lock (this)
        {
          // Delegate += builds a new combined delegate and stores it. Adding null leaves the field
          // unchanged.
          beforeNavigate2Handlers += value;
          ((ADXIEWebBrowserEvents_Event)(this)).BeforeNavigate2 +=
            new ADXIEBeforeNavigate2EventHandler_Internal(this.DoBeforeNavigate2);
        }
      }
      // Mirrors add. The interface subscription is removed with a new delegate instance, which
      // works because delegate equality compares the target object and method, here this and
      // DoBeforeNavigate2.
      remove
      {
        lock (this)
        {
          // Delegate -= removes the last occurrence of value from the invocation list. If value
          // was added twice, one copy stays, and removing a handler that is not present leaves the
          // field unchanged.
          beforeNavigate2Handlers -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).BeforeNavigate2 -=
            new ADXIEBeforeNavigate2EventHandler_Internal(this.DoBeforeNavigate2);
        }
      }
    }

    /// <summary> 
    /// Fires to request that the client window size be converted to the host window size.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires to request that the client window size be converted to the host window size.")]
    public event ADXIEClientToHostWindow_EventHandler ClientToHostWindow
    {
      // Same pattern: the caller's handler goes into clientToHostWindow, and each add attaches one
      // DoClientToHostWindow delegate to the interface event.
      add
      {
        // Holding the lock over both statements keeps another thread from running its own add or
        // remove between the field update and the interface subscription.
        lock (this)
        {
          clientToHostWindow += value;
          ((ADXIEWebBrowserEvents_Event)(this)).ClientToHostWindow +=
            new ADXIEClientToHostWindowEventHandler_Internal(this.DoClientToHostWindow);
        }
      }
      // Each remove detaches one DoClientToHostWindow delegate. With two adds and one remove, one
      // internal delegate stays attached.
      remove
      {
        lock (this)
        {
          // If clientToHostWindow held only value, it becomes null after this line.
          clientToHostWindow -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).ClientToHostWindow -=
            new ADXIEClientToHostWindowEventHandler_Internal(this.DoClientToHostWindow);
        }
      }
    }

    /// <summary> 
    /// Fires when the enabled state of a command changes.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the enabled state of a command changes.")]
    public event ADXIECommandStateChange_EventHandler CommandStateChange
    {
      // Combines the caller's delegate into commandStateChange. For example, after handlers A and
      // then B are added, invoking the field calls A and then B, because a multicast delegate runs
      // its list in order.
      add
      {
        lock (this)
        {
          commandStateChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).CommandStateChange +=
            new ADXIECommandStateChangeEventHandler_Internal(this.DoCommandStateChange);
        }
      }
      // Removing A from the A, B list leaves a delegate that calls only B. One
      // DoCommandStateChange delegate is also detached from the interface event.
      remove
      {
        lock (this)
        {
          commandStateChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).CommandStateChange -=
            new ADXIECommandStateChangeEventHandler_Internal(this.DoCommandStateChange);
        }
      }
    }

    /// <summary> 
    /// Fires when a document has been completely loaded and initialized.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a document has been completely loaded and initialized.")]
    public event ADXIEDocumentComplete_EventHandler DocumentComplete
    {
      // The cast selects the interface's DocumentComplete, whose delegate type is
      // ADXIEDocumentCompleteEventHandler_Internal, rather than this public event of the same
      // name, which takes a different delegate type. Without the cast the line would not refer to
      // the interface member.
      add
      {
        lock (this)
        {
          documentComplete += value;
          ((ADXIEWebBrowserEvents_Event)(this)).DocumentComplete +=
            new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
        }
      }
      // Removal takes the same instance lock as add, so it cannot run between the two statements
      // of an add on another thread.
      remove
      {
        lock (this)
        {
          documentComplete -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).DocumentComplete -=
            new ADXIEDocumentCompleteEventHandler_Internal(this.DoDocumentComplete);
        }
      }
    }

    /// <summary> 
    /// Fires when a navigation operation begins.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a navigation operation begins.")]
    public event ADXIEDownloadBegin_EventHandler DownloadBegin
    {
      // If the same handler is added twice, downloadBegin holds it twice and two DoDownloadBegin
      // delegates are attached to the interface event.
      add
      {
        lock (this)
        {
          downloadBegin += value;
          ((ADXIEWebBrowserEvents_Event)(this)).DownloadBegin +=
            new ADXIEDownloadBeginEventHandler_Internal(this.DoDownloadBegin);
        }
      }
      // After one matching remove, the field still holds one copy and one DoDownloadBegin delegate
      // stays attached. A second remove takes out both.
      remove
      {
        lock (this)
        {
          // When the last handler goes, downloadBegin becomes null.
          downloadBegin -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).DownloadBegin -=
            new ADXIEDownloadBeginEventHandler_Internal(this.DoDownloadBegin);
        }
      }
    }

    /// <summary> 
    /// Fires when a navigation operation finishes, is halted, or fails.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a navigation operation finishes, is halted, or fails.")]
    public event ADXIEDownloadComplete_EventHandler DownloadComplete
    {
      // Field first, then the interface: each add stores value in downloadComplete and attaches
      // one DoDownloadComplete delegate, both under the instance lock.
      add
      {
        lock (this)
        {
          downloadComplete += value;
          ((ADXIEWebBrowserEvents_Event)(this)).DownloadComplete +=
            new ADXIEDownloadCompleteEventHandler_Internal(this.DoDownloadComplete);
        }
      }
      // Mirrors add in the same order: the field is reduced first, then one DoDownloadComplete
      // delegate is detached.
      remove
      {
        lock (this)
        {
          downloadComplete -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).DownloadComplete -=
            new ADXIEDownloadCompleteEventHandler_Internal(this.DoDownloadComplete);
        }
      }
    }

    /// <summary> 
    /// Fires to indicate that a file download is about to occur. If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires to indicate that a file download is about to occur. If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.")]
    public event ADXIEFileDownload_EventHandler FileDownload
    {
      // lock(this) locks the public component object itself, so any code holding the monitor of
      // this instance also holds off these FileDownload accessors until it releases it.
      add
      {
        lock (this)
        {
          fileDownload += value;
          ((ADXIEWebBrowserEvents_Event)(this)).FileDownload +=
            new ADXIEFileDownloadEventHandler_Internal(this.DoFileDownload);
        }
      }
      // Undoes one add. The field loses its last copy of value, and one DoFileDownload delegate
      // leaves the interface event.
      remove
      {
        lock (this)
        {
          fileDownload -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).FileDownload -=
            new ADXIEFileDownloadEventHandler_Internal(this.DoFileDownload);
        }
      }
    }

    /// <summary> 
    /// Fires after a navigation to a link is completed on a window element or a frameSet element.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires after a navigation to a link is completed on a window element or a frameSet element.")]
    public event ADXIENavigateComplete2_EventHandler NavigateComplete2
    {
      // Each add stores value in navigateComplete2 and attaches a new DoNavigateComplete2
      // delegate. Because delegates compare by target and method, every attached
      // DoNavigateComplete2 delegate is equal to the others.
      add
      {
        lock (this)
        {
          navigateComplete2 += value;
          ((ADXIEWebBrowserEvents_Event)(this)).NavigateComplete2 +=
            new ADXIENavigateComplete2EventHandler_Internal(this.DoNavigateComplete2);
        }
      }
      // Since all attached DoNavigateComplete2 delegates are equal, -= with a new instance removes
      // one of them. Which one does not matter.
      remove
      {
        lock (this)
        {
          navigateComplete2 -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).NavigateComplete2 -=
            new ADXIENavigateComplete2EventHandler_Internal(this.DoNavigateComplete2);
        }
      }
    }

    /// <summary> 
    /// Fires when an error occurs during navigation.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when an error occurs during navigation.")]
    public event ADXIENavigateError_EventHandler NavigateError
    {
      // Adds value to navigateError and attaches DoNavigateError to the interface event under the
      // shared instance lock.
      add
      {
        lock (this)
        {
          navigateError += value;
          ((ADXIEWebBrowserEvents_Event)(this)).NavigateError +=
            new ADXIENavigateErrorEventHandler_Internal(this.DoNavigateError);
        }
      }
      // Removes value from navigateError and detaches one DoNavigateError delegate. After the last
      // subscriber leaves, the field becomes null.
      remove
      {
        lock (this)
        {
          navigateError -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).NavigateError -=
            new ADXIENavigateErrorEventHandler_Internal(this.DoNavigateError);
        }
      }
    }

    /// <summary> 
    /// Fires when a new window is to be created.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a new window is to be created.")]
    public event ADXIENewWindow2_EventHandler NewWindow2
    {
      // Stores value in newWindow2 and attaches DoNewWindow2 to the interface event, whose
      // delegate type ADXIENewWindow2EventHandler_Internal differs from the public one.
      add
      {
        lock (this)
        {
          newWindow2 += value;
          ((ADXIEWebBrowserEvents_Event)(this)).NewWindow2 +=
            new ADXIENewWindow2EventHandler_Internal(this.DoNewWindow2);
        }
      }
      // Reverses one add of NewWindow2: the field loses value, and one DoNewWindow2 delegate is
      // detached.
      remove
      {
        lock (this)
        {
          newWindow2 -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).NewWindow2 -=
            new ADXIENewWindow2EventHandler_Internal(this.DoNewWindow2);
        }
      }
    }

    /// <summary> 
    /// Raised when a new window is to be created. Extends NewWindow2 with additional information about the new window.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Raised when a new window is to be created. Extends NewWindow2 with additional information about the new window.")]
    public event ADXIENewWindow3_EventHandler NewWindow3
    {
      // NewWindow3 has its own field and its own internal handler, DoNewWindow3, so subscribing
      // here does not change NewWindow2's subscribers or its DoNewWindow2 delegates.
      add
      {
        lock (this)
        {
          newWindow3 += value;
          ((ADXIEWebBrowserEvents_Event)(this)).NewWindow3 +=
            new ADXIENewWindow3EventHandler_Internal(this.DoNewWindow3);
        }
      }
      // Reverses one add of NewWindow3 in the same locked step.
      remove
      {
        lock (this)
        {
          newWindow3 -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).NewWindow3 -=
            new ADXIENewWindow3EventHandler_Internal(this.DoNewWindow3);
        }
      }
    }

    /// <summary> 
    /// Fires when the FullScreen property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the FullScreen property is changed.")]
    public event ADXIEOnFullScreen_EventHandler OnFullScreen
    {
      // Adds value to onFullScreen and attaches DoOnFullScreen. The lock is the same monitor used
      // by every other event here, so an OnFullScreen add waits while, say, a DocumentComplete
      // remove is running.
      add
      {
        lock (this)
        {
          onFullScreen += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnFullScreen +=
            new ADXIEOnFullScreenEventHandler_Internal(this.DoOnFullScreen);
        }
      }
      // Reverses one add: value leaves onFullScreen, and one DoOnFullScreen delegate leaves the
      // interface event.
      remove
      {
        lock (this)
        {
          onFullScreen -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnFullScreen -=
            new ADXIEOnFullScreenEventHandler_Internal(this.DoOnFullScreen);
        }
      }
    }

    /// <summary> 
    /// Fires when the MenuBar property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the MenuBar property is changed.")]
    public event ADXIEOnMenuBar_EventHandler OnMenuBar
    {
      // Adds value to onMenuBar and attaches one DoOnMenuBar delegate per call.
      add
      {
        lock (this)
        {
          onMenuBar += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnMenuBar +=
            new ADXIEOnMenuBarEventHandler_Internal(this.DoOnMenuBar);
        }
      }
      // Reverses one add of OnMenuBar.
      remove
      {
        lock (this)
        {
          onMenuBar -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnMenuBar -=
            new ADXIEOnMenuBarEventHandler_Internal(this.DoOnMenuBar);
        }
      }
    }

    /// <summary>
    /// Backing field for OnQuit. Unlike the other events here, its accessors only change this field
    /// and attach nothing to the interface.
    /// </summary>
    private ADXIEOnQuit_EventHandler onQuit;

    /// <summary> 
    /// Fires before the Microsoft Internet Explorer application quits.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires before the Microsoft Internet Explorer application quits.")]
    public event ADXIEOnQuit_EventHandler OnQuit
    {
      // Synchronized on an instance accessor makes it lock on this instance, the same monitor the
      // other accessors take with lock(this), so OnQuit changes are serialized with theirs.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        // Adding null leaves onQuit unchanged.
        onQuit += value;

      }
      // Synchronized like add, so an add and a remove on different threads cannot interleave.
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        // Removes the last occurrence of value. When onQuit held only value, it becomes null.
        onQuit -= value;
      }
    }

    /// <summary> 
    /// Fires when the StatusBar property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the StatusBar property is changed.")]
    public event ADXIEOnStatusBar_EventHandler OnStatusBar
    {
      // Adds value to onStatusBar and attaches DoOnStatusBar to the interface event.
      add
      {
        lock (this)
        {
          onStatusBar += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnStatusBar +=
            new ADXIEOnStatusBarEventHandler_Internal(this.DoOnStatusBar);
        }
      }
      // Reverses one add of OnStatusBar under the same lock.
      remove
      {
        lock (this)
        {
          onStatusBar -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnStatusBar -=
            new ADXIEOnStatusBarEventHandler_Internal(this.DoOnStatusBar);
        }
      }
    }

    /// <summary> 
    /// Fires when the TheaterMode property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the TheaterMode property is changed.")]
    public event ADXIEOnTheaterMode_EventHandler OnTheaterMode
    {
      // Adds value to onTheaterMode and attaches one DoOnTheaterMode delegate. With subscribers A
      // and B, two such delegates are attached.
      add
      {
        lock (this)
        {
          onTheaterMode += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnTheaterMode +=
            new ADXIEOnTheaterModeEventHandler_Internal(this.DoOnTheaterMode);
        }
      }
      // Reverses one add of OnTheaterMode. If B is removed from the A, B list, one DoOnTheaterMode
      // delegate stays and the field calls only A.
      remove
      {
        lock (this)
        {
          onTheaterMode -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnTheaterMode -=
            new ADXIEOnTheaterModeEventHandler_Internal(this.DoOnTheaterMode);
        }
      }
    }

    /// <summary> 
    /// Fires when the ToolBar property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the ToolBar property is changed.")]
    public event ADXIEOnToolBar_EventHandler OnToolBar
    {
      // Adds value to onToolBar and attaches DoOnToolBar to the interface event.
      add
      {
        lock (this)
        {
          onToolBar += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnToolBar +=
            new ADXIEOnToolBarEventHandler_Internal(this.DoOnToolBar);
        }
      }
      // Reverses one add of OnToolBar.
      remove
      {
        lock (this)
        {
          onToolBar -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnToolBar -=
            new ADXIEOnToolBarEventHandler_Internal(this.DoOnToolBar);
        }
      }
    }

    /// <summary> 
    /// Fires when the Visible property is changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the Visible property is changed.")]
    public event ADXIEOnVisible_EventHandler OnVisible
    {
      // Adds value to onVisible and attaches DoOnVisible to the interface event.
      add
      {
        lock (this)
        {
          onVisible += value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnVisible +=
            new ADXIEOnVisibleEventHandler_Internal(this.DoOnVisible);
        }
      }
      // Reverses one add of OnVisible.
      remove
      {
        lock (this)
        {
          onVisible -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).OnVisible -=
            new ADXIEOnVisibleEventHandler_Internal(this.DoOnVisible);
        }
      }
    }

    /// <summary> 
    /// Fires when a print template is instantiated.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a print template is instantiated.")]
    public event ADXIEPrintTemplateInstantiation_EventHandler PrintTemplateInstantiation
    {
      // Adds value to printTemplateInstantiation and attaches DoPrintTemplateInstantiation,
      // keeping one internal delegate per add.
      add
      {
        lock (this)
        {
          printTemplateInstantiation += value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrintTemplateInstantiation +=
            new ADXIEPrintTemplateInstantiationEventHandler_Internal(this.DoPrintTemplateInstantiation);
        }
      }
      // Reverses one add of PrintTemplateInstantiation.
      remove
      {
        lock (this)
        {
          printTemplateInstantiation -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrintTemplateInstantiation -=
            new ADXIEPrintTemplateInstantiationEventHandler_Internal(this.DoPrintTemplateInstantiation);
        }
      }
    }

    /// <summary> 
    /// Fires when a print template is destroyed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when a print template is destroyed.")]
    public event ADXIEPrintTemplateTeardown_EventHandler PrintTemplateTeardown
    {
      // PrintTemplateTeardown has its own field and its own DoPrintTemplateTeardown handler,
      // separate from the instantiation event above.
      add
      {
        lock (this)
        {
          printTemplateTeardown += value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrintTemplateTeardown +=
            new ADXIEPrintTemplateTeardownEventHandler_Internal(this.DoPrintTemplateTeardown);
        }
      }
      // Reverses one add of PrintTemplateTeardown.
      remove
      {
        lock (this)
        {
          printTemplateTeardown -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrintTemplateTeardown -=
            new ADXIEPrintTemplateTeardownEventHandler_Internal(this.DoPrintTemplateTeardown);
        }
      }
    }

    /// <summary> 
    /// Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.")]
    public event ADXIEPrivacyImpactedStateChange_EventHandler PrivacyImpactedStateChange
    {
      // Adds value to privacyImpactedStateChange and attaches DoPrivacyImpactedStateChange to the
      // interface event.
      add
      {
        lock (this)
        {
          privacyImpactedStateChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrivacyImpactedStateChange +=
            new ADXIEPrivacyImpactedStateChangeEventHandler_Internal(this.DoPrivacyImpactedStateChange);
        }
      }
      // Reverses one add of PrivacyImpactedStateChange.
      remove
      {
        lock (this)
        {
          privacyImpactedStateChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).PrivacyImpactedStateChange -=
            new ADXIEPrivacyImpactedStateChangeEventHandler_Internal(this.DoPrivacyImpactedStateChange);
        }
      }
    }

    /// <summary> 
    /// Fires when the progress of a download operation is updated on the object.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the progress of a download operation is updated on the object.")]
    public event ADXIEProgressChange_EventHandler ProgressChange
    {
      // Adds value to progressChange and attaches DoProgressChange. Both changes happen inside the
      // lock, so another thread sees either both or neither.
      add
      {
        lock (this)
        {
          progressChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).ProgressChange +=
            new ADXIEProgressChangeEventHandler_Internal(this.DoProgressChange);
        }
      }
      // Reverses one add of ProgressChange.
      remove
      {
        lock (this)
        {
          progressChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).ProgressChange -=
            new ADXIEProgressChangeEventHandler_Internal(this.DoProgressChange);
        }
      }
    }

    /// <summary> 
    /// Fires when the PutProperty method of the object changes the value of a property.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the PutProperty method of the object changes the value of a property.")]
    public event ADXIEPropertyChange_EventHandler PropertyChange
    {
      // Adds value to propertyChange and attaches DoPropertyChange to the interface event.
      add
      {
        lock (this)
        {
          propertyChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).PropertyChange +=
            new ADXIEPropertyChangeEventHandler_Internal(this.DoPropertyChange);
        }
      }
      // Reverses one add of PropertyChange.
      remove
      {
        lock (this)
        {
          propertyChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).PropertyChange -=
            new ADXIEPropertyChangeEventHandler_Internal(this.DoPropertyChange);
        }
      }
    }

    /// <summary> 
    /// Fires when there is a change in encryption level.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when there is a change in encryption level.")]
    public event ADXIESetSecureLockIcon_EventHandler SetSecureLockIcon
    {
      // Adds value to setSecureLockIcon and attaches DoSetSecureLockIcon to the interface event.
      add
      {
        lock (this)
        {
          setSecureLockIcon += value;
          ((ADXIEWebBrowserEvents_Event)(this)).SetSecureLockIcon +=
            new ADXIESetSecureLockIconEventHandler_Internal(this.DoSetSecureLockIcon);
        }
      }
      // Reverses one add of SetSecureLockIcon.
      remove
      {
        lock (this)
        {
          setSecureLockIcon -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).SetSecureLockIcon -=
            new ADXIESetSecureLockIconEventHandler_Internal(this.DoSetSecureLockIcon);
        }
      }
    }

    /// <summary> 
    /// Fires when the status bar text of the object has changed.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the status bar text of the object has changed.")]
    public event ADXIEStatusTextChange_EventHandler StatusTextChange
    {
      // Adds value to statusTextChange and attaches DoStatusTextChange to the interface event.
      add
      {
        lock (this)
        {
          statusTextChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).StatusTextChange +=
            new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
        }
      }
      // Reverses one add of StatusTextChange.
      remove
      {
        lock (this)
        {
          statusTextChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).StatusTextChange -=
            new ADXIEStatusTextChangeEventHandler_Internal(this.DoStatusTextChange);
        }
      }
    }

    /// <summary> 
    /// Fires when the title of a document in the object becomes available or changes.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the title of a document in the object becomes available or changes.")]
    public event ADXIETitleChange_EventHandler TitleChange
    {
      // Adds value to titleChange and attaches DoTitleChange to the interface event.
      add
      {
        lock (this)
        {
          titleChange += value;
          ((ADXIEWebBrowserEvents_Event)(this)).TitleChange +=
            new ADXIETitleChangeEventHandler_Internal(this.DoTitleChange);
        }
      }
      // Reverses one add of TitleChange.
      remove
      {
        lock (this)
        {
          titleChange -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).TitleChange -=
            new ADXIETitleChangeEventHandler_Internal(this.DoTitleChange);
        }
      }
    }

    /// <summary> 
    /// Fires when the window of the object is about to be closed by script.
    /// </summary> 
    [Category("ObroVik IE Application")]
    [Description(" Fires when the window of the object is about to be closed by script.")]
    public event ADXIEWindowClosing_EventHandler WindowClosing
    {
      // Adds value to windowClosing and attaches DoWindowClosing to the interface event under the
      // shared instance lock.
      add
      {
        lock (this)
        {
          windowClosing += value;
          ((ADXIEWebBrowserEvents_Event)(this)).WindowClosing +=
            new ADXIEWindowClosingEventHandler_Internal(this.DoWindowClosing);
        }
      }
      // Reverses one add of WindowClosing: value leaves the field, and one DoWindowClosing
      // delegate is detached.
      remove
      {
        lock (this)
        {
          windowClosing -= value;
          ((ADXIEWebBrowserEvents_Event)(this)).WindowClosing -=
            new ADXIEWindowClosingEventHandler_Internal(this.DoWindowClosing);
        }
      }
    }
    #endregion
  }
}
