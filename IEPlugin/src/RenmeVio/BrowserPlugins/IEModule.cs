/*
 * Adds an Internet Explorer toolbar command and a link context-menu item that send a URL and title
 * to a separate desktop application over .NET remoting. Both click handlers feed into GrabLink,
 * which calls the remote receiver at a fixed localhost TCP endpoint. If that call fails, GrabLink
 * can launch the application from a path stored in the current user's registry and retry once;
 * otherwise it shows a message box owned by the browser window through WindowWrapper.
 * InitializeComponent adds the items and their handlers to the base module's Commands and
 * ContextMenu collections, and the disconnect handler removes the toolbar command again.
 */
using System;
using System.Windows.Forms;
using Interop.SHDocVw;
using mshtml;
using System.Runtime.InteropServices;
using ObroVik.IE;
using System.Security.Permissions;

namespace RenmeVio.BrowserPlugins
{
    /// <summary>
    ///   ObroVik IE Module 
    /// </summary>
    [Guid("F9671D96-0894-4E8A-8D85-4143ECE2867C")]
    [ComVisible(true)]
    public class IEModule : ADXIEModule
    {
        /// <summary>
        /// Shown only when right-clicking an anchor, because its Contexts is set to the anchor
        /// context.
        /// </summary>
        private ADXIEContextMenuCommandItem adxieContextOnLink;
        private ADXIECommandItem adxieCommandAddLink;
        private System.ComponentModel.IContainer components;

        public IEModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the module to the given container before building its items, so the container owns
        /// and disposes it.
        /// </summary>
        public IEModule(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #region COM Registration
        // These routines perform the additional COM registration needed by IE

        [ComRegisterFunction]
        public static void RegisterIEModule(Type t)
        {
            // Runs when the assembly is registered for COM and hands the extra browser
            // registration to the base class.
            RegisterIEModuleInternal(t);
        }
        [ComUnregisterFunction]
        public static void UnregisterIEModule(Type t)
        {
            UnregisterIEModuleInternal(t);
        }
        #endregion

        #region ObroVik automatic code

        [ComVisible(true)]
        public class IECustomCommands : ADXIECommandDispatcher
        {
        }
        [ComVisible(true)]
        public class IECustomContextMenuCommands : ADXIEContextMenuCommandDispatcher
        {
        }

        #region Component Designer generated code
        /// <summary>
        /// Required by Designer
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.adxieCommandAddLink = new ObroVik.IE.ADXIECommandItem(this.components);
            this.adxieContextOnLink = new ObroVik.IE.ADXIEContextMenuCommandItem(this.components);
            //
            // adxieCommandAddLink
            //
            this.adxieCommandAddLink.ActiveIcon = "Icons.SampleIcon1";
            this.adxieCommandAddLink.Caption = "Add to RenmeVio!";
            this.adxieCommandAddLink.CommandGuid = "{55147F7B-705B-4789-9514-5CF89282A106}";
            this.adxieCommandAddLink.InactiveIcon = "Icons.SampleIcon1";
            this.adxieContextOnLink.Caption = "Add to RenmeVio!";
            this.adxieContextOnLink.Contexts = ObroVik.IE.ADXIEMenuContexts.mcAnchor;
            this.adxieCommandAddLink.OnClick += new ObroVik.IE.ADXIECommandClick_EventHandler(this.adxieCommandAddLink_OnClick);
            this.adxieContextOnLink.OnClick += new ObroVik.IE.ADXIEMenuItemClick_EventHandler(this.adxieContextOnLink_OnClick);
            // 
            // IEModule
            // 
            this.Commands.Add(this.adxieCommandAddLink);
            this.ContextMenu.Add(this.adxieContextOnLink);
            this.ModuleName = "IEPlugin";
            this.OnDisconnect += new System.EventHandler(this.IEModule_OnDisconnect);

        }
        #endregion

        /// <summary>
        /// Creates the container on demand if it has not been built yet, so callers never receive
        /// null.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }
            return this.components;
        }
        #endregion

        /// <summary>
        /// Null when the hosting object is not a WebBrowser, and then the message boxes below fail
        /// on HWND.
        /// </summary>
        public Interop.SHDocVw.WebBrowser IEApp
        {
            get { return IEObj as Interop.SHDocVw.WebBrowser; }
        }

