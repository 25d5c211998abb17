/*
 * Produces a bitmap icon for a URL, file path or command name. GetIcon tries these sources in
 * turn: the registered handlers for mailto and gtalk links, the Skype executable, the associated
 * icon of an existing local file, and for web URLs a list of favicon locations. Input that cannot
 * be used as an absolute URI falls into a catch branch, which tries quoted paths, directories, the
 * icon cache and a search of PATH. Downloaded and found icons are cached as .ico files in a store
 * directory, under names derived by GetFileNameHash from their source, and are read back from
 * there on later calls. Native extraction goes through ExtractIconEx, wrapped by
 * ExtractIconFromFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.IO;
using System.Drawing;
using System.Net;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Point = System.Drawing.Point;

namespace RenmeVio.Tools.CommonUtilities
{
    /// <summary>
    /// Contains utility methods for icons
    /// </summary>
    public static class IconUtilities
    {
        /// <summary>
        /// Extracts an icon from a DLL or EXE file
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Shell32.dll", EntryPoint = "ExtractIconExW", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern int ExtractIconEx(string sFile, int iIndex, out IntPtr piLargeVersion, out IntPtr piSmallVersion, int amountIcons);

        /// <summary>
        /// Gets an icon for the passed Url
        /// </summary>
        /// <param name="aUrl">input url</param>
        /// <param name="aStoreDir">input store directory</param>
        /// <param name="aUpdate">if true, updates icon</param>
        /// <returns>The icon or null if it could not be found</returns>
        public static System.Drawing.Bitmap GetIcon(string aUrl, string aStoreDir, bool aUpdate)
        {
            //the number of days before having to update the icon again. 
            TimeSpan UpdateSpan = new TimeSpan(5, 0, 0, 0);
            // Shared by several branches; it stays null when no source yields an icon.
            System.Drawing.Icon myIcon = null;

            //try to get the icon for a mailto URL
            if (aUrl.ToLower().StartsWith("mailto:"))
            {
                // The default value of this key is expected as "path,index". A missing key gives
                // null and an absent value gives the empty default, and both return null below.
                string myIconLocation = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\mailto\DefaultIcon", "", "");
                if (string.IsNullOrEmpty(myIconLocation))
                {
                    return null;
                }
                try
                {
                    // The part after the first comma is the icon index and the part before it is
                    // the file. A value with no comma or a non-numeric index throws here, and the
                    // catch returns null; a missing file thrown from ExtractIconFromFile also
                    // returns null.
                    int IconID = Convert.ToInt32(myIconLocation.Split(',')[1]);
                    myIconLocation = myIconLocation.Split(',')[0];
                    return ExtractIconFromFile(myIconLocation, IconID, true).ToBitmap();
                }
                catch (Exception)
                {
                    return null;
                }
            }
            //try to get the icon for a GTalk URL
            if (aUrl.ToLower().StartsWith("gtalk:"))
            {
                // Unlike the mailto case, this reads the handler's open command rather than an
                // icon entry, so the icon is taken from the executable that the command starts.
                string myIconLocation = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\gtalk\shell\open\command", "", "");
                if (string.IsNullOrEmpty(myIconLocation))
                {
                    return null;
                }
                // Element 1 of a split on double quotes is the text between the first pair of
                // quotes, which is the quoted executable path at the start of the command line.
                myIconLocation = myIconLocation.Split(new char[] { '\"' })[1];
                if (!File.Exists(myIconLocation))
                {
                    return null;
                }
                // Uses fixed index 3 of that executable, in the large size.
                return ExtractIconFromFile(myIconLocation, 3, true).ToBitmap();
            }
            //try to get the icon for a Skype URL
            if (aUrl.StartsWith("skype:"))
            {
                // The prefix test above is case-sensitive, unlike the mailto and gtalk tests.
                // Index 0 is used unless a suffix or a plus sign selects another.
                int myId = 0;
                if (aUrl.ToLower().EndsWith("?chat")) myId = 38;

                // This is checked after the chat suffix, so a URL containing both ":+" and "?chat"
                // ends up with 42.
                if (aUrl.IndexOf(":+") > -1) myId = 42;
                // Returns null when the registry holds no Skype path; the small icon size is used
                // here.
                myIcon = GetSkypeIcon(aUrl, myId);
                if (myIcon != null)
                {
                    return myIcon.ToBitmap();
                }
                return null;
            }
            // Any exception in this block sends control to the catch branch below, which treats
            // the input as a path or command. This includes the InvalidOperationException that
            // Uri.Scheme throws for a relative URI such as a bare program name.
            try
            {
                //build an URI class from Url
                Uri myUri = new Uri(aUrl, UriKind.RelativeOrAbsolute);
                //if it's a local file
                if (File.Exists(aUrl) && myUri.Scheme == "file")
                {
                    try
                    {
                        if (!Directory.Exists(aUrl))
                        {
                            // Surrounding double quotes are trimmed before the shell is asked for
                            // the file type's associated icon.
                            myIcon = System.Drawing.Icon.ExtractAssociatedIcon(aUrl.Trim(new char[] { '\"' }));
                        }
                        else
                        {
                            myIcon = ExtractIconFromFile(Environment.GetEnvironmentVariable("SystemRoot") + @"\system32\SHELL32.dll", 3, true);
                        }
                        Bitmap myImage = myIcon.ToBitmap();
                        return myImage;
                    }
                    catch
                    {
                        // A failed extraction returns null at once, without trying any favicon
                        // source.
                        return null;
                    }
                }
                //try to get the favicon.
                List<string> myIconSources = new List<string>();
                // Page-relative candidates are added only for http(s) URLs that end in a slash and
                // are not just the site root. For an https URL with host H and path /app/, the
                // list becomes, in order: http H/app/favicon.ico, https H/app/favicon.ico, https
                // H/app/images/favicon.ico, https H/favicon.ico, https H/images/favicon.ico, then
                // http H/favicon.ico.
                if ((myUri.Scheme == Uri.UriSchemeHttps || myUri.Scheme == Uri.UriSchemeHttp) && aUrl.EndsWith("/") && myUri.Scheme + "://" + myUri.Authority + "/" != aUrl)
                {
                    if (myUri.Scheme == Uri.UriSchemeHttps)
                    {
                        // The plain http form of the page location is tried before the https one.
                        myIconSources.Add(aUrl.Replace("https://", "http://") + "favicon.ico");
                    }
                    myIconSources.Add(aUrl + "favicon.ico");
                    myIconSources.Add(aUrl + "images/favicon.ico");
                }
                // Root-level candidates are added for every scheme that reaches this point, after
                // any page-relative ones, so the more specific locations are tried first.
                myIconSources.Add(myUri.Scheme + "://" + myUri.Authority + "/favicon.ico");
                myIconSources.Add(myUri.Scheme + "://" + myUri.Authority + "/images/favicon.ico");
                if (myUri.Scheme == Uri.UriSchemeHttps)
                {
                    myIconSources.Add(Uri.UriSchemeHttp + Uri.SchemeDelimiter + myUri.Authority + "/favicon.ico");
                }
                // Candidates are tried in list order and the first one that gives an icon wins;
                // when none does, the loop ends and the method returns null.
                foreach (string myIconName in myIconSources)
                {
                    // Each candidate URL has its own cache file in the store directory.
                    string myIconFileName = GetFileNameHash(aStoreDir, myIconName);
                    bool bHasFile = File.Exists(myIconFileName);
                    // Without a cached file this stays at the current time; the staleness test
                    // below never reads it in that case, because a missing file is always fetched.
                    DateTime myLastFileWriteTime = DateTime.Now;
                    if (bHasFile)
                    {
                        myLastFileWriteTime = File.GetLastWriteTime(myIconFileName);
                    }
                    if (aUpdate)
                    {
                        // Parsed as (cached and stale) or not cached. With the five-day span, a
                        // file last written six days ago is downloaded again, and one written two
                        // days ago is read from the cache below.
                        if (bHasFile && (DateTime.Now - myLastFileWriteTime > UpdateSpan) || !bHasFile)
                        {
                            try
                            {
                                // The response is written into the cache file and reloaded from
                                // it. A download error, a response over the CopyStream size cap,
                                // or data that is not a valid icon makes the loop skip this
                                // candidate entirely, including any cached copy of it.
                                WebRequest myRequest = WebRequest.Create(myIconName);
                                WebResponse myResponse = myRequest.GetResponse();
                                myIcon = StoreIcon(myResponse.GetResponseStream(), aStoreDir, myIconName);
                                System.Drawing.Bitmap myImage= myIcon.ToBitmap();
                                return myImage;
                            }
                            catch
                            {
                                continue;
                            }
                        }
                    }
                    // Reached when updates are off or the cached file is still fresh. GetIcon
                    // returns null for a candidate with no cached file, and a file that cannot be
                    // read as an icon throws, which moves on to the next candidate.
                    try
                    {
                        myIcon = GetIcon(aStoreDir, myIconName);
                    }
                    catch
                    {
                        continue;
                    }
                    if (myIcon != null)
                    {
                        System.Drawing.Bitmap myImage = myIcon.ToBitmap();
                        return myImage;
                    }
                }

            }
            catch
            {
                // Handles input that is not an absolute URI, such as a quoted command line, a
                // directory or a bare program name.
                try
                {
                    if (aUrl.StartsWith("\""))
                    {
                        // For a value that begins with a quoted path followed by arguments, only
                        // the text between the first two quotes, the path, is kept.
                        aUrl = aUrl.Split(new char[] { '\"' })[1];
                    }
                    bool isDirectory = false;
                    // isDirectory is assigned only when File.Exists is false, because ||
                    // short-circuits, so it is true only for an existing directory.
                    if (File.Exists(aUrl) || (isDirectory = Directory.Exists(aUrl)))
                    {
                        if (!isDirectory)
                        {
                            System.Drawing.Bitmap MyIcon = GetLocalFileIcon(aUrl).ToBitmap();
                            return MyIcon;
                        }
                        else
                        {
                            // Every directory gets the same fixed icon: index 3 of shell32 under
                            // the system root, in the large size.
                            return ExtractIconFromFile(Environment.GetEnvironmentVariable("SystemRoot") + @"\system32\SHELL32.dll", 3, true).ToBitmap(); ;
                        }
                    }
                    //Check if icon is in the store directory - this occurs with the file type is unknown
                    myIcon = GetIcon(aStoreDir, aUrl);
                    // The cache lookup uses the raw input as its key, so it finds icons that the
                    // PATH search below stored on an earlier call.
                    if (myIcon != null)
                    {
                        System.Drawing.Bitmap myImage = myIcon.ToBitmap();
                        return myImage;
                    }

                    //Search for icon in folders in the system environment path
                    string FullFileName = SearchForFile(aUrl);
                    // Null means that no PATH directory held a file matching the name, either
                    // alone or with a PATHEXT extension.
                    if (!string.IsNullOrEmpty(FullFileName))
                    {
                        myIcon = GetLocalFileIcon(FullFileName);
                        // Caching under the original input lets the next call for the same name be
                        // served by the cache step above, without searching PATH again.
                        StoreIcon(myIcon, aStoreDir, aUrl);
                        Bitmap myImage = myIcon.ToBitmap();
                        return myImage;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch
                {
                    return null;
                }
            }
            // Reached only after the favicon loop finds nothing.
            return null;
        }

        /// <summary>
        /// Extracts an icon from a windows executable or DLL
        /// </summary>
        /// <param name="FileName">The DLL name (You can pass the environment %Windir% variable within the DLL name)</param>
        /// <param name="IconId">The Id of the icon to extract</param>
        /// <param name="Large">True if you want to extract the Large version of the icon, False otherwise</param>
        /// <returns>The extracted icon</returns>
        public static Icon ExtractIconFromFile(string FileName, int IconId, bool Large)
        {
            // The file must exist either as given or with its surrounding quotes removed.
            // Otherwise this throws, and the callers in this class turn that into null through
            // their catch blocks.
            if (string.IsNullOrEmpty(FileName) || (!File.Exists(FileName) && !File.Exists(FileName.Trim(new char[] { '\"' }))))
                throw new InvalidOperationException("Can't find '" + FileName + "' file");

            Icon extractIcon = null;

            //on the start menu, there are links with short (~) names inside double quotes
            //if we pass this name as is, this will fail
            FileName = FileName.Trim(new char[] { '\"' }); //extractIconEx fails if filename starts with a double quote

            IntPtr large, small;
            // Requests a single icon at IconId and receives handles for both sizes; the return
            // value is not checked, and only the handle for the chosen size is wrapped below.
            ExtractIconEx(FileName, IconId, out large, out small, 1);

            if (Large)
            {
                extractIcon = Icon.FromHandle(large);
            }
            else
            {
                extractIcon = Icon.FromHandle(small);
            }

            return extractIcon;
        }
        /// <summary>
        /// Reads the Skype install path from the local machine registry and extracts the small icon
        /// at the given index. Returns null when the path value is missing or empty, and throws
        /// through ExtractIconFromFile when the file does not exist.
        /// </summary>
        public static Icon GetSkypeIcon(string aUrl, int IconId)
        {
            string myIconLocation = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Skype\Phone", "SkypePath", "");
            if (!string.IsNullOrEmpty(myIconLocation))
            {
                return ExtractIconFromFile(myIconLocation, IconId, false);
            }
            return null;
        }
        /// <summary>
        /// Resolves a program name the way a command shell does. It checks the PATH directories in
        /// order, looking in each for a file whose full path equals the name alone or the name plus
        /// one of the PATHEXT extensions, compared case-insensitively. With PATHEXT ".COM;.EXE" and
        /// the name "notepad", a directory holding notepad.exe matches through ".EXE". The first
        /// match is returned, or null if there is none.
        /// </summary>
        static private string SearchForFile(string FileName)
        {
            // A missing PATH or PATHEXT variable makes Split throw; GetIcon's catch then returns
            // null.
            string SystemPath = Environment.GetEnvironmentVariable("PATH");
            List<string> Paths = new List<string>(SystemPath.Split(new char[] { ';' }));
            string[] extensions = Environment.GetEnvironmentVariable("PATHEXT").Split(new char[] { ';' });
            foreach (string Path in Paths)
            {
                if (Directory.Exists(Path))
                {
                    string lowerPath = (Path + System.IO.Path.DirectorySeparatorChar + FileName).ToLower();
                    // The wildcard only narrows the candidates. The exact comparisons below decide
                    // the match, so files whose names merely start with FileName are passed over.
                    string[] Files = Directory.GetFiles(Path, FileName + "*");
                    foreach (string FullFileName in Files)
                    {
                        // A name given without an extension, or already given with one, matches
                        // here directly.
                        if (lowerPath == FullFileName.ToLower())
                        {
                            return FullFileName; //no extension
                        }
                        foreach (string ext in extensions)
                        {
                            if (lowerPath + ext.ToLower() == FullFileName.ToLower())
                            {
                                return FullFileName;
                            }
                        }
                    }

                }
            }
            return null;
        }

        static private Icon GetLocalFileIcon(string FileName)
        {
           return System.Drawing.Icon.ExtractAssociatedIcon(FileName.Trim(new char[] {'\"'}));
        }
        /// <summary>
        /// Returns the cached icon for a name, or null when no cache file exists; a file that
        /// cannot be read as an icon throws.
        /// </summary>
        static private Icon GetIcon(string StoreDir, string Name)
        {
            string IconName = GetFileNameHash(StoreDir, Name);
            Icon MyIcon = null;
            if (File.Exists(IconName))
            {
                MyIcon = new Icon(IconName);
            }
            return MyIcon;
        }
        /// <summary>
        /// Saves an icon into the name's cache file and returns that file's path; GetIcon ignores
        /// the returned path.
        /// </summary>
        static private string StoreIcon(Icon AppIcon, string StoreDir, string Name)
        {
            string IconName = GetFileNameHash(StoreDir, Name);
            using (FileStream IconFile = new FileStream(IconName, FileMode.OpenOrCreate))
            {
                AppIcon.Save(IconFile);
            }
            return IconName;
        }
        /// <summary>
        /// Copies the downloaded bytes into the name's cache file and then loads the icon from that
        /// file, so a response that is not an icon throws at the Icon constructor after the file
        /// has been written.
        /// </summary>
        static private Icon StoreIcon(Stream Stream, string StoreDir, string Name)
        {
            string IconName = GetFileNameHash(StoreDir, Name);
            using (FileStream IconFile = new FileStream(IconName, FileMode.OpenOrCreate))
            {
                CopyStream(Stream, IconFile, 4096, 1024 * 20);//20K
            }
            return new Icon(IconName);
        }
        /// <summary>
        /// The cache file name is made of the store directory, the prefix "LT_", a number derived
        /// from Name's hash code, and ".ico". StoreDir is joined without a separator, so it must
        /// already end in one.
        /// </summary>
        static private string GetFileNameHash(string StoreDir, string Name)
        {
            long HashCode = int.MaxValue + Name.GetHashCode();
            string FileName = StoreDir + "LT_" + HashCode + ".ico";
            return FileName;
        }
        /// <summary>
        /// Copies until the source ends, keeping a running byte count, and throws once the total
        /// passes max_size. With a buffer of 4096 and a cap of 20480, five full reads reach exactly
        /// 20480 and are allowed; a sixth full read brings the total to 24576 and throws, after the
        /// first 20480 bytes have already been written.
        /// </summary>
        static private void CopyStream(Stream from, Stream to, int buff_size, int max_size)
        {
            byte[] buffer = new byte[buff_size];
            int size;
            int total = 0;
            while ((size = from.Read(buffer, 0, buff_size)) > 0)
            {
                total += size;
                // The check comes before Write, so the chunk that crosses the limit is never
                // written.
                if (total > max_size) throw new Exception("Invalid icon size");
                to.Write(buffer, 0, size);
            }
        }
    }
}
