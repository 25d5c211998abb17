/*
 * Serves files embedded in this assembly. It maps the request path to a manifest resource name and
 * only returns resources whose extension is on the allowed list. A missing or disallowed resource
 * gets a 404 page with the path escaped.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using System.Reflection;

namespace RenmeVio.Integration.WebService
{
	public class ResourcesHttpWebHandler : BasicHttpWebHandler
	{
		#region Variables and Properties


		private List<string> _extensions;
		private bool _any_extension;
		private string _namespace;

		public List<string>.Enumerator Extensions
		{
			get { return _extensions.GetEnumerator(); }
		}

		public string Namespace
		{
			get { return _namespace; }
		}


		#endregion

		#region Public Section

		public ResourcesHttpWebHandler(string Namespace, string[] Extensions)
		{
			// An entry of "*" allows every extension, including files that have none.
			_extensions = new List<string>(Extensions);
			if (_extensions.Contains("*"))
				_any_extension = true;
			_namespace = Namespace;
			// A trailing dot is trimmed so the dot that the path's leading slash produces joins
			// cleanly: "App.Web." with "/img/a.png" gives "App.Web.img.a.png".
			_namespace = _namespace.TrimEnd('.');
		}


		public override void HandleHttpContext(HttpListenerContext Context)
		{
			HttpListenerRequest request = Context.Request;
			HttpListenerResponse response = Context.Response;
			string file_name = request.Url.LocalPath
				, extension = String.Empty;
			string[] parts = null;
			string text = null;
			byte[] buffer = null;
			Stream resource_stream = null;

			parts = file_name.Split('/');
			file_name = parts[parts.Length - 1];

			System.IO.Stream responseStream = response.OutputStream;
			int index = -1;
			// The extension is whatever follows the last dot of the final path segment: "a.min.js"
			// gives "js", and "readme" gives the empty string.
			if ((index = file_name.LastIndexOf('.')) > -1)
			{
				extension = file_name.Substring(index+1);
			}
			else
			{
				extension = String.Empty;
			}

			string resource_name = _namespace + request.Url.LocalPath.Replace('/', '.');

			resource_stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource_name);
			if (resource_stream != null && (_any_extension || _extensions.Contains(extension)))
			{
				using (BinaryReader reader = new BinaryReader(resource_stream))
				{
					buffer = reader.ReadBytes((int)resource_stream.Length);
				}
				resource_stream.Close();
			}
			else
			{
				text = String.Format("<HTML><Title>Error</Title><BODY>Resource <b>{0}</b> not found</BODY></HTML>", System.Security.SecurityElement.Escape(request.Url.LocalPath));
				response.StatusCode = (int)HttpStatusCode.NotFound;
			}

			// Only the error branch leaves the buffer null, so the error text is what gets encoded
			// here.
			if (buffer == null)
				buffer = System.Text.Encoding.UTF8.GetBytes(text);
			response.ContentLength64 = buffer.Length;
			responseStream = response.OutputStream;
			responseStream.Write(buffer, 0, buffer.Length);
			responseStream.Close();
		}



		#endregion
	} // class ResourcesHttpWebHandler

} // namespace RenmeVio.Integration.WebService
