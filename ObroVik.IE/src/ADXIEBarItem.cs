/*
 * Describes one Internet Explorer bar as a design-time component: its type name, title, menu and
 * help text, dock position, size limits and toolbar button settings. Most properties store their
 * values unchanged; only MenuText, MinSize and MaxSize filter what they are given. An owning
 * collection links itself to the item through SetCollection, which also records the collection's
 * Owner as the item's module, and disposing the item removes it from that collection again. BarObj
 * can be read publicly but is assigned only through the internal SetBarObj. A nested Properties
 * namespace supplies a resource accessor that builds one ResourceManager on first use and keeps an
 * optional culture.
 */
namespace ObroVik.IE
{
    using System.Reflection;
    using System.Diagnostics;

    using System.Collections.Generic;

    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    #region ADXIEBarItem

    /// <summary>
    /// The item is kept out of the toolbox and out of COM, is not shown on the design surface, and
    /// is edited through its own designer type.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(false)]
    [DesignTimeVisible(false)]
    [Designer(typeof(ObroVik.IE.ADXIEBarItemDesigner))]
    public sealed class ADXIEBarItem : System.ComponentModel.Component
    {
        private bool disposed;
        /// <summary>
        /// Stays null until a collection calls SetCollection; Dispose relies on it to detach the
        /// item.
        /// </summary>
        private ADXIEBarCollection collection;
        /// <summary>
        /// Taken from the collection's Owner only when a non-null collection is assigned, so
        /// passing null later leaves the previous module in place.
        /// </summary>
        private ADXIEModule module;
        private object barObj;
        private bool loadAtStartup;
        private string title = string.Empty;
        /// <summary>
        /// A value of -1 means no limit, and the setters below never store anything smaller; the
        /// same holds for maxSize.
        /// </summary>
        private int minSize = -1;
        private int maxSize = -1;
        private Size integralSize = new Size(1, 1);
        private string helpText = string.Empty;
        private string menuText = string.Empty;
        /// <summary>
        /// Vertical here matches the DefaultValue attribute on DockPosition, so the designer treats
        /// an unchanged bar as not modified.
        /// </summary>
        private ADXIEDockPosition dockPosition = ADXIEDockPosition.Vertical;
        private bool addToolButton = true;
        private bool toolButtonDefaultVisible = true;
        private string toolButtonActiveIcon = string.Empty;
        private string toolButtonInactiveIcon = string.Empty;
        private string barType = string.Empty;

