/*
 * Turns folder trees into favorite trees: each non-hidden file becomes a favorite whose link is a
 * command line, and each subfolder becomes a favorite holding its contents. The public entry
 * points choose the start folders (the desktop, the per-user and all-users Programs menus, or a
 * given folder) and import them into one root. The desktop and Programs imports hand the root's
 * children to a FavoritesSource, while the folder import returns the root. All of them use the
 * recursive _ImportDirectory, which merges same-named entries within a level and sorts every
 * level; ExtractFileName supplies the display names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenmeVio.Core;
using RenmeVio.Localization;

namespace RenmeVio.ImportExport
{
	public static class DirectoryImporter
	{
        #region Import desktop shortcuts

        /// <summary>
        /// Imports desktop shortcuts
        /// </summary>
        public static FavoritesSource ImportDesktopShortcuts()
        {
            FavoritesSource source = new FavoritesSource(CulturedStringManager.Source.FavSource_DesktopShortcuts);
            // This root only collects the imported entries; just its children reach the source, so
            // "Desktop" itself does not appear. An empty desktop path leaves the source empty.
            Favorite rootFavorite = new Favorite("Desktop", string.Empty);
            string desktopPath = string.Empty;
            desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (!string.IsNullOrEmpty(desktopPath))
            {
                _ImportDirectory(desktopPath, rootFavorite, 0);
            }

            source.AddFavorites(rootFavorite.Children);
            return source;
        }

        #endregion

        #region Import all programs

        /// <summary>
        /// Imports all programs
        /// </summary>
        public static FavoritesSource ImportAllPrograms()
        {
            FavoritesSource source = new FavoritesSource(CulturedStringManager.Source.FavSource_ProgramFiles);
            Favorite rootFavorite = new Favorite("All Programs", string.Empty);
            string userAppData = string.Empty;
            string allUsersAppData = string.Empty;
            // Both menu trees are imported into the same root, so a name present in both merges
            // into one entry. Folders are reused, and files whose name is already taken are
            // skipped, so the per-user copy wins.
            userAppData = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + @"\Programs";
            allUsersAppData = Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\Start Menu\Programs";
            
            if (!string.IsNullOrEmpty(userAppData) && Directory.Exists(userAppData))
            {
                _ImportDirectory(userAppData, rootFavorite, 0);
            }

            if (!string.IsNullOrEmpty(allUsersAppData) && Directory.Exists(allUsersAppData))
            {
                _ImportDirectory(allUsersAppData, rootFavorite, 0);
            }
            
            source.AddFavorites(rootFavorite.Children);
            return source;
        }

        #endregion

        #region Import contact favorite from directory

        /// <summary>
        /// Imports all files from some directory
        /// </summary>
        /// <param name="RootDirectory">Root directory with files</param>
        public static Favorite ImportFilesFromDirectory(string RootDirectory)
        {
            // The root is named after the last path segment, so a path ending in a separator gives
            // an empty name. A missing folder makes _ImportDirectory throw InvalidDataException to
            // the caller.
            Favorite RootFavorite = new Favorite(ExtractFileName(RootDirectory,true), string.Empty);
            _ImportDirectory(RootDirectory,RootFavorite,0);
            
            return RootFavorite;
        }

        #endregion

        #region Recursive directory import (services)

        private static void _ImportDirectory(string directory, Favorite root, int lvl)
        {
            // Depth starts at 0 at each entry point, so a folder more than 64 levels below the
            // start throws, and the whole import fails since nothing here catches it.
            if (lvl > 64)
            {
                throw new Exception("Sub dir level > 64");
            }
            if (!Directory.Exists(directory))
            {
                throw new InvalidDataException(string.Format("Directory '{0}' not found",directory));
            }
            if (root == null)
            {
                throw new NullReferenceException("parameter 'root' can not be null");
            }
            string[] dirFiles = Directory.GetFiles(directory);
            FileInfo f;
            
            Favorite fav;
            string t, a;

            foreach (string file in dirFiles)
            {
                f = new FileInfo(file);
                // Only files are checked for the Hidden attribute; hidden subfolders are still
                // imported.
                if ((f.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    continue;
                }
                fav = null;
                t = string.Empty;
                a = string.Empty;
                // Only files with a lower-case .lnk extension under 10240 bytes are resolved as
                // shortcuts; all others, including .LNK, link to the file itself.
                if (f.Extension == ".lnk" && f.Length<10240)
                {
                    //shortcut
                    IWshRuntimeLibrary.WshShell ws = new IWshRuntimeLibrary.WshShellClass();
                    IWshRuntimeLibrary.IWshShortcut shl = (IWshRuntimeLibrary.IWshShortcut)ws.CreateShortcut(file);
                    t = shl.TargetPath;
                    if (!string.IsNullOrEmpty(t))
                    {
                        if (!string.IsNullOrEmpty(shl.Arguments))
                        {
                            // For example, target C:\App\a.exe with arguments -x gives
                            // "C:\App\a.exe" -x. The target is always quoted here, while paths in
                            // the other branches are quoted only when they contain a space.
                            a = string.Format("\"{0}\" {1}",t, shl.Arguments);
                        }
                        else
                        {
                            a = string.Format("\"{0}\"",t);
                        }
                    }
                    else
                    {
                        // A shortcut with an empty target path links to the .lnk file itself.
                        a = file;
                        if (a.Contains(" "))
                        {
                            a = string.Format("\"{0}\"", file);
                        }
                    }
                    // The display name comes from the .lnk file's own name minus its extension,
                    // not from the target.
                    t = ExtractFileName(file, false);
                }
                else
                {
                    
                    t = ExtractFileName(file, false);
                    a= file;
                    if (a.Contains(" "))
                    {
                        a = string.Format("\"{0}\"", file);
                    }

                }
                //check for existing favorites with the same name
                bool exit = false;
                // Names are compared with every child already at this level, including folders and
                // entries from earlier calls on the same root, so the first file producing a name
                // wins. For example, readme.txt and readme.md both yield readme, and only the
                // first one GetFiles returns is kept.
                foreach (Favorite tempFav in root.Children)
                {
                    if (tempFav.Name == t)
                    {
                        exit = true;
                        break;
                    }
                }
                if (!exit)
                {
                    fav = new Favorite(t, a);
                    root.AddChild(fav);
                }
                
            }
            int new_lvl = lvl + 1;
            string[] dirs = Directory.GetDirectories(directory);
            Favorite newRoot;
            string tempFavName;
            string commName;
            foreach(string aDir in dirs)
            {
                //searching for existing favorite with this name at THIS level
                newRoot = null;
                tempFavName = ExtractFileName(aDir,true);
                // The loop has no break, so among several children sharing the name the last one
                // is reused. The reused entry may be a file favorite, which then receives the
                // folder's contents.
                foreach (Favorite tempF in root.Children)
                {
                    if (tempF.Name == tempFavName)
                    {
                        newRoot = tempF;
                    }
                }
                if (newRoot == null)
                {
                    // A new folder links to its quoted path and is added before recursion, so
                    // empty folders still appear.
                    commName = aDir;
                    if (!commName.StartsWith("\""))
                    {
                        commName = string.Format("\"{0}\"", commName);
                    }
                    newRoot = new Favorite(tempFavName, commName);
                    root.AddChild(newRoot);
                }
                _ImportDirectory(aDir, newRoot, new_lvl);
            }
            // This level is sorted after all its subfolders are filled: entries without children
            // come first, then entries with children, each group ordered by Name with CompareTo.
            // For example, Docs (2 children), b, a becomes a, b, Docs. An empty folder has no
            // children and so sorts among the files.
            root.Children.Sort(delegate(Favorite favA, Favorite favB) { 
                bool childA = favA.Children.Count>0;
                bool childB = favB.Children.Count>0;
                if (childA)
                {
                    if (childB)
                    {
                        return favA.Name.CompareTo(favB.Name);
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    if (childB)
                    {
                        return -1;
                    }
                    else
                    {
                        return favA.Name.CompareTo(favB.Name);
                    }
                }
        });
        }

        #endregion

        #region ExtractFileName

        private static string ExtractFileName(string name, bool directory)
        {
            string result = string.Empty;
            // Splits on the platform separator only and keeps the last segment. For files it also
            // removes everything from the last dot, e.g. my.report.pdf gives my.report, while
            // folder names keep their dots. A file name whose only dot is its first character,
            // such as .config, becomes empty.
            string[] tempSt = name.Split(Path.DirectorySeparatorChar);
            result = tempSt[tempSt.Length - 1];
            if (!directory && result.LastIndexOf('.') > -1)
            {
                result = result.Remove(result.LastIndexOf('.'));
            }
            return result;
        }

        #endregion
	}
}
