/*
 * Copies a directory tree recursively, creating missing destination folders and overwriting
 * existing files, with subdirectories handled before the files of each level. Names are appended
 * to the destination's full name directly, so that name must end with a separator.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenmeVio.Tools.CommonUtilities
{
   public  static class  IOUtilities
    {
       public static void CopyDirectory( DirectoryInfo srcDir, DirectoryInfo dstDir)
       {
        if (!dstDir.Exists) dstDir.Create();

        DirectoryInfo[] dirs = srcDir.GetDirectories();    for (int n = 0; n < dirs.Length; n++)
        {
            DirectoryInfo dir = new DirectoryInfo(dstDir.FullName + dirs[n].Name + "\\");
            CopyDirectory(dirs[n], dir);
        }

        FileInfo[] files = srcDir.GetFiles();

        for (int n = 0; n < files.Length; n++)
        	files[n].CopyTo(dstDir.FullName + files[n].Name, true);
               }
    }
}
