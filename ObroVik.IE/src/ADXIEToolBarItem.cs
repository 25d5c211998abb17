namespace ObroVik.IE
{

#region using directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing.Design;
using System.Windows.Forms;
#endregion

	/// <summary>
	/// Represents the ObroVik IE ToolBar item within a extension's ObroVik.IE.ADXIEToolBarCollection component. 
	/// </summary> 
	[Designer(typeof(ADXIEToolBarItemDesigner))]
	[ComVisible(false)]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public sealed class ADXIEToolBarItem : System.ComponentModel.Component
	{
		private bool disposed;
		private ADXIEToolBarCollection collection;
		private ADXIEModule module;
		private object toolbarObj;
		private string toolbarType = string.Empty;
		private string title = string.Empty;
		private string helpText = string.Empty;
		private string menuText = string.Empty;
		private bool loadAtStartup;
		private ADXIEToolBarPosition position;
		private bool noGripper;

		/// <summary>Initializes a new instance of the ObroVik.IE.ADXIEToolBarItem class.</summary>
		public ADXIEToolBarItem(IContainer container)
		{
			InitializeComponent();
		}
		
		/// <summary>Initializes a new instance of the ObroVik.IE.ADXIEToolBarItem class.</summary>
		public ADXIEToolBarItem()
		{
			InitializeComponent();
		}

		#region IDispose
		/// <summary>Releases the unmanaged resources used by the ObroVik.IE.ADXIEToolBarItem and optionally releases the managed resources.</summary>
		protected override void Dispose(bool disposing)
		{
			// Removal from the owning collection happens only on an explicit dispose, and only
			// once because of the disposed flag. A finalizer-driven call skips it.
			if (disposing)
			{
				if (!this.disposed)
				{
					disposed = true;
					if (this.collection != null)
					{
						// Removing the item here keeps the collection from holding an item that
						// has already been disposed.
						this.collection.Remove(this);
					}
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
		}

		/// <summary>The type name of the toolbar.</summary>
		[Category("ObroVik IE ToolBar"),Description("The type name of the toolbar."), DefaultValue(typeof(string), ""), RefreshProperties(System.ComponentModel.RefreshProperties.Repaint),
        Editor(typeof(ADXIEItemTypeEditor), typeof(UITypeEditor)), Browsable(true), TypeConverter(typeof(ADXIEForCheckingPurposesConverter))]
		public string ToolBarType
		{
			// An empty string is the default, matching the DefaultValue attribute, so an unset
			// type is not serialized by the designer.
			get { return this.toolbarType; }
			set { this.toolbarType = value; }
		}
		
		/// <summary>Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the toolbar.</summary>
		[Category("ObroVik IE ToolBar"), Description("Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the toolbar."), DefaultValue(typeof(string), ""), Browsable(true)]
		public string HelpText
		{
			get { return this.helpText; }
			set { this.helpText = value; }
		}
		
		/// <summary>The text of the menu item associated with the toolbar. See menu View | Toolbars | %ToolbarItem.MenuText%.</summary>
		[Category("ObroVik IE ToolBar"), Description("The text of the menu item associated with the toolbar. See menu View | Toolbars | %ToolbarItem.MenuText%."), DefaultValue(typeof(string), ""), Browsable(true)]
		public string MenuText
		{
			get { return this.menuText; }
			set { this.menuText = value; }
		}
		
		/// <summary>The title of the toolbar. If the value of this property is a non-empty string, the string is shown at the left of the toolbar control. </summary>
		[Category("ObroVik IE ToolBar"), Description("The title of the toolbar. If the value of this property is a non-empty string, the string is shown at the left of the toolbar control. "), DefaultValue(typeof(string), ""), Browsable(true)]
		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}
		
		/// <summary>If true, the toolbar is shown when IE starts. The user shows or hides the toolbar in the View | Toolbars | %ToolbarItem.MenuText% menu.</summary>
		[Category("ObroVik IE ToolBar"), Description("If true, the toolbar is shown when IE starts. The user shows or hides the toolbar in the View | Toolbars | %ToolbarItem.MenuText% menu."), DefaultValue(false)]
		public bool LoadAtStartup
		{
			get { return this.loadAtStartup; }
			set { this.loadAtStartup = value; }
		}
		
		/// <summary>The position of the toolbar.</summary>
		[Category("ObroVik IE ToolBar"), Description(" The position of the toolbar."), DefaultValue(ADXIEToolBarPosition.tbpDefault), Browsable(true),
        TypeConverter(typeof(ADXIEToolBarPositionConvertor))]
		public ADXIEToolBarPosition Position
		{
			// tbpDefault is the designer default. The field starts at the enum's zero value, so it
			// must stay equal to tbpDefault for unset items to match it.
			get { return this.position; }
			set { this.position = value; }
		}

		/// <summary>If true, no gripper is shown. The gripper is used to indicate that the toolbar can be 'gripped' and moved by the user.</summary>
		[Category("ObroVik IE ToolBar"), Description(" If true, no gripper is shown. The gripper is used to indicate that the toolbar can be 'gripped' and moved by the user."), DefaultValue(false), Browsable(true)]
		public bool NoGripper
		{
			get { return noGripper; }
			set { noGripper = value; }
		}
		
		/// <summary>Returns the ObroVik.IE.ADXIEToolbar object that represents the toolbar.</summary>
		[Browsable(false)]
		public object ToolBarObj
		{
			get { return this.toolbarObj; }
		}
		
		/// <summary>Returns the collection where the object is stored.</summary>
		[Browsable(false)]
		public ADXIEToolBarCollection Collection
		{
			get { return this.collection; }
		}

		/// <summary>
		/// A null collection clears the collection reference but leaves the stored module
		/// unchanged.
		/// </summary>
		internal void SetCollection(ADXIEToolBarCollection collection)
		{
			this.collection = collection;
			if (this.collection != null)
			{
				// The module is taken from the owner of the collection the item joins.
				this.module = collection.Owner;
			}
		}

		/// <summary>
		/// This is the only place the toolbar object is set. The public property is read-only.
		/// </summary>
		internal void SetToolBarObj(object Bar)
		{
			this.toolbarObj = Bar;
		}
	}
	
	/// <summary>Serves as a wrapper class that publishes all the supported HTML 4.0 events and that unifies the events published by IHTMLDocument2, IHTMLDocument3 and IHTMLDocument4 for your ObroVik IE extension.</summary>
	[ComVisible(false)]
	public abstract class ADXIEHTMLEvents : IDisposable
	{
		private bool disposed;
		private ADXIEModule module;
		private HTMLWindowEvents_SinkHelper window;
		private HTMLDocumentEvents_SinkHelper document;
		private GCHandle windowHandle;
		private GCHandle documentHandle;
		private List<ADXIEHTMLEvents_BaseLogic> helpers;
		private List<GCHandle> handles;

		/// <summary>The method will be called after an object and all of its inline controls or subobjects have been downloaded by the browser.</summary>
		public abstract void OnLoad(object pEvtObj);

		/// <summary>The method will be called when a document unloads.</summary>
		public abstract void OnUnload(object pEvtObj);

		/// <summary>The method will be called when IE invokes context-sensitive help.</summary>
		public abstract bool OnHelp(object pEvtObj);

		/// <summary>The method will be called when an element receives focus either by using the TAB key or by use of the element's focus method. This event is common to all HTML elements.</summary>
		public abstract void OnFocus(object pEvtObj);

		/// <summary>The method will be called when an element loses focus. This event is common to all HTML elements.</summary> 
		public abstract void OnBlur(object pEvtObj);

		/// <summary>The method will be called when an error occurs while loading a document.</summary>
		public abstract void OnError(string description, string url, int line);

		/// <summary>The method will be called when the size of the content region will be changed.</summary>
		public abstract void OnResize(object pEvtObj);

		/// <summary>The method will be called when a window, frame and, depending on the standards mode of the document, the body scroll.</summary>
		public abstract void OnScroll(object pEvtObj);

		/// <summary>The method will be called before the document is unloaded.Occurs immediately before the document is unloaded.</summary>
		public abstract void OnBeforeUnload(object pEvtObj);

		/// <summary>The method will be called when the dialog box that is used for printing is displayed to the user, and right before printing a document.</summary>
		public abstract void OnBeforePrint(object pEvtObj);

		/// <summary>The method will be called when the dialog box that is used for printing no longer displayed.</summary>
		public abstract void OnAfterPrint(object pEvtObj);

		/// <summary>The method will be called when an element that has a default action receives a mouse button click; this is sent before the default action (navigating to a link, for example) occurs. The default event handler for each element is different. For example, the onclick event of a button displays text that can be edited, but the onclick event of a label does not.</summary>
		public abstract bool OnClick(object pEvtObj);

		/// <summary>The method will be called when a mouse button is double clicked.</summary>
		public abstract bool OnDblClick(object pEvtObj);

		/// <summary>The method will be called when a key is pressed.</summary>
		public abstract void OnKeyDown(object pEvtObj);

		/// <summary>The method will be called when a key is released.</summary>
		public abstract void OnKeyUp(object pEvtObj);

		/// <summary>The method will be called when an event fires when a key is pressed. An event will not fire for every character. Use the input event to detect characters. When using Layers, use the value of the key ASCII character, not its text representation, to determine whether the key is the one you want to act on.</summary>
		public abstract bool OnKeyPress(object pEvtObj);

		/// <summary>The method will be called when a mouse button is pressed.</summary>
		public abstract void OnMouseDown(object pEvtObj);

		/// <summary>The method will be called when the mouse is moved.</summary>
		public abstract void OnMouseMove(object pEvtObj);

		/// <summary>The method will be called when a mouse button is released.</summary>
		public abstract void OnMouseUp(object pEvtObj);

		/// <summary>The method will be called when the mouse moves away from an element. This event is common to all HTML elements.</summary>
		public abstract void OnMouseOut(object pEvtObj);

		/// <summary>The method will be called when the mouse is over the object.</summary>
		public abstract void OnMouseOver(object pEvtObj);

		/// <summary>The method will be called each time that the ReadyState of a component changes. For a list of possible ReadyState values, see the readyState property of each object.</summary>
		public abstract void OnReadyStateChange(object pEvtObj);

		/// <summary>The method will be called when an element loses focus and its value has changed since gaining focus.</summary>
		public abstract bool OnBeforeUpdate(object pEvtObj);

		/// <summary>The method will be called after the transfer of data from a data source control to a data consumer bound element completes.</summary>
		public abstract void OnAfterUpdate(object pEvtObj);

		/// <summary>The method will be called before the data source control changes the current row in the data object.</summary>
		public abstract bool OnRowExit(object pEvtObj);

		/// <summary>The method will be called when the current row has changed in the data source and new data values are available.</summary>
		public abstract void OnRowEnter(object pEvtObj);

		/// <summary>The method will be called after the user drags the mouse away from the selected text or object.</summary>
		public abstract bool OnDragStart(object pEvtObj);

		/// <summary>The method will be called before the user selects an element.</summary>
		public abstract bool OnSelectStart(object pEvtObj);

		/// <summary>The method will be called when an element loses focus and its value has not changed since gaining focus.</summary>
		public abstract bool OnErrorUpdate(object pEvtObj);

		/// <summary>The method will be called when the context menu for the object is displayed.</summary>
		public abstract bool OnContextMenu(object pEvtObj);

		/// <summary>The method will be called when the Stop button is clicked.</summary>
		public abstract bool OnStop(object pEvtObj);

		/// <summary>The method will be called after one or more rows in a recordset or data object are deleted.</summary>
		public abstract void OnRowsDelete(object pEvtObj);

		/// <summary>The method will be called after one or more rows from a recordset or data object are available to the user.</summary>
		public abstract void OnRowsInserted(object pEvtObj);

		/// <summary>The method will be called when data is changed in the data source object.</summary>
		public abstract void OnCellChange(object pEvtObj);

		/// <summary>The method will be called when a property of the object changed.</summary>
		public abstract void OnPropertyChange(object pEvtObj);

		/// <summary>The method will be called when the contents of the data object have changed.</summary>
		public abstract void OnDatasetChanged(object pEvtObj);

		/// <summary>The method will be called when new data becomes available in the data source object.</summary>
		public abstract void OnDataAvailable(object pEvtObj);

		/// <summary>The method will be called after no more data from a data object is available to the document.</summary>
		public abstract void OnDatasetComplete(object pEvtObj);

		/// <summary>The method will be called when the user attempts to modify the content of the current document object in some way, such as a drag/drop operation.</summary>
		public abstract void OnBeforeEditFocus(object pEvtObj);

		/// <summary>The method will be called when selection state of a document changes.</summary>
		public abstract void OnSelectionChange(object pEvtObj);

		/// <summary>The method will be called before the user begins to directly select a control element in the document.</summary>
		public abstract bool OnControlSelect(object pEvtObj);

		/// <summary>The method will be called when a wheel button on the mouse is rolled in a positive else negative direction.</summary>
		public abstract bool OnMouseWheel(object pEvtObj);

		/// <summary>The method will be called when the element receives focus. Similar to onfocus except that it bubbles.</summary>
		public abstract void OnFocusIn(object pEvtObj);

		/// <summary>The method will be called when the element loses focus. Similar to onblur except that it bubbles.</summary>
		public abstract void OnFocusOut(object pEvtObj);

		/// <summary>The method will be called when an element gains focus. This event fires before all activation events such as onfocus and onfocusin. This event is used to set the element as the current activated element, which corresponds to the currently selected object and the scope of keyboard command processing.</summary>
		public abstract void OnActivate(object pEvtObj);

		/// <summary>The method will be called when the active element changes. This event comes before onblur and onfocusout in the sequence of events that occur when an element leaves one state of activity for another, such as in a change of focus.</summary>
		public abstract void OnDeactivate(object pEvtObj);

		/// <summary>The method will be called when the object is requested that it become active. Returning false in the handler will cancel the action and prevent the object from becoming active.</summary>
		public abstract bool OnBeforeActivate(object pEvtObj);

		/// <summary>The method will be called immediately before the active element changes from the current object to another one.</summary>
		public abstract bool OnBeforeDeactivate(object pEvtObj);

		/// <param name="module">Reference to the ObroVik module process.</param>
		public ADXIEHTMLEvents(ADXIEModule module)
		{
			// A null module is rejected up front. Both sinks need the module to report handler
			// errors.
			if (module == null)
			{
				throw new ApplicationException("The reference is not set to an instance of the ADXIEModule class.");
			}
			// Each sink gets the module for error reporting and this object as the target of its
			// forwarded events.
			this.module = module;
			this.window = new HTMLWindowEvents_SinkHelper(this.module, this);
			// The normal GCHandle keeps the window sink reachable while the browser holds it only
			// through COM. Free releases the handle.
			this.windowHandle = GCHandle.Alloc(this.window);
			this.document = new HTMLDocumentEvents_SinkHelper(this.module, this);
			// The document sink is pinned as reachable in the same way as the window sink.
			this.documentHandle = GCHandle.Alloc(this.document);
			this.helpers = new List<ADXIEHTMLEvents_BaseLogic>();
			this.handles = new List<GCHandle>();
		}

		#region IDisposable Members
		/// <summary>Performs common cleanups done by finalizer and Dispose method. Also releases managed resources Allocated by the event sink.</summary>
		~ADXIEHTMLEvents()
		{
			// The finalizer goes through Dispose, so the same one-time cleanup runs if the caller
			// never disposed the object.
			Dispose();
		}

		/// <summary>Free the event sink resources.</summary>
		public void Dispose()
		{
			Free();
			GC.SuppressFinalize(this);
		}

		private void Free()
		{
			// The disposed flag makes the cleanup run once, whether it is reached from Dispose or
			// from the finalizer.
			if (!this.disposed)
			{
				this.disposed = true;
				// The sinks are unadvised before their handles are freed and before they are
				// disposed. This way no connection point still points at a sink that may be
				// collected.
				this.Disconnect();
				if (this.windowHandle.IsAllocated)
				{
					this.windowHandle.Free();
				}
				if (this.window != null)
				{
					this.window.Dispose();
				}
				if (this.documentHandle.IsAllocated)
				{
					this.documentHandle.Free();
				}
				if (this.document != null)
				{
					this.document.Dispose();
				}
			}
		}
		#endregion

		/// <summary>Reference to the ObroVik module process.</summary>
		public ADXIEModule Module
		{
			get { return module; }
		}

		/// <summary>Typically called to associate an instance of an event and publisher, with the publisher supplying the events.</summary>
		/// <param name="htmlDocument">Interface to add new objects to the document as well as files, libraries, and scripts.</param>
		/// <param name="targets">Subset of HTML objects that you want to handle.</param>
		public ADXIEHTMLSupportedEvents ConnectTo(object htmlDocument, ADXIEHTMLSupportedEvents targets)
		{
			ADXIEHTMLSupportedEvents result = 0;
			// Both sinks drop any earlier subscription first, so each call replaces the last one.
			// The result starts at zero and only gets the flags whose connection succeeded. If
			// nothing connects, the caller gets 0.
			this.Disconnect();
			if ((targets & ADXIEHTMLSupportedEvents.seDocument) ==
				ADXIEHTMLSupportedEvents.seDocument)
			{
				if (this.document.ConnectTo(htmlDocument))
				{
					result |= ADXIEHTMLSupportedEvents.seDocument;
				}
			}
			if ((targets & ADXIEHTMLSupportedEvents.seWindow) ==
				ADXIEHTMLSupportedEvents.seWindow)
			{
				// parentWindow is read by late binding, and any failure is swallowed. The window
				// sink is then not connected and seWindow stays out of the result.
				object parent = null;
				try
				{
					parent = htmlDocument.GetType().InvokeMember
						("parentWindow", BindingFlags.GetProperty,
						null, htmlDocument, null);
				}
				catch{}
				if (parent != null)
				{
					if (this.window.ConnectTo(parent))
					{
						result |= ADXIEHTMLSupportedEvents.seWindow;
					}
				}
			}
			// Any bit above the two lowest in targets turns on the walk over the document's "all"
			// collection. The document and window bits are handled above and do not start the walk
			// by themselves.
			if (((long)targets >> 2) != 0)
			{
				IEnumerator all = null;
				object collection = null;
				// This late-bound call has no try block, so an exception here reaches the caller.
				// Any document or window connection made above stays in place when that happens.
				collection = htmlDocument.GetType().InvokeMember
					("all",	BindingFlags.GetProperty,
					null, htmlDocument, null);
				// The enumerator comes from late-bound GetEnumerator and is cast with "as". If the
				// result is not an IEnumerator, all is null and no element is visited.
				all = (collection.GetType().InvokeMember
					("GetEnumerator", BindingFlags.InvokeMethod,
					null, collection, null)) as IEnumerator;
				if (all != null)
				{
					object item = null;
					while (all.MoveNext())
					{
						item = all.Current;
						if (item != null)
						{
							// Branch order matters. The first interface an element implements
							// decides which flag is tested for it. An element matching none of the
							// branches is never skipped.
							if (item is IHTMLAnchorElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seAnchors) !=
									ADXIEHTMLSupportedEvents.seAnchors)
								{
									continue;
								}
							}
							else if (item is IHTMLAreaElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seArea) !=
									ADXIEHTMLSupportedEvents.seArea)
								{
									continue;
								}
							}
							else if (item is IHTMLButtonElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seButton) !=
									ADXIEHTMLSupportedEvents.seButton)
								{
									continue;
								}
							}
							else if (item is IHTMLFrameElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seFrame) !=
									ADXIEHTMLSupportedEvents.seFrame)
								{
									continue;
								}
							}
							else if (item is IHTMLFrameSetElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seFrameSet) !=
									ADXIEHTMLSupportedEvents.seFrameSet)
								{
									continue;
								}
							}
							else if (item is IHTMLFormElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seForm) !=
									ADXIEHTMLSupportedEvents.seForm)
								{
									continue;
								}
							}
							else if (item is IHTMLImgElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seImage) !=
									ADXIEHTMLSupportedEvents.seImage)
								{
									continue;
								}
							}
							else if (item is IHTMLInputButtonElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seInputButton) !=
									ADXIEHTMLSupportedEvents.seInputButton)
								{
									continue;
								}
							}
							else if (item is IHTMLInputFileElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seInputFile) !=
									ADXIEHTMLSupportedEvents.seInputFile)
								{
									continue;
								}
							}
							else if (item is IHTMLInputImage)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seInputImage) !=
									ADXIEHTMLSupportedEvents.seInputImage)
								{
									continue;
								}
							}
							else if (item is IHTMLInputTextElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seInputText) !=
									ADXIEHTMLSupportedEvents.seInputText)
								{
									continue;
								}
							}
							else if (item is IHTMLLabelElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seLabel) !=
									ADXIEHTMLSupportedEvents.seLabel)
								{
									continue;
								}
							}
							else if (item is IHTMLLinkElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seLink) !=
									ADXIEHTMLSupportedEvents.seLink)
								{
									continue;
								}
							}
							else if (item is IHTMLListElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seList) !=
									ADXIEHTMLSupportedEvents.seList)
								{
									continue;
								}
							}
							else if (item is IHTMLMapElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seMap) !=
									ADXIEHTMLSupportedEvents.seMap)
								{
									continue;
								}
							}
							else if (item is IHTMLMarqueeElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seMarquee) !=
									ADXIEHTMLSupportedEvents.seMarquee)
								{
									continue;
								}
							}
							else if (item is IHTMLObjectElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seObject) !=
									ADXIEHTMLSupportedEvents.seObject)
								{
									continue;
								}
							}
							else if (item is IHTMLOptionButtonElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seOptionButton) !=
									ADXIEHTMLSupportedEvents.seOptionButton)
								{
									continue;
								}
							}
							else if (item is IHTMLOptionElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seOption) !=
									ADXIEHTMLSupportedEvents.seOption)
								{
									continue;
								}
							}
							else if (item is IHTMLParaElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.sePara) !=
									ADXIEHTMLSupportedEvents.sePara)
								{
									continue;
								}
							}
							else if (item is IHTMLParamElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.sePara) !=
									ADXIEHTMLSupportedEvents.seParam)
								{
									continue;
								}
							}
							else if (item is IHTMLPhraseElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.sePhrase) !=
									ADXIEHTMLSupportedEvents.sePhrase)
								{
									continue;
								}
							}
							else if (item is IHTMLScriptElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seScript) !=
									ADXIEHTMLSupportedEvents.seScript)
								{
									continue;
								}
							}
							else if (item is IHTMLSelectElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seSelect) !=
									ADXIEHTMLSupportedEvents.seSelect)
								{
									continue;
								}
							}
							else if (item is IHTMLStyleElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seStyle) !=
									ADXIEHTMLSupportedEvents.seStyle)
								{
									continue;
								}
							}
							else if (item is IHTMLTable)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTable) !=
									ADXIEHTMLSupportedEvents.seTable)
								{
									continue;
								}
							}
							else if (item is IHTMLTableCaption)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTableCaption) !=
									ADXIEHTMLSupportedEvents.seTableCaption)
								{
									continue;
								}
							}
							else if (item is IHTMLTableCell)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTableCell) !=
									ADXIEHTMLSupportedEvents.seTableCell)
								{
									continue;
								}
							}
							else if (item is IHTMLTableCol)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTableCol) !=
									ADXIEHTMLSupportedEvents.seTableCol)
								{
									continue;
								}
							}
							else if (item is IHTMLTextAreaElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTextArea) !=
									ADXIEHTMLSupportedEvents.seTextArea)
								{
									continue;
								}
							}
							else if (item is IHTMLTitleElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTitle) !=
									ADXIEHTMLSupportedEvents.seTitle)
								{
									continue;
								}
							}
							else if (item is IHTMLTableRow)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTableRow) !=
									ADXIEHTMLSupportedEvents.seTableRow)
								{
									continue;
								}
							}
							else if (item is IHTMLTableSection)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seTableSection) !=
									ADXIEHTMLSupportedEvents.seTableSection)
								{
									continue;
								}
							}
							else if (item is IHTMLBodyElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seBody) !=
									ADXIEHTMLSupportedEvents.seBody)
								{
									continue;
								}
							}
							else if (item is IHTMLFieldSetElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seFieldSet) !=
									ADXIEHTMLSupportedEvents.seFieldSet)
								{
									continue;
								}
							}
							else if (item is IHTMLFontElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seFont) !=
									ADXIEHTMLSupportedEvents.seFont)
								{
									continue;
								}
							}
							else if (item is IHTMLEmbedElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seEmbed) !=
									ADXIEHTMLSupportedEvents.seEmbed)
								{
									continue;
								}
							}
							else if (item is IHTMLBlockElement)
							{
								if ((targets & ADXIEHTMLSupportedEvents.seBlock) !=
									ADXIEHTMLSupportedEvents.seBlock)
								{
									continue;
								}
							}
							else if (item is IHTMLBRElement)
							{
							}
						}
					}
				}
			}
			// The result is a subset of the requested document and window flags. Element flags
			// never appear in it.
			return result;
		}

		/// <summary>Typically called to remove an association with event publishers.</summary>
		public void Disconnect()
		{
			// Null checks let this run safely even if the sinks were never created. Each
			// RemoveConnection is also a no-op when nothing is connected.
			if (this.document != null)
			{
				this.document.RemoveConnection();
			}
			if (this.window != null)
			{
				this.window.RemoveConnection();
			}
		}
	}
	
	/// <summary>Provides a common base for classes implementing a full-featured event sink.</summary>
	[ClassInterface(ClassInterfaceType.None)]
	public abstract class ADXIEHTMLEvents_BaseLogic : IDisposable
	{
		/// <summary>
		/// Only the cookie and the connected flag record connection state. A cookie of 0 means not
		/// advised.
		/// </summary>
		private bool disposed;
		private IConnectionPointContainer oConnPointContainer;
		private IConnectionPoint m_oConnectionPoint;
		private Int32 m_Cookie;
		private object htmlObj;
		private bool connected;
		/// <summary>Reference to the parent ADXIEHTMLEvents object.</summary>
		protected ADXIEHTMLEvents wrapper;
		/// <summary>Reference to the ObroVik module process.</summary>
		protected ADXIEModule module;

		internal abstract string GetGuid();

		internal ADXIEHTMLEvents_BaseLogic(ADXIEModule module, ADXIEHTMLEvents wrapper)
		{
			this.module = module;
			this.oConnPointContainer = null;
			this.m_oConnectionPoint = null;
			this.m_Cookie = 0;
			this.htmlObj = null;
			this.wrapper = wrapper;
		}

		#region IDisposable Members
		/// <summary>Free the event sink resources.</summary>
		public void Dispose()
		{
			Free();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// RemoveConnection runs before the flag is set, and the flag keeps later calls from doing
		/// anything.
		/// </summary>
		private void Free()
		{
			if (!this.disposed)
			{
				this.RemoveConnection();
				this.disposed = true;
			}
		}
		#endregion

		internal object HTMLObj
		{
			get { return this.htmlObj; }
		}

		internal bool IsConnected
		{
			get { return this.connected; }
		}
		
		/// <summary>
		/// This drops any previous advise first, so a sink is attached to at most one source at a
		/// time. Every exception is swallowed, so a failure only shows up as a false return.
		/// </summary>
		internal bool ConnectTo(object htmlElement)
		{
			this.RemoveConnection();
			IntPtr pUnk = IntPtr.Zero;
			Guid guid;
			// This locks on the instance, so ConnectTo and RemoveConnection on one sink do not
			// interleave.
			lock(this)
			{
				try
				{
					// GetIDispatchForObject returns a pointer that has already been AddRef'd. The
					// finally block releases it whether or not the advise worked.
					pUnk = Marshal.GetIDispatchForObject(htmlElement);
					if (pUnk != IntPtr.Zero)
					{
						// GetUniqueObjectForIUnknown creates a separate runtime callable wrapper.
						// ReleaseComObject in RemoveConnection therefore affects only this wrapper
						// and not one shared with other code.
						this.htmlObj = Marshal.GetUniqueObjectForIUnknown(pUnk);
						// The sink interface id comes from the subclass. FindConnectionPoint looks
						// up the outgoing interface with that id on the element.
						guid = new Guid(this.GetGuid());
						this.oConnPointContainer =
							(IConnectionPointContainer)(this.htmlObj);
						this.oConnPointContainer.FindConnectionPoint(ref guid, out this.m_oConnectionPoint);
						if (this.m_oConnectionPoint != null)
						{
							this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
							// The connection counts as made only when Advise returns a positive
							// cookie. The cookie is kept for Unadvise.
							this.connected = (this.m_Cookie > 0);
						}
						// The container is only needed to find the connection point, so the
						// reference is dropped right away.
						this.oConnPointContainer = null;
					}
				}
				catch
				{
				}
				finally
				{
					if (pUnk != IntPtr.Zero)
					{
						Marshal.Release(pUnk);
					}
				}
			}
			return this.connected;
		}

		/// <summary>
		/// This can be called any number of times. Unadvise runs only while a cookie and a
		/// connection point are held. The finally block resets the cookie, the flag and the element
		/// even when Unadvise or a release throws. Without that reset, a later call would try to
		/// unadvise a dead cookie again.
		/// </summary>
		internal void RemoveConnection()
		{
			lock(this)
			{
				try
				{
					if (this.m_Cookie != 0 && this.m_oConnectionPoint != null)
					{
						this.m_oConnectionPoint.Unadvise(this.m_Cookie);
						Marshal.ReleaseComObject(this.m_oConnectionPoint);
						Marshal.ReleaseComObject(this.htmlObj);
					}
				}
				catch
				{
				}
				finally
				{
					this.m_Cookie = 0;
					this.connected = false;
					this.htmlObj = null;
				}
			}
		}
	}
	
	// Event sink that forwards the HTML window events to the parent ADXIEHTMLEvents object.
	[ClassInterface(ClassInterfaceType.None)]
	internal class HTMLWindowEvents_SinkHelper : ADXIEHTMLEvents_BaseLogic, IHTMLWindowEvents2
	{
		internal HTMLWindowEvents_SinkHelper(ADXIEModule module, ADXIEHTMLEvents wrapper) : base(module, wrapper)
		{
		}

		internal override string GetGuid()
		{
			// The "D" format gives the hyphenated form that the base class feeds to the Guid
			// constructor.
			return typeof(IHTMLWindowEvents2).GUID.ToString("D");
		}

		#region Implementation of IHTMLWindowEvents2
		/// <summary>
		/// Every handler catches exceptions and passes them to the module through DoError, so a
		/// failing override never propagates back to the browser that raised the event.
		/// </summary>
		void IHTMLWindowEvents2.onload(object pEvtObj)
		{
			try
			{
				this.wrapper.OnLoad(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onunload(object pEvtObj)
		{
			try
			{
				this.wrapper.OnUnload(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		/// <summary>
		/// The bool result of the override is passed straight back to the browser as the event's
		/// return value.
		/// </summary>
		bool IHTMLWindowEvents2.onhelp(object pEvtObj)
		{
			try
			{
				return this.wrapper.OnHelp(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
			// When the override throws, the browser gets false.
			return false;
		}

		void IHTMLWindowEvents2.onfocus(object pEvtObj)
		{
			try
			{
				this.wrapper.OnFocus(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onblur(object pEvtObj)
		{
			try
			{
				this.wrapper.OnBlur(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		/// <summary>
		/// This is the only window event that does not carry an event object. The error details
		/// come in as separate arguments and are forwarded as they are.
		/// </summary>
		void IHTMLWindowEvents2.onerror(string description, string url, int line)
		{
			try
			{
				this.wrapper.OnError(description, url, line);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onresize(object pEvtObj)
		{
			try
			{
				this.wrapper.OnResize(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onscroll(object pEvtObj)
		{
			try
			{
				this.wrapper.OnScroll(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onbeforeunload(object pEvtObj)
		{
			try
			{
				this.wrapper.OnBeforeUnload(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onbeforeprint(object pEvtObj)
		{
			try
			{
				this.wrapper.OnBeforePrint(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}

		void IHTMLWindowEvents2.onafterprint(object pEvtObj)
		{
			try
			{
				this.wrapper.OnAfterPrint(pEvtObj);
			}
			catch (Exception ex)
			{
				this.module.DoError(this, ADXIEExternalException.Wrap(ex));
			}
		}
		#endregion
	}
}
