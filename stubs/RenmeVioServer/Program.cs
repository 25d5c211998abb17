// Stand-in server (stubs/): the console program that stands in for the RenmeVio WCF server. It hosts
// the six services with RenmeVio.Communication.ServiceModel's CertFromFileServiceHost on BasicHttpBinding at
// http://localhost:PORT/<Service>, and serves update files at http://localhost:PORT/updates/.
// Usage: RenmeVioServer.exe [--port N] [--data STOREFILE] [--seed SEEDFILE] [--updates DIR]
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using RenmeVio.Communication.ServiceModel;

namespace RenmeVio.Stubs.Server
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i + 1 < args.Length; i += 2)
				options[args[i].TrimStart('-')] = args[i + 1];

			string port = Option(options, "port", "Port");
			string storeFile = Path.GetFullPath(Option(options, "data", "StoreFile"));
			string seedFile = Path.GetFullPath(Option(options, "seed", "SeedFile"));
			string updatesFolder = Path.GetFullPath(Option(options, "updates", "UpdatesFolder"));
			string baseUrl = "http://localhost:" + int.Parse(port) + "/";

			ServerStore.Current = new ServerStore(storeFile, seedFile, updatesFolder, baseUrl + "updates/");

			BasicHttpBinding binding = new BasicHttpBinding();
			binding.MaxReceivedMessageSize = 64 * 1024 * 1024;
			binding.MaxBufferSize = 64 * 1024 * 1024;
			binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
			// Exact: listen on localhost only, on the same listener as the update files below.
			binding.HostNameComparisonMode = HostNameComparisonMode.Exact;

			List<ServiceHost> hosts = new List<ServiceHost>();
			hosts.Add(Host(typeof(WHRegister), typeof(IWHRegister), "Register", baseUrl, binding));
			hosts.Add(Host(typeof(WHAuthorization), typeof(IWHAuthorization), "Authorization", baseUrl, binding));
			hosts.Add(Host(typeof(WHDataTransfer), typeof(IWHDataTransfer), "DataTransfer", baseUrl, binding));
			hosts.Add(Host(typeof(WHUserRelated), typeof(IWHUserRelated), "UserRelated", baseUrl, binding));
			hosts.Add(Host(typeof(WHStatistics), typeof(IWHStatistics), "Statistics", baseUrl, binding));
			hosts.Add(Host(typeof(WHUpdate), typeof(IWHUpdate), "Update", baseUrl, binding));

			HttpListener files = new HttpListener();
			files.Prefixes.Add(baseUrl + "updates/");
			files.Start();
			new Thread(() => ServeFiles(files, updatesFolder)) { IsBackground = true }.Start();

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			Console.WriteLine("store {0}, seed {1}", storeFile, seedFile);
			Console.WriteLine("listening on {0}", baseUrl);
			stop.WaitOne();

			files.Close();
			foreach (ServiceHost host in hosts)
				host.Close();
			return 0;
		}

		/// <summary>
		/// A command-line option ("--port 8731") wins over the appSettings key of the config.
		/// </summary>
		private static string Option(Dictionary<string, string> options, string arg, string setting)
		{
			string value;
			if (options.TryGetValue(arg, out value))
				return value;
			value = ConfigurationManager.AppSettings[setting];
			if (string.IsNullOrEmpty(value))
				throw new ConfigurationErrorsException("The appSettings key '" + setting + "' is missing.");
			// Paths in the config are taken against the program's folder.
			return setting == "Port" ? value : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value);
		}

		private static ServiceHost Host(Type service, Type contract, string name, string baseUrl, BasicHttpBinding binding)
		{
			// Each service gets its own base address, so the hosts share the port without sharing a prefix.
			CertFromFileServiceHost host = new CertFromFileServiceHost(service, new[] { new Uri(baseUrl + name) });
			KnownTypesSerializerBehavior.Apply(host.AddServiceEndpoint(contract, binding, ""));
			host.Open();
			return host;
		}

		/// <summary>
		/// Answers GET /updates/FILE with that file of the updates folder.
		/// </summary>
		private static void ServeFiles(HttpListener listener, string folder)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				using (HttpListenerResponse response = context.Response)
				{
					string name = Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
					string path = Path.Combine(folder, name);
					if (string.IsNullOrEmpty(name) || !File.Exists(path))
					{
						response.StatusCode = 404;
						continue;
					}
					byte[] data = File.ReadAllBytes(path);
					response.ContentType = "application/octet-stream";
					response.ContentLength64 = data.Length;
					response.OutputStream.Write(data, 0, data.Length);
				}
			}
		}
	}
}
