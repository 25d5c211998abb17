/*
 * Relays browser connection-point notifications to .NET events on a user control and matches
 * keyboard shortcuts. Adding a public event handler stores it in a private delegate field and
 * subscribes the matching Do method through the explicit ADXIEWebBrowserEvents_Event event, which
 * wraps it in a sink helper kept in m_aEventSinkHelpers and advised once a connection point
 * exists. Sink calls reach the Do methods, which invoke the handlers, copy results back into ref
 * parameters and route exceptions to DoError; DoOnQuit ends with RemoveEvents. Keyboard hooks
 * match keystrokes against shortcuts and send the match index to an InternalMessaging window.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;

namespace ObroVik.IE
{
	/// <summary>
	/// Base user control for browser bars.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false), Guid("6C9A3402-D58A-44ed-81C0-E29D57DF4CA0"), ComVisible(true)]
	public class ADXIEUserControl : System.Windows.Forms.UserControl, ADXIEWebBrowserEvents_Event
	{
		#region Events

		/// <summary>
		/// Fires before a navigation occurs in the given object (on either a window or frameset element).
		/// Equivalent to DWebBrowserEvents2::BeforeNavigate2.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires before a navigation occurs in the given object (on either a window or frameset element).")]
		public event ADXIEBeforeNavigate2_EventHandler BeforeNavigate2
		{
			// Two registrations happen under one lock. The handler joins beforeNavigate2Handlers,
			// and DoBeforeNavigate2 is subscribed to the explicit interface event, which creates
			// one more sink helper on every call. The public handler only runs once a sink holding
			// DoBeforeNavigate2 has been advised and the browser calls it.
			add
			{
				// Locking on this serialises these accessors with each other and with the
				// Synchronized OnQuit accessors, which lock the same instance.
				lock (this)
				{
					beforeNavigate2Handlers += value;
					((ADXIEWebBrowserEvents_Event)this).BeforeNavigate2 += DoBeforeNavigate2;
				}
			}	
			// The interface remove matches sinks by delegate equality, and a fresh
			// DoBeforeNavigate2 delegate equals any earlier one bound to this instance, so each
			// call drops one such sink whether or not value was in the handler list.
			remove
			{
				lock (this)
				{
					beforeNavigate2Handlers -= value;
					((ADXIEWebBrowserEvents_Event)this).BeforeNavigate2 -= DoBeforeNavigate2;
				}
			}
		}

		/// <summary>
		/// Fires to request that the client window size be converted to the host window size.
		/// Equivalent to DWebBrowserEvents2::ClientToHostWindow.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires to request that the client window size be converted to the host window size.")]
		public event ADXIEClientToHostWindow_EventHandler ClientToHostWindow
		{
			// Subscribes DoClientToHostWindow, whose argument object lets handlers change Cx and
			// Cy before the values go back to the browser.
			add
			{
				lock (this)
				{
					clientToHostWindow += value;
					((ADXIEWebBrowserEvents_Event)this).ClientToHostWindow += DoClientToHostWindow;
				}
			}	
			// Takes the handler out of clientToHostWindow and removes one listed sink carrying
			// DoClientToHostWindow.
			remove
			{
				lock (this)
				{
					clientToHostWindow -= value;
					((ADXIEWebBrowserEvents_Event)this).ClientToHostWindow -= DoClientToHostWindow;
				}
			}
		}

		/// <summary>
		/// Fires when the enabled state of a command changes.
		/// Equivalent to DWebBrowserEvents2::CommandStateChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the enabled state of a command changes.")]
		public event ADXIECommandStateChange_EventHandler CommandStateChange
		{
			// Handlers receive the command already cast to ADXIECommandStateChangeConstants;
			// DoCommandStateChange does the cast.
			add
			{
				lock (this)
				{
					commandStateChange += value;
					((ADXIEWebBrowserEvents_Event)this).CommandStateChange += DoCommandStateChange;
				}
			}	
			remove
			{
				lock (this)
				{
					commandStateChange -= value;
					((ADXIEWebBrowserEvents_Event)this).CommandStateChange -= DoCommandStateChange;
				}
			}
		}

		/// <summary>
		/// Fires when a document has been completely loaded and initialized.
		/// Equivalent to DWebBrowserEvents2::DocumentComplete.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a document has been completely loaded and initialized.")]
		public event ADXIEDocumentComplete_EventHandler DocumentComplete
		{
			// DocumentComplete handlers get the url as a string, produced by DoDocumentComplete
			// with ToString.
			add
			{
				lock (this)
				{
					documentComplete += value;
					((ADXIEWebBrowserEvents_Event)this).DocumentComplete += DoDocumentComplete;
				}

			}	
			remove
			{
				lock (this)
				{
					documentComplete -= value;
					((ADXIEWebBrowserEvents_Event)this).DocumentComplete -= DoDocumentComplete;
				}
			}
		}

		/// <summary>
		/// Fires when a navigation operation begins.
		/// Equivalent to DWebBrowserEvents2::DownloadBegin.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a navigation operation begins.")]
		public event ADXIEDownloadBegin_EventHandler DownloadBegin
		{
			// DownloadBegin handlers take no arguments; the stored delegate and the interface sink
			// are added together under the lock.
			add
			{
				lock (this)
				{
					downloadBegin += value;
					((ADXIEWebBrowserEvents_Event)this).DownloadBegin += DoDownloadBegin;
				}
			}
			remove
			{
				lock (this)
				{
					downloadBegin -= value;
					((ADXIEWebBrowserEvents_Event)this).DownloadBegin -= DoDownloadBegin;
				}
			}
		}

		/// <summary>
		/// Fires when a navigation operation finishes, is halted, or fails.
		/// Equivalent to DWebBrowserEvents2::DownloadComplete.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a navigation operation finishes, is halted, or fails.")]
		public event ADXIEDownloadComplete_EventHandler DownloadComplete
		{
			// Paired with DownloadBegin; the remove accessor below drops one DoDownloadComplete
			// sink.
			add
			{
				lock (this)
				{
					downloadComplete += value;
					((ADXIEWebBrowserEvents_Event)this).DownloadComplete += DoDownloadComplete;
				}
			}
			remove
			{
				lock (this)
				{
					downloadComplete -= value;
					((ADXIEWebBrowserEvents_Event)this).DownloadComplete -= DoDownloadComplete;
				}
			}
		}

		/// <summary>
		/// Fires to indicate that a file download is about to occur.
		/// If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.
		/// Equivalent to DWebBrowserEvents2::FileDownload.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires to indicate that a file download is about to occur. If a file download dialog box can be displayed, this event fires prior to the appearance of the dialog box.")]
		public event ADXIEFileDownload_EventHandler FileDownload
		{
			// FileDownload handlers can set Cancel on their argument object, and DoFileDownload
			// passes that value back to the browser.
			add
			{
				lock (this)
				{
					fileDownload += value;
					((ADXIEWebBrowserEvents_Event)this).FileDownload += DoFileDownload;
				}
			}	
			remove
			{
				lock (this)
				{
					fileDownload -= value;
					((ADXIEWebBrowserEvents_Event)this).FileDownload -= DoFileDownload;
				}
			}
		}

		/// <summary>
		/// Fires after a navigation to a link is completed on a window element or a frameSet element.
		/// Equivalent to DWebBrowserEvents2::NavigateComplete2.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires after a navigation to a link is completed on a window element or a frameSet element.")]
		public event ADXIENavigateComplete2_EventHandler NavigateComplete2
		{
			// NavigateComplete2 handlers can change Url, and DoNavigateComplete2 copies it back
			// into the browser's url reference.
			add
			{
				lock (this)
				{
					navigateComplete2 += value;
					((ADXIEWebBrowserEvents_Event)this).NavigateComplete2 += DoNavigateComplete2;
				}
			}	
			remove
			{
				lock (this)
				{
					navigateComplete2 -= value;
					((ADXIEWebBrowserEvents_Event)this).NavigateComplete2 -= DoNavigateComplete2;
				}
			}
		}

		/// <summary>
		/// Fires when an error occurs during navigation.
		/// Equivalent to DWebBrowserEvents2::NavigateError.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when an error occurs during navigation.")]
		public event ADXIENavigateError_EventHandler NavigateError
		{
			// NavigateError handlers get the status code converted to int and can set Cancel.
			add
			{
				lock (this)
				{
					navigateError += value;
					((ADXIEWebBrowserEvents_Event)this).NavigateError += DoNavigateError;
				}
			}	
			remove
			{
				lock (this)
				{
					navigateError -= value;
					((ADXIEWebBrowserEvents_Event)this).NavigateError -= DoNavigateError;
				}
			}
		}

		/// <summary>
		/// Fires when a new window is to be created.
		/// Equivalent to DWebBrowserEvents2::NewWindow2.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a new window is to be created.")]
		public event ADXIENewWindow2_EventHandler NewWindow2
		{
			// NewWindow2 handlers can supply a window object in PDisp or cancel the new window.
			add
			{
				lock (this)
				{
					newWindow2 += value;
					((ADXIEWebBrowserEvents_Event)this).NewWindow2 += DoNewWindow2;
				}
			}	
			remove
			{
				lock (this)
				{
					newWindow2 -= value;
					((ADXIEWebBrowserEvents_Event)this).NewWindow2 -= DoNewWindow2;
				}
			}
		}

		/// <summary>
		/// Equivalent to DWebBrowserEvents2::NewWindow3.
		/// </summary>
		[Category("ObroVik IE Application")]
		public event ADXIENewWindow3_EventHandler NewWindow3
		{
			// NewWindow3 carries no Description attribute but registers the same way; handlers get
			// the flags cast to ADXIENWMF.
			add
			{
				lock (this)
				{
					newWindow3 += value;
					((ADXIEWebBrowserEvents_Event)this).NewWindow3 += DoNewWindow3;
				}
			}	
			remove
			{
				lock (this)
				{
					newWindow3 -= value;
					((ADXIEWebBrowserEvents_Event)this).NewWindow3 -= DoNewWindow3;
				}
			}
		}

		/// <summary>
		/// Fires when the FullScreen property is changed.
		/// Equivalent to DWebBrowserEvents2::OnFullScreen.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the FullScreen property is changed.")]
		public event ADXIEOnFullScreen_EventHandler OnFullScreen
		{
			// OnFullScreen, OnMenuBar, OnStatusBar, OnTheaterMode, OnToolBar and OnVisible each
			// carry a single bool and return nothing to the browser.
			add
			{
				lock (this)
				{
					onFullScreen += value;
					((ADXIEWebBrowserEvents_Event)this).OnFullScreen += DoOnFullScreen;
				}
			}	
			remove
			{
				lock (this)
				{
					onFullScreen -= value;
					((ADXIEWebBrowserEvents_Event)this).OnFullScreen -= DoOnFullScreen;
				}
			}
		}

		/// <summary>
		/// Fires when the MenuBar property is changed.
		/// Equivalent to DWebBrowserEvents2::OnMenuBar.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the MenuBar property is changed.")]
		public event ADXIEOnMenuBar_EventHandler OnMenuBar
		{
			// Registers DoOnMenuBar, which passes the menu bar flag unchanged.
			add
			{
				lock (this)
				{
					onMenuBar += value;
					((ADXIEWebBrowserEvents_Event)this).OnMenuBar += DoOnMenuBar;
				}
			}	
			remove
			{
				lock (this)
				{
					onMenuBar -= value;
					((ADXIEWebBrowserEvents_Event)this).OnMenuBar -= DoOnMenuBar;
				}
			}
		}

		/// <summary>
		/// Fires before the Microsoft Internet Explorer application quits.
		/// Equivalent to DWebBrowserEvents2::OnQuit.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires before the Microsoft Internet Explorer application quits.")]
		public event ADXIEOnQuit_EventHandler OnQuit
		{
			// Unlike every other event here, these accessors only update onQuit and create no
			// sink; the OnQuit sink is built by InitEvents around DoOnQuit. Synchronized on an
			// instance accessor locks this, matching the lock statements elsewhere.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onQuit += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onQuit -= value; }
		}

		/// <summary>
		/// Fires when the StatusBar property is changed.
		/// Equivalent to DWebBrowserEvents2::OnStatusBar.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the StatusBar property is changed.")]
		public event ADXIEOnStatusBar_EventHandler OnStatusBar
		{
			// Registers DoOnStatusBar, which passes the status bar flag unchanged.
			add
			{
				lock (this)
				{
					onStatusBar += value;
					((ADXIEWebBrowserEvents_Event)this).OnStatusBar += DoOnStatusBar;
				}
			}	
			remove
			{
				lock (this)
				{
					onStatusBar -= value;
					((ADXIEWebBrowserEvents_Event)this).OnStatusBar -= DoOnStatusBar;
				}
			}
		}

		/// <summary>
		/// Fires when the TheaterMode property is changed.
		/// Equivalent to DWebBrowserEvents2::OnTheaterMode.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the TheaterMode property is changed.")]
		public event ADXIEOnTheaterMode_EventHandler OnTheaterMode
		{
			// Registers DoOnTheaterMode, which passes the theater mode flag unchanged.
			add
			{
				lock (this)
				{
					onTheaterMode += value;
					((ADXIEWebBrowserEvents_Event)this).OnTheaterMode += DoOnTheaterMode;
				}
			}
			remove
			{
				lock (this)
				{
					onTheaterMode -= value;
					((ADXIEWebBrowserEvents_Event)this).OnTheaterMode -= DoOnTheaterMode;
				}
			}
		}

		/// <summary>
		/// Fires when the ToolBar property is changed.
		/// Equivalent to DWebBrowserEvents2::OnToolBar.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the ToolBar property is changed.")]
		public event ADXIEOnToolBar_EventHandler OnToolBar
		{
			// Registers DoOnToolBar, which passes the toolbar flag unchanged.
			add
			{
				lock (this)
				{
					onToolBar += value;
					((ADXIEWebBrowserEvents_Event)this).OnToolBar += DoOnToolBar;
				}
			}	
			remove
			{
				lock (this)
				{
					onToolBar -= value;
					((ADXIEWebBrowserEvents_Event)this).OnToolBar -= DoOnToolBar;
				}
			}
		}

		/// <summary>
		/// Fires when the Visible property is changed.
		/// Equivalent to DWebBrowserEvents2::OnVisible.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the Visible property is changed.")]
		public event ADXIEOnVisible_EventHandler OnVisible
		{
			// Registers DoOnVisible, which passes the visibility flag unchanged.
			add
			{
				lock (this)
				{
					onVisible += value;
					((ADXIEWebBrowserEvents_Event)this).OnVisible += DoOnVisible;
				}
			}	
			remove
			{
				lock (this)
				{
					onVisible -= value;
					((ADXIEWebBrowserEvents_Event)this).OnVisible -= DoOnVisible;
				}
			}
		}

		/// <summary>
		/// Fires when a print template is instantiated.
		/// Equivalent to DWebBrowserEvents2::PrintTemplateInstantiation.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a print template is instantiated.")]
		public event ADXIEPrintTemplateInstantiation_EventHandler PrintTemplateInstantiation
		{
			// Print-template handlers receive the raw pDisp object without conversion.
			add
			{
				lock (this)
				{
					printTemplateInstantiation += value;
					((ADXIEWebBrowserEvents_Event)this).PrintTemplateInstantiation += DoPrintTemplateInstantiation;
				}
			}	
			remove
			{
				lock (this)
				{
					printTemplateInstantiation -= value;
					((ADXIEWebBrowserEvents_Event)this).PrintTemplateInstantiation -= DoPrintTemplateInstantiation;
				}
			}
		}

		/// <summary>
		/// Fires when a print template is destroyed.
		/// Equivalent to DWebBrowserEvents2::PrintTemplateTeardown.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when a print template is destroyed.")]
		public event ADXIEPrintTemplateTeardown_EventHandler PrintTemplateTeardown
		{
			// Teardown handlers also receive the raw pDisp object.
			add
			{
				lock (this)
				{
					printTemplateTeardown += value;
					((ADXIEWebBrowserEvents_Event)this).PrintTemplateTeardown += DoPrintTemplateTeardown;
				}
			}	
			remove
			{
				lock (this)
				{
					printTemplateTeardown -= value;
					((ADXIEWebBrowserEvents_Event)this).PrintTemplateTeardown -= DoPrintTemplateTeardown;
				}
			}
		}

		/// <summary>
		/// Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.
		/// Equivalent to DWebBrowserEvents2::PrivacyImpactedStateChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fired when an event occurs that impacts privacy, or when a user navigates away from a URL that has impacted privacy.")]
		public event ADXIEPrivacyImpactedStateChange_EventHandler PrivacyImpactedStateChange
		{
			// Handlers receive a single bool from DoPrivacyImpactedStateChange.
			add
			{
				lock (this)
				{
					privacyImpactedStateChange += value;
					((ADXIEWebBrowserEvents_Event)this).PrivacyImpactedStateChange += DoPrivacyImpactedStateChange;
				}
			}	
			remove
			{
				lock (this)
				{
					privacyImpactedStateChange -= value;
					((ADXIEWebBrowserEvents_Event)this).PrivacyImpactedStateChange -= DoPrivacyImpactedStateChange;
				}
			}
		}

		/// <summary>
		/// Fires when the progress of a download operation is updated on the object.
		/// Equivalent to DWebBrowserEvents2::ProgressChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the progress of a download operation is updated on the object.")]
		public event ADXIEProgressChange_EventHandler ProgressChange
		{
			// ProgressChange handlers get progress and progressMax exactly as the browser sent
			// them.
			add
			{
				lock (this)
				{
					progressChange += value;
					((ADXIEWebBrowserEvents_Event)this).ProgressChange += DoProgressChange;
				}
			}	
			remove
			{
				lock (this)
				{
					progressChange -= value;
					((ADXIEWebBrowserEvents_Event)this).ProgressChange -= DoProgressChange;
				}
			}
		}

		/// <summary>
		/// Fires when the PutProperty method of the object changes the value of a property.
		/// Equivalent to DWebBrowserEvents2::PropertyChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the PutProperty method of the object changes the value of a property.")]
		public event ADXIEPropertyChange_EventHandler PropertyChange
		{
			// PropertyChange handlers get the property name string.
			add
			{
				lock (this)
				{
					propertyChange += value;
					((ADXIEWebBrowserEvents_Event)this).PropertyChange += DoPropertyChange;
				}
			}	
			remove
			{
				lock (this)
				{
					propertyChange -= value;
					((ADXIEWebBrowserEvents_Event)this).PropertyChange -= DoPropertyChange;
				}
			}
		}

		/// <summary>
		/// Fires when there is a change in encryption level.
		/// Equivalent to DWebBrowserEvents2::SetSecureLockIcon.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when there is a change in encryption level.")]
		public event ADXIESetSecureLockIcon_EventHandler SetSecureLockIcon
		{
			// SetSecureLockIcon handlers get the value cast to ADXIESecureLockIconConstants.
			add
			{
				lock (this)
				{
					setSecureLockIcon += value;
					((ADXIEWebBrowserEvents_Event)this).SetSecureLockIcon += DoSetSecureLockIcon;
				}
			}	
			remove
			{
				lock (this)
				{
					setSecureLockIcon -= value;
					((ADXIEWebBrowserEvents_Event)this).SetSecureLockIcon -= DoSetSecureLockIcon;
				}
			}
		}

		/// <summary>
		/// Fires when the status bar text of the object has changed.
		/// Equivalent to DWebBrowserEvents2::StatusTextChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the status bar text of the object has changed.")]
		public event ADXIEStatusTextChange_EventHandler StatusTextChange
		{
			// StatusTextChange handlers receive the new status text string.
			add
			{
				lock (this)
				{
					statusTextChange += value;
					((ADXIEWebBrowserEvents_Event)this).StatusTextChange += DoStatusTextChange;
				}
			}	
			remove
			{
				lock (this)
				{
					statusTextChange -= value;
					((ADXIEWebBrowserEvents_Event)this).StatusTextChange -= DoStatusTextChange;
				}
			}
		}

		/// <summary>
		/// Fires when the title of a document in the object becomes available or changes.
		/// Equivalent to DWebBrowserEvents2::TitleChange.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the title of a document in the object becomes available or changes.")]
		public event ADXIETitleChange_EventHandler TitleChange
		{
			// TitleChange handlers receive the title string as delivered.
			add
			{
				lock (this)
				{
					titleChange += value;
					((ADXIEWebBrowserEvents_Event)this).TitleChange += DoTitleChange;
				}
			}	
			remove
			{
				lock (this)
				{
					titleChange -= value;
					((ADXIEWebBrowserEvents_Event)this).TitleChange -= DoTitleChange;
				}
			}
		}

		/// <summary>
		/// Fires when the window of the object is about to be closed by script.
		/// Equivalent to DWebBrowserEvents2::WindowClosing.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the window of the object is about to be closed by script.")]
		public event ADXIEWindowClosing_EventHandler WindowClosing
		{
			// WindowClosing handlers can cancel the close through their argument object.
			add
			{
				lock (this)
				{
					windowClosing += value;
					((ADXIEWebBrowserEvents_Event)this).WindowClosing += DoWindowClosing;
				}
			}
			remove
			{
				lock (this)
				{
					windowClosing -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowClosing -= DoWindowClosing;
				}
			}
		}

		/// <summary>
		/// Fires when the object changes its height.
		/// Equivalent to DWebBrowserEvents2::WindowSetHeight.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the object changes its height.")]
		public event ADXIEWindowSetHeight_EventHandler WindowSetHeight
		{
			// WindowSetHeight, WindowSetLeft, WindowSetTop and WindowSetWidth each pass one int to
			// handlers and nothing back.
			add
			{
				lock (this)
				{
					windowSetHeight += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetHeight += DoWindowSetHeight;
				}
			}	
			remove
			{
				lock (this)
				{
					windowSetHeight -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetHeight -= DoWindowSetHeight;
				}
			}
		}

		/// <summary>
		/// Fires when the object changes its left position.
		/// Equivalent to DWebBrowserEvents2::WindowSetLeft.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the object changes its left position.")]
		public event ADXIEWindowSetLeft_EventHandler WindowSetLeft
		{
			add
			{
				lock (this)
				{
					windowSetLeft += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetLeft += DoWindowSetLeft;
				}
			}	
			remove
			{
				lock (this)
				{
					windowSetLeft -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetLeft -= DoWindowSetLeft;
				}
			}
		}

		/// <summary>
		/// Fires to indicate whether the host window should allow resizing of the object.
		/// Equivalent to DWebBrowserEvents2::WindowSetResizable.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires to indicate whether the host window should allow resizing of the object.")]
		public event ADXIEWindowSetResizable_EventHandler WindowSetResizable
		{
			// WindowSetResizable handlers receive the resizable flag.
			add
			{
				lock (this)
				{
					windowSetResizable += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetResizable += DoWindowSetResizable;
				}
			}	
			remove
			{
				lock (this)
				{
					windowSetResizable -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetResizable -= DoWindowSetResizable;
				}
			}
		}

		/// <summary>
		/// Fires when the object changes its top position.
		/// Equivalent to DWebBrowserEvents2::WindowSetTop.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the object changes its top position.")]
		public event ADXIEWindowSetTop_EventHandler WindowSetTop
		{
			add
			{
				lock (this)
				{
					windowSetTop += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetTop += DoWindowSetTop;
				}
			}	
			remove
			{
				lock (this)
				{
					windowSetTop -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetTop -= DoWindowSetTop;
				}
			}
		}

		/// <summary>
		/// Fires when the object changes its width.
		/// Equivalent to DWebBrowserEvents2::WindowSetWidth.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the object changes its width.")]
		public event ADXIEWindowSetWidth_EventHandler WindowSetWidth
		{
			add
			{
				lock (this)
				{
					windowSetWidth += value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetWidth += DoWindowSetWidth;
				}
			}
			remove
			{
				lock (this)
				{
					windowSetWidth -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowSetWidth -= DoWindowSetWidth;
				}
			}
		}

		/// <summary>
		/// Fires to indicate the progress and status of Microsoft Phishing Filter analysis of the current webpage.
		/// Equivalent to DWebBrowserEvents2::SetPhishingFilterStatus.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires to indicate the progress and status of Microsoft Phishing Filter analysis of the current webpage.")]
		public event ADXIESetPhishingFilterStatus_EventHandler SetPhishingFilterStatus
		{
			// Handlers receive the phishing-filter status as a plain int, not an enum.
			add
			{
				lock (this)
				{
					setPhishingFilterStatus += value;
					((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus += DoSetPhishingFilterStatus;
				}
			}
			remove
			{
				lock (this)
				{
					setPhishingFilterStatus -= value;
					((ADXIEWebBrowserEvents_Event)this).SetPhishingFilterStatus -= DoSetPhishingFilterStatus;
				}
			}
		}

		/// <summary>
		/// Fires when the visibility state of a content window, such as the browser window or a tab, changes.
		/// Equivalent to DWebBrowserEvents2::WindowStateChanged.
		/// </summary>
		[Category("ObroVik IE Application"), Description(@" Fires when the visibility state of a content window, such as the browser window or a tab, changes.")]
		public event ADXIEWindowStateChanged_EventHandler WindowStateChanged
		{
			// WindowStateChanged handlers get both flag words cast to ADXIEWindowState.
			add
			{
				lock (this)
				{
					windowStateChanged += value;
					((ADXIEWebBrowserEvents_Event)this).WindowStateChanged += DoWindowStateChanged;
				}
			}
			remove
			{
				lock (this)
				{
					windowStateChanged -= value;
					((ADXIEWebBrowserEvents_Event)this).WindowStateChanged -= DoWindowStateChanged;
				}
			}
		}
		
		#endregion

		/// <summary>
		/// COM event sink: ClassInterfaceType.None means COM sees only the implemented
		/// ADXIEWebBrowserEvents interface, not a generated class interface. Each instance this
		/// class creates has one delegate set and the rest null, so it forwards only its own
		/// notification and every other method returns without effect.
		/// </summary>
		[ClassInterface(ClassInterfaceType.None)]
		internal sealed class ADXIEWebBrowserEvents2_SinkHelper : ADXIEWebBrowserEvents
	    {
	        /// <summary>
	        /// Cookie from IConnectionPoint.Advise; 0 until advised, and the remove accessors skip
	        /// Unadvise while it is 0.
	        /// </summary>
	        public int m_dwCookie;
	        /// <summary>
	        /// The delegate fields are public so the owning control can fill them before the sink
	        /// is advised; a null field turns the matching method into a no-op.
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
	        /// Only code in this assembly can create sinks.
	        /// </summary>
	        internal ADXIEWebBrowserEvents2_SinkHelper(){}
	        
	        /// <summary>
	        /// Called by the browser through the connection point; forwards to the single delegate
	        /// this sink carries.
	        /// </summary>
	        public void BeforeNavigate2(object pDisp, ref object url, ref object flags, 
		        ref object targetFrameName, ref object postData, ref object headers, 
		        ref bool cancel)
	        {
		        if(m_BeforeNavigate2Delegate != null) 
		        {
			        // The flags arrive boxed. The unboxing cast needs an int in the box, and any
			        // other boxed type throws InvalidCastException back to the caller.
			        // All ref arguments pass through, so a handler's change to cancel reaches
			        // the browser.
			        m_BeforeNavigate2Delegate(pDisp, ref url, (int) flags, ref targetFrameName, 
				        ref postData, ref headers, ref cancel);
		        }
	        }
	        
	        /// <summary>
	        /// Both sizes go by reference, so values written by DoClientToHostWindow are seen by
	        /// the browser after return.
	        /// </summary>
	        public void ClientToHostWindow(ref int cx, ref int cy)
	        {
		        if(m_ClientToHostWindowDelegate != null) 
		        {
			        m_ClientToHostWindowDelegate(ref cx, ref cy);
		        }
            }
	        
	        /// <summary>
	        /// Command and enable flag pass by value; DoCommandStateChange casts the command later.
	        /// </summary>
	        public void CommandStateChange(int command, bool enable)
	        {
		        if(m_CommandStateChangeDelegate != null) 
		        {
			        m_CommandStateChangeDelegate(command, enable);
		        }
            }
	        
	        /// <summary>
	        /// url passes by reference, though DoDocumentComplete only reads it.
	        /// </summary>
	        public void DocumentComplete(object pDisp, ref object url)
	        {
		        if(m_DocumentCompleteDelegate != null) 
		        {
			        m_DocumentCompleteDelegate(pDisp, ref url);
		        }
            }
	        
	        public void DownloadBegin()
	        {
		        if(m_DownloadBeginDelegate != null) 
		        {
			        m_DownloadBeginDelegate();
		        }
            }
	        
	        public void DownloadComplete()
	        {
		        if(m_DownloadCompleteDelegate != null) 
		        {
			        m_DownloadCompleteDelegate();
		        }
            }
	        
	        /// <summary>
	        /// cancel by reference: DoFileDownload writes the handlers' decision back through it.
	        /// </summary>
	        public void FileDownload(bool bActiveDocument, ref bool cancel)
	        {
		        if(m_FileDownloadDelegate != null) 
		        {
			        m_FileDownloadDelegate(bActiveDocument, ref cancel);
		        }
            }
	        
	        /// <summary>
	        /// DoNavigateComplete2 may replace url through this reference with the handlers' Url.
	        /// </summary>
	        public void NavigateComplete2(object pDisp, ref object url)
	        {
		        if(m_NavigateComplete2Delegate != null) 
		        {
			        m_NavigateComplete2Delegate(pDisp, ref url);
		        }
            }
	        
	        /// <summary>
	        /// statusCode arrives boxed; DoNavigateError converts it with Convert.ToInt32.
	        /// </summary>
	        public void NavigateError(object pDisp, ref object url, ref object frame, 
		        ref object statusCode, ref bool cancel)
	        {
		        if(m_NavigateErrorDelegate != null) 
		        {
			        m_NavigateErrorDelegate(pDisp, ref url, ref frame, ref statusCode, 
				        ref cancel);
		        }
            }
	        
	        /// <summary>
	        /// ppDisp and cancel are both writable, so DoNewWindow2 can hand back a different
	        /// window object.
	        /// </summary>
	        public void NewWindow2(ref object ppDisp, ref bool cancel)
	        {
		        if(m_NewWindow2Delegate != null) 
		        {
			        m_NewWindow2Delegate(ref ppDisp, ref cancel);
		        }
            }
	        
	        /// <summary>
	        /// dwFlags and the two strings are input only; ppDisp and cancel carry the handlers'
	        /// choices back.
	        /// </summary>
	        public void NewWindow3(ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
	        {
		        if(m_NewWindow3Delegate != null) 
		        {
			        m_NewWindow3Delegate(ref ppDisp, ref cancel, dwFlags, bstrUrlContext, bstrUrl);
		        }
	        }
	        
	        public void OnFullScreen(bool fullScreen)
	        {
		        if(m_OnFullScreenDelegate != null) 
		        {
			        m_OnFullScreenDelegate(fullScreen);
		        }
            }
	        
	        public void OnMenuBar(bool menuBar)
	        {
		        if(m_OnMenuBarDelegate != null) 
		        {
			        m_OnMenuBarDelegate(menuBar);
		        }
            }
	        
	        /// <summary>
	        /// The sink built in InitEvents carries DoOnQuit here, so this call also triggers
	        /// RemoveEvents.
	        /// </summary>
	        public void OnQuit()
	        {
		        if(m_OnQuitDelegate != null) 
		        {
			        m_OnQuitDelegate();
		        }
            }
	        
	        public void OnStatusBar(bool statusBar)
	        {
		        if(m_OnStatusBarDelegate != null) 
		        {
			        m_OnStatusBarDelegate(statusBar);
		        }
            }
	        
	        public void OnTheaterMode(bool theaterMode)
	        {
		        if(m_OnTheaterModeDelegate != null) 
		        {
			        m_OnTheaterModeDelegate(theaterMode);
		        }
            }
	        
	        public void OnToolBar(bool toolBar)
	        {
		        if(m_OnToolBarDelegate != null) 
		        {
			        m_OnToolBarDelegate(toolBar);
		        }
            }
	        
	        public void OnVisible(bool visible)
	        {
		        if(m_OnVisibleDelegate != null) 
		        {
			        m_OnVisibleDelegate(visible);
		        }
            }
	        
	        public void PrintTemplateInstantiation(object pDisp)
	        {
		        if(m_PrintTemplateInstantiationDelegate != null) 
		        {
			        m_PrintTemplateInstantiationDelegate(pDisp);
		        }
            }
	        
	        public void PrintTemplateTeardown(object pDisp)
	        {
		        if(m_PrintTemplateTeardownDelegate != null) 
		        {
			        m_PrintTemplateTeardownDelegate(pDisp);
		        }
            }
	        
	        public void PrivacyImpactedStateChange(bool impacted)
	        {
		        if(m_PrivacyImpactedStateChangeDelegate != null) 
		        {
			        m_PrivacyImpactedStateChangeDelegate(impacted);
		        }
	        }
	        
	        /// <summary>
	        /// Progress values are forwarded without any range check against each other.
	        /// </summary>
	        public void ProgressChange(int progress, int progressMax)
	        {
		        if(m_ProgressChangeDelegate != null) 
		        {
			        m_ProgressChangeDelegate(progress, progressMax);
		        }
            }
	        
	        /// <summary>
	        /// Forwards only the property name; the value must be read elsewhere.
	        /// </summary>
	        public void PropertyChange(string szProperty)
	        {
		        if(m_PropertyChangeDelegate != null) 
		        {
			        m_PropertyChangeDelegate(szProperty);
		        }
            }
	        
	        public void SetSecureLockIcon(int secureLockIcon)
	        {
		        if(m_SetSecureLockIconDelegate != null) 
		        {
			        m_SetSecureLockIconDelegate(secureLockIcon);
		        }
            }
	        
	        public void StatusTextChange(string text)
	        {
		        if(m_StatusTextChangeDelegate != null) 
		        {
			        m_StatusTextChangeDelegate(text);
		        }
            }
	        
	        public void TitleChange(string text)
	        {
		        if(m_TitleChangeDelegate != null) 
		        {
			        m_TitleChangeDelegate(text);
		        }
            }
	        
	        /// <summary>
	        /// Forwards to whatever delegate was set; DoUpdatePageStatus itself ignores its
	        /// arguments.
	        /// </summary>
	        public void UpdatePageStatus(object pDisp, ref object nPage, ref object fDone)
	        {
		        if(m_UpdatePageStatusDelegate != null) 
		        {
			        m_UpdatePageStatusDelegate(pDisp, ref nPage, ref fDone);
		        }
            }
	        
	        /// <summary>
	        /// cancel by reference; DoWindowClosing copies the handlers' Cancel back.
	        /// </summary>
	        public void WindowClosing(bool isChildWindow, ref bool cancel)
	        {
		        if(m_WindowClosingDelegate != null) 
		        {
			        m_WindowClosingDelegate(isChildWindow, ref cancel);
		        }
            }
	        
	        public void WindowSetHeight(int height)
	        {
		        if(m_WindowSetHeightDelegate != null) 
		        {
			        m_WindowSetHeightDelegate(height);
		        }
            }
	        
	        public void WindowSetLeft(int left)
	        {
		        if(m_WindowSetLeftDelegate != null) 
		        {
			        m_WindowSetLeftDelegate(left);
		        }
            }
	        
	        /// <summary>
	        /// The bool passes through unchanged.
	        /// </summary>
	        public void WindowSetResizable(bool resizable)
	        {
		        if(m_WindowSetResizableDelegate != null) 
		        {
			        m_WindowSetResizableDelegate(resizable);
		        }
            }
	        
	        public void WindowSetTop(int top)
	        {
		        if(m_WindowSetTopDelegate != null) 
		        {
			        m_WindowSetTopDelegate(top);
		        }
            }
	        
	        public void WindowSetWidth(int width)
	        {
		        if(m_WindowSetWidthDelegate != null) 
		        {
			        m_WindowSetWidthDelegate(width);
		        }
	        }
	        
	        public void SetPhishingFilterStatus(int phishingFilterStatus)
	        {
		        if(m_SetPhishingFilterStatusDelegate != null) 
		        {
			        m_SetPhishingFilterStatusDelegate(phishingFilterStatus);
		        }
	        }
	        
	        /// <summary>
	        /// Both flag words pass unchanged; DoWindowStateChanged casts each to ADXIEWindowState.
	        /// </summary>
	        public void WindowStateChanged(uint dwWindowStateFlags, uint dwValidFlagsMask)
	        {
		        if(m_WindowStateChangedDelegate != null) 
		        {
			        m_WindowStateChangedDelegate( dwWindowStateFlags, dwValidFlagsMask);
		        }
	        }
	    }

		#region ADXIEWebBrowserEvents_Event Members

		/// <summary>
		/// Explicit interface event reached only through the casts in the public accessors; each
		/// add creates one sink helper carrying one delegate, and each remove tears down at most
		/// one sink.
		/// </summary>
		event ADXIEBeforeNavigate2EventHandler_Internal ADXIEWebBrowserEvents_Event.BeforeNavigate2
		{
			add
			{
				// A null list means design mode, RemoveEvents, or removal of the last sink; the
				// delegate is then silently dropped.
				if(m_aEventSinkHelpers != null)
				{
					// Only m_BeforeNavigate2Delegate is set, so this sink reacts to
					// BeforeNavigate2 calls alone.
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_BeforeNavigate2Delegate = value;
					// Listed before Advise, so the sink stays tracked even if Advise throws.
					m_aEventSinkHelpers.Add(pSink);
					// Before InitEvents the connection point is null, so the sink is only listed;
					// InitEvents advises every listed sink later.
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						// Advise returns the cookie that Unadvise needs; a sink never advised
						// keeps 0.
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					// An empty list skips the search, since the do-while needs at least one entry.
					if(count > 0)
					{
						do
						{
							// Every element is cast to the sink type; only this class adds to the
							// list.
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							// Delegate Equals compares target and method, so any sink created for
							// this instance's DoBeforeNavigate2 matches, whichever public handler
							// caused it.
							if(pSink.m_BeforeNavigate2Delegate != null && 
								pSink.m_BeforeNavigate2Delegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								// Unadvise follows RemoveAt; a zero cookie means the sink was
								// listed before a connection point existed, so there is nothing to
								// unadvise.
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								// count was read before RemoveAt, so count <= 1 means the list is
								// now empty. Example: one sink, count 1; it is removed, the
								// connection point released and both fields nulled, after which
								// every add is ignored because the list is null.
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// Only the first match is removed; count stays valid because the
								// loop ends here.
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Keyed on m_ClientToHostWindowDelegate; the sink forwards cx and cy by reference, so
		/// sizes set by handlers reach the browser through this sink.
		/// </summary>
		event ADXIEClientToHostWindowEventHandler_Internal ADXIEWebBrowserEvents_Event.ClientToHostWindow
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_ClientToHostWindowDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_ClientToHostWindowDelegate != null && 
								pSink.m_ClientToHostWindowDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Each add lists one sink whose only non-null delegate is m_CommandStateChangeDelegate;
		/// remove scans only for that field, passing over sinks made for other events.
		/// </summary>
		event ADXIECommandStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.CommandStateChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_CommandStateChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_CommandStateChangeDelegate != null && 
								pSink.m_CommandStateChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// When this remove takes out the last listed sink, the connection point is released and
		/// later DocumentComplete subscriptions are dropped because the list is null.
		/// </summary>
		event ADXIEDocumentCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DocumentComplete
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_DocumentCompleteDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_DocumentCompleteDelegate != null && 
								pSink.m_DocumentCompleteDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Adding before InitEvents lists the sink with cookie 0; InitEvents advises it later and
		/// stores the real cookie.
		/// </summary>
		event ADXIEDownloadBeginEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadBegin
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_DownloadBeginDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_DownloadBeginDelegate != null && 
								pSink.m_DownloadBeginDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Each public DownloadComplete add reaches here with a new DoDownloadComplete delegate,
		/// and each public remove takes out the first sink whose delegate equals it.
		/// </summary>
		event ADXIEDownloadCompleteEventHandler_Internal ADXIEWebBrowserEvents_Event.DownloadComplete
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_DownloadCompleteDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_DownloadCompleteDelegate != null && 
								pSink.m_DownloadCompleteDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sink registration for file-download notifications; the cancel flag set by handlers
		/// travels back through the sink's ref parameter.
		/// </summary>
		event ADXIEFileDownloadEventHandler_Internal ADXIEWebBrowserEvents_Event.FileDownload
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_FileDownloadDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_FileDownloadDelegate != null && 
								pSink.m_FileDownloadDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Same list-and-advise scheme; if Advise throws, the exception leaves the add with the
		/// sink already listed and its cookie still 0.
		/// </summary>
		event ADXIENavigateComplete2EventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateComplete2
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_NavigateComplete2Delegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_NavigateComplete2Delegate != null && 
								pSink.m_NavigateComplete2Delegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Removal order: RemoveAt, then Unadvise with the stored cookie, then release of the
		/// connection point when the list had one entry.
		/// </summary>
		event ADXIENavigateErrorEventHandler_Internal ADXIEWebBrowserEvents_Event.NavigateError
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_NavigateErrorDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_NavigateErrorDelegate != null && 
								pSink.m_NavigateErrorDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sinks made here carry m_NewWindow2Delegate only; NewWindow2 calls on other sinks find
		/// null and return.
		/// </summary>
		event ADXIENewWindow2EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow2
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_NewWindow2Delegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_NewWindow2Delegate != null && 
								pSink.m_NewWindow2Delegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Registers a sink for the new-window notification that adds flags and two URL strings to
		/// the NewWindow2 arguments.
		/// </summary>
		event ADXIENewWindow3EventHandler_Internal ADXIEWebBrowserEvents_Event.NewWindow3
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_NewWindow3Delegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_NewWindow3Delegate != null && 
								pSink.m_NewWindow3Delegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// A remove that scans all count entries without a match leaves the list and connection
		/// point unchanged.
		/// </summary>
		event ADXIEOnFullScreenEventHandler_Internal ADXIEWebBrowserEvents_Event.OnFullScreen
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnFullScreenDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnFullScreenDelegate != null && 
								pSink.m_OnFullScreenDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// A null list makes both accessors no-ops, so subscriptions on a design-mode instance do
		/// nothing.
		/// </summary>
		event ADXIEOnMenuBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnMenuBar
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnMenuBarDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnMenuBarDelegate != null && 
								pSink.m_OnMenuBarDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// The public OnQuit accessors do not use this event; InitEvents builds its OnQuit sink
		/// directly. A remove passing a DoOnQuit delegate would still match that sink by delegate
		/// equality.
		/// </summary>
		event ADXIEOnQuitEventHandler_Internal ADXIEWebBrowserEvents_Event.OnQuit
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnQuitDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnQuitDelegate != null && 
								pSink.m_OnQuitDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// The count &lt;= 1 test uses the length before removal: with two sinks listed, removing
		/// one keeps the connection point.
		/// </summary>
		event ADXIEOnStatusBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnStatusBar
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnStatusBarDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnStatusBarDelegate != null && 
								pSink.m_OnStatusBarDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// A sink with cookie 0 skips Unadvise but is still removed from the list.
		/// </summary>
		event ADXIEOnTheaterModeEventHandler_Internal ADXIEWebBrowserEvents_Event.OnTheaterMode
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnTheaterModeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnTheaterModeDelegate != null && 
								pSink.m_OnTheaterModeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Each add allocates a sink even if an equal delegate is already listed; each remove then
		/// takes out one of them.
		/// </summary>
		event ADXIEOnToolBarEventHandler_Internal ADXIEWebBrowserEvents_Event.OnToolBar
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnToolBarDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnToolBarDelegate != null && 
								pSink.m_OnToolBarDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Advise runs only when m_ConnectionPoint is non-null; otherwise the cookie field keeps
		/// its default of 0.
		/// </summary>
		event ADXIEOnVisibleEventHandler_Internal ADXIEWebBrowserEvents_Event.OnVisible
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_OnVisibleDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_OnVisibleDelegate != null && 
								pSink.m_OnVisibleDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sink registration for print-template creation; the pDisp argument is forwarded
		/// unchanged.
		/// </summary>
		event ADXIEPrintTemplateInstantiationEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateInstantiation
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_PrintTemplateInstantiationDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_PrintTemplateInstantiationDelegate != null && 
								pSink.m_PrintTemplateInstantiationDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Mirror of PrintTemplateInstantiation keyed on m_PrintTemplateTeardownDelegate.
		/// </summary>
		event ADXIEPrintTemplateTeardownEventHandler_Internal ADXIEWebBrowserEvents_Event.PrintTemplateTeardown
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_PrintTemplateTeardownDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_PrintTemplateTeardownDelegate != null && 
								pSink.m_PrintTemplateTeardownDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// These accessors take no lock themselves; callers reach them through the public accessor,
		/// which holds the lock on this.
		/// </summary>
		event ADXIEPrivacyImpactedStateChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PrivacyImpactedStateChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_PrivacyImpactedStateChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_PrivacyImpactedStateChangeDelegate != null && 
								pSink.m_PrivacyImpactedStateChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// ProgressChange sinks forward both int values by value, so nothing returns to the
		/// browser.
		/// </summary>
		event ADXIEProgressChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.ProgressChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_ProgressChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_ProgressChangeDelegate != null && 
								pSink.m_ProgressChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// The sink forwards only the property name; the remove scan compares
		/// m_PropertyChangeDelegate.
		/// </summary>
		event ADXIEPropertyChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.PropertyChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_PropertyChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_PropertyChangeDelegate != null && 
								pSink.m_PropertyChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sink registration for the lock-icon notification; the int is cast to an enum only later,
		/// in DoSetSecureLockIcon.
		/// </summary>
		event ADXIESetSecureLockIconEventHandler_Internal ADXIEWebBrowserEvents_Event.SetSecureLockIcon
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_SetSecureLockIconDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_SetSecureLockIconDelegate != null && 
								pSink.m_SetSecureLockIconDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Each status-text sink keeps its own cookie, so Unadvise disconnects only the sink being
		/// removed.
		/// </summary>
		event ADXIEStatusTextChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.StatusTextChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_StatusTextChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_StatusTextChangeDelegate != null && 
								pSink.m_StatusTextChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Removal needs a delegate with the same target and method; one bound to another control
		/// instance never matches here.
		/// </summary>
		event ADXIETitleChangeEventHandler_Internal ADXIEWebBrowserEvents_Event.TitleChange
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_TitleChangeDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_TitleChangeDelegate != null && 
								pSink.m_TitleChangeDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// No public accessor in this class subscribes to this event; sinks appear only if the
		/// interface event is used directly.
		/// </summary>
		event ADXIEUpdatePageStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.UpdatePageStatus
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_UpdatePageStatusDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_UpdatePageStatusDelegate != null && 
								pSink.m_UpdatePageStatusDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sink for the window-closing notification; cancel travels back by reference.
		/// </summary>
		event ADXIEWindowClosingEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowClosing
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowClosingDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowClosingDelegate != null && 
								pSink.m_WindowClosingDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Height, left, top and width use separate sink fields, so each event keeps its own sinks.
		/// </summary>
		event ADXIEWindowSetHeightEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetHeight
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowSetHeightDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowSetHeightDelegate != null && 
								pSink.m_WindowSetHeightDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Keyed on m_WindowSetLeftDelegate, independent of the height, top and width sinks.
		/// </summary>
		event ADXIEWindowSetLeftEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetLeft
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowSetLeftDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowSetLeftDelegate != null && 
								pSink.m_WindowSetLeftDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Sink for the resizable flag; the bool passes through unchanged.
		/// </summary>
		event ADXIEWindowSetResizableEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetResizable
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowSetResizableDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowSetResizableDelegate != null && 
								pSink.m_WindowSetResizableDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Keyed on m_WindowSetTopDelegate; the int passes straight through.
		/// </summary>
		event ADXIEWindowSetTopEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetTop
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowSetTopDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowSetTopDelegate != null && 
								pSink.m_WindowSetTopDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Keyed on m_WindowSetWidthDelegate; the int passes straight through.
		/// </summary>
		event ADXIEWindowSetWidthEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowSetWidth
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowSetWidthDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowSetWidthDelegate != null && 
								pSink.m_WindowSetWidthDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// Keyed on m_SetPhishingFilterStatusDelegate; the status passes through as an int.
		/// </summary>
		event ADXIESetPhishingFilterStatusEventHandler_Internal ADXIEWebBrowserEvents_Event.SetPhishingFilterStatus
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_SetPhishingFilterStatusDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_SetPhishingFilterStatusDelegate != null && 
								pSink.m_SetPhishingFilterStatusDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		/// <summary>
		/// The two uint flag words pass through the sink untouched and are cast only in
		/// DoWindowStateChanged.
		/// </summary>
		event ADXIEWindowStateChangedEventHandler_Internal ADXIEWebBrowserEvents_Event.WindowStateChanged
		{
			add
			{
				if(m_aEventSinkHelpers != null)
				{
					ADXIEWebBrowserEvents2_SinkHelper pSink = 
						new ADXIEWebBrowserEvents2_SinkHelper();
					pSink.m_WindowStateChangedDelegate = value;
					m_aEventSinkHelpers.Add(pSink);
					if(m_ConnectionPoint != null)
					{
						int cookie = 0;
						m_ConnectionPoint.Advise(pSink, out cookie);
						pSink.m_dwCookie = cookie;
					}
				}
			}
			remove
			{
				if(m_aEventSinkHelpers != null)
				{
					int idx = 0;
					int count = m_aEventSinkHelpers.Count;
					if(count > 0)
					{
						do
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[idx];
							if(pSink.m_WindowStateChangedDelegate != null && 
								pSink.m_WindowStateChangedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(idx);
								if(m_ConnectionPoint != null && pSink.m_dwCookie != 0) m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
								if (count <= 1)
								{
									if(m_ConnectionPoint != null) Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							idx++;
						}while (idx < count);
					}
				}
			}
		}

		#endregion


		#region Custom members

		/// <summary>
		/// Delegate types for the two UxTheme exports the constructor looks up with GetProcAddress;
		/// their parameter lists must match the native exports.
		/// </summary>
		internal delegate bool DllIsThemeActive();
		/// <summary>
		/// rect passes by reference, reaching the native function as a pointer to a Win32.RECT.
		/// </summary>
		internal delegate void DllDrawThemeParentBackground(IntPtr hWnd, IntPtr hDC, ref Win32.RECT rect);

		/// <summary>
		/// Native window whose WndProc turns messages into calls on the owning control. The handle
		/// is destroyed by Dispose, and the finalizer also calls Dispose(false).
		/// </summary>
		internal class InternalMessaging: NativeWindow, IDisposable
		{
			bool disposed;
			/// <summary>
			/// Owner that receives every dispatched call; set once in the constructor.
			/// </summary>
			ADXIEUserControl module;

			/// <summary>
			/// Creates the native handle at once from CreateParams holding only the caption; with a
			/// null module, WndProc's calls throw and are swallowed.
			/// </summary>
			public InternalMessaging(string caption, ADXIEUserControl module)
				: base()
			{
				this.module = module;
				CreateParams pms = new CreateParams();
				pms.Caption = caption;
				CreateHandle(pms);
			}
			
			public void Dispose()
			{
				// Suppressing finalization after an explicit dispose keeps the finalizer from
				// running.
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// The disposing flag is not consulted: the handle is destroyed on both the explicit
			/// and the finalizer path.
			/// </summary>
			void Dispose(bool disposing)
			{
				if(!disposed) 
				{
					// Destroys the handle only when one exists; disposed is set even when it was
					// already zero.
					if(!this.Handle.Equals(IntPtr.Zero)) 
						DestroyHandle();
				}
				disposed = true;
			}
			
			/// <summary>
			/// Runs only if Dispose was not called, and still destroys a live handle.
			/// </summary>
			~InternalMessaging()
			{
				Dispose(false);
			}

			protected override void WndProc(ref Message m)
			{
				// Every exception from the dispatched calls is discarded, so none leaves WndProc.
				try
				{
					// This WM_KEYDOWN is sent by ProcessKeys, with the shortcut's position in the
					// sorted shortcuts list as WParam. Example: index 2 arrives as WParam 2 and
					// becomes DoShortcutAction(2).
					if(m.Msg == (int)Win32.WindowsMessages.WM_KEYDOWN)
					{
						int idx = m.WParam.ToInt32();
						module.DoShortcutAction(idx);
					}
					else if (m.Msg > (int)Win32.WindowsMessages.WM_USER)
					{
						// Messages above WM_USER are custom codes; the lock on this window object
						// serialises their dispatch.
						lock(this)
						{						
							// 2778 to 2781 map to activate, deactivate, show or hide the bar, and
							// connect; any other code above WM_USER goes to DoOnSendMessage as is.
							switch(m.Msg)
							{
								case 2778:
									module.DoIEBarActivate();
									break;
								case 2779:
									module.DoIEBarDeactivate();
									break;
								case 2780:
									// LParam 1 means show and any other value hides.
									// module.GetType().GUID belongs to the runtime type, so a
									// derived control passes its own GUID, not this base class's.
									module.ShowBrowserBar(module.GetType().GUID, m.LParam.ToInt32() == 1);
									break;
								case 2781:
                                    module.DoConnect();
									break;
								default:
									module.DoOnSendMessage(m);
									break;
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					// Runs for every message, handled or not and even after a swallowed exception,
					// so default processing is never skipped.
					base.WndProc(ref m);
				}
			}
		}

		#endregion

		/// <summary>
		/// Guards Dispose so hooks and the theme library are released once.
		/// </summary>
		bool disposed = false;		
		/// <summary>
		/// Object used late-bound by ShowBrowserBar; while it is null, show requests do nothing.
		/// </summary>
		internal object ieObj = null;
		/// <summary>
		/// If these delegates are handed to native hook code, holding them in fields keeps them
		/// reachable by the garbage collector as long as the control lives.
		/// </summary>
		internal Win32.KeyboardHookProc keyboardProc1;
		internal Win32.KeyboardHookProc keyboardProc2;
		/// <summary>
		/// Callback passed to SendMessageCallback in ProcessKeys.
		/// </summary>
		internal Win32.SendAsyncProc sendAsyncProc;
		/// <summary>
		/// Hook handles, 0 when none. GetMsgProc2 chains to hostWndHook and GetMsgProc1 to
		/// currentWndHook, and Dispose unhooks each non-zero one.
		/// </summary>
		internal int hostWndHook = 0;
		internal int currentWndHook = 0;
		/// <summary>
		/// Bound in the constructor; stays null when UxTheme.dll or the export is missing, so
		/// callers must check before invoking.
		/// </summary>
		internal DllIsThemeActive IsThemeActive;
		internal DllDrawThemeParentBackground DrawThemeParentBackground;
		/// <summary>
		/// Window that receives shortcut indexes; ProcessKeys matches nothing while it is null or
		/// has no handle.
		/// </summary>
		internal InternalMessaging nativeWindow;
		/// <summary>
		/// Looked up with uppercased combination strings and holding ADXIEKeyboardShortcut values;
		/// ProcessKeys sends positions in this sorted list, so adding or removing entries shifts
		/// later indexes.
		/// </summary>
		internal System.Collections.SortedList shortcuts;
		/// <summary>
		/// UxTheme.dll module handle; non-zero only when LoadLibrary succeeded, and freed in
		/// Dispose.
		/// </summary>
		internal IntPtr hThemeModule = IntPtr.Zero;

		/// <summary>
		/// Public handler lists, one per event; the Do methods read them, and adding to one alone
		/// starts no delivery without a sink.
		/// </summary>
		ADXIEBeforeNavigate2_EventHandler beforeNavigate2Handlers;
		ADXIEClientToHostWindow_EventHandler clientToHostWindow;
		ADXIECommandStateChange_EventHandler commandStateChange;
		ADXIEDocumentComplete_EventHandler documentComplete;
		ADXIEDownloadBegin_EventHandler downloadBegin;
		ADXIEDownloadComplete_EventHandler downloadComplete;
		ADXIEFileDownload_EventHandler fileDownload;
		ADXIENavigateComplete2_EventHandler navigateComplete2;
		ADXIENavigateError_EventHandler navigateError;
		ADXIENewWindow2_EventHandler newWindow2;
		ADXIENewWindow3_EventHandler newWindow3;
		ADXIEOnFullScreen_EventHandler onFullScreen;
		ADXIEOnMenuBar_EventHandler onMenuBar;
		ADXIEOnStatusBar_EventHandler onStatusBar;
		ADXIEOnTheaterMode_EventHandler onTheaterMode;
		ADXIEOnToolBar_EventHandler onToolBar;
		ADXIEOnVisible_EventHandler onVisible;
		ADXIEPrintTemplateInstantiation_EventHandler printTemplateInstantiation;
		ADXIEPrintTemplateTeardown_EventHandler printTemplateTeardown;
		ADXIEPrivacyImpactedStateChange_EventHandler privacyImpactedStateChange;
		ADXIEProgressChange_EventHandler progressChange;
		ADXIEPropertyChange_EventHandler propertyChange;
		ADXIESetSecureLockIcon_EventHandler setSecureLockIcon;
		ADXIEStatusTextChange_EventHandler statusTextChange;
		ADXIETitleChange_EventHandler titleChange;
		ADXIEWindowClosing_EventHandler windowClosing;
		ADXIEWindowSetHeight_EventHandler windowSetHeight;
		ADXIEWindowSetLeft_EventHandler windowSetLeft;
		ADXIEWindowSetResizable_EventHandler windowSetResizable;
		ADXIEWindowSetTop_EventHandler windowSetTop;
		ADXIEWindowSetWidth_EventHandler windowSetWidth;
		ADXIESetPhishingFilterStatus_EventHandler setPhishingFilterStatus;
		ADXIEWindowStateChanged_EventHandler windowStateChanged;

		/// <summary>
		/// Every sink created so far, advised or not. Null in design mode and after RemoveEvents or
		/// the last sink's removal; each explicit accessor checks for null.
		/// </summary>
		System.Collections.ArrayList m_aEventSinkHelpers = null;
		/// <summary>
		/// Connection point for the browser event interface; null until InitEvents finds it and
		/// again after release.
		/// </summary>
		IConnectionPoint m_ConnectionPoint = null;
		/// <summary>
		/// Host object cast to IConnectionPointContainer in InitEvents.
		/// </summary>
		IConnectionPointContainer m_ConnectionPointContainer = null;
		/// <summary>
		/// Handlers for the public OnQuit event; adding here creates no sink, because InitEvents
		/// registers DoOnQuit itself.
		/// </summary>
		ADXIEOnQuit_EventHandler onQuit;
		/// <summary>
		/// Created in InitializeComponent; Dispose releases resources only when it is non-null.
		/// </summary>
		System.ComponentModel.IContainer components;

		public ADXIEUserControl() : base()
		{
			// Outside design mode only: creates the sink and shortcut lists and binds the theme
			// functions. In design mode the list stays null, so subscriptions create no sinks and
			// InitEvents cannot add its sink.
			if(!this.DesignMode) 
			{
				this.DoubleBuffered = true;
				m_aEventSinkHelpers = new System.Collections.ArrayList();

				shortcuts = new System.Collections.SortedList();

				// A zero handle from LoadLibrary leaves both theme delegates null and skips the
				// visual-style setup below.
				hThemeModule = Win32.LoadLibrary("UxTheme.dll");
				if(hThemeModule != IntPtr.Zero)
				{
					// Each export is looked up separately; a missing one leaves only its own
					// delegate null.
					IntPtr ptr = Win32.GetProcAddress(hThemeModule, "IsThemeActive");
					if(ptr != IntPtr.Zero)
					{
						IsThemeActive = (DllIsThemeActive)Marshal.GetDelegateForFunctionPointer(ptr, typeof(DllIsThemeActive));
					}
					ptr = Win32.GetProcAddress(hThemeModule, "DrawThemeParentBackground");
					if(ptr != IntPtr.Zero)
					{
						DrawThemeParentBackground = (DllDrawThemeParentBackground)Marshal.GetDelegateForFunctionPointer(ptr, typeof(DllDrawThemeParentBackground));
					}
					// Visual styles are enabled and pending messages pumped only when the theme
					// library loaded.
					System.Windows.Forms.Application.EnableVisualStyles();
					System.Windows.Forms.Application.DoEvents();
				}
			}
			// Runs in both modes, so components is non-null once the constructor returns.
			InitializeComponent();
		}

		/// <summary>
		/// Handle of the internal messaging window, or IntPtr.Zero when none has been assigned.
		/// </summary>
		[Browsable(false)]
		public System.IntPtr NativeWindowHandle
		{
			get
			{
				if(nativeWindow != null)
					return nativeWindow.Handle;
				return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Empty method with the parameter list of a send-async completion callback; completions
		/// need no action.
		/// </summary>
		internal void SendAsyncProcHandler(int hwnd, uint uMsg, uint dwData, int lResult)
		{
		}

		/// <summary>
		/// Hook callback chained to currentWndHook. Negative codes go straight to the next hook as
		/// the hook protocol requires; a consumed key returns 1 so it goes no further, otherwise
		/// the next hook decides.
		/// </summary>
		internal int GetMsgProc1(int nCode, IntPtr wParam, IntPtr lParam) 
		{
			if (nCode < 0)
				return Win32.CallNextHookEx(currentWndHook, nCode, wParam, lParam);
			if (ProcessKeys(nCode, wParam, lParam))
				return 1; 
			else 
				return Win32.CallNextHookEx(currentWndHook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Same as GetMsgProc1 but chained through hostWndHook, so each hook passes keys on through
		/// its own handle.
		/// </summary>
		internal int GetMsgProc2(int nCode, IntPtr wParam, IntPtr lParam) 
		{
			if (nCode < 0)
				return Win32.CallNextHookEx(hostWndHook, nCode, wParam, lParam);
			if (ProcessKeys(nCode, wParam, lParam))
				return 1; 
			else
				return Win32.CallNextHookEx(hostWndHook, nCode, wParam, lParam);
		}
			
		/// <summary>
		/// Returns true only when a keystroke maps to an enabled shortcut and its index has been
		/// sent; any exception yields false, so the key passes on.
		/// </summary>
		bool ProcessKeys(int nCode, IntPtr wParam, IntPtr lParam)
		{
			try
			{
				// Needs nCode 0 and non-zero wParam and lParam; wParam is the virtual-key code and
				// lParam the keystroke flags.
				if (nCode == 0 && wParam != IntPtr.Zero && lParam != IntPtr.Zero) 
				{
					// Bit 30 of lParam is the previous key state and bit 31 the transition state.
					// Because 1<<31 is negative and >> is arithmetic, Transition becomes all ones
					// rather than 1 when set; only its zero test matters.
					uint flags = (uint)((lParam.ToInt32() & (1<<30))>>30);
					uint Transition = (uint)((lParam.ToInt32() & (1<<31))>>31);

					if(nativeWindow != null) 
					{
						// ToInt32 gives the virtual-key code, later cast to Keys for the lookup
						// text.
						int key = wParam.ToInt32();

						if(!nativeWindow.Handle.Equals(IntPtr.Zero))
						{
							// A modifier counts as down when bit 0x100 of GetKeyState is set for
							// either the left or the right key.
							bool bCtrl = (Win32.GetKeyState((int)Win32.KeyConstants.VK_LCONTROL) & 0x100) == 0x100 ||
										 (Win32.GetKeyState((int)Win32.KeyConstants.VK_RCONTROL) & 0x100) == 0x100;

							bool bShift = (Win32.GetKeyState((int)Win32.KeyConstants.VK_LSHIFT) & 0x100) == 0x100 ||
										 (Win32.GetKeyState((int)Win32.KeyConstants.VK_RSHIFT) & 0x100) == 0x100;

							bool bAlt = (Win32.GetKeyState((int)Win32.KeyConstants.VK_LMENU) & 0x100) == 0x100 ||
										(Win32.GetKeyState((int)Win32.KeyConstants.VK_RMENU) & 0x100) == 0x100;

							// Skips key codes 16, 17 and 18, the Shift, Ctrl and Alt keys
							// themselves, and accepts only a first press: both flags 0 mean the
							// key was up and is going down, so auto-repeat is ignored.
							if(key != 16 && key != 17 && key != 18 && flags == 0 && Transition == 0)
							{
								string combo = TranslateToString(bCtrl, bShift, bAlt, key);

								// Exact lookup of the uppercased combination. Example: Ctrl and
								// Shift with key 65 gives "Ctrl+Shift+A", looked up as
								// "CTRL+SHIFT+A"; no match gives -1.
								int index = shortcuts.IndexOfKey(Globals.ToUpperADXString(combo));
								
								// Key 13 can be named Return or Enter by the Keys enum; with no
								// match and "return" in the text, the lookup is retried with
								// RETURN replaced by ENTER.
								if(index == -1 && Globals.IndexOfADXString(combo, "return") > -1)
									index = shortcuts.IndexOfKey(Globals.ToUpperADXString(combo).Replace("RETURN", "ENTER"));

								if(index >= 0)
								{
									// GetValueList()[index] yields the shortcut stored at that
									// sorted position; a disabled shortcut falls through and the
									// key is not consumed.
									ADXIEKeyboardShortcut sh = shortcuts.GetValueList()[index] as ADXIEKeyboardShortcut;
									if(sh.Enabled)
									{
										// Sends WM_KEYDOWN with the index as WParam to the
										// InternalMessaging window, whose WndProc calls
										// DoShortcutAction; returning true makes the hook swallow
										// the key.
										Win32.SendMessageCallback(nativeWindow.Handle, (uint)Win32.WindowsMessages.WM_KEYDOWN, new IntPtr(index), IntPtr.Zero, sendAsyncProc, 0);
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
			}

			return false;
		}

		/// <summary>
		/// Builds the lookup text in fixed Ctrl, Shift, Alt order followed by the Keys name.
		/// Example: shift and alt with key 112 give "Shift+Alt+F1". The alt-only branch yields the
		/// same "Alt+" text the general branch would.
		/// </summary>
		string TranslateToString(bool ctrl, bool shift, bool alt, int key)
		{
			string res = string.Empty;
			// Concatenating the Keys value uses its enum name, or the number when the value has no
			// name.
			Keys k = (Keys)key;

			if(!ctrl && !shift && alt == true) 
				res = "Alt+" + k;
			else 
			{
				if(ctrl)
					res += "Ctrl+";
				if(shift)
					res += "Shift+";
				if(alt)
					res += "Alt+";

				res += k;
			}

			return res;
		}

		/// <summary>
		/// Late-bound ShowBrowserBar call on ieObj with the GUID in braced "B" format. A show
		/// request first sends a hide for the same GUID and then the show; a hide sends one call.
		/// Exceptions are swallowed, so failures are silent.
		/// </summary>
		internal void ShowBrowserBar(Guid g, bool bShow)
		{
			if (ieObj != null) 
			{
				try
				{
					if(bShow)
						ieObj.GetType().InvokeMember("ShowBrowserBar", System.Reflection.BindingFlags.InvokeMethod, null, ieObj, new object[] { g.ToString("B"), false, null });
					ieObj.GetType().InvokeMember("ShowBrowserBar", System.Reflection.BindingFlags.InvokeMethod, null, ieObj, new object[] { g.ToString("B"), bShow, null });
				}
				catch 
				{
				}
			}
		}


		#region Virtual members
		/// <summary>
		/// Receives every exception caught by the Do methods, already wrapped by
		/// ADXIEExternalException.Wrap; the base version discards it.
		/// </summary>
		internal virtual void DoError(object sender, System.Exception e){}
		/// <summary>
		/// Called for message 2778; empty by default.
		/// </summary>
		internal virtual void DoIEBarActivate(){}
		/// <summary>
		/// Called for message 2779; empty by default.
		/// </summary>
		internal virtual void DoIEBarDeactivate(){}
		/// <summary>
		/// Receives any message above WM_USER that the fixed codes do not claim.
		/// </summary>
		internal virtual void DoOnSendMessage(Message msg){}
		/// <summary>
		/// Receives the sorted-list position of the matched shortcut, not the shortcut object.
		/// </summary>
		internal virtual void DoShortcutAction(int index){}
		/// <summary>
		/// Called for message 2781; empty by default.
		/// </summary>
		internal virtual void DoConnect(){}

		#endregion
		#region DWebBrowserEvents2 event handlers

		/// <summary>
		/// Copies the handler field into a local first, so a concurrent remove between the null
		/// test and the call cannot leave a null delegate. If targetFrameName or headers is null,
		/// ToString throws inside the try, handlers are skipped and cancel keeps its incoming
		/// value. Only Cancel flows back; url, postData and headers do not.
		/// </summary>
		internal void DoBeforeNavigate2(object pDisp, ref object url, int flags, ref object targetFrameName, ref object postData, ref object headers, ref bool cancel)
		{
			ADXIEBeforeNavigate2_EventHandler handlers = beforeNavigate2Handlers;
			if(handlers != null) 
			{
				try 
				{
					ADXIEBeforeNavigate2EventArgs data = new ADXIEBeforeNavigate2EventArgs(pDisp, url, flags, targetFrameName.ToString(), postData, headers.ToString(), cancel);
					handlers(data);
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					// The error goes to DoError and is not rethrown, so the browser's call returns
					// normally.
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}


		/// <summary>
		/// Handlers may rewrite Cx and Cy; both are copied back so the browser sees the new size.
		/// After an exception neither is written.
		/// </summary>
		internal void DoClientToHostWindow(ref int cx, ref int cy)
		{
			ADXIEClientToHostWindow_EventHandler handlers = clientToHostWindow;
			if(handlers != null) 
			{
				try 
				{
					ADXIEClientToHostWindowEventArgs data = new ADXIEClientToHostWindowEventArgs(cx, cy);
					handlers(data);
					cx = data.Cx;
					cy = data.Cy;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}


        /// <summary>
        /// command is cast to ADXIECommandStateChangeConstants without a range check; a value with
        /// no named member still reaches handlers.
        /// </summary>
        internal void DoCommandStateChange(int command, bool enable)
        {
            var handlers = commandStateChange;
            if (handlers != null)
            {
                try
                {
                    handlers((ADXIECommandStateChangeConstants)command, enable);
                }
                catch(System.Exception e)
                {
                    DoError(this, ADXIEExternalException.Wrap(e));
                }
            }
        }

        
        /// <summary>
        /// url is converted with ToString before the call; a null url throws inside the try and
        /// goes to DoError. Nothing is written back.
        /// </summary>
        internal void DoDocumentComplete(object pDisp, ref object url)
		{
			ADXIEDocumentComplete_EventHandler handlers = documentComplete;
			if(handlers != null) 
			{
				try 
				{
					handlers(pDisp, url.ToString());
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// No data in or out; handler exceptions still go through DoError.
		/// </summary>
		internal void DoDownloadBegin()
		{
			ADXIEDownloadBegin_EventHandler handlers = downloadBegin;
			if(handlers != null) 
			{
				try 
				{
					handlers();
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Same local-copy and error routing as DoDownloadBegin.
		/// </summary>
		internal void DoDownloadComplete()
		{
			ADXIEDownloadComplete_EventHandler handlers = downloadComplete;
			if(handlers != null) 
			{
				try 
				{
					handlers();
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The args start with the browser's cancel value and the handlers' final Cancel is written
		/// back, so the last handler to set it wins.
		/// </summary>
		internal void DoFileDownload(bool bActiveDocument, ref bool cancel)
		{
			ADXIEFileDownload_EventHandler handlers = fileDownload;
			if(handlers != null) 
			{
				try 
				{
					ADXIEFileDownloadEventArgs data = new ADXIEFileDownloadEventArgs(bActiveDocument, cancel);
					handlers(data);
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The handlers' Url is written back into url, replacing the incoming object with data.Url.
		/// </summary>
		internal void DoNavigateComplete2(object pDisp,  ref object url)
		{
			ADXIENavigateComplete2_EventHandler handlers = navigateComplete2;
			if(handlers != null) 
			{
				try 
				{
					ADXIENavigateComplete2EventArgs data = new ADXIENavigateComplete2EventArgs(pDisp, url.ToString());
					handlers(data);
					url = data.Url;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Convert.ToInt32 gives 0 for a null statusCode and throws for values outside int range;
		/// url and frame must be non-null for ToString. Only Cancel is copied back.
		/// </summary>
		internal void DoNavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
		{
			ADXIENavigateError_EventHandler handlers = navigateError;
			if(handlers != null) 
			{
				try 
				{
					ADXIENavigateErrorEventArgs data = new ADXIENavigateErrorEventArgs(pDisp, url.ToString(), frame.ToString(), System.Convert.ToInt32(statusCode), cancel);
					handlers(data);
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Handlers can supply another object in PDisp; both PDisp and Cancel are copied back into
		/// the browser's ref parameters.
		/// </summary>
		internal void DoNewWindow2(ref object ppDisp, ref bool cancel)
		{
			ADXIENewWindow2_EventHandler handlers = newWindow2;
			if(handlers != null) 
			{
				try 
				{
					ADXIENewWindow2EventArgs data = new ADXIENewWindow2EventArgs(ppDisp, cancel);
					handlers(data);
					ppDisp = data.PDisp;
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// dwFlags is cast to ADXIENWMF unchecked and the two strings pass unchanged; PDisp and
		/// Cancel flow back as in DoNewWindow2.
		/// </summary>
		internal void DoNewWindow3(ref object ppDisp, ref bool cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
		{
			ADXIENewWindow3_EventHandler handlers = newWindow3;
			if(handlers != null) 
			{
				try 
				{
					ADXIENewWindow3EventArgs data = new ADXIENewWindow3EventArgs(ppDisp, cancel, (ADXIENWMF)dwFlags, bstrUrlContext, bstrUrl);
					handlers(data);
					ppDisp = data.PDisp;
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Bool notification only; nothing flows back.
		/// </summary>
		internal void DoOnFullScreen(bool fullScreen)
		{
			ADXIEOnFullScreen_EventHandler handlers = onFullScreen;
			if(handlers != null) 
			{
				try 
				{
					handlers(fullScreen);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Bool notification only; nothing flows back.
		/// </summary>
		internal void DoOnMenuBar(bool menuBar)
		{
			ADXIEOnMenuBar_EventHandler handlers = onMenuBar;
			if(handlers != null) 
			{
				try 
				{
					handlers(menuBar);
				}
				catch(System.Exception e)
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Reads onQuit directly instead of through a local copy. After the handlers or DoError it
		/// calls RemoveEvents, so every sink is unadvised and the list dropped; later subscriptions
		/// create no sinks.
		/// </summary>
		internal void DoOnQuit()
		{
			if(onQuit != null) 
			{
				try 
				{
					onQuit();
				}
				catch (System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
			// Runs even when handlers throw, since that exception was caught above.
			RemoveEvents();
		}

		/// <summary>
		/// Bool notification; same routing as the other flag events.
		/// </summary>
		internal void DoOnStatusBar(bool statusBar)
		{
			ADXIEOnStatusBar_EventHandler handlers = onStatusBar;
			if(handlers != null) 
			{
				try 
				{
					handlers(statusBar);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoOnTheaterMode(bool theaterMode)
		{
			ADXIEOnTheaterMode_EventHandler handlers = onTheaterMode;
			if(handlers != null) 
			{
				try 
				{
					handlers(theaterMode);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoOnToolBar(bool toolBar)
		{
			ADXIEOnToolBar_EventHandler handlers = onToolBar;
			if(handlers != null) 
			{
				try 
				{
					handlers(toolBar);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoOnVisible(bool visible)
		{
			ADXIEOnVisible_EventHandler handlers = onVisible;
			if(handlers != null) 
			{
				try 
				{
					handlers(visible);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// pDisp goes to handlers as received.
		/// </summary>
		internal void DoPrintTemplateInstantiation(object pDisp)
		{
			ADXIEPrintTemplateInstantiation_EventHandler handlers = printTemplateInstantiation;
			if(handlers != null) 
			{
				try 
				{
					handlers(pDisp);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// pDisp goes to handlers as received.
		/// </summary>
		internal void DoPrintTemplateTeardown(object pDisp)
		{
			ADXIEPrintTemplateTeardown_EventHandler handlers = printTemplateTeardown;
			if(handlers != null) 
			{
				try 
				{
					handlers(pDisp);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Bool notification only; nothing flows back.
		/// </summary>
		internal void DoPrivacyImpactedStateChange(bool bImpacted)
		{
			ADXIEPrivacyImpactedStateChange_EventHandler handlers = privacyImpactedStateChange;
			if(handlers != null) 
			{
				try 
				{
					handlers(bImpacted);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Both values pass without validation, so handlers see whatever the browser sent.
		/// </summary>
		internal void DoProgressChange(int progress, int progressMax)
		{
			ADXIEProgressChange_EventHandler handlers = progressChange;
			if(handlers != null) 
			{
				try 
				{
					handlers(progress, progressMax);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The property name passes as received, including null.
		/// </summary>
		internal void DoPropertyChange(string szProperty)
		{
			ADXIEPropertyChange_EventHandler handlers = propertyChange;
			if(handlers != null) 
			{
				try 
				{
					handlers(szProperty);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// secureLockIcon is cast to ADXIESecureLockIconConstants without a range check.
		/// </summary>
		internal void DoSetSecureLockIcon(int secureLockIcon)
		{
			ADXIESetSecureLockIcon_EventHandler handlers = setSecureLockIcon;
			if(handlers != null) 
			{
				try 
				{
					handlers((ADXIESecureLockIconConstants)secureLockIcon);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The status text passes as received.
		/// </summary>
		internal void DoStatusTextChange(string text)
		{
			ADXIEStatusTextChange_EventHandler handlers = statusTextChange;
			if(handlers != null) 
			{
				try 
				{
					handlers(text);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The title passes as received.
		/// </summary>
		internal void DoTitleChange(string text)
		{
			ADXIETitleChange_EventHandler handlers = titleChange;
			if(handlers != null) 
			{
				try 
				{
					handlers(text);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Receives page-status notifications and does nothing; no public event exposes them.
		/// </summary>
		internal void DoUpdatePageStatus(object pDisp, ref object nPage, ref object fDone) {}

		/// <summary>
		/// isChildWindow passes in; only Cancel comes back to the browser.
		/// </summary>
		internal void DoWindowClosing(bool isChildWindow, ref bool cancel)
		{
			ADXIEWindowClosing_EventHandler handlers = windowClosing;
			if(handlers != null) 
			{
				try 
				{
					ADXIEWindowClosingEventArgs data = new ADXIEWindowClosingEventArgs(isChildWindow, cancel);
					handlers(data);
					cancel = data.Cancel;
				} 
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// The int passes straight to handlers; nothing returns.
		/// </summary>
		internal void DoWindowSetHeight(int height)
		{
			ADXIEWindowSetHeight_EventHandler handlers = windowSetHeight;
			if(handlers != null) 
			{
				try 
				{
					handlers(height);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoWindowSetLeft(int left)
		{
			ADXIEWindowSetLeft_EventHandler handlers = windowSetLeft;
			if(handlers != null) 
			{
				try 
				{
					handlers(left);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoWindowSetResizable(bool resizable)
		{
			ADXIEWindowSetResizable_EventHandler handlers = windowSetResizable;
			if(handlers != null) 
			{
				try 
				{
					handlers(resizable);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoWindowSetTop(int top)
		{
			ADXIEWindowSetTop_EventHandler handlers = windowSetTop;
			if(handlers != null) 
			{
				try 
				{
					handlers(top);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		internal void DoWindowSetWidth(int width)
		{
			ADXIEWindowSetWidth_EventHandler handlers = windowSetWidth;
			if(handlers != null) 
			{
				try 
				{
					handlers(width);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// phishingFilterStatus passes as a plain int with no enum cast.
		/// </summary>
		internal void DoSetPhishingFilterStatus(int phishingFilterStatus)
		{
			ADXIESetPhishingFilterStatus_EventHandler handlers = setPhishingFilterStatus;
			if(handlers != null) 
			{
				try 
				{
					handlers(phishingFilterStatus);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		/// <summary>
		/// Both flag words are cast to ADXIEWindowState without a range check.
		/// </summary>
		internal void DoWindowStateChanged(uint dwWindowStateFlags, uint dwValidFlagsMask)
		{
			ADXIEWindowStateChanged_EventHandler handlers = windowStateChanged;
			if(handlers != null) 
			{
				try 
				{
					handlers((ADXIEWindowState)dwWindowStateFlags, (ADXIEWindowState)dwValidFlagsMask);
				}
				catch(System.Exception e) 
				{
					DoError(this, ADXIEExternalException.Wrap(e));
				}
			}
		}

		#endregion
		#region Event members

		/// <summary>
		/// Connects to the browser: call it after the constructor with an object implementing
		/// IConnectionPointContainer. A design-mode instance has a null list and fails at Add, and
		/// a host that is not a container makes the cast throw InvalidCastException.
		/// </summary>
		internal void InitEvents(System.Object hostObj)
		{
			IConnectionPoint pTempPoint = null;
			// Interface ID built from a byte table; FindConnectionPoint takes it by reference.
			byte[] iid ={0xa0, 0x15, 0xa7, 0x34, 0x87, 0x65, 0xd0, 0x11, 0x92, 0x4a, 0x00, 0x20, 0xaf, 0xc7, 0xac, 0x4d};
			Guid guidDWebBrowserEvents2 = new Guid(iid);
			m_ConnectionPointContainer = (IConnectionPointContainer) hostObj;
			m_ConnectionPointContainer.FindConnectionPoint(ref guidDWebBrowserEvents2, out pTempPoint);
			// A null point leaves every sink listed but unadvised.
			m_ConnectionPoint = pTempPoint;

			if(m_ConnectionPoint != null)
			{
				// The OnQuit sink is added last, then every listed sink, including those from
				// subscriptions made before this call, is advised in list order.
				ADXIEWebBrowserEvents2_SinkHelper pSink = new ADXIEWebBrowserEvents2_SinkHelper();

				ADXIEOnQuitEventHandler_Internal gs = new ADXIEOnQuitEventHandler_Internal(DoOnQuit);
				pSink.m_OnQuitDelegate = gs;

				m_aEventSinkHelpers.Add(pSink);

				// Example: with two earlier subscriptions the list holds three sinks, and the loop
				// advises indexes 0, 1 and 2, storing each cookie on its sink.
				int pSinkCount = 0;
				int i = 0;
				int nSunkHelpers = m_aEventSinkHelpers.Count;

				// The do-while needs at least one element, which the Add above guarantees.
				do
				{
					pSinkCount = 0;
					ADXIEWebBrowserEvents2_SinkHelper pSink1 = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[i];
					m_ConnectionPoint.Advise(pSink1, out pSinkCount);
					pSink1.m_dwCookie = pSinkCount;
					i++;
				}
				while(i<nSunkHelpers);
			}
		}

		/// <summary>
		/// Does nothing unless a connection point is held. Each Unadvise failure is swallowed so
		/// the loop reaches every sink; then the point is released and both references cleared,
		/// which turns later adds into no-ops.
		/// </summary>
		internal void RemoveEvents()
		{
			if(m_ConnectionPoint != null)
			{
				int i = 0;
				int numSinks = m_aEventSinkHelpers.Count;
				if(m_aEventSinkHelpers.Count > 0)
				{
					do
					{
						try
						{
							ADXIEWebBrowserEvents2_SinkHelper pSink = (ADXIEWebBrowserEvents2_SinkHelper)m_aEventSinkHelpers[i];
							// Unadvise is called even for cookie 0; any failure is caught here.
							m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
						}
						catch
						{
						}
						i++;
					}
					while(i<numSinks);
				}
				// ReleaseComObject drops this runtime wrapper's reference to the connection point;
				// m_ConnectionPointContainer is not released here.
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Releases resources only when disposing and components exists; disposed makes a second
		/// call go straight to the base class. Sink teardown belongs to RemoveEvents and window
		/// teardown to InternalMessaging.Dispose.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				if(!this.disposed) 
				{
					// Set first; any later call skips this block.
					this.disposed = true;
					components.Dispose();
					if(shortcuts != null)
						shortcuts.Clear();

					// Each non-zero hook handle is unhooked once and zeroed.
					if(hostWndHook != 0)
					{
						Win32.UnhookWindowsHookEx(hostWndHook);
						hostWndHook = 0;
					}
					if(currentWndHook != 0)
					{
						Win32.UnhookWindowsHookEx(currentWndHook);
						currentWndHook = 0;
					}
					// Frees UxTheme.dll; IsThemeActive and DrawThemeParentBackground point into it
					// and must not be called afterwards.
					if(hThemeModule != IntPtr.Zero)
					{
						Win32.FreeLibrary(hThemeModule);
						hThemeModule = IntPtr.Zero;
					}
				}
			}
			// Base disposal runs whatever the branch above did.
			base.Dispose(disposing);
		}

		#endregion

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
		#endregion
	}
}
