/*
 * Tests for the favourites and contacts importers, run against files written into a per-test
 * temporary folder. SetEnv and the TorroRo setup record undo actions that Dispose runs in reverse
 * before it deletes the folder, so the process environment and the Personal folder end as they
 * began. Each test writes source files, calls Gather or a private walk, and flattens the result
 * with Tree into one string of the form Name=Url[children]. Find picks a source by its caption,
 * and ShellLink builds the bytes of a .lnk file for the folder import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using RenmeVio.Core;
using RenmeVio.ImportExport;
using RenmeVio.Localization;
using Xunit;

namespace RenmeVio.Tests
{
    /// <summary>
    /// The importers read where the program does: APPDATA, USERPROFILE and the Outlook stand-in's
    /// variable point into a temporary folder, and TorroRo's file goes into the Personal folder
    /// itself (Mono reads HOME once per process). The importers join paths with backslashes, so
    /// these tests need MONO_IOMAP=all.
    /// </summary>
    public class ImportExportTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and the
        /// GUID keeps parallel or leftover runs apart.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "impexp-" + Guid.NewGuid().ToString("N"));
        readonly List<Action> _undo = new List<Action>();

        void SetEnv(string name, string value)
        {
            // The old value is captured before the change, because Dispose needs it to restore the
            // variable. If it was unset, old is null, and setting null removes the variable again.
            string old = Environment.GetEnvironmentVariable(name);
            _undo.Add(() => Environment.SetEnvironmentVariable(name, old));
            Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>
        /// Relative paths use forward slashes, and the parent folders are created first, so a deep
        /// path such as Mozilla/Firefox/... can be written in one call.
        /// </summary>
        string Write(string relative, string text)
        {
            string path = Path.Combine(_dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            // Undo runs last-in, first-out. If one variable is set twice, from A to B and then to
            // C, the undo that restores A runs last and wins.
            _undo.Reverse();
            _undo.ForEach(a => a());
            // The folder is removed only after the environment is restored.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        static List<FavoritesSource> Gather(ImportFavoritesParameters p)
        {
            return FavoritesImporter.GetAllFavoriteSources(p);
        }

        static string Tree(FavoritesSource source)
        {
            return source == null ? null : Tree(source.Favorites);
        }

        static string Tree(List<Favorite> favorites)
        {
            // Each level is joined with spaces, and children are wrapped in brackets only when
            // present. A folder with no URL and no children shows as "Empty=", and a Firefox
            // folder shows as "News=[...]".
            return string.Join(" ", favorites.Select(f => f.Name + "=" + f.Url + (f.Children.Count > 0 ? "[" + Tree(f.Children) + "]" : "")));
        }

        static FavoritesSource Find(List<FavoritesSource> sources, string caption)
        {
            // This returns null when no source has the caption, which is what Assert.Null relies
            // on. It throws if two sources share a caption.
            return sources.SingleOrDefault(s => s.ToString() == caption);
        }

        [Fact]
        public void BrowserBookmarkFilesBecomeFavouriteTrees()
        {
            SetEnv("APPDATA", _dir);
            // IsRelative=1 makes Path relative to the Firefox folder under APPDATA.
            Write("Mozilla/Firefox/profiles.ini", "[Profile0]\nName=default\nIsRelative=1\nPath=Profiles/abc.default\n");
            Write("Mozilla/Firefox/Profiles/abc.default/bookmarks.html", string.Join("\n",
                "<!DOCTYPE NETSCAPE-Bookmark-file-1>", "<TITLE>Bookmarks</TITLE>", "<H1>Bookmarks</H1>", "<DL><p>",
                "    <DT><H3 ADD_DATE=\"1\">News</H3>", "    <DL><p>",
                "        <DT><H3>Local</H3>", "        <DL><p>",
                "            <DT><A HREF=\"http://local.example.com/\">Town</A>", "        </DL><p>",
                "        <DT><A HREF=\"http://news.example.com/\" ADD_DATE=\"1\">Daily News</A>", "    </DL><p>",
                "    <DT><A HREF=\"http://example.org/\">Example</A>", "</DL><p>"));
            Write("Opera/Opera/profile/opera6.adr", string.Join("\n",
                "Opera Hotlist version 2.0", "Options: encoding = utf8, version=3", "",
                "#URL", "\tNAME=Opera", "\tURL=http://www.opera.com/search?q=opera&lang=en", "",
                "#FOLDER", "\tNAME=News", "",
                "#URL", "\tNAME=Daily", "\tURL=http://news.example.com/", "", "-", ""));

            // TorroRo v1 keeps its favourites in the Personal folder (categories, entries, links).
            string torroRo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TorroRo");
            string torroRoFile = Path.Combine(torroRo, "Favorites.xml");
            // Three prior states are kept apart: an existing file is written back, a folder that
            // existed without the file loses only the file, and a folder that did not exist is
            // removed whole.
            byte[] oldFile = File.Exists(torroRoFile) ? File.ReadAllBytes(torroRoFile) : null;
            bool oldDir = Directory.Exists(torroRo);
            _undo.Add(() => { if (oldFile != null) File.WriteAllBytes(torroRoFile, oldFile); else if (oldDir) File.Delete(torroRoFile); else Directory.Delete(torroRo, true); });
            Directory.CreateDirectory(torroRo);
            File.WriteAllText(torroRoFile, "<f><c n=\"Work\"><e n=\"Tools\"><e n=\"Wiki\" u=\"http://wiki.example.com/\"/></e></c></f>");

            // No parameter names TorroRo, yet its source is expected in the result below.
            var sources = Gather(new ImportFavoritesParameters { IsImportFavoritesFirefox = true, IsImportFavoritesOpera = true });

            // The ADD_DATE attributes do not appear, and the nested H3/DL blocks become bracketed
            // children.
            Assert.Equal("News=[Local=[Town=http://local.example.com/] Daily News=http://news.example.com/] Example=http://example.org/",
                Tree(Find(sources, CulturedStringManager.Source.FavSource_MozillaFirefox)));
            // The "&" in the URL is kept verbatim. The "-" line at the end of the file adds no
            // entry.
            Assert.Equal("Opera=http://www.opera.com/search?q=opera&lang=en News=[Daily=http://news.example.com/]",
                Tree(Find(sources, CulturedStringManager.Source.FavSource_Opera)));
            // The top-level category "Work" does not appear. Its entry "Tools" becomes a top-level
            // folder holding the link.
            Assert.Equal("Tools=[Wiki=http://wiki.example.com/]", Tree(Find(sources, "TorroRo ver 1.x (Local computer)")));

            // An Opera file may end right after a block, with no blank line.
            Write("Opera/Opera/profile/opera6.adr", "Opera Hotlist version 2.0\n\n#URL\n\tNAME=Last\n\tURL=http://last.example/");
            // The file is overwritten, so only "Last" should be read back.
            Assert.Equal("Last=http://last.example/", Tree(Find(Gather(new ImportFavoritesParameters { IsImportFavoritesOpera = true }), CulturedStringManager.Source.FavSource_Opera)));
        }

        [Fact]
        public void InternetExplorerFavouritesFollowTheFolderTree()
        {
            Write("Favorites/Links/Example.url", "[InternetShortcut]\r\nURL=http://example.com/\r\n");
            // A [DEFAULT] section with its own BASEURL comes before [InternetShortcut]. The
            // expected URL is the one from [InternetShortcut].
            Write("Favorites/Top.url", "[DEFAULT]\r\nBASEURL=http://x/\r\n[InternetShortcut]\r\nURL=http://top.example/\r\n");
            // desktop.ini holds a URL line but is expected to be left out.
            Write("Favorites/desktop.ini", "URL=http://not.a.favourite/");
            Directory.CreateDirectory(Path.Combine(_dir, "Favorites/Links/Empty"));

            // Mono on Linux has no Favorites special folder (it resolves to ""), so the folder
            // walk that GetInternetExplorerFavorites() runs on it is called directly.
            MethodInfo walk = typeof(FavoritesImporter).GetMethod("GetInternetExplorerFavorites", BindingFlags.NonPublic | BindingFlags.Static);
            // The method is static, so it is invoked with a null target.
            var favorites = (List<Favorite>)walk.Invoke(null, new object[] { new DirectoryInfo(Path.Combine(_dir, "Favorites")) });

            // Folders come before files at each level of the expected string, and the empty folder
            // is kept.
            Assert.Equal("Links=[Empty= Example=http://example.com/] Top=http://top.example/", Tree(favorites));
        }

        [Fact]
        public void FolderImportResolvesShortcutFilesAndAnAbsentSourceIsLeftOut()
        {
            SetEnv("APPDATA", _dir);
            string readme = Write("Apps/Readme.url", "[InternetShortcut]\r\nURL=http://example.com/\r\n");
            string doc = Write("Apps/Docs/a.txt", "a");
            // The link's target contains a space, and the expected text below quotes it.
            File.WriteAllBytes(Path.Combine(_dir, "Apps/Editor.lnk"), ShellLink(@"C:\Program Files\Editor\edit.exe", "-n"));

            // The Opera flag is set, but no Opera file exists under the APPDATA set here.
            var sources = Gather(new ImportFavoritesParameters { IsImportFolder = true, FolderPath = Path.Combine(_dir, "Apps"), IsImportFavoritesOpera = true });

            // The .lnk resolves to its quoted target plus arguments. The .url file maps to its own
            // path, not to the URL inside it. The subfolder maps to its quoted folder path, with
            // its files as children.
            Assert.Equal("Apps=[Editor=\"C:\\Program Files\\Editor\\edit.exe\" -n Readme=" + readme
                + " Docs=\"" + Path.GetDirectoryName(doc) + "\"[a=" + doc + "]]",
                Tree(Find(sources, CulturedStringManager.Source.FavSource_Folder)));
            Assert.Null(Find(sources, CulturedStringManager.Source.FavSource_Opera));
        }

        [Fact]
        public void ContactsBecomeMailAndCallLinksUnderOneEntryPerPerson()
        {
            SetEnv("USERPROFILE", _dir);
            Write("Contacts/Ann Lee.contact", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>"
                + "<c:contact c:Version=\"1\" xmlns:c=\"http://schemas.microsoft.com/Contact\"><c:EmailAddressCollection>"
                + "<c:EmailAddress><c:Address>ann@example.com</c:Address></c:EmailAddress>"
                + "<c:EmailAddress><c:Address>ann@work.example</c:Address></c:EmailAddress>"
                + "</c:EmailAddressCollection></c:contact>");
            // Only Ann Lee's line is read as a contact. "Friends" has MessageClass IPM.DistList,
            // and Ann Lee's line has no fourth value, so no MessageClass field is set for her.
            SetEnv("RENMEVIO_OUTLOOK_CONTACTS", Write("outlook.tsv",
                "FullName\tHomeTelephoneNumber\tCarTelephoneNumber\tMessageClass\nFriends\t\t\tIPM.DistList\nAnn Lee\t(555) 123-4567\t+4912345\n"));

            var sources = Gather(new ImportFavoritesParameters { IsImportWindowsContacts = true, IsImportContactsOutlook = true, IsImportSkypeCall = true });

            // Every mailto link is expected to carry this empty subject and fixed body.
            const string body = "?subject=&body=%0a%0aSent%20by%20www.RenmeVio.example";
            // The Windows contact and the Outlook contact share the name "Ann Lee" and are
            // expected to merge into one entry. "(555) 123-4567" becomes "+15551234567". The home
            // number is captioned "Home", while the car number is captioned by its raw field name.
            // The distribution list adds nothing.
            Assert.Equal("Ann Lee=[ann@example.com=mailto:ann@example.com" + body + " ann@work.example=mailto:ann@work.example" + body
                + " Skype call (Home)=skype:+15551234567?call Skype call (CarTelephoneNumber)=skype:+4912345?call]",
                Tree(Find(sources, CulturedStringManager.Source.FavSource_Contacts)));
        }

        /// <summary>
        /// A minimal shell link ([MS-SHLLINK]): header, LinkInfo with a local base path, Unicode arguments.
        /// </summary>
        static byte[] ShellLink(string target, string args)
        {
            var b = new List<byte>();
            Action<int> i32 = v => b.AddRange(BitConverter.GetBytes(v));
            i32(0x4C);
            b.AddRange(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            // The flag comments match the MS-SHLLINK LinkFlags bits. The next value, 0x20, is
            // FileAttributes (archive).
            i32(0x02 | 0x20 | 0x80); // HasLinkInfo, HasArguments, IsUnicode
            i32(0x20);
            // These 32 zero bytes fill three 8-byte times, FileSize and IconIndex. ShowCommand 1
            // and 12 bytes of hotkey and reserved fields then complete the 0x4C-byte header.
            b.AddRange(new byte[32]);
            i32(1);
            b.AddRange(new byte[12]);
            byte[] path = Encoding.ASCII.GetBytes(target + "\0");
            int head = 0x1C, volume = 0x11;
            // These are LinkInfoSize, LinkInfoHeaderSize, flags (VolumeID and LocalBasePath), the
            // VolumeID offset, the LocalBasePath offset, no network part, and the CommonPathSuffix
            // offset. For the 32-character editor path, path holds 33 bytes, so the size is
            // 28+17+33+1=79 and the suffix offset is 78.
            i32(head + volume + path.Length + 1); i32(head); i32(1); i32(head); i32(head + volume); i32(0); i32(head + volume + path.Length);
            i32(volume); i32(3); i32(0); i32(0x10); b.Add(0); // VolumeID: fixed drive, no label
            b.AddRange(path);
            b.Add(0); // empty CommonPathSuffix
            // StringData is a 16-bit character count followed by UTF-16 text, because IsUnicode is
            // set.
            b.AddRange(BitConverter.GetBytes((short)args.Length));
            b.AddRange(Encoding.Unicode.GetBytes(args));
            i32(0); // TerminalBlock
            return b.ToArray();
        }
    }
}
