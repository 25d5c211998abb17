using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RenmeVio.Tools.IntegrationUtilities
{
  /// <summary>
  /// The link templates: a plain web address, e-mail (mailto: and Gmail), Google Talk and Skype.
  /// </summary>
  public static class LinkTemplatesManager
  {
    /// <summary>
    /// The plain web address is last, so that a link of a special kind is found first.
    /// </summary>
    private static readonly List<LinkTemplate> _templates = new List<LinkTemplate>()
    {
      new LinkTemplate(LinkTemplateEnum.Email, "E-mail", "mailto:{0}?subject={1}&body={2}",
        "E-mail address", "Subject", "Body"),
      new LinkTemplate(LinkTemplateEnum.GoogleMail, "Gmail",
        "https://mail.google.com/mail/?view=cm&fs=1&to={0}&su={1}&body={2}",
        "E-mail address", "Subject", "Body"),
      new LinkTemplate(LinkTemplateEnum.GTalkChat, "Google Talk chat", "gtalk:chat?jid={0}", "Google Talk address"),
      new LinkTemplate(LinkTemplateEnum.GTalkImCall, "Google Talk call", "gtalk:call?jid={0}", "Google Talk address"),
      new LinkTemplate(LinkTemplateEnum.SkypeChat, "Skype chat", "skype:{0}?chat", "Skype name"),
      new LinkTemplate(LinkTemplateEnum.SkypeCall, "Skype call", "skype:{0}?call", "Skype name or phone number"),
      new LinkTemplate(LinkTemplateEnum.LinkTemplateNone, "Web address", null, "Web address")
    };

    /// <summary>
    /// A bare e-mail address such as "john@example.com".
    /// </summary>
    private static readonly Regex _regexEmailAddress = new Regex(@"^[^@\s:/?]+@[^@\s:/?]+\.[^@\s:/?]+$");

    public static IEnumerable<LinkTemplate> AllTemplates
    {
      get { return _templates; }
    }

    public static LinkTemplate GetLinkTemplateByEnum(LinkTemplateEnum aLinkTemplateEnum)
    {
      return _templates.Find(delegate(LinkTemplate t) { return t.Kind == aLinkTemplateEnum; });
    }

    /// <summary>
    /// The template whose kind of link aUrl is, or null. A web address gives LinkTemplateNone.
    /// </summary>
    public static LinkTemplate FindExactMatch(string aUrl)
    {
      return _templates.Find(delegate(LinkTemplate t) { return t.RecognizeString(aUrl); });
    }

    /// <summary>
    /// Like FindExactMatch, and a bare e-mail address, still being typed, gives Email.
    /// </summary>
    public static LinkTemplate FindMostAppropriate(string aUrl)
    {
      if (aUrl != null && _regexEmailAddress.IsMatch(aUrl))
      {
        return GetLinkTemplateByEnum(LinkTemplateEnum.Email);
      }
      return FindExactMatch(aUrl);
    }
  }
}
