namespace ObroVik.IE
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Culture-independent string helpers for type names, window class names and shortcut texts.
  /// </summary>
  [ComVisible(false)]
  internal static class Globals
  {
    /// <summary>Case-insensitive equality; two nulls are equal.</summary>
    internal static bool CompareADXStrings(string a, string b)
    {
      return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    internal static string ToUpperADXString(string s)
    {
      return s.ToUpperInvariant();
    }

    /// <summary>Case-insensitive IndexOf: "Ctrl+Return" contains "return" at 5.</summary>
    internal static int IndexOfADXString(string s, string value)
    {
      return s.IndexOf(value, StringComparison.OrdinalIgnoreCase);
    }
  }

  /// <summary>
  /// Service and interface ids passed to IServiceProvider::QueryService.
  /// </summary>
  [ComVisible(false)]
  internal static class ExplorerGUIDs
  {
    /// <summary>IID_IWebBrowserApp, also SID_SWebBrowserApp (exdisp.h).</summary>
    internal static readonly Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
    internal static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
  }

  /// <summary>
  /// Copies arrays of structures to and from unmanaged memory, one element after the other.
  /// </summary>
  [ComVisible(false)]
  internal static class MarshalEx
  {
    internal static object[] PtrToStructureArray(IntPtr ptr, Type structType, int count)
    {
      object[] result = new object[count];
      int size = Marshal.SizeOf(structType);
      for (int i = 0; i < count; i++)
      {
        result[i] = Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + (long)i * size), structType);
      }
      return result;
    }

    internal static void StructureArrayToPtr(IntPtr ptr, object[] structures)
    {
      long offset = ptr.ToInt64();
      for (int i = 0; i < structures.Length; i++)
      {
        Marshal.StructureToPtr(structures[i], new IntPtr(offset), false);
        offset += Marshal.SizeOf(structures[i]);
      }
    }
  }
}
