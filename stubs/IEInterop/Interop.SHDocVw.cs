// Stand-in for IE's SHDocVw interop assembly (Interop.SHDocVw.dll, namespace Interop.SHDocVw),
// which is not shipped with the project: the browser object (coclass WebBrowser, default
// interface IWebBrowser2) with the one member the IE add-on (IEPlugin) calls, declared as a
// dispinterface so the call goes through IDispatch::Invoke by DISPID.
using System.Runtime.InteropServices;

namespace Interop.SHDocVw
{
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WebBrowser
    {
        /// <summary>The browser's top-level window handle (DISPID_HWND).</summary>
        [DispId(-515)]
        int HWND { get; }
    }
}
