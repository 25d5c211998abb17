namespace ObroVik.IE
{
  using System;
  using System.Runtime.InteropServices;
  using System.Security;
  using Microsoft.Win32;

  /// <summary>
  /// Disposable wrapper over a registry key. Opening or creating a key that is missing or not
  /// accessible gives a wrapper whose CurrentKey is null instead of throwing, so callers test
  /// CurrentKey. The three hive wrappers are never closed.
  /// </summary>
  [ComVisible(false)]
  public sealed class ADXRegistry : IDisposable
  {
    private RegistryKey currentKey;
    private readonly bool ownsKey;

    private ADXRegistry(RegistryKey key, bool ownsKey)
    {
      this.currentKey = key;
      this.ownsKey = ownsKey;
    }

    public static ADXRegistry ClassesRoot
    {
      get { return new ADXRegistry(Registry.ClassesRoot, false); }
    }

    public static ADXRegistry CurrentUser
    {
      get { return new ADXRegistry(Registry.CurrentUser, false); }
    }

    public static ADXRegistry LocalMachine
    {
      get { return new ADXRegistry(Registry.LocalMachine, false); }
    }

    /// <summary>The wrapped key, or null when it was not found or could not be opened.</summary>
    public RegistryKey CurrentKey
    {
      get { return this.currentKey; }
    }

    public ADXRegistry OpenKey(string path, bool writable)
    {
      return OpenSubKey(this, path, writable);
    }

    public ADXRegistry CreateKey(string path)
    {
      return CreateSubKey(this, path);
    }

    public static ADXRegistry OpenSubKey(ADXRegistry parent, string name, bool writable)
    {
      RegistryKey key = null;
      if (parent != null && parent.currentKey != null)
      {
        try
        {
          key = parent.currentKey.OpenSubKey(name, writable);
        }
        catch (SecurityException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
      }
      return new ADXRegistry(key, true);
    }

    public static ADXRegistry CreateSubKey(ADXRegistry parent, string name)
    {
      RegistryKey key = null;
      if (parent != null && parent.currentKey != null)
      {
        try
        {
          key = parent.currentKey.CreateSubKey(name);
        }
        catch (SecurityException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
      }
      return new ADXRegistry(key, true);
    }

    public void Dispose()
    {
      if (this.currentKey != null && this.ownsKey)
      {
        this.currentKey.Close();
      }
      this.currentKey = null;
    }
  }
}
