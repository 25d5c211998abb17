/*
 * Declares the native calls, constants and layouts used to hook keyboard input on a thread,
 * replace and chain window procedures, walk child windows and drive toolbar controls. Managed
 * delegates of the callback types are handed to native code as function pointers. The runtime
 * keeps such a pointer valid only while the delegate is reachable, so a caller must hold the
 * delegate in a field for as long as the hook, window procedure or pending callback can still be
 * called.
 */
namespace ObroVik.IE
{
  using System;
  using System.Runtime.InteropServices;
  using System.Text;

  /// <summary>
  /// The user32/kernel32 functions, messages, structures and callbacks the library calls. The
  /// structures use the 32-bit layout, as the callers store pointers in int fields.
  /// </summary>
  [ComVisible(false)]
  internal sealed class Win32
  {
    private Win32()
    {
    }

    #region Constants
    public const uint WM_SETFOCUS = 0x0007;
    public const uint WM_NOTIFY = 0x004E;
    /// <summary>
    /// WM_NCDESTROY is the last message a window receives, the point at which a replaced window
    /// procedure can be put back.
    /// </summary>
    public const uint WM_NCDESTROY = 0x0082;
    public const uint WM_KEYDOWN = 0x0100;
    public const uint WM_COMMAND = 0x0111;

    /// <summary>
    /// Toolbar messages count up from 0x0400 (WM_USER below): 0x0400 + 25 = 0x0419 and 0x0400 + 68
    /// = 0x0444.
    /// </summary>
    public const uint TB_COMMANDTOINDEX = 0x0400 + 25;
    public const uint TB_ADDBUTTONSW = 0x0400 + 68;
    /// <summary>
    /// Toolbar notification codes count down from -700 and arrive in NMHDR.code of a WM_NOTIFY:
    /// -700 - 10 = -710 and -700 - 20 = -720, held as int so the negative values compare directly.
    /// </summary>
    public const int TBN_DROPDOWN = -700 - 10;
    public const int TBN_GETBUTTONINFO = -700 - 20;

    public const int WH_KEYBOARD = 2;
    public const int HC_ACTION = 0;
    /// <summary>
    /// GWL_WNDPROC makes SetWindowLong replace the window procedure and return the previous one,
    /// which CallWindowProc needs to pass unhandled messages on.
    /// </summary>
    public const int GWL_WNDPROC = -4;

    public const int VK_BACK = 0x08;
    public const int VK_TAB = 0x09;
    public const int VK_SHIFT = 0x10;
    public const int VK_CONTROL = 0x11;
    public const int VK_MENU = 0x12;
    public const int VK_END = 0x23;
    public const int VK_HOME = 0x24;
    public const int VK_LEFT = 0x25;
    public const int VK_UP = 0x26;
    public const int VK_RIGHT = 0x27;
    public const int VK_DOWN = 0x28;
    public const int VK_DELETE = 0x2E;
    public const int VK_F6 = 0x75;
    public const int VK_LSHIFT = 0xA0;
    public const int VK_RSHIFT = 0xA1;
    public const int VK_LCONTROL = 0xA2;
    public const int VK_RCONTROL = 0xA3;
    public const int VK_LMENU = 0xA4;
    public const int VK_RMENU = 0xA5;

    public enum KeyConstants
    {
      VK_LSHIFT = 0xA0,
      VK_RSHIFT = 0xA1,
      VK_LCONTROL = 0xA2,
      VK_RCONTROL = 0xA3,
      VK_LMENU = 0xA4,
      VK_RMENU = 0xA5
    }

    public enum WindowsMessages
    {
      WM_KEYDOWN = 0x0100,
      WM_USER = 0x0400
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// For a WH_KEYBOARD hook, wParam is the virtual-key code; when nCode is below zero the hook
    /// must return CallNextHookEx without acting.
    /// </summary>
    public delegate int KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam);
    public delegate void SendAsyncProc(int hwnd, uint uMsg, uint dwData, int lResult);
    public delegate int WndProc(IntPtr hwnd, uint msg, uint wParam, int lParam);
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    #endregion

    #region Structures
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;

      public RECT(int left, int top, int right, int bottom)
      {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
      }
    }

    /// <summary>
    /// In the 32-bit layout the two reserved bytes pad the four byte fields to 4, giving 4 + 4 + 4
    /// + 4 + 4 = 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TBBUTTON
    {
      public int iBitmap;
      public int idCommand;
      public byte fsState;
      public byte fsStyle;
      public byte bReserved1;
      public byte bReserved2;
      public int dwData;
      public int iString;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class NMHDR
    {
      public IntPtr hwndFrom;
      public IntPtr idFrom;
      public int code;
    }

    /// <summary>
    /// The NMHDR header is laid out inline as its three fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NMTOOLBAR
    {
      /// <summary>
      /// On 32-bit this is 12 header bytes, then 4 + 20 + 4 + 4 + 16, for 60 bytes in all.
      /// </summary>
      public IntPtr hwndFrom;
      public IntPtr idFrom;
      public int code;
      public int iItem;
      public TBBUTTON tbButton;
      public int cchText;
      public IntPtr pszText;
      public RECT rcButton;
    }
    #endregion

    #region Functions
    [DllImport("kernel32.dll")]
    public static extern int GetCurrentThreadId();

    /// <summary>
    /// SetLastError lets a failed load, which returns IntPtr.Zero, be explained through
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr LoadLibrary(string lpFileName);

    /// <summary>
    /// GetProcAddress exists only in an ANSI form, hence CharSet.Ansi with ExactSpelling.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

    [DllImport("kernel32.dll")]
    public static extern bool FreeLibrary(IntPtr hModule);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern bool SendMessageCallback(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam, SendAsyncProc lpCallBack, int dwData);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SetWindowsHookEx(int idHook, KeyboardHookProc lpfn, IntPtr hInstance, int threadId);

    [DllImport("user32.dll")]
    public static extern bool UnhookWindowsHookEx(int idHook);

    [DllImport("user32.dll")]
    public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// The high bit of the result is set while the key is down, so a negative value means pressed.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern short GetKeyState(int nVirtKey);

    [DllImport("user32.dll")]
    public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

    [DllImport("user32.dll")]
    public static extern IntPtr GetParent(IntPtr hWnd);

    /// <summary>
    /// Passing IntPtr.Zero for lpdwProcessId asks only for the thread id, which can be compared
    /// with GetCurrentThreadId.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int GetWindowThreadProcessId(IntPtr hWnd, IntPtr lpdwProcessId);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, uint msg, uint wParam, int lParam);
    #endregion
  }
}
