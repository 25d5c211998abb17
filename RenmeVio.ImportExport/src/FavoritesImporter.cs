/*
 * Collects bookmarks, shortcuts and contacts from several local sources into trees of Favorite
 * objects, grouped per source, and then merges the selected favorites into an existing shortcut
 * tree. FavoritesImporter has one reader per source, and GetAllFavoriteSources calls them
 * according to the import flags, catching each failure so that one broken source does not stop the
 * others. GetPrioritizedUserLetterShortcuts picks one root shortcut per lowercased name, and
 * ShortcutsFromFavoritesBuilder needs that dictionary at construction. The builder walks the
 * favorite trees and places each top-level favorite under the root that matches its first letter.
 * It reports every add, skip, modify, match, kept value or conflict through events whose handlers
 * can also cancel the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RenmeVio.Core;
using RenmeVio.Localization;
using System.Net;
using RenmeVio.Tools;


namespace RenmeVio.ImportExport
{
    /// <summary>
    /// Holds no fields besides two constants; each reader rebuilds its result from disk or the
    /// environment on every call.
    /// </summary>
    public static class FavoritesImporter
    {
        /// <summary>
        /// Attribute names used in the TorroRo Favorites.xml file: "n" holds the name and "u"
        /// holds the URL.
        /// </summary>
        private const string XMLATTRNAME_NAME = "n";
        private const string XMLATTRNAME_URL = "u";

        /// <summary>
        /// Builds the list in a fixed order: the Windows Favorites folder, the version 1.x
        /// favorites file, two browser profiles, the program-menu, desktop and folder shortcuts,
        /// and one merged contacts source last. Each source sits in its own try block that logs a
        /// warning and moves on. A source is added only when it holds at least one favorite, so the
        /// result can be empty but is never null.
        /// </summary>
        public static List<FavoritesSource> GetAllFavoriteSources(ImportFavoritesParameters aParameters)
        {
            List<FavoritesSource> lResult = new List<FavoritesSource>();

            if (aParameters.IsImportFavoritesIE)
            {
                try
                {
                    FavoritesSource lFavSource = GetInternetExplorerFavorites();
                    if (lFavSource.Favorites.Count > 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import favorites from IE: " + lEx.Message);
                }
            }

            // Unlike every other source, the version 1.x favorites file is read whatever the flags
            // say; a missing file yields an empty source, which the count check drops.
            try
            {
                FavoritesSource lFavSource = GetTorroRoFavorites();
                if (lFavSource.Favorites.Count > 0) lResult.Add(lFavSource);
            }
            catch (Exception lEx)
            {
                LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import favorites from TorroRo v1.x: " + lEx.Message);
            }


            if (aParameters.IsImportFavoritesFirefox)
            {
                try
                {
                    FavoritesSource lFavSource = GetFirefoxFavorites();
                    if (lFavSource.Favorites.Count > 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import favorites from Firefox: " + lEx.Message);
                }
            }

            if (aParameters.IsImportFavoritesOpera)
            {
                try
                {
                    FavoritesSource lFavSource = GetOperaFavorites();
                    if (lFavSource.Favorites.Count > 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import favorites from Opera: " + lEx.Message);
                }
            }

            if (aParameters.IsImportProgramFiles)
            {
                try
                {
                    FavoritesSource lFavSource = DirectoryImporter.ImportAllPrograms();
                    if (lFavSource.Favorites.Count> 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import All Programs shortcuts: " + lEx.Message);
                }
            }

            if (aParameters.IsImportDesktopShortcuts)
            {
                try
                {
                    FavoritesSource lFavSource = DirectoryImporter.ImportDesktopShortcuts();
                    if (lFavSource.Favorites.Count > 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Desktop shortcuts: " + lEx.Message);
                }
            }

            // The whole chosen folder comes back as one favorite from ImportFilesFromDirectory
            // inside a new source, which is kept only if its count is above zero after the add.
            if (aParameters.IsImportFolder)
            {
                try
                {
                    FavoritesSource lFavSource = new FavoritesSource(CulturedStringManager.Source.FavSource_Folder);
                    Favorite lFav = DirectoryImporter.ImportFilesFromDirectory(aParameters.FolderPath);

                    lFavSource.AddFavorite(lFav);
                    if (lFavSource.Favorites.Count> 0) lResult.Add(lFavSource);
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Folder shortcuts: " + lEx.Message);
                }
            }

            // One unnamed root collects the contacts of every enabled contact source, so all of
            // them end up in a single source. A failure in one contact source keeps whatever
            // earlier sources already added to the root.
            Favorite lFavoritesContacts = new Favorite(string.Empty, string.Empty);

            if (aParameters.IsImportContactsGoogle)
            {
                try
                {
                    // The same credential, built from the login and password in the parameters,
                    // feeds both branches below.
                    NetworkCredential lNetworkCredential = new NetworkCredential(aParameters.LoginGoogle, aParameters.PasswordGoogle);

                    if (ContactsImporter.IsGoogleTalkInstalled)  // if there is Google Talk
                    {
                        ContactsImporter.GetGoogleContacts(lNetworkCredential, lFavoritesContacts, aParameters.IsImportGoogleChat, aParameters.IsImportGoogleCall);
                    }
                    else
                    {
                        // Google Talk not installed. Cannot import Chat or Call contacts
                        ContactsImporter.GetGoogleContacts(lNetworkCredential, lFavoritesContacts, false, false);
                    }
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Google Contacts: " + lEx.Message);
                }
            }


            if (aParameters.IsImportWindowsContacts)
            {
                try
                {
                    if (ContactsImporter.IsWindowsContactsAvailable)
                    {
                        ContactsImporter.GetWindowsContacts(lFavoritesContacts);
                    }
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Windows Contacts: " + lEx.Message);
                }
            }

            // Either the chat flag or the call flag enables this source; both flags are passed on
            // so the callee can choose which kinds of entries to add.
            if (aParameters.IsImportSkypeChat || aParameters.IsImportSkypeCall)
            {
                try
                {
                    if (ContactsImporter.IsSkypeInstalled)
                    {
                        ContactsImporter.GetSkypeContacts(lFavoritesContacts, aParameters.IsImportSkypeChat, aParameters.IsImportSkypeCall);
                    }
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Skype Contacts: " + lEx.Message);
                }
            }

            if (aParameters.IsImportContactsOutlook)
            {
                try
                {
                    if (ContactsImporter.IsOutlookContactsAvailable)
                    {
                        // The second argument passed here is the call flag of the previous contact
                        // source.
                        ContactsImporter.GetOutlookContacts(lFavoritesContacts, aParameters.IsImportSkypeCall);
                    }
                }
                catch (Exception lEx)
                {
                    LTEventLog.Write(LTEventLog.MessageType.Warning, "Error occured while import Microsoft Outlook Contacts: " + lEx.Message);
                }
            }

            // The merged root's children, not the root itself, become the top level of the
            // contacts source; when nothing was collected, no contacts source is added.
            if (lFavoritesContacts.Children.Count > 0)
            {
                FavoritesSource lFavSource = new FavoritesSource(CulturedStringManager.Source.FavSource_Contacts);
                lFavSource.AddFavorites(lFavoritesContacts.Children);
                lResult.Add(lFavSource);
            }

            return lResult;
        }

        /// <summary>
        /// Reads the current user's Favorites special folder recursively. Any exception while
        /// locating or reading it leaves an empty source instead of propagating.
        /// </summary>
        public static FavoritesSource GetInternetExplorerFavorites()
        {
            FavoritesSource lResult = new FavoritesSource(CulturedStringManager.Source.FavSource_InternetExplorer);

            try
            {
                DirectoryInfo lInfo = new DirectoryInfo(System.Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
                System.Collections.Generic.List<Favorite> lListFavs = GetInternetExplorerFavorites(lInfo);
                lResult.AddFavorites(lListFavs);
            }
            catch (Exception) { /* no favorites */ }

            return lResult;
        }

        /// <summary>
        /// Builds one level of the tree: first the subfolders, each as a favorite with an empty URL
        /// whose children come from a recursive call, then the .url files of this folder. If any
        /// step throws, the catch returns the entries collected so far for this folder, so an
        /// unreadable subtree cuts short only its own branch.
        /// </summary>
        private static List<Favorite> GetInternetExplorerFavorites(DirectoryInfo aDirectoryInfo)
        {
            List<Favorite> lListFavorites = new List<Favorite>();

            try
            {
                if (!aDirectoryInfo.Exists) return lListFavorites;

                DirectoryInfo[] lListDirectoryInfos = aDirectoryInfo.GetDirectories();
                foreach (DirectoryInfo lInfo in lListDirectoryInfos)
                {
                    Favorite lFavorite = new Favorite(lInfo.Name, String.Empty);
                    List<Favorite> lListChildren = GetInternetExplorerFavorites(lInfo);
                    // An empty subfolder is still listed, just without Children being assigned.
                    if (lListChildren.Count > 0)
                    {
                        lFavorite.Children = lListChildren;
                    }
                    lListFavorites.Add(lFavorite);
                }

                // Each .url file is scanned line by line, and every line that starts with "URL="
                // makes its own favorite, so a file with two such lines yields two entries with
                // the same name.
                FileInfo[] lFavoriteFiles = aDirectoryInfo.GetFiles("*.url");
                foreach (FileInfo lFavoriteFile in lFavoriteFiles)
                {
                    TextReader lTextReader = new StreamReader(File.OpenRead(lFavoriteFile.FullName));

                    try
                    {
                        string lLine;
                        while (null != (lLine = lTextReader.ReadLine()))
                        {
                            if (lLine.StartsWith("URL="))
                            {
                                // Drops the last four characters to remove the extension, so
                                // "News.url" becomes "News". The URL is the text after the
                                // four-character "URL=" prefix.
                                string lName = lFavoriteFile.Name.Remove(lFavoriteFile.Name.Length - 4);
                                string lUrl = lLine.Substring(4);

                                Favorite lFavorite = new Favorite(lName, lUrl);
                                lListFavorites.Add(lFavorite);
                            }
                        }
                    }
                    finally
                    {
                        // Disposing the reader in finally closes the underlying file stream even
                        // when reading a line throws.
                        if (null != lTextReader) lTextReader.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                // somewhere some file or directory inaccessible
            }

            return lListFavorites;
        }

        /// <summary>
        /// Summarises the Favorites folder from file counts, write times and name lengths without
        /// opening any file; on failure it returns a zero count and a zero key.
        /// </summary>
        public static FavoritesCode EvaluateInternetExplorerFavoritesCode()
        {
            try
            {
                DirectoryInfo lInfo = new DirectoryInfo(System.Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
                return EvaluateInternetExplorerFavoritesCode(lInfo);
            }
            catch (Exception) { /* no favorites */ }

            return new FavoritesCode();
        }

        /// <summary>
        /// Adds the code of every subfolder into this folder's code and then adds this folder's own
        /// .url files; folder names contribute nothing. An exception stops the walk of the current
        /// folder and keeps the partial sums.
        /// </summary>
        private static FavoritesCode EvaluateInternetExplorerFavoritesCode(DirectoryInfo aDirectoryInfo)
        {
            FavoritesCode lResult = new FavoritesCode();

            try
            {
                if (!aDirectoryInfo.Exists) return lResult;

                DirectoryInfo[] lListDirectoryInfos = aDirectoryInfo.GetDirectories();
                foreach (DirectoryInfo lInfo in lListDirectoryInfos)
                {
                    FavoritesCode lChildCode = EvaluateInternetExplorerFavoritesCode(lInfo);
                    lResult.FavoritesCount += lChildCode.FavoritesCount;
                    lResult.FavoritesKey += lChildCode.FavoritesKey;
                }

                FileInfo[] lFavoriteFiles = aDirectoryInfo.GetFiles("*.url");
                foreach (FileInfo lFavoriteFile in lFavoriteFiles)
                {
                    lResult.FavoritesCount += 1;

                    // Only the UTC second, minute, hour, day and month of the last write feed the
                    // key, plus the file name length; the year does not. For example, "a.url" (5
                    // characters) last written at 10:20:30 on 3 February adds 30 + 66*20 + 555*10
                    // + 4444*3 + 33333*2 + 222222*5 = 1198008.
                    DateTime lTime = lFavoriteFile.LastWriteTimeUtc;

                    lResult.FavoritesKey += lTime.Second;
                    lResult.FavoritesKey += 66 * lTime.Minute;
                    lResult.FavoritesKey += 555 * lTime.Hour;
                    lResult.FavoritesKey += 4444 * lTime.Day;
                    lResult.FavoritesKey += 33333 * lTime.Month;

                    lResult.FavoritesKey += 222222 * lFavoriteFile.Name.Length;
                }
            }
            catch (Exception) { }

            return lResult;
        }


        /// <summary>
        /// Pair of running totals filled by the evaluation methods: the number of .url files and a
        /// summed key. Both start at zero.
        /// </summary>
        public class FavoritesCode
        {
            private int _favoritesCount;
            public int FavoritesCount
            {
                get { return _favoritesCount; }
                set { _favoritesCount = value; }
            }

            private long _favoritesKey;
            public long FavoritesKey
            {
                get { return _favoritesKey; }
                set { _favoritesKey = value; }
            }

            public override string ToString()
            {
                // Count and key are separated by one space, so the single file above gives "1
                // 1198008".
                return string.Format("{0} {1}", _favoritesCount, _favoritesKey);
            }
        }

        // methods to read other browser's bookmarks and torroro favorites.


        public static FavoritesSource GetTorroRoFavorites()
        {
            // The source name here is a fixed literal, while the other readers take theirs from
            // CulturedStringManager.
            FavoritesSource lResult = new FavoritesSource("TorroRo ver 1.x (Local computer)");
            try
            {
                // The path is built by plain concatenation onto the user's Documents special
                // folder, with a backslash separator.
                string lPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\TorroRo\Favorites.xml";
                if (File.Exists(lPath))
                {
                    XmlDocument lXmlDocument = new XmlDocument();
                    // With the resolver cleared, the document does not fetch external DTDs or
                    // entities while it loads.
                    lXmlDocument.XmlResolver = null;
                    lXmlDocument.Load(lPath);

                    // Expects a root element, then category elements, then nodes named by "n",
                    // then child nodes carrying "n" and "u". Category elements produce no favorite
                    // themselves; each node below them becomes a top-level favorite with an empty
                    // URL that holds its children.
                    foreach (XmlNode lCategory in lXmlDocument.DocumentElement.ChildNodes)
                    {
                        foreach (XmlNode lNode in lCategory.ChildNodes)
                        {
                            // For a missing attribute the indexer returns null, so reading Value
                            // throws. The outer catch then ends the parse and keeps the favorites
                            // added up to that point.
                            string lName = lNode.Attributes[XMLATTRNAME_NAME].Value;
                            Favorite lCategoryFavorite = new Favorite(lName, string.Empty);
                            lResult.AddFavorite(lCategoryFavorite);

                            foreach (XmlNode lChildNode in lNode.ChildNodes)
                            {
                                string lChildName = lChildNode.Attributes[XMLATTRNAME_NAME].Value;
                                string lChildUrl = lChildNode.Attributes[XMLATTRNAME_URL].Value;

                                Favorite lSubFavorite = new Favorite(lChildName, lChildUrl);
                                lCategoryFavorite.AddChild(lSubFavorite);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }

            return lResult;
        }

        /// <summary>
        /// Reads one HTML bookmark file into Favorites, adding nothing unless the first line is
        /// exactly the expected doctype. Each pass of the loop starts again at depth zero under the
        /// root, so entries after a top-level closing list tag are still added to the same root,
        /// until the end of the file.
        /// </summary>
        private static void ParseFirefoxFavorites(Favorite Favorites, string FileName)
        {
            // The file name is also written to the console.
            Console.WriteLine(FileName);
            FileStream fs = File.Open(FileName, FileMode.Open);
            StreamReader sr = new StreamReader(fs);

            string line = sr.ReadLine();
            if (line != "<!DOCTYPE NETSCAPE-Bookmark-file-1>") return;

            int cur_lvl = 0;
            Favorite cur_fvt = Favorites;

            while (line != null)
            {
                cur_lvl = 0;
                cur_fvt = Favorites;
                // line is passed by reference, so this loop sees when the recursive reader has
                // reached the end of the file.
                ParseFirefoxRecur(sr, ref line, ref cur_lvl, cur_fvt);
            };
            sr.Close();
            fs.Close();
        }

        /// <summary>
        /// Line-based reader for one folder level. It returns when a line contains "&lt;/DL&gt;" or
        /// at the end of the file. A line with "&lt;H3" opens a subfolder that a nested call fills,
        /// and a line with "&lt;A HREF" adds a link under cur_fvt. A tag counts only when it starts
        /// after column 0, which fits the indented layout of such files. cur_lvl carries the
        /// nesting depth through ref.
        /// </summary>
        private static void ParseFirefoxRecur(StreamReader reader, ref string line, ref int cur_lvl, Favorite cur_fvt)
        {
            line = reader.ReadLine();
            while (line != null)
            {
                int findoffset = line.IndexOf("<H3");
                if (findoffset > 0)
                {
                    // Cuts from "<H3" through the end of "</H3>" and splits the result on angle
                    // brackets. For <DT><H3 ADD_DATE="1">News</H3> the pieces are "", H3
                    // ADD_DATE="1", News, /H3 and "", so index 2 is the folder name.
                    string folderstr = line.Substring(findoffset, (line.IndexOf("</H3>") - findoffset + 5));
                    string[] folderlst = folderstr.Split('<', '>');
                    cur_lvl++;

                    Favorite new_fvt = new Favorite(folderlst[2], "");
                    cur_fvt.AddChild(new_fvt);
                    ParseFirefoxRecur(reader, ref line, ref cur_lvl, new_fvt);
                    // The subfolder's "</DL>" line ends only the subfolder.
                    line = reader.ReadLine();
                    continue;
                }

                findoffset = line.IndexOf("</DL>");
                if (findoffset > 0)
                {
                    cur_lvl--;
                    return;
                }

                findoffset = line.IndexOf("<A HREF");
                if (findoffset > 0)
                {
                    // The same cut is made for a link: <A HREF="p" ADD_DATE="2">X</A> splits into
                    // "", the tag text, X, /A and "". Splitting the tag text on double quotes
                    // gives A HREF=, p and so on, so index 1 is the URL, which relies on HREF
                    // being the first quoted attribute.
                    string linkstr = line.Substring(findoffset, (line.IndexOf("</A>") - findoffset + 4));
                    string[] linklst = linkstr.Split('<', '>');

                    string[] urllst = linklst[1].Split('"');
                    string url = urllst[1];
                    string name = linklst[2];
                    Favorite new_fvt = new Favorite(name, url);
                    cur_fvt.AddChild(new_fvt);

                    string space_prefix = "";
                    for (int i = 0; i < cur_lvl; i++) space_prefix += "\t";
                }

                line = reader.ReadLine();
            };
        }

        /// <summary>
        /// Reads the profile list under the roaming application data folder and parses the bookmark
        /// file of every profile named by a "Path=" line. All profiles go into one unnamed root
        /// whose children become the source's top level. A missing profile list gives an empty
        /// source, while an exception from any bookmark file is not caught here and reaches the
        /// caller.
        /// </summary>
        public static FavoritesSource GetFirefoxFavorites()
        {
            FavoritesSource lResult = new FavoritesSource(CulturedStringManager.Source.FavSource_MozillaFirefox);
            Favorite lRoot = new Favorite(string.Empty, string.Empty);

            string appdata = Environment.GetEnvironmentVariable("APPDATA");

            string profiles_ini = appdata + "\\Mozilla\\Firefox\\profiles.ini";
            if (File.Exists(profiles_ini) == false) return lResult;
            using (FileStream fs = File.Open(profiles_ini, FileMode.Open))
            using (StreamReader sr = new StreamReader(fs))
            {
                string line = sr.ReadLine();
                while (line != null)
                {
                    string[] paths = line.Split('=');
                    // The key is compared ignoring case; a line with no '=' has the whole line as
                    // its only piece and never matches. The value is appended to the application
                    // folder as a relative path, with forward slashes turned into backslashes.
                    if (string.Equals("path", paths[0], StringComparison.InvariantCultureIgnoreCase))
                    {
                        string bookpath = appdata + "\\Mozilla\\Firefox\\" + paths[1].Replace("/", "\\") + "\\bookmarks.html";
                        ParseFirefoxFavorites(lRoot, bookpath);
                    };
                    line = sr.ReadLine();
                };
                sr.Close();
                fs.Close();
            };
            lResult.AddFavorites(lRoot.Children);
            return lResult;
        }

        /// <summary>
        /// Reads Opera's .adr format, where each "#FOLDER" or "#URL" block is a set of key=value
        /// lines ending at a blank line or the end of the file. A folder's contents are read by a
        /// nested call, which returns at the first line containing "-".
        /// </summary>
        private static void ParseOperaFavorites(StreamReader reader, Favorite cur_fvt)
        {
            string line = reader.ReadLine();
            while (line != null)
            {
                int findoffset = line.IndexOf("#FOLDER");
                // A folder's key/value lines are consumed up to the blank line. Only the last
                // "name=" line counts, and the text after the first '=' is kept, so "NAME=News"
                // gives "News".
                if (findoffset >= 0)
                {
                    string name = string.Empty;
                    line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        if (line.ToLower().IndexOf("name=") >= 0)
                        {
                            // Takes the whole text after the first '='.
                            name = line.Substring(line.IndexOf('=') + 1);
                        }
                        line = reader.ReadLine();
                    }
                    // Entries whose name starts with this text are left out, and no nested call is
                    // made for them.
                    if (!name.StartsWith("Type in the name of the new folder that will be created in"))
                    {
                        Favorite new_fvt = new Favorite(name, string.Empty);
                        cur_fvt.AddChild(new_fvt);
                        // After this nested call returns at its "-" line, line here is still the
                        // blank line that ended the folder block. The checks below therefore see
                        // an empty line, and reading resumes after the folder.
                        ParseOperaFavorites(reader, new_fvt);
                    }
                }

                // A block may end at the end of the file instead of a blank line.
                if (line == null) return;
                findoffset = line.IndexOf("#URL");
                if (findoffset >= 0)
                {
                    string name = string.Empty;
                    string url = string.Empty;

                    line = reader.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        if (line.ToLower().IndexOf("name=") >= 0)
                        {
                            name = line.Substring(line.IndexOf('=') + 1);
                        }
                        // One line can set both name and url when it contains both keys; each
                        // value is the text after the first '='.
                        if (line.ToLower().IndexOf("url=") >= 0)
                        {
                            url = line.Substring(line.IndexOf('=') + 1);
                        }
                        line = reader.ReadLine();
                    }
                    if (!name.StartsWith("Type in the name of the new folder that will be created in"))
                    {
                        Favorite new_fvt = new Favorite(name, url);
                        cur_fvt.AddChild(new_fvt);
                    }
                }

                if (line == null) return;
                // Only lines outside a block reach this check, because the inner loops consume
                // every key/value line, so a line containing "-" ends the current folder.
                findoffset = line.IndexOf("-");
                if (findoffset >= 0) return;
                line = reader.ReadLine();
            };
        }

        /// <summary>
        /// Reads the .adr file at a fixed path under the roaming application data folder into an
        /// unnamed root whose children become the source. A missing file gives an empty source, and
        /// read errors reach the caller.
        /// </summary>
        public static FavoritesSource GetOperaFavorites()
        {
            FavoritesSource lResult = new FavoritesSource(CulturedStringManager.Source.FavSource_Opera);
            Favorite lRoot = new Favorite(string.Empty, string.Empty);

            string appdata = Environment.GetEnvironmentVariable("APPDATA");

            string bookmarks_adr = appdata + "\\Opera\\Opera\\profile\\opera6.adr";
            if (File.Exists(bookmarks_adr) == false) return lResult;

            using (FileStream fs = File.Open(bookmarks_adr, FileMode.Open))
            using (StreamReader sr = new StreamReader(fs))
            {
                ParseOperaFavorites(sr, lRoot);
                sr.Close();
                fs.Close();
            };
            lResult.AddFavorites(lRoot.Children);
            return lResult;
        }

        /// <summary>
        /// Maps each lowercased root name to one root. The first root with a name is kept unless a
        /// later root with the same name has the preferred language, and among several such roots
        /// the last one wins. For example, roots "A" with language X and "a" with language Y give
        /// key "a": with Y preferred it maps to the second root, with X preferred it keeps the
        /// first.
        /// </summary>
        public static Dictionary<string, Shortcut> GetPrioritizedUserLetterShortcuts(Language aPreferredLanguage, List<Shortcut> aListAllRoots)
        {
            Dictionary<string, Shortcut> lResult = new Dictionary<string, Shortcut>();

            ICollection<Shortcut> lListAllUsersRoots = aListAllRoots;
            foreach (Shortcut lRoot in lListAllUsersRoots)
            {
                string lKey = lRoot.Name.ToLower();
                if (lResult.ContainsKey(lKey))
                {
                    if (lRoot.GetLanguage() == aPreferredLanguage) lResult[lKey] = lRoot;
                }
                else
                {
                    lResult.Add(lKey, lRoot);
                }
            }

            return lResult;
        }

    }

    /// <summary>
    /// Merges selected favorite trees into an existing shortcut tree, counting each outcome and
    /// letting event handlers watch or cancel the run. Only CountAddedIcons can be set from
    /// outside; the other counters and the cancel flag are never reset, so they add up across
    /// repeated imports, and once cancelled the builder skips all later imports.
    /// </summary>
    public class ShortcutsFromFavoritesBuilder
    {
        /// <summary>
        /// Looked up by the lowercased first character of each top-level favorite's name, so only
        /// roots whose lowercased name is exactly that one character are ever found. The dictionary
        /// is kept as passed in.
        /// </summary>
        private Dictionary<string, Shortcut> _dictPrioritizedLetterShortcuts;
        private Dictionary<Guid, Icon> _dictIcons = new Dictionary<Guid, Icon>();

        /// <summary>
        /// Set when any handler sets IsCancelImport; checked on entry to each level and before
        /// descending into a favorite's children.
        /// </summary>
        private bool _isImportCanceled;
        private int _nAddedShortcuts;
        private int _nSkippedShortcuts;
        private int _nModifiedShortcuts;
        private int _nMatchedShortcuts;
        private int _nKeptExistingShortcuts;
        private int _nAddedIcons;

        // getters

        public int CountAddedShortcuts
        {
            get { return _nAddedShortcuts; }
        }

        public int CountSkippedShortcuts
        {
            get { return _nSkippedShortcuts; }
        }

        public int CountModifiedShortcuts
        {
            get { return _nModifiedShortcuts; }
        }

        public int CountMatchedShortcuts
        {
            get { return _nMatchedShortcuts; }
        }

        public int CountKeptExistingShortcuts
        {
            get { return _nKeptExistingShortcuts; }
        }

        public int CountAddedIcons
        {
            get { return _nAddedIcons; }
            set { _nAddedIcons = value; }
        }

        // ctors
        public ShortcutsFromFavoritesBuilder(Dictionary<string, Shortcut> aDictPrioritizedLetterShortcuts)
        {
            _dictPrioritizedLetterShortcuts = aDictPrioritizedLetterShortcuts;
        }

        /// <summary>
        /// Public entry point: it starts at the top level with no parent, so each favorite there is
        /// placed by its first letter.
        /// </summary>
        public void DoImportFavorites(List<Favorite> aListFavorites)
        {
            _dictIcons = new Dictionary<Guid, Icon>();
            DoImportFavorites(aListFavorites, null);
        }

        /// <summary>
        /// For each selected, named favorite it finds the parent (the given one or the letter
        /// root), then an existing child with the same name ignoring case. It chooses the outcome
        /// from the two URLs and then recurses into the favorite's children under the matched or
        /// new shortcut. Unselected or unnamed favorites are skipped together with their whole
        /// subtree and are not counted.
        /// </summary>
        private void DoImportFavorites(List<Favorite> aListFavorites, Shortcut aParentShortcut)
        {
            if (_isImportCanceled) return;

            foreach (Favorite lFav in aListFavorites)
            {
                if (lFav.IsSelected == false) continue;
                if (string.IsNullOrEmpty(lFav.Name)) continue;

                Shortcut lParent = aParentShortcut;
                if (null == lParent)
                {
                    // free shortcut / no founded parent;
                    // searching for target prioritized letter
                    string lPrevLetter = lFav.Name[0].ToString().ToLower();
                    if (_dictPrioritizedLetterShortcuts.ContainsKey(lPrevLetter))
                    {
                        lParent = _dictPrioritizedLetterShortcuts[lPrevLetter];
                    }
                }

                if (null == lParent)
                {
                    // letter root for favorite first letter not founded
                    OnSkipShortcut(lFav, null);
                }
                else
                {
                    // searching for child-shortcut with name == favorite name
                    Shortcut lMatchedShortcut = null;
                    string lFavoriteName = lFav.Name.ToLower();
                    // The loop does not stop at the first hit, so when several children share the
                    // name, the last one is used.
                    foreach (Shortcut lChildShortcut in lParent.Children)
                    {
                        if (lFavoriteName.Equals(lChildShortcut.Name.ToLower()))
                        {
                            lMatchedShortcut = lChildShortcut;
                        }
                    }


                    if (null == lMatchedShortcut)
                    {
                        // no shortcuts exists with specified name - creating new one
                        lMatchedShortcut = new Shortcut(Guid.NewGuid(), lFav.Name);
                        // New shortcuts get a fresh Guid and are marked user-owned; they are added
                        // even when the favorite's URL is empty.
                        lMatchedShortcut.IsUserOwned = true;
                        lMatchedShortcut.Url = lFav.Url;
                        lParent.AddChild(lMatchedShortcut);

                        OnAddShortcut(lFav, lMatchedShortcut);
                    }
                    else if (string.IsNullOrEmpty(lFav.Url))
                    {
                        // favorite url is empty - leave existing url
                        if (string.IsNullOrEmpty(lMatchedShortcut.Url))
                        {
                            // the both urls are empty - match
                            OnMatchShortcut(lFav, lMatchedShortcut);
                        }
                        else
                        {
                            // the existing url remains
                            OnKeptExistingShortcut(lFav, lMatchedShortcut);
                        }
                    }
                    else if (string.IsNullOrEmpty(lMatchedShortcut.Url))
                    {
                        // the existing shortcut url is empty - use favorites url
                        lMatchedShortcut.Url = lFav.Url;
                        OnModifyShortcut(lFav, lMatchedShortcut);
                    }
                    else if (lFav.Url.Equals(lMatchedShortcut.Url, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // both urls are match
                        OnMatchShortcut(lFav, lMatchedShortcut);
                    }
                    else
                    {
                        // non-empty nor-equal urls - conflict
                        ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(lFav, lMatchedShortcut);
                        // With no ResolveConflict handler, IsApplyChanges stays false, so the
                        // existing URL is kept and counted as kept.
                        OnResolveConflict(lEventArgs);

                        if (lEventArgs.IsApplyChanges)
                        {
                            // resolved with changes
                            lMatchedShortcut.Url = lFav.Url;
                            OnModifyShortcut(lFav, lMatchedShortcut);
                        }
                        else
                        {
                            // resolved without changes
                            OnKeptExistingShortcut(lFav, lMatchedShortcut);
                        }
                    }

                    if (_isImportCanceled) break;
                    // Children are merged under the shortcut found or created here, so a folder
                    // favorite whose name already exists fills the existing shortcut instead of
                    // creating a second one.
                    DoImportFavorites(lFav.Children, lMatchedShortcut);
                }
            }
        }

        public event ImportShortcutEventHandler ShortcutAdded;
        public event ImportShortcutEventHandler ShortcutSkipped;
        public event ImportShortcutEventHandler ShortcutModified;
        public event ImportShortcutEventHandler ShortcutMatched;
        public event ImportShortcutEventHandler ShortcutKeptExisting;
        public event ImportShortcutEventHandler ResolveConflict;
        public event ImportIconEventHandler IconAdded;

        /// <summary>
        /// Each of these notification methods raises its event only when a handler is attached,
        /// turns a set IsCancelImport into the builder's cancel flag, and counts the outcome
        /// whether or not anyone listens.
        /// </summary>
        public void OnAddShortcut(Favorite aFavorite, Shortcut aShortcut)
        {
            if (ShortcutAdded != null)
            {
                ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(aFavorite, aShortcut);
                ShortcutAdded.Invoke(lEventArgs);
                if (lEventArgs.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
            _nAddedShortcuts++;
        }

        /// <summary>
        /// The import passes a null shortcut here, because no parent root was found.
        /// </summary>
        public void OnSkipShortcut(Favorite aFavorite, Shortcut aShortcut)
        {
            if (ShortcutSkipped != null)
            {
                ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(aFavorite, aShortcut);
                ShortcutSkipped.Invoke(lEventArgs);
                if (lEventArgs.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
            _nSkippedShortcuts++;
        }

        public void OnModifyShortcut(Favorite aFavorite, Shortcut aShortcut)
        {
            if (ShortcutModified != null)
            {
                ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(aFavorite, aShortcut);
                ShortcutModified.Invoke(lEventArgs);
                if (lEventArgs.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
            _nModifiedShortcuts++;
        }

        public void OnMatchShortcut(Favorite aFavorite, Shortcut aShortcut)
        {
            if (ShortcutMatched != null)
            {
                ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(aFavorite, aShortcut);
                ShortcutMatched.Invoke(lEventArgs);
                if (lEventArgs.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
            _nMatchedShortcuts++;
        }

        public void OnKeptExistingShortcut(Favorite aFavorite, Shortcut aShortcut)
        {
            if (ShortcutKeptExisting != null)
            {
                ImportShortcutEventArgs lEventArgs = new ImportShortcutEventArgs(aFavorite, aShortcut);
                ShortcutKeptExisting.Invoke(lEventArgs);
                if (lEventArgs.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
            _nKeptExistingShortcuts++;
        }

        /// <summary>
        /// Keeps no counter; the caller reads IsApplyChanges from the same args object after the
        /// handlers have run.
        /// </summary>
        public void OnResolveConflict(ImportShortcutEventArgs e)
        {
            if (ResolveConflict != null)
            {
                ResolveConflict.Invoke(e);
                if (e.IsCancelImport)
                {
                    _isImportCanceled = true;
                }
            }
        }

        /// <summary>
        /// Counts the icon and notifies listeners, but its args carry no cancel flag, so a handler
        /// cannot stop the import from here.
        /// </summary>
        public void OnAddIcon(Icon aIcon)
        {
            if (IconAdded != null)
            {
                ImportIconEventArgs lEventArgs = new ImportIconEventArgs(aIcon);
                IconAdded.Invoke(lEventArgs);
            }
            _nAddedIcons++;
        }
    }

    /// <summary>
    /// Passed to every shortcut event: handlers read Favorite and Shortcut and can set two flags,
    /// both false by default. IsApplyChanges is read only after ResolveConflict, while
    /// IsCancelImport is honoured after any shortcut event.
    /// </summary>
    public class ImportShortcutEventArgs : EventArgs
    {
        private Shortcut _shortcut;
        public Shortcut Shortcut
        {
            get { return _shortcut; }
        }

        private Favorite _favorite;
        public Favorite Favorite
        {
            get { return _favorite; }
        }

        private bool _isApplyChanges;
        public bool IsApplyChanges
        {
            get { return _isApplyChanges; }
            set { _isApplyChanges = value; }
        }

        private bool _isCancelImport;
        public bool IsCancelImport
        {
            get { return _isCancelImport; }
            set { _isCancelImport = value; }
        }

        public ImportShortcutEventArgs(Favorite aFavorite, Shortcut aShortcut)
        {
            _favorite = aFavorite;
            _shortcut = aShortcut;
        }
    }

    /// <summary>
    /// Carries one icon for IconAdded; unlike the shortcut args, it does not derive from EventArgs
    /// and has no cancel flag.
    /// </summary>
    public class ImportIconEventArgs
    {
        private Icon _icon;

        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public ImportIconEventArgs(Icon aIcon)
        {
            _icon = aIcon;
        }
    }
}
