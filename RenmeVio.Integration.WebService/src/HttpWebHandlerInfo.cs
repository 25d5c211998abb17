/*
 * Holds the settings for one registered prefix. An entry carries either a delegate, with an
 * optional Dispatcher and priority, or a BasicHttpWebHandler. HttpWebService builds these entries
 * in AddHttpHandler and reads them in ProcessRequest.
 */
using System.Windows.Threading;
using System.Net;
using System;

namespace RenmeVio.Integration.WebService
{
	/// <summary>
	/// Represented the state of HttpListener worker
	/// </summary>
	public class HttpWebHandlerInfo
	{

		private Dispatcher _dispatcher;
		/// <summary>
		/// When this is set, it takes precedence over HttpWebHandler.
		/// </summary>
		private HttpWebListenerEventDelegate _delegate;
		private DispatcherPriority _priotity;
		private string _prefix;
		private BasicHttpWebHandler _httpWebHandler;

		public BasicHttpWebHandler HttpWebHandler
		{
			get { return _httpWebHandler; }
			set { _httpWebHandler = value; }
		}

		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}


		public DispatcherPriority Priority
		{
			get { return _priotity; }
			set { _priotity = value; }
		}

		public HttpWebListenerEventDelegate Delegate
		{
			get { return _delegate; }
			set { _delegate = value; }
		}

		public Dispatcher Dispatcher
		{
			get { return _dispatcher; }
			set { _dispatcher = value; }
		}

	}


	/// <summary>
	/// Receives the raw listener context, so the delegate must write and set the response itself.
	/// </summary>
	public delegate void HttpWebListenerEventDelegate(HttpListenerContext request);
}
