/*
 * Runs tools and installer code end to end. HttpWebService listens on a free local port with
 * plain, Dispatcher-run, template and resource handlers; LTEventLog writes to its log folder; and
 * the assembly's RunInstaller type is run against a live process named RenmeVio. Get sends real
 * HTTP requests and returns the status and body even for error codes, and FreePort picks the port
 * to listen on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using RenmeVio.Integration.WebService;
using RenmeVio.Tools;
using Xunit;

namespace RenmeVio.Tests
{
    public class ToolsTests
    {
        internal static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is released again right after it is
            // read.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static HttpStatusCode Get(string url, out string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            // No proxy, so localhost requests go straight to the service, and the 10 s timeout
            // keeps a stuck handler from hanging the test.
            request.Proxy = null;
            request.Timeout = 10000;
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                body = reader.ReadToEnd();
                return response.StatusCode;
            }
        }

        /// <summary>
        /// The template's data:GetData('item', '/Item/Name') reads Name from this object, giving
        /// Alpha.
        /// </summary>
        public class Item { public string Name; }

        [Fact]
        public void WebServiceServesParallelAndDispatcherDelegatesATemplateWithDataAndNotFound()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rv-web-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Resources", "tpl"));
            // The output element gives the content type. The stylesheet prints the q query
            // parameter and the Name of the data source called item.
            File.WriteAllText(Path.Combine(dir, "Resources", "tpl", "hello.xml"),
                "<?xml version=\"1.0\"?>\n<template><output ContentType=\"text/plain\"/>" +
                "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:data=\"DataExtension\">" +
                "<xsl:output method=\"text\"/><xsl:param name=\"q\"/>" +
                "<xsl:template match=\"/\">q=<xsl:value-of select=\"$q\"/>;name=<xsl:value-of select=\"data:GetData('item', '/Item/Name')\"/></xsl:template>" +
                "</xsl:stylesheet></template>");
            // Set to the temporary folder that holds Resources/tpl, and restored in finally.
            string oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            int port = FreePort();
            var service = new HttpWebService(port);
            Dispatcher ui = null;
            var uiReady = new ManualResetEvent(false);
            try
            {
                // Each ping answers only once both pings are being handled at the same time.
                var both = new CountdownEvent(2);
                service.AddHttpHandler("/ping/", ctx =>
                {
                    both.Signal();
                    // Wait returns false after 5 s if the other request never arrives. A service
                    // that handled requests one at a time would then answer "alone" instead of
                    // deadlocking.
                    byte[] b = Encoding.UTF8.GetBytes((both.Wait(5000) ? "pong " : "alone ") + ctx.Request.QueryString["x"]);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                });
                // A handler run by a Dispatcher on its own thread, as a WPF window's would be; it takes a
                // moment, and its answer must still reach the client.
                var uiThread = new Thread(() => { ui = Dispatcher.CurrentDispatcher; uiReady.Set(); Dispatcher.Run(); }) { IsBackground = true };
                uiThread.Start();
                // Waits until the thread has created its Dispatcher, so ui is set before the
                // handler is registered with it.
                uiReady.WaitOne();
                service.AddHttpHandler("/ui/", ui, DispatcherPriority.Normal, ctx =>
                {
                    Thread.Sleep(100);
                    // The body tells whether the handler actually ran on the Dispatcher's thread.
                    byte[] b = Encoding.UTF8.GetBytes(Thread.CurrentThread == uiThread ? "on ui" : "elsewhere");
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                });
                var templates = new TemplatesHttpWebHandler("RenmeVio.Templates");
                templates.AddDataSource("item", new Item { Name = "Alpha" });
                service.AddHttpHandler("/tpl/", templates);
                // Registered here only to check the 404 returned for a file that does not exist.
                service.AddHttpHandler("/res/", new ResourcesHttpWebHandler("RenmeVio.Resources", new[] { "*" }));
                service.StartHandleRequests();
                string body;
                string root = "http://localhost:" + port;
                // The listener starts on its own thread: wait until it accepts connections.
                for (int i = 0; i < 100; i++)
                {
                    try { using (var client = new TcpClient("localhost", port)) break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                // Two requests at once, each waiting for the other; "pong" in both answers shows
                // the service handles them in parallel.
                var pings = new[] { 1, 2 }.Select(x => Task.Run(() => Get(root + "/ping/?x=" + x, out string b) + " " + b)).ToArray();
                Assert.Equal(new[] { "OK pong 1", "OK pong 2" }, pings.Select(t => t.Result));
                Assert.Equal(HttpStatusCode.OK, Get(root + "/ui/", out body));
                Assert.Equal("on ui", body);
                Assert.Equal(HttpStatusCode.OK, Get(root + "/tpl/hello?q=abc", out body));
                Assert.Equal("q=abc;name=Alpha", body);
                // A missing resource gives 404, with the requested path in the body.
                Assert.Equal(HttpStatusCode.NotFound, Get(root + "/res/missing.css", out body));
                Assert.Contains("/res/missing.css", body);
            }
            finally
            {
                // The service is disposed first and the Dispatcher thread shut down next; ui is
                // still null if the thread never started.
                service.Dispose();
                ui?.InvokeShutdown();
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EventLogWritesAnEntryOnceEnabled()
        {
            // A unique message lets this test's log file be found among the older ones.
            string message = "entry-" + Guid.NewGuid().ToString("N");
            // Written before Enable, so it must not reach the log; the single matching line must
            // therefore be the Debug one.
            LTEventLog.Write(LTEventLog.MessageType.Info, message);
            LTEventLog.Enable();
            LTEventLog.Write(LTEventLog.MessageType.Debug, message);
            // Searches the LT-*.log files in the temporary RenmeVio/Log folder, of which exactly
            // one must hold the message.
            var logs = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "RenmeVio", "Log"), "LT-*.log")
                .Where(f => File.ReadAllText(f).Contains(message)).ToList();
            var log = Assert.Single(logs);
            string line = Assert.Single(File.ReadAllLines(log), l => l.Contains(message));
            Assert.Contains("mtp=\"Debug\"", line);
            File.Delete(log);
        }

        [Fact]
        public void InstallerStopsARunningRenmeVioOnInstallAndUninstall()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rv-inst-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            string fake = Path.Combine(dir, "RenmeVio");
            // A copy of sleep named RenmeVio is the process the installer must stop. It sleeps 300
            // s, far longer than the 5 s wait.
            File.Copy("/bin/sleep", fake);
            Process.Start("chmod", "+x \"" + fake + "\"").WaitForExit();
            // As installutil does: every [RunInstaller(true)] type of the assembly, with the
            // command line in its context. (Mono's installutil.exe sets no context.)
            Type installerType = typeof(MelmeTo.Program).Assembly.GetTypes().Single(t =>
                t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller));
            try
            {
                // Install and Uninstall each start a fresh process and must end it within five
                // seconds.
                foreach (bool uninstall in new[] { false, true })
                {
                    var running = Process.Start(fake, "300");
                    var installer = (Installer)Activator.CreateInstance(installerType);
                    // /loc points the installer at the folder that holds the copied executable.
                    installer.Context = new InstallContext(null, new[] { "/loc=" + dir });
                    var state = new Hashtable();
                    if (uninstall) installer.Uninstall(state); else installer.Install(state);
                    Assert.True(running.WaitForExit(5000), uninstall ? "uninstall left RenmeVio running" : "install left RenmeVio running");
                }
                // Afterwards the folder holds only the copied executable, so neither step added or
                // removed files there.
                Assert.Equal(new[] { fake }, Directory.GetFiles(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
