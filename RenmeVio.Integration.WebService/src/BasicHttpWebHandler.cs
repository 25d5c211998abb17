/*
 * Base class for request handlers. The default HandleHttpContext passes the URL, the query string
 * and the output stream to HandleHttp, which does nothing unless a subclass overrides it.
 */
using System;
using System.Net;
using System.Collections.Specialized;
using System.IO;

namespace RenmeVio.Integration.WebService
{
	public abstract class BasicHttpWebHandler
	{
		public virtual void HandleHttpContext(HttpListenerContext Context)
		{
			HttpListenerResponse response = Context.Response;
			HttpListenerRequest request = Context.Request;
			HandleHttp(request.Url, request.QueryString, response.OutputStream);
		}


		/// <summary>
		/// Overriding this method is enough for a handler. The service flushes and closes the
		/// output stream after this method returns.
		/// </summary>
		public virtual void HandleHttp(Uri RequestedUrl, NameValueCollection Parameters, Stream OutputStream)
		{
		}
	} // class BasicHttpWebHandler
} // namespace RenmeVio.Integration.WebService
