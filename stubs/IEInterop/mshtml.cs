// Stand-in for IE's MSHTML interop assembly (Microsoft.mshtml.dll, namespace mshtml), which is
// not shipped with the project: the COM declarations that the IE add-on (IEPlugin) calls, with their
// Windows SDK IIDs and DISPIDs. They are declared as dispinterfaces, so each call goes through
// IDispatch::Invoke by DISPID on IE's real objects. A managed test host can implement them.
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// The HTML document (coclass HTMLDocument, default interface DispHTMLDocument).
    /// </summary>
    [ComImport, Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface HTMLDocument
    {
        [DispId(1012)]
        string title { get; }

        [DispId(1025)]
        string url { get; }

        [DispId(1034)]
        IHTMLWindow2 parentWindow { get; }
    }

    [ComImport, Guid("332C4427-26CB-11D0-B483-00C04FD90119")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLWindow2
    {
        [DispId(1152)]
        IHTMLEventObj @event { get; }
    }

    [ComImport, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLEventObj
    {
        [DispId(1001)]
        IHTMLElement srcElement { get; }
    }

    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        [DispId(-2147417610)]
        object getAttribute(string strAttributeName, int lFlags);

        [DispId(-2147417085)]
        string innerText { get; }

        [DispId(-2147418104)]
        IHTMLElement parentElement { get; }
    }
}
