using System.Collections.Generic;

namespace RenmeVio.Core
{
  public static class ShortcutUtility
  {
    /// <summary>
    /// The names from the root down to aShortcut, joined by aSeparator, for example "N->News->BBC"
    /// for "->".
    /// </summary>
    public static string GetShortcutFullPath(Shortcut aShortcut, string aSeparator)
    {
      List<string> names = new List<string>();
      for (Shortcut sc = aShortcut; sc != null; sc = sc.Parent)
      {
        names.Insert(0, sc.Name);
      }
      return string.Join(aSeparator, names);
    }
  }
}
