using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using RenmeVio.Tools;

namespace RenmeVio.Core
{
  /// <summary>
  /// Opens links and checks what users type as web addresses.
  /// </summary>
  public static class UrlUtility
  {
    /// <summary>
    /// A leading scheme such as "http:", "mailto:" or "skype:"; a drive letter ("C:") matches too.
    /// </summary>
    private static readonly Regex _regexScheme = new Regex(@"^[a-zA-Z][a-zA-Z0-9+\-]*:");

    /// <summary>
    /// Opens aUrl with the program registered for it (the default browser for web addresses).
    /// </summary>
    public static void RunUrl(string aUrl)
    {
      Process.Start(aUrl);
    }

    /// <summary>
    /// Opens aUrl on a worker thread; a failure is logged.
    /// </summary>
    public static void RunUrlAsync(string aUrl)
    {
      ThreadPool.QueueUserWorkItem(delegate
      {
        try
        {
          RunUrl(aUrl);
        }
        catch (Exception ex)
        {
          LTEventLog.Write(LTEventLog.MessageType.Error, "Cannot run url " + aUrl + ": " + ex.Message);
        }
      });
    }

    /// <summary>
    /// Trims the text and puts "http://" before it when that makes a web address (see
    /// IsUrlCorrectDummy) and it has no scheme and is no path: "www.example.com" gives
    /// "http://www.example.com", words to search for ("cats", "two words") stay as typed.
    /// Null gives an empty string.
    /// </summary>
    public static string SimpleUrlCorrection(string aUrl)
    {
      string url = (aUrl ?? string.Empty).Trim();
      if (url.Length == 0 || _regexScheme.IsMatch(url) || url[0] == '"' || url[0] == '\\' || !IsAddress("http://" + url))
      {
        return url;
      }
      return "http://" + url;
    }

    /// <summary>
    /// A rough check that the text is an address rather than words to search for: after
    /// SimpleUrlCorrection it is an absolute URI without spaces, and a web address has a dotted
    /// host ("example.com") or is local. "www.example.com" passes, "cats" and "two words" fail.
    /// </summary>
    public static bool IsUrlCorrectDummy(string aUrl)
    {
      return IsAddress(SimpleUrlCorrection(aUrl));
    }

    private static bool IsAddress(string aUrl)
    {
      Uri uri;
      if (aUrl.Length == 0 || Regex.IsMatch(aUrl, @"\s") || !Uri.TryCreate(aUrl, UriKind.Absolute, out uri))
      {
        return false;
      }
      return !IsWebScheme(uri) || uri.Host.Contains(".") || uri.IsLoopback;
    }

    /// <summary>
    /// True for a complete web address: "http://" or "https://" and a host that passes
    /// IsUrlCorrectDummy.
    /// </summary>
    public static bool IsUrlCorrect(string aUrl)
    {
      Uri uri;
      return IsUrlCorrectDummy(aUrl) && Uri.TryCreate(aUrl, UriKind.Absolute, out uri) && IsWebScheme(uri);
    }

    private static bool IsWebScheme(Uri aUri)
    {
      return aUri.Scheme == Uri.UriSchemeHttp || aUri.Scheme == Uri.UriSchemeHttps;
    }
  }
}
