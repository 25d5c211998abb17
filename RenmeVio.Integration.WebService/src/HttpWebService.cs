/*
 * Runs an HTTP server on localhost and routes each request to the handler registered for its
 * directory path. AddHttpHandler validates a prefix, adds it to the HttpListener and stores its
 * handler entry keyed by the prefix's hash. StartHandleRequests starts a thread that accepts
 * requests, reduces each path to its directory and looks up the entry. A matched request goes to
 * ProcessRequest on its own BackgroundWorker; an unmatched one gets a 501 page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Threading;
using System.Text;
using System.IO;
using System.Windows;

namespace RenmeVio.Integration.WebService
{
	public class HttpWebService : IDisposable
	{

		private HttpListener listener;
		private Object sync_root = new Object();
		/// <summary>
		/// Keys are hashes of prefixes such as "/api/". The listener thread computes the same hash
		/// from the request's directory path to find the entry.
		/// </summary>
		private Dictionary<int, HttpWebHandlerInfo> listeners = new Dictionary<int, HttpWebHandlerInfo>();
		private string baseUrl;
		private int servicePort;
		private Thread listener_thread;

		/// <summary>
		/// Packs the handler entry and the context into the single argument that RunWorkerAsync
		/// accepts.
		/// </summary>
		private struct BackgroundWorkerParams
		{
			public HttpWebHandlerInfo HandlerInfo;
			public HttpListenerContext Context;
		}

		public HttpWebService(int Port)
		{
			// Ports 1024 and below are rejected. The service only listens on localhost.
			if (Port <= 1024)
			{
				throw new ArgumentException("Port number should by larger than 1024");
			}
			servicePort = Port;
			baseUrl = String.Format("http://localhost:{0}", servicePort);
			listener = new HttpListener();
			// The most recently constructed service is the one that Instance returns.
			instance = this;
		}


		/// <summary>
		/// Runs on a worker thread. A delegate wins over HttpWebHandler. Any exception becomes a
		/// 500 page showing the message and source. The finally block flushes and closes the stream
		/// if it is still writable, whichever branch ran.
		/// </summary>
		private void ProcessRequest(object sender, DoWorkEventArgs e)
		{
			BackgroundWorkerParams b_params = (BackgroundWorkerParams)e.Argument;
			HttpWebHandlerInfo HandlerInfo = b_params.HandlerInfo;
			HttpListenerContext context = b_params.Context;
			try
			{
				if (HandlerInfo.Delegate != null)
				{
					if (HandlerInfo.Dispatcher != null)
					{
						// Wait until the delegate has answered: the finally below closes the response.
						// (Dispatcher.Invoke would wait as well, but under Mono it never returns to another thread.)
						using (ManualResetEvent answered = new ManualResetEvent(false))
						{
							HandlerInfo.Dispatcher.BeginInvoke(HandlerInfo.Priority, new ThreadStart(delegate
							{
								try { HandlerInfo.Delegate(context); }
								finally { answered.Set(); }
							}));
							answered.WaitOne();
						}
					}
					else
					{
						// With no Dispatcher, the delegate runs directly on the worker thread.
						HandlerInfo.Delegate(context);
					}
				}
				else
				{
					// Reached only when no delegate is set, so this entry came from the
					// BasicHttpWebHandler overload.
					HandlerInfo.HttpWebHandler.HandleHttpContext(context);
				}
			}
			catch (Exception ex)
			{
				Stream s = context.Response.OutputStream;
				context.Response.StatusCode = 500;
				using (StreamWriter w = new StreamWriter(s))
				{
					w.WriteLine("<html><title>Error</title><body><p>{0}</p><p>{1}</p><body></html>", ex.Message, ex.Source);
				}
			}
			finally
			{
				Stream s = context.Response.OutputStream;
				if (s.CanWrite)
				{
					s.Flush();
					s.Close();
				}
			}

		}

		private static HttpWebService instance;

		public static HttpWebService Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Returns at once. Requests are then served on the new thread until Dispose aborts it.
		/// </summary>
		public void StartHandleRequests()
		{
			listener_thread = new Thread(_StartHandleRequests);
			listener_thread.Start();
		}

		protected void _StartHandleRequests()
		{
			while (true)
			{
				listener.Start();
				HttpListenerContext context;
				try
				{
					// Blocks until a request arrives. If the call fails, the loop skips it and
					// waits again.
					context = listener.GetContext();
				}
				catch
				{
					continue;
				}
				string request_url = context.Request.Url.LocalPath;
				// Reduces the path to its directory so it can match a prefix key: "/api/a.html"
				// becomes "/api/", "/api" becomes "/", and "/api/" stays as it is.
				if (!request_url.EndsWith("/"))
					request_url = request_url.Substring(0, request_url.LastIndexOf("/") + 1);
				int request_url_hash = request_url.GetHashCode();
				if (listeners.ContainsKey(request_url_hash) && listeners[request_url_hash] != null)
				{
					HttpWebHandlerInfo HandlerInfo = listeners[request_url_hash];
					BackgroundWorkerParams b_params;
					b_params.Context = context;
					b_params.HandlerInfo = HandlerInfo;
					// A worker for each request: requests may overlap.
					BackgroundWorker background_worker = new BackgroundWorker();
					background_worker.DoWork += new DoWorkEventHandler(ProcessRequest);
					background_worker.RunWorkerAsync(b_params);
				}
				else
				{
					// No handler is registered for this directory, so the loop answers 501 itself
					// and closes the stream.
					HttpListenerResponse response = context.Response;
					response.StatusCode = (int)HttpStatusCode.NotImplemented;
					string response_string = String.Format("<HTML><Title>Error</Title><BODY><p>Handler not found</p></BODY></HTML>");
					byte[] buffer = System.Text.Encoding.UTF8.GetBytes(response_string);
					response.ContentLength64 = buffer.Length;
					System.IO.Stream output = response.OutputStream;
					output.Write(buffer, 0, buffer.Length);
					output.Close();
				}

			}

		}

		public void AddHttpHandler(string Prefix, Dispatcher Dispatcher, DispatcherPriority Priority, HttpWebListenerEventDelegate Delegate)
		{
			// A prefix must look like "/name/", and combined with the base URL it must form an
			// absolute URI. A repeated prefix makes listeners.Add throw ArgumentException.
			if (String.IsNullOrEmpty(Prefix) || Delegate == null)
				throw new ArgumentNullException("Prefix and Delegate parameters can not be null.");
			if (!(Prefix.StartsWith("/") && Prefix.EndsWith("/")))
				throw new ArgumentException("Prefix should starts and ends with '/'");
			string hand_prefix = baseUrl + Prefix;
			Uri res;
			if (!Uri.TryCreate(hand_prefix, UriKind.Absolute, out res))
				throw new ArgumentException(String.Format("Wrong Prefix parameter value '{0}'", Prefix));
			HttpWebHandlerInfo HandlerInfo = new HttpWebHandlerInfo();
			HandlerInfo.Prefix = Prefix;
			HandlerInfo.Dispatcher = Dispatcher;
			HandlerInfo.Priority = Priority;
			HandlerInfo.Delegate = Delegate;
			HandlerInfo.HttpWebHandler = null;
			listener.Prefixes.Add(baseUrl + Prefix);
			listeners.Add(Prefix.GetHashCode(), HandlerInfo);
		}

		public void AddHttpHandler(string Prefix, HttpWebListenerEventDelegate Delegate)
		{
			// Without a dispatcher, the delegate runs on the worker thread at normal priority.
			AddHttpHandler(Prefix, null, DispatcherPriority.Normal, Delegate);
		}

		public void AddHttpHandler(string Prefix, BasicHttpWebHandler HttpWebHandler)
		{
			if (String.IsNullOrEmpty(Prefix) || HttpWebHandler == null)
				throw new ArgumentNullException("Prefix and HttpWebHandler parameters can not be null.");
			if (!(Prefix.StartsWith("/") && Prefix.EndsWith("/")))
				throw new ArgumentException("Prefix should starts and ends with '/'");
			string hand_prefix = baseUrl + Prefix;
			Uri res;
			if (!Uri.TryCreate(hand_prefix, UriKind.Absolute, out res))
				throw new ArgumentException(String.Format("Wrong Prefix parameter value '{0}'", Prefix));
			HttpWebHandlerInfo HandlerInfo = new HttpWebHandlerInfo();
			HandlerInfo.Prefix = Prefix;
			HandlerInfo.Dispatcher = null;
			HandlerInfo.Priority = System.Windows.Threading.DispatcherPriority.Normal;
			HandlerInfo.Delegate = null;
			HandlerInfo.HttpWebHandler = HttpWebHandler;
			listener.Prefixes.Add(baseUrl + Prefix);
			listeners.Add(Prefix.GetHashCode(), HandlerInfo);
		}

		public int Port
		{
			get { return servicePort; }
		}

		/// <summary>
		/// Stops the listener, then aborts the listener thread unless it is already aborted.
		/// </summary>
		public void Dispose()
		{
			listener.Stop();
			if (listener_thread != null && listener_thread.ThreadState != ThreadState.Aborted)
				listener_thread.Abort();
		}
	} // class HttpWebService
} // namespace RenmeVio.Integration.WebService
