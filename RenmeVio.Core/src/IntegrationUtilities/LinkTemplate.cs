using System.Text.RegularExpressions;
using RenmeVio.Core;

namespace RenmeVio.Tools.IntegrationUtilities
{
  public enum LinkTemplateEnum
  {
    LinkTemplateNone,
    Email,
    GoogleMail,
    GTalkChat,
    GTalkImCall,
    SkypeChat,
    SkypeCall
  }

  /// <summary>
  /// A kind of link made from a few parameters, for example "mailto:{0}?subject={1}&amp;body={2}"
  /// from an address, a subject and a body. The parameters go in as they are: callers pass them
  /// already URL-encoded. The template without a format stands for a plain web address.
  /// </summary>
  public class LinkTemplate
  {
    private LinkTemplateEnum _kind;
    private string _name;
    private string _format;
    private string[] _parametersNames;
    /// <summary>
    /// Matches a link of this kind: the text before {0}, something, and with a single parameter
    /// the text after it up to the end. Null for the plain web address.
    /// </summary>
    private Regex _regexLink;

    internal LinkTemplate(LinkTemplateEnum aKind, string aName, string aFormat, params string[] aParametersNames)
    {
      _kind = aKind;
      _name = aName;
      _format = aFormat;
      _parametersNames = aParametersNames;
      if (aFormat != null)
      {
        int index = aFormat.IndexOf("{0}");
        string pattern = "^" + Regex.Escape(aFormat.Substring(0, index)) + ".+";
        if (aParametersNames.Length == 1)
        {
          pattern += Regex.Escape(aFormat.Substring(index + 3)) + "$";
        }
        _regexLink = new Regex(pattern, RegexOptions.IgnoreCase);
      }
    }

    internal LinkTemplateEnum Kind
    {
      get { return _kind; }
    }

    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Display names of the parameters, in the order GenerateLink takes them.
    /// </summary>
    public string[] ParametersNames
    {
      get { return _parametersNames; }
    }

    /// <summary>
    /// Makes the link from one argument per parameter. The plain web address is corrected with
    /// UrlUtility.SimpleUrlCorrection.
    /// </summary>
    public string GenerateLink(string[] aArgs)
    {
      if (_format == null)
      {
        return UrlUtility.SimpleUrlCorrection(aArgs[0]);
      }
      return string.Format(_format, aArgs);
    }

    /// <summary>
    /// True when aUrl already is a link of this kind (for the plain web address: when
    /// UrlUtility.IsUrlCorrectDummy accepts it).
    /// </summary>
    public bool RecognizeString(string aUrl)
    {
      if (string.IsNullOrEmpty(aUrl))
      {
        return false;
      }
      return _regexLink == null ? UrlUtility.IsUrlCorrectDummy(aUrl) : _regexLink.IsMatch(aUrl);
    }

    /// <summary>
    /// True when aUrl is a bare first parameter (for example an e-mail address) that GenerateLink
    /// must turn into a link. A plain web address is always corrected.
    /// </summary>
    public bool IsApplyTemplateRequired(string aUrl)
    {
      return _regexLink == null || !_regexLink.IsMatch(aUrl);
    }

    public override string ToString()
    {
      return _name;
    }
  }
}
