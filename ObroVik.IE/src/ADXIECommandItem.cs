namespace ObroVik.IE {
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Drawing.Design;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>
  /// 
	/// ObroVik IE Command
  /// 
  /// </summary>
  [
  ToolboxItem(false),
  DesignTimeVisible(false),
  Designer(typeof(ObroVik.IE.ADXIECommandItemDesigner)),
  ]
  [ComVisible(false)]
  public sealed class ADXIECommandItem
  : System.ComponentModel.Component
  {
    [Browsable(false)]
    public ADXIECommandCollection Collection
    {
      get
      {
        return (collection);
      }
    }

    #region ObroVik constructor/destructor
    /// <summary>
    /// The container argument is not used, and the item is not added to it.
    /// </summary>
    public ADXIECommandItem(System.ComponentModel.IContainer container)
    {
      InitializeComponent();
    }

    public ADXIECommandItem()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Detaches the item from its collection only once, and only on an explicit Dispose. The flag
    /// stops a second Dispose from asking the collection to remove it again.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !this.disposed)
      {
        this.disposed = true;
        
        if (collection != null) 
          collection.Remove(this);
      }

      base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Each instance gets a fresh identifier in braced, upper-case form, for example
    /// {0F8FAD5B-D9CB-469F-A165-70867728950E}. Both constructors run this, so an item never starts
    /// without one.
    /// </summary>
    private void InitializeComponent()
		{
      commandGuid = System.Guid.NewGuid().ToString("B").ToUpper();
    }

    /// <summary>
    /// Called by the collection when it adopts the item. Passing null clears the collection but
    /// keeps the previous module.
    /// </summary>
    internal void SetCollection(ADXIECommandCollection collection)
    {
      this.collection = collection;

      if (collection != null)
        this.module  = collection.Owner;
    }
    #region ObroVik members

    #region ObroVik public members

		/// <summary>
		/// REQUIRED IE Property
		/// The caption of the command.
		/// </summary>
		[
    DefaultValue("The caption of the command."),
		Browsable(true),
    Category("ObroVik IE Command")]
		public string Caption
		{
			get
			{
				return caption;
			}
			
			// A null or empty caption is ignored and the previous caption is kept. Because of
			// this, the property can never be cleared back to empty through the setter.
			set
			{
        if (value != null && value != string.Empty) 
          caption = value;
			}
		}

    /// <summary>
    /// REQUIRED IE Property
    /// The resource name of an icon for the toolbar button associated with the command.
    /// </summary>
    [
    Description(" REQUIRED. The resource name of an icon for the toolbar button associated with the command."),
    Browsable(true),
    DefaultValue(""),
    Editor(typeof(ADXIconEditor), typeof(UITypeEditor)),
    Category("ObroVik IE Command")]
    public string ActiveIcon
    {
      get
      {
        return activeIcon;
      }
			
      set
      {
        activeIcon = value;
      }
    }	

    /// <summary>
    /// REQUIRED IE Property
    /// The resource name of an icon for the toolbar button associated with the command.
    /// </summary>
    [
    Editor(typeof(ADXIconEditor), typeof(UITypeEditor)),
    Description(" REQUIRED. The resource name of an icon for the toolbar button associated with the command."),
    Browsable(true),
    DefaultValue(""),
    Category("ObroVik IE Command")]
    public string InactiveIcon
    {
      get
      {
        return inactiveIcon;
      }
			
      set
      {
        inactiveIcon = value;
      }
    }

    /// <summary>
    /// REQUIRED IE Property
    /// If VARIANT_TRUE, the toolbar button associated with the command is shown by default. 
    /// If VARIANT_FALSE, the user can show or hide the toolbar button associated with the command using the Customize Command Bar | Add Or Remove Commands context menu item.
    /// </summary>
    [
    Description(" If true (default), the toolbar button associated with the command is shown. If false, the user can show or hide the toolbar button associated with the command using the Customize Command Bar | Add Or Remove Commands context menu item."),
    DefaultValue(true),
    Browsable(true),
    Category("ObroVik IE Command")]
    public bool DefaultVisible
    {
      get
      {
        return this.defaultVisible;
      }	
      set
      {
        this.defaultVisible = value;
      }
    }	
    
    /// <summary>
    /// REQUIRED IE Property
    /// If VARIANT_TRUE, the toolbar button associated with the command is shown by default.
    /// </summary>
		[Description(" If true, the toolbar button associated with the command is shown according to the value of the DefaultVisible property."),
    Category("ObroVik IE Command"),
    Browsable(true),
    DefaultValue(true)]
    public bool ShowInToolbar
    {
      get
      {
        return (showInToolbar);
      }	
      set
      {
        this.showInToolbar = value;
      }
    }

    /// <summary>
    /// REQUIRED IE Property
    /// The desired placement of the command.
    /// The following values may be used:
    /// cmtNone = 1,
    /// cmtShowInToolsMenu = 2,
    /// cmtShowInHelpMenu = 3
    /// </summary>
    [
    Category("ObroVik IE Command"),
    RefreshProperties(RefreshProperties.Repaint),
    Browsable(true),
    TypeConverter(typeof(ADXIECommandMenuTypeConvertor)),
    DefaultValue(ADXIECommandMenuType.cmtShowInToolsMenu)
    ]
    public ADXIECommandMenuType ShowInMenu
    {
      get
      {
        return showInMenu;
      }			
      set
      {
        showInMenu = value;
      }
    }
	
    /// <summary>
    /// REQUIRED IE Property
    /// The help string to be shown on the status bar when this command is selected from the menu.
    /// </summary>
    [
    Category("ObroVik IE Command"),
    Description(" Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the command."),
    DefaultValue(""),
    Browsable(true)
    ]
    public string HelpText
    {
      get
      {
        return helpText;
      }			
      set
      {
        helpText = value;
      }
    }

    [
    DefaultValue(""),
    Browsable(false)
    ]
    public string CommandGuid
    {
      get
      {
        return commandGuid;
      }
      // A null or empty value is ignored, so the identifier assigned at construction stays in
      // place.
      set
      {
        if (value != string.Empty && value != null)
          commandGuid = value;
      }
    }
    #endregion

    #region ObroVik internal members

    private bool disposed = false;
    private ADXIECommandCollection collection = null;
    private ADXIEModule module = null;

    // Events declarations
    [Category("ObroVik IE Comamnd")]
    public event ADXIECommandClick_EventHandler OnClick
    {
      // Synchronized locks the instance while a handler is added, so concurrent subscribers do not
      // lose each other's delegates. The raise in DoClick reads the field without that lock.
      [MethodImpl(MethodImplOptions.Synchronized)]
      add{ fs += value;}
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove{ fs -= value;}
    }

    // Wrappers over event handlers
    private ADXIECommandClick_EventHandler fs = null;

    // Protect event handlers against re-entrancy
    private bool inUse = false;

    /// <summary>
    /// Runs the click handlers and routes any exception they throw to the owning module's error
    /// handler instead of letting it escape. Nothing happens when no handler is attached, or when a
    /// click arrives while a previous click is still running.
    /// </summary>
    internal void DoClick(object htmlDocument)
    {
      if( (fs != null) && (inUse == false) )
      {
        // The flag is set before the handlers run, so a click raised from inside a handler is
        // dropped rather than nested.
        inUse = true;
        try
        { 
          fs(this, htmlDocument);
        }
        catch(Exception E)
        {
          // The module comes from SetCollection. If the item was never added to a collection with
          // an owner, the module is still null at this point.
          module.DoError(this, ADXIEExternalException.Wrap(E));
        }
        finally
        {
          // Clearing the flag in finally means one failing handler does not block every later
          // click.
          inUse = false;
        }
      }
    }
    #endregion

    #endregion

    #region Private data

    private string caption = string.Empty;
    private string activeIcon = string.Empty;
    private string inactiveIcon = string.Empty;
    /// <summary>
    /// Must match the DefaultValue(true) attribute, or the designer will persist values that are
    /// unchanged.
    /// </summary>
    private bool defaultVisible = true;
    private bool showInToolbar = true;
    /// <summary>
    /// Must match the DefaultValue attribute on ShowInMenu for the same reason.
    /// </summary>
    private ADXIECommandMenuType showInMenu = ADXIECommandMenuType.cmtShowInToolsMenu;
    /// <summary>
    /// These fields are not read or written by any member of this class.
    /// </summary>
    private string scriptPath = string.Empty;
    private string scriptURL = string.Empty;
    private string execPath = string.Empty;
    private string barProgId = string.Empty;
    private string helpText = string.Empty;
    private string commandType = string.Empty;
    private string commandGuid = "";
    #endregion
  }
}
