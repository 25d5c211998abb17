using System;
using System.IO;

namespace RenmeVio.Core
{
  /// <summary>
  /// Where the program keeps its files: the local data file and its backup (in the user's
  /// application data folder), the temporary folder (favicon cache) and the skins folder.
  /// </summary>
  public static class Infrastructure
  {
    private const string DATA_FILE_NAME = "Data.dat";
    private const string DATA_BACKUP_FILE_NAME = "Data.bak";
    /// <summary>
    /// The data an installation starts with, shipped beside the program.
    /// </summary>
    private const string INITIAL_DATA_FILE_NAME = "InitialData.dat";

    /// <summary>
    /// The per-user temporary folder, created if missing. It ends with a separator.
    /// </summary>
    public static string TempDirectory
    {
      get
      {
        string dir = Path.Combine(Path.GetTempPath(), "RenmeVio");
        Directory.CreateDirectory(dir);
        return dir + Path.DirectorySeparatorChar;
      }
    }

    /// <summary>
    /// The folder of skin assemblies (*.dll) beside the program.
    /// </summary>
    public static string SkinsDirectory
    {
      get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins"); }
    }

    private static string DataDirectory
    {
      get
      {
        string dir = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RenmeVio");
        Directory.CreateDirectory(dir);
        return dir;
      }
    }

    public static FileStream GetIsolatesStorageFileStream_Data(FileMode aFileMode)
    {
      return new FileStream(Path.Combine(DataDirectory, DATA_FILE_NAME), aFileMode);
    }

    public static FileStream GetIsolatesStorageFileStream_DataBackup(FileMode aFileMode)
    {
      return new FileStream(Path.Combine(DataDirectory, DATA_BACKUP_FILE_NAME), aFileMode);
    }

    /// <summary>
    /// Copies the backup file, just written, over the data file.
    /// </summary>
    public static void SaveDataFromBackup()
    {
      File.Copy(Path.Combine(DataDirectory, DATA_BACKUP_FILE_NAME),
        Path.Combine(DataDirectory, DATA_FILE_NAME), true);
    }

    /// <summary>
    /// Replaces the data file with the initial data shipped with the program. Without an initial
    /// data file nothing changes.
    /// </summary>
    public static void RestoreDataFromInitialSource()
    {
      string initialFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, INITIAL_DATA_FILE_NAME);
      if (File.Exists(initialFile))
      {
        File.Copy(initialFile, Path.Combine(DataDirectory, DATA_FILE_NAME), true);
      }
    }
  }
}