        public ADXIEBarItem(IContainer container)
        {
            InitializeComponent();
        }
        public ADXIEBarItem()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The flag is set before removal, so a second Dispose(true) does not call Remove again;
        /// base.Dispose still runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this.disposed)
            {
                this.disposed = true;
                if (this.collection != null)
                    this.collection.Remove(this);
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// The type name is checked by a custom converter and picked with a custom editor; Repaint
        /// makes the property grid redraw after a change.
        /// </summary>
        [
        TypeConverter(typeof(ObroVik.IE.ADXIEForCheckingPurposesConverter)),
        Browsable(true),
        Description("REQUIRED. The type name of the bar."),
        DefaultValue(""),
        Category("ObroVik IE Bar"),
        Editor(typeof(ObroVik.IE.ADXIEItemTypeEditor),typeof(UITypeEditor)),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public string BarType
        {
            get { return this.barType; }
            set { this.barType = value; }
        }
        /// <summary>
        /// The icons are stored as resource names, not images, and are chosen through the icon
        /// editor.
        /// </summary>
        [
        Category("ObroVik IE Bar"),
        Description("REQUIRED. The resource name of an icon for the toolbar button associated with the bar."),
        Browsable(true),
        DefaultValue(""),
        Editor(typeof(ADXIconEditor), typeof(UITypeEditor))
        ]
        public string ToolButtonActiveIcon
        {
            get { return this.toolButtonActiveIcon; }
            set { this.toolButtonActiveIcon = value; }
        }
        [
        DefaultValue(""),
        Browsable(true),
        Category("ObroVik IE Bar"),
        Editor(typeof(ADXIconEditor), typeof(UITypeEditor)),
        Description("REQUIRED. The resource name of an icon for the toolbar button associated with the bar.")
        ]
        public string ToolButtonInactiveIcon
        {
            get { return this.toolButtonInactiveIcon; }
            set { this.toolButtonInactiveIcon = value; }
        }
        [
        Browsable(true),
        Description("Returns or sets the help string which is shown in the status bar when the user selects the menu item associated with the bar."),
        DefaultValue(""),
        Category("ObroVik IE Bar")
        ]
        public string HelpText
        {
            get { return this.helpText; }
            set { this.helpText = value; }
        }
        [
        Browsable(true),
        Category("ObroVik IE Bar"),
        DefaultValue(""),
        Description("REQUIRED. The text for the toolbar button associated with the bar.")
        ]
        public string MenuText
        {
            get { return this.menuText; }
            set
            {
                // Null or empty input is ignored and the old text is kept: once "Favorites" is
                // set, assigning "" leaves "Favorites", so the text cannot be cleared back to
                // empty.
                if ((value != null) && (value.ToString().Length > 0))
                    this.menuText = value;
            }
        }
        [
        Description("The initial docking position of the bar."),
        Browsable(true),
        Category("ObroVik IE Bar"),
        DefaultValue(ADXIEDockPosition.Vertical)
        ]
        public ADXIEDockPosition DockPosition
        {
            get { return this.dockPosition; }
            set { this.dockPosition = value; }
        }
        [
        Description("REQUIRED. The title of the bar."),
        Category("ObroVik IE Bar"),
        DefaultValue(""),
        Browsable(true)
        ]
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }
        [
        Description("The minimal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction."),
        Browsable(true),
        Category("ObroVik IE Bar"),
        DefaultValue(-1)
        ]
        public int MinSize
        {
            get { return this.minSize; }
            set
            {
                // Values below -1 are raised to -1: -5 is stored as -1, while 0 and 40 are stored
                // unchanged. Nothing here compares the value against MaxSize.
                this.minSize = value;
                if (this.minSize < -1)
                    this.minSize = -1;
            }
        }
        [
        Browsable(true),
        Description("The maximal size of the bar. For ADXIEDockPosition.Vertical, this property restricts the bar width. For ADXIEDockPosition.Horizontal, this property restricts the bar height. When property value is -1, there is no restriction."),
        Category("ObroVik IE Bar"),
        DefaultValue(-1)
        ]
        public int MaxSize
        {
            get { return this.maxSize; }
            set
            {
                // Clamped the same way as MinSize: -3 becomes -1. Nothing checks that MaxSize is
                // at least MinSize, so MinSize 200 with MaxSize 100 is accepted.
                this.maxSize = value;
                if (this.maxSize < -1)
                    this.maxSize = -1;
            }
        }
        [
        Description("If true, the bar is shown when IE starts. If false, the user has to click on the toolbar button associated with the bar (the AddToolButton property is true) or use the View | Explorer Bar | %BarTitle% menu item in IE."),
        Browsable(true),
        Category("ObroVik IE Bar"),
        DefaultValue(false)
        ]
        public bool LoadAtStartup
        {
            get { return this.loadAtStartup; }
            set { this.loadAtStartup = value; }
        }
        [
        Description("If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the bar using the View | Explorer Bar | %BarTitle% menu item in IE."),
        Browsable(true),
        Category("ObroVik IE Bar"),
        DefaultValue(true)
        ]
        public bool AddToolButton
        {
            get { return this.addToolButton; }
            set { this.addToolButton = value; }
        }
        [
        Category("ObroVik IE Bar"),
        Browsable(true),
        Description("If true (default), the toolbar button associated with the bar is shown. If false, the user can show or hide the toolbar button associated with the bar using the Customize Command Bar | Add Or Remove Commands context menu item."),
        DefaultValue(true)
        ]
        public bool ToolButtonDefaultVisible
        {
            get { return this.toolButtonDefaultVisible; }
            set { this.toolButtonDefaultVisible = value; }
        }

        [
        Browsable(false)
        ]
        public object BarObj
        {
            // Has no public setter; the value comes only from the internal SetBarObj and is null
            // until that is called.
            get { return this.barObj; }
        }
        [
        Browsable(false)
        ]
        public ADXIEBarCollection Collection
        {
            get { return this.collection; }
        }
        internal void SetCollection(ADXIEBarCollection collection)
        {
            // The collection is recorded even when it is null, which detaches the item, but the
            // module is replaced only by a non-null collection.
            this.collection = collection;
            if (collection != null)
                this.module = collection.Owner;
        }
        internal void SetBarObj(object bar)
        {
            this.barObj = bar;
        }

    }

    #endregion
    #region ObroVik.IE.Properties

    namespace Properties {


        /// <summary>
        /// Typed accessor for the assembly's embedded resources, built by the strongly typed
        /// resource generator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
        internal class Resources {

            private static global::System.Resources.ResourceManager resourceMan;

            private static global::System.Globalization.CultureInfo resourceCulture;

            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal Resources() {
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    // The manager is created on the first read and reused afterwards; there is no
                    // lock, so concurrent first reads may each build one, and the last assignment
                    // is the one kept.
                    if (object.ReferenceEquals(resourceMan, null)) {
                        // The base name has to match the embedded resource name in this assembly,
                        // or lookups through the manager will not find the resources.
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroVik.IE.Properties.Resources", typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture {
                get {
                    // Null until someone sets it; the code shown only stores and returns the value
                    // and passes it to nothing.
                    return resourceCulture;
                }
                set {
                    resourceCulture = value;
                }
            }
        }
    }
    #endregion

}
