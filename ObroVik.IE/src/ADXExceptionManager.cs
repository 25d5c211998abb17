namespace ObroVik.IE
{
  using System;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  /// <summary>
  /// Shows an error to the user: the message, then a Details section with the exception.
  /// </summary>
  [ComVisible(false)]
  internal static class ADXExceptionManager
  {
    internal enum UserErrorDefaultButton
    {
      Default
    }

    internal static DialogResult ShowDialog(string caption, string text, Exception e, MessageBoxButtons buttons, MessageBoxIcon icon, UserErrorDefaultButton defaultButton)
    {
      string message = text;
      if (e != null)
      {
        message += Environment.NewLine + Environment.NewLine + "Details:" + Environment.NewLine + e.ToString();
      }
      return MessageBox.Show(message, caption, buttons, icon, MessageBoxDefaultButton.Button1);
    }
  }

  /// <summary>
  /// Marks an exception thrown by the add-on's own code (an event handler), as opposed to one from
  /// the library. The original exception is the InnerException.
  /// </summary>
  [ComVisible(false)]
  public class ADXIEExternalException : Exception
  {
    public ADXIEExternalException(Exception innerException)
      : base(innerException.Message, innerException)
    {
    }

    public static Exception Wrap(Exception e)
    {
      if (e is ADXIEExternalException)
        return e;
      return new ADXIEExternalException(e);
    }
  }
}
