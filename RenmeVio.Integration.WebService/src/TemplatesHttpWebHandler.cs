/*
 * Renders XSLT templates for requests. The template is an XML document that is read from an
 * embedded resource, or failing that from a file under the Resources folder. Query string values
 * become stylesheet parameters. Two extension objects let the stylesheet pull serialized data
 * sources and call string helpers. The transform runs over a document holding only an empty Data
 * element and writes straight to the response stream.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Reflection;
using System.Web;

namespace RenmeVio.Integration.WebService
{
	public class TemplatesHttpWebHandler : BasicHttpWebHandler
	{
		#region Variables

		private string _namespace;
		/// <summary>
		/// Shared with DataSourceExtension, so sources added after construction are visible to
		/// templates. A value may be a plain object or a GetDataDelegate.
		/// </summary>
		private Dictionary<string, object> _dataSources;
		private DataSourceExtension xsl_ext;
		private XsltUtils xsl_utils;
		#endregion

		#region Properties

		public string Namespace
		{
			get { return _namespace; }
		}

		#endregion

		public TemplatesHttpWebHandler(string Namespace)
		{
			_namespace = Namespace;
			_dataSources = new Dictionary<string, object>();
			xsl_ext = new DataSourceExtension(this, _dataSources);
			xsl_utils = new XsltUtils();
		}

		public void AddDataSource(string DataSourceName, object Source)
		{
			// Names must be unique, and a repeated name throws.
			if (_dataSources.ContainsKey(DataSourceName))
				throw new Exception(String.Format("DataSource with name '{0}' already exists", DataSourceName));
			_dataSources.Add(DataSourceName, Source);
		}


		public override void HandleHttpContext(HttpListenerContext Context)
		{
			HttpListenerRequest request = Context.Request;
			HttpListenerResponse response = Context.Response;
			string file_name = request.Url.LocalPath
				, extension = String.Empty;
			string[] parts = null;
			parts = file_name.Split('/');
			file_name = parts[parts.Length - 1];

			System.IO.Stream responseStream = response.OutputStream;
			int index = -1;
			if ((index = file_name.LastIndexOf('.')) > -1)
			{
				extension = file_name.Substring(index + 1);
			}
			else
			{
				extension = String.Empty;
			}
			
			// The namespace is not trimmed here. Namespace "T" and path "/pages/home/" give
			// "T.pages.home." and then "T.pages.home.xml".
			string resource_name = _namespace + request.Url.LocalPath.Replace('/', '.');
			resource_name += "xml";

			System.IO.Stream template_stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource_name);

			if (template_stream == null)
			{
				// The fallback is a relative file path: "/pages/home/" becomes
				// "Resources/pages/home.xml" under the current directory.
				resource_name = "Resources" + request.Url.LocalPath.TrimEnd('/');
				resource_name += ".xml";
				// The file is opened only if its full path resolves inside the Resources folder.
				if (IsInsideFolder("Resources", resource_name) && File.Exists(resource_name))
					template_stream = File.OpenRead(resource_name);
			}

			if (template_stream == null)
				throw new Exception(String.Format("Template '{0}' not found", resource_name));

			XmlDocument template_document = new XmlDocument();
			template_document.XmlResolver = null;
			template_document.Load(template_stream);
			template_stream.Close();


			XmlDocument data_doc = new XmlDocument();

			XsltArgumentList parameters = new XsltArgumentList();

			foreach (string key in request.QueryString.AllKeys)
			{
				// Each query key becomes an XSLT parameter with an empty namespace, so "?id=5" is
				// visible to the stylesheet as $id.
				parameters.AddParam(key, "", request.QueryString[key]);
			}

			// The stylesheet reaches these objects through namespace URIs equal to these strings.
			parameters.AddExtensionObject("DataExtension", xsl_ext);
			parameters.AddExtensionObject("XslUtils", xsl_utils);

			XmlNode data_d_element = data_doc.CreateNode("element", "Data", "");
			data_doc.AppendChild(data_d_element);

			// The template's second top-level node (index 1) is read. Its "output" child may give
			// a ContentType attribute; otherwise the type is text/html.
			XmlElement out_element = template_document.ChildNodes[1]["output"];
			if (out_element!=null && out_element.Attributes["ContentType"] != null)
				response.ContentType = out_element.Attributes["ContentType"].Value;
			else
				response.ContentType = "text/html";

			// Only the embedded xsl:stylesheet element is compiled. The rest of the template
			// serves as configuration.
			XmlElement xsl_element = template_document.ChildNodes[1]["xsl:stylesheet"];

			if(xsl_element == null)
				throw new NullReferenceException(String.Format("Error in template.\nCan't find 'xsl:stylesheet' tag in the '{0}' template", resource_name));

			TextReader sr = new StringReader(data_doc.InnerXml);
			XmlReader xr = XmlReader.Create(sr);

			XslCompiledTransform xslTransform = new XslCompiledTransform();
			String xslString = xsl_element.OuterXml;
			XmlReader xsltReader = XmlReader.Create(new StringReader(xslString));
			xslTransform.Load(xsltReader);
			xslTransform.Transform(xr, parameters, responseStream);
			responseStream.Close();
		}

		/// <summary>
		/// Both paths are resolved to full paths before comparing, so ".." segments cannot lead
		/// outside the folder. The comparison ignores case, and any path error counts as outside.
		/// </summary>
		private static bool IsInsideFolder(string Folder, string FilePath)
		{
			try
			{
				string base_path = Path.GetFullPath(Folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				string full_path = Path.GetFullPath(FilePath);
				return full_path.StartsWith(base_path, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}


		#region DataExtension
		/// <summary>
		/// Inner class DataSourceExtension for using in the XSLT template
		/// </summary>
		class DataSourceExtension
		{

			Dictionary<string, object> _dataSources;
			TemplatesHttpWebHandler _handler;

			public DataSourceExtension(TemplatesHttpWebHandler Handler, Dictionary<string, object> DataSources)
			{
				_dataSources = DataSources;
				_handler = Handler;
			}

			/// <summary>
			/// Returns null for an unknown source name. A delegate source is called with the name
			/// and query to produce the object. The object is serialized with XmlSerializer, and
			/// Query is then run as XPath over that XML.
			/// </summary>
			public XPathNodeIterator GetData(string DataSource, string Query)
			{
				XmlDocument xdoc = new XmlDocument();
				if (!_dataSources.ContainsKey(DataSource))
					return null;

				object data_source = _dataSources[DataSource];
				if (data_source is GetDataDelegate)
				{
					GetDataDelegate del = (GetDataDelegate)data_source;
					data_source = del(DataSource, Query);
				}

				XmlSerializer xser = new XmlSerializer(data_source.GetType());
				TextWriter tw = new StringWriter();
				xser.Serialize(tw, data_source);
				xdoc.Load(new StringReader(tw.ToString()));
				return xdoc.CreateNavigator().Select(Query);
			}
		}
		#endregion

		class XsltUtils
		{
			/// <summary>
			/// Exposed to the stylesheet so that it can replace text and URL-encode values.
			/// </summary>
			public string StringReplace(string str, string @from, string to)
			{
				return str.Replace(from, to);
			}

			public string UrlEncode(string str)
			{
				return HttpUtility.UrlEncode(str);
			}
		}
	} // class TemplatesHttpWebHandler

	/// <summary>
	/// When stored as a data source, it is called on each GetData call and returns the object to
	/// serialize.
	/// </summary>
	public delegate object GetDataDelegate(string DataSource, string Query);
} // namespace RenmeVio.Integration.WebService
