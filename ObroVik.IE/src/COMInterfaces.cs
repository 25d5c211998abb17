namespace ObroVik.IE
{
  using System;
  using System.Drawing;
  using System.Runtime.InteropServices;

  // COM interfaces of the shell and of IE that the library implements or calls, declared by hand
  // with their Windows SDK IIDs (ocidl.h, servprov.h, shobjidl.h, oleidl.h, mshtmhst.h). Only the
  // members the library uses are declared; where the library implements an interface, the whole
  // vtable is declared in SDK order.

  [ComImport, Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IObjectWithSite
  {
    void SetSite([In, MarshalAs(UnmanagedType.IUnknown)] object site);
    void GetSite(ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object site);
  }

  /// <summary>
  /// The COM IServiceProvider, named apart from System.IServiceProvider.
  /// </summary>
  [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IServiceProviderCOM
  {
    void QueryService(ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
  }

  [ComImport, Guid("00000114-0000-0000-C000-000000000046")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IOleWindow
  {
    void GetWindow(out IntPtr phwnd);
  }

  /// <summary>
  /// IDeskBand with the IOleWindow and IDockingWindow methods flattened in vtable order.
  /// </summary>
  [ComImport, Guid("EB0FE172-1A3A-11D0-89B3-00A0C90A90AC")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDeskBand
  {
    void GetWindow(out IntPtr phwnd);
    void ContextSensitiveHelp([In] bool fEnterMode);
    void ShowDW([In] bool fShow);
    void CloseDW([In] int dwReserved);
    void ResizeBorderDW(IntPtr prcBorder, [In, MarshalAs(UnmanagedType.IUnknown)] object punkToolbarSite, bool fReserved);
    void GetBandInfo(int dwBandID, int dwViewMode, ref DESKBANDINFO pdbi);
  }

  [ComImport, Guid("68284FAA-6A48-11D0-8C78-00C04FD918B4")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IInputObject
  {
    void UIActivateIO(int fActivate, ref MSG msg);
    [PreserveSig]
    int HasFocusIO();
    [PreserveSig]
    int TranslateAcceleratorIO(ref MSG msg);
  }

  [ComImport, Guid("F1DB8392-7331-11D0-8C99-00A0C92DBFE8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IInputObjectSite
  {
    void OnFocusChangeIS([MarshalAs(UnmanagedType.IUnknown)] object punkObj, int fSetFocus);
  }

  [ComImport, Guid("3050F3F0-98B5-11CF-BB82-00AA00BDCE0B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface ICustomDoc
  {
    void SetUIHandler(IDocHostUIHandler pUIHandler);
  }

  /// <summary>
  /// Named only as the argument of ICustomDoc.SetUIHandler; nothing in the library implements it,
  /// so no methods are declared.
  /// </summary>
  [ComImport, Guid("BD3F23C0-D43E-11CF-893B-00AA00BDCE1A")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IDocHostUIHandler
  {
  }

  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct DESKBANDINFO
  {
    public DBIM dwMask;
    public Point ptMinSize;
    public Point ptMaxSize;
    public Point ptIntegral;
    public Point ptActual;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
    public string wszTitle;
    public DBIMF dwModeFlags;
    public int crBkgnd;
  }

  [Flags]
  public enum DBIM : uint
  {
    MINSIZE = 0x0001,
    MAXSIZE = 0x0002,
    INTEGRAL = 0x0004,
    ACTUAL = 0x0008,
    TITLE = 0x0010,
    MODEFLAGS = 0x0020,
    BKCOLOR = 0x0040
  }

  [Flags]
  public enum DBIMF : uint
  {
    DBIMF_VARIABLEHEIGHT = 0x0008,
    DBIMF_BREAK = 0x0100,
    DBIMF_NOGRIPPER = 0x0800
  }

  /// <summary>
  /// The 32-bit layout of MSG, like the Win32 structures: the callers switch on wParam.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct MSG
  {
    public IntPtr hwnd;
    public uint message;
    public uint wParam;
    public int lParam;
    public uint time;
    public Point pt;
  }
}