        public HTMLDocument HTMLDocument
        {
            get { return HTMLDocumentObj as HTMLDocument; }
        }

        [SecurityPermission(SecurityAction.Demand)]
        void GrabLink(string url, string title, bool tryStartRenmeVio)
        {
            IBrowserButtonReciever reciever = null;
            try
            {
                // Activator.GetObject only builds a proxy; a missing listener first throws at the
                // RecieveUrl call, which routes control into the catch block.
                reciever = (IBrowserButtonReciever)Activator.GetObject(
                               typeof(IBrowserButtonReciever),
                               "tcp://localhost:9094/BrowserButtonReciever");
                // Remote method call.
                reciever.RecieveUrl(url, title);
                reciever = null;
            }
            catch (Exception)
            {
                // The flag allows one launch attempt: the retry passes false, so a second failure
                // ends in a message box instead of another launch.
                if (tryStartRenmeVio)
                {
                    try
                    {
                        Microsoft.Win32.RegistryKey hkCU = Microsoft.Win32.Registry.CurrentUser;
                        // A missing key gives null here, and the throw on the next line is caught
                        // below, which shows the cannot-start message.
                        Microsoft.Win32.RegistryKey key = hkCU.OpenSubKey(@"Software\TorroRo Company\RenmeVio");
                        string exePath = key.GetValue("LastRunPath", string.Empty).ToString();
                        key.Close();
                        hkCU.Close();
                        System.Diagnostics.Process p = System.Diagnostics.Process.Start(exePath);
                        // Waits up to 15000 ms for the new process to become idle, giving it time
                        // to start listening before the retry.
                        p.WaitForInputIdle(15000);
                        p.Close();
                        this.GrabLink(url, title, false);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(new WindowWrapper(this.IEApp.HWND), "Please start RenmeVio", "Cannot start RenmeVio, please start it by yourself", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(new WindowWrapper(this.IEApp.HWND), "Please start RenmeVio", "Please start RenmeVio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                reciever = null;
            }
        }

        /// <summary>
        /// Sends the URL and title of the page currently shown.
        /// </summary>
        private void adxieCommandAddLink_OnClick(object sender, object htmlDoc)
        {
            HTMLDocument doc = htmlDoc as HTMLDocument;
            this.GrabLink(doc.url, doc.title, true);
        }

        private void adxieContextOnLink_OnClick(object sender, object htmlDoc)
        {
            HTMLDocument doc = htmlDoc as HTMLDocument;
            // The menu item is registered only for the on-link context, so the event source is the
            // clicked link element or one of its descendants.
            IHTMLElement currentElement = doc.parentWindow.@event.srcElement;
            // Walks up from the clicked element to the nearest ancestor with a non-empty href, so
            // clicking an image or span inside a link still finds the anchor.
            while (currentElement != null && string.IsNullOrEmpty(currentElement.getAttribute("href", 0) as string))
            {
                currentElement = currentElement.parentElement;
            }
            if (currentElement == null)
            {
                return;
            }
            string url = String.Empty;
            url = (string)currentElement.getAttribute("href", 0);
            string title = (string)currentElement.getAttribute("title", 0);
            // With no title attribute, falls back to the link text capped at 75 characters; a
            // 100-character text keeps only its first 75.
            if (string.IsNullOrEmpty(title))
            {
                title = currentElement.innerText ?? string.Empty;
                if (title.Length > 75)
                {
                    title = title.Substring(0, 75);
                }
            }

            if (!string.IsNullOrEmpty(url))
            {
                // Only http and https links are forwarded; mailto: or javascript: links are
                // silently ignored.
                if (url.StartsWith("http:") || url.StartsWith("https:"))
                {
                    this.GrabLink(url, title, true);
                }
            }
        }

        private void IEModule_OnDisconnect(object sender, System.EventArgs e)
        {
            Commands.Remove(adxieCommandAddLink);
        }
    }  
    /// <summary>
    /// A wrapper class for assosiating window with a wind32 handle.
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// Wraps the browser's integer window handle so the message box opens modal over the IE
        /// window.
        /// </summary>
        public WindowWrapper(int handle)
        {
            _hwnd = new IntPtr(handle);
        }
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
