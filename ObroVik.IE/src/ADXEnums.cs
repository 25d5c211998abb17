namespace ObroVik.IE 
{
  using System;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  #region ObroVik IE Enums

  /// <summary> 
  /// REQUIRED IE Property. Specifies how the commanditem is displayed in the user interface, as described in the following table. 
  /// </summary>
  [ComVisible(false)]
  public enum ADXIECommandMenuType
  {
    /// <summary>
    /// Numbering starts at 1, so default(ADXIECommandMenuType), which is 0, is not a named value.
    /// </summary>
    cmtNone = 1,        // The menuitem will be not visible.
    cmtShowInToolsMenu = 2, // The menu item will be displayed in Tools menu.
    cmtShowInHelpMenu = 3   // The menu item will be displayed in Help menu.
  }

  /// <summary>
  /// The underlying type is long because the values run past 32 bits; seBlock is 2^40. Values
  /// combine with |, for example seDocument | seWindow = 3.
  /// </summary>
  [Flags]
  [ComVisible(false)]
  public enum ADXIEHTMLSupportedEvents : long
    {
      seDocument = 1L,
      seWindow = 2L,
      seAnchors = 4L,
      seArea = 8L,
      seButton = 16L,
      seTableRow = 32L,
      seFrameSet = 64L,
      seForm = 128L,
      seFrame = 256L,
      seImage = 512L,
      seInputFile = 1024L,
      seInputImage = 2048L,
      seInputText = 4096L,
      seLabel = 8192L,
      seLink = 16384L,
      seMap = 32768L,
      seMarquee = 65536L,
      seObject = 131072L,
      seOptionButton = 262144L,
      seScript = 524288L,
      seSelect = 1048576L,
      seStyle = 2097152L,
      seTable = 4194304L,
      seTextArea = 8388608L,
      seInputButton = 16777216L,
      seList = 33554432L,
      seOption = 67108864L,
      sePara = 134217728L,
      seParam = 268435456L,
      sePhrase = 536870912L,
      seTitle = 1073741824L,
      /// <summary>
      /// This is 2^31, the first value that would not fit in an int-based enum.
      /// </summary>
      seTableCaption = 2147483648L,
      seTableCell = 4294967296L,
      seTableCol = 8589934592L,
      seTableSection = 17179869184L,
      seBody = 34359738368L,
      seFieldSet = 68719476736L,
      seFont = 137438953472L,
      seEmbed = 274877906944L,
      seBR = 549755813888L,
      seBlock = 1099511627776L
  }

  /// <summary>
  /// Marked as flags, so Vertical | Horizontal = 3 is a valid combination.
  /// </summary>
  [Flags]
  [ComVisible(false)]
  public enum ADXIEDockPosition
  {
    Vertical = 1,
    Horizontal = 2
  }

  [Flags]
  [ComVisible(false)]
  public enum ADXIENWMF
  {
    /// <summary>
    /// Single-bit values that combine with |, for example nwfUnloading | nwfUserInited = 3.
    /// </summary>
    nwfUnloading = 0x01,
    nwfUserInited = 0x02,
    nwfFirstUserInited = 0x04,

    /*
    * On return from webOCEvt_newWindowManaged you can set this flag to indicate
    * that the user initiated this navigation through an override key.
    */
    nwfOverrideKey = 0x08,

    /*
    * On return from webOCEvt_newWindowManaged you can set this flag to indicate
    * that the new WebOC should open to a navgiation via ShowHelp
    */
    nwfShowHelp = 0x10,

    /*
    * On return from webOCEvt_newWindowManaged you can set this flag to indicate
    * that the new WebOC is hosting an HTML Dialog.
    */
    nwfHtmlDialog = 0x20,

    /*
    * Indicates that this event was routed through the HTML UrlMoniker
    * proxy.
    */
    nwfFromProxy = 0x40
  }

  
  /// <summary>
  /// The command state change, as described in the following table.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIECommandStateChangeConstants
  {
     /// <summary>
     /// Negative value. Code that casts the raw int from the internal delegate must not assume the
     /// command is positive.
     /// </summary>
     cscUpdateCommands = -1,
     cscNavigateForward = 1,
     cscNavigateBack = 2
  }

  /// <summary>
  /// Indicates the load behavior.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIELoadBehavior
  {
    /// <summary>
    /// The add-in is loaded but not actually connected.
    /// </summary>
    lbLoadAtStartup = 1,

    /// <summary>
    /// The add-in is loaded on demand (upon the first menu item clicking).
    /// </summary>
    lbLoadOnDemand = 2,

    /// <summary>
    /// The add-in is unloaded and not connected.
    /// </summary>
    lbDisconnected = 0
  }

  /// <summary>
  /// Determines when the context menu item will be visible.
  /// For instance: ADXIEMenuContexts.mcImages will cause the menu item to be visible
  /// only when an image is right-clicked in the web browser control. 
  /// A menu item can have more than one context, for instance, you may want it to be visible
  /// on right-click in web form controls and on a table like in Outlook Express:
  /// item.Visible = ADXIEMenuContexts.mcControls | ADXIEMenuContexts.mcTables
  /// </summary>
  [Flags, ComVisible(false)]
  public enum ADXIEMenuContexts : byte
  {
    /// <summary>
    /// Zero here means all contexts, not none. Because of that, a HasFlag-style test for mcAll is
    /// true for every value, and combining mcAll with another flag has no effect.
    /// </summary>
    mcAll = 0x00,
    mcDefault = 0x01,
    mcImages = 0x02,
    mcControls = 0x04,
    mcTables = 0x08,
    mcTextSelection = 0x10,
    mcAnchor = 0x20
  }

  /// <summary>
  /// The state of the toolbar button, as described in the following table.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIEToolbarButtonState
  {    
    /// <summary>
    /// Unlike the button style enum, this one starts at 0, so default maps to tbsDefault.
    /// </summary>
    tbsDefault = 0,
    tbsChecked = 1,
    tbsPressed = 2,
    tbsIndeterminate = 3
  }

  /// <summary>
  /// The desired button style.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIEToolbarButtonStyle
  {
    /// <summary>
    /// Starts at 1, so 0 is not a named style.
    /// </summary>
    tbsButton = 1,
    tbsToggleButton = 2,
    tbsRadioButton = 3,
    tbsSeparator = 4
  }

  /// <summary>
  /// In some ocasions you need to control the command item placement on a toolbar.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIEToolBarPosition
  {
    tbpDefault = 0,       // Default position: End
    tbpNewRow  = 1       // New Row
  }

  /// <summary>
  /// The type of the locked icon on the status bar, as described in the following table.
  /// Setting this to true has the effect of displaying the "lock" icon.
  /// </summary>
  [ComVisible(false)]
  public enum ADXIESecureLockIconConstants
  {
    /// <summary>
    /// These values are meant to arrive as the raw int passed to the SetSecureLockIcon internal
    /// delegate.
    /// </summary>
    slcSecureLockIconUnsecure = 0,
    slcSecureLockIconMixed = 1,
    slcSecureLockIconSecureUnknownBits = 2,
    slcSecureLockIconSecure40Bit = 3,
    slcSecureLockIconSecure56Bit = 4,    
    slcSecureLockIconSecureFortezza = 5,
    slcSecureLockIconSecure128Bit = 6
  }

  #endregion
}
