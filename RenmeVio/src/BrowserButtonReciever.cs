using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows;

namespace RenmeVio
{
    /// <summary>
    /// The receiver of the IE add-on (IEPlugin): the add-on's "Add to RenmeVio!" sends the page's
    /// address and title here through .NET Remoting (tcp://localhost:9094/BrowserButtonReciever),
    /// and the main window opens its add-link dialog with them.
    /// </summary>
    public class BrowserButtonReciever : MarshalByRefObject, IBrowserButtonReciever
    {
        public const int PORT = 9094;

        public const string OBJECT_URI = "BrowserButtonReciever";

        /// <summary>
        /// Starts listening. A second running program cannot (the port is taken) and throws.
        /// </summary>
        public static void StartListening()
        {
            ChannelServices.RegisterChannel(new TcpChannel(PORT), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(BrowserButtonReciever), OBJECT_URI, WellKnownObjectMode.Singleton);
        }

        /// <summary>
        /// Hands the link to the main window on its own thread and returns at once, so the browser
        /// does not wait for the dialog.
        /// </summary>
        public string RecieveUrl(string url, string title)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => WindowMain.CallShortcutDialogStatic(url, title)));
            return url;
        }

        /// <summary>
        /// The singleton lives as long as the program.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
