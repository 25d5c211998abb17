// Stand-in for the Windows Script Host COM interop (Interop.IWshRuntimeLibrary, from wshom.ocx).
// It holds only what RenmeVio calls: WshShellClass.CreateShortcut(path) and the shortcut's
// TargetPath and Arguments (RenmeVio.ImportExport's DirectoryImporter, RenmeVio's WindowMain.SignInSkinsDragDrop.cs). Instead of asking the
// Windows shell, it reads the .lnk file itself, following the Shell Link Binary File Format
// ([MS-SHLLINK]): the header and its flags, the ID list (skipped), the LinkInfo (local base path
// or network share, plus the common path suffix) and the string data (name, relative path,
// working directory, command-line arguments). A link known only by its ID list gives an empty
// TargetPath, as a non-file shortcut does.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string TargetPath { get; }
        string Arguments { get; }
    }

    public class WshShellClass : WshShell
    {
        /// <summary>
        /// Returns the shortcut stored at PathLink. A path with no file gives an empty shortcut
        /// (WSH uses it to make new ones); a file that is not a shell link throws.
        /// </summary>
        public virtual object CreateShortcut(string PathLink)
        {
            WshShortcutClass shortcut = new WshShortcutClass();
            if (File.Exists(PathLink))
            {
                shortcut.Load(File.ReadAllBytes(PathLink));
            }
            return shortcut;
        }
    }

    internal class WshShortcutClass : IWshShortcut
    {
        private const int HeaderSize = 0x4C;
        private static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        [Flags]
        private enum LinkFlags
        {
            HasLinkTargetIDList = 0x1,
            HasLinkInfo = 0x2,
            HasName = 0x4,
            HasRelativePath = 0x8,
            HasWorkingDir = 0x10,
            HasArguments = 0x20,
            IsUnicode = 0x80,
            ForceNoLinkInfo = 0x100
        }

        private string _targetPath = string.Empty;
        private string _arguments = string.Empty;

        public string TargetPath
        {
            get { return _targetPath; }
        }

        public string Arguments
        {
            get { return _arguments; }
        }

        internal void Load(byte[] data)
        {
            if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize ||
                new Guid(Sub(data, 4, 16)) != LinkClsid)
            {
                throw new InvalidDataException("The file is not a shell link");
            }
            LinkFlags flags = (LinkFlags)BitConverter.ToInt32(data, 20);
            int pos = HeaderSize;

            if ((flags & LinkFlags.HasLinkTargetIDList) != 0)
            {
                pos += 2 + BitConverter.ToUInt16(data, pos);
            }

            if ((flags & LinkFlags.HasLinkInfo) != 0)
            {
                if ((flags & LinkFlags.ForceNoLinkInfo) == 0)
                {
                    _targetPath = ReadLinkInfoPath(data, pos);
                }
                pos += BitConverter.ToInt32(data, pos);
            }

            // The string data come in this order, each present only when its flag is set.
            bool unicode = (flags & LinkFlags.IsUnicode) != 0;
            LinkFlags[] strings = { LinkFlags.HasName, LinkFlags.HasRelativePath, LinkFlags.HasWorkingDir, LinkFlags.HasArguments };
            foreach (LinkFlags flag in strings)
            {
                if ((flags & flag) == 0)
                {
                    continue;
                }
                int count = BitConverter.ToUInt16(data, pos);
                int size = unicode ? count * 2 : count;
                string value = unicode ? Encoding.Unicode.GetString(data, pos + 2, size) : Encoding.Default.GetString(data, pos + 2, size);
                pos += 2 + size;
                if (flag == LinkFlags.HasArguments)
                {
                    _arguments = value;
                }
            }
        }

        /// <summary>
        /// The LinkInfo target: the local base path, or the share name of a network link, followed
        /// by the common path suffix. The Unicode forms are used when the header holds them.
        /// </summary>
        private static string ReadLinkInfoPath(byte[] data, int start)
        {
            int headerSize = BitConverter.ToInt32(data, start + 4);
            int infoFlags = BitConverter.ToInt32(data, start + 8);
            bool unicode = headerSize >= 0x24;
            string basePath = string.Empty;
            if ((infoFlags & 0x1) != 0)
            {
                basePath = unicode ? ReadUnicodeZ(data, start + BitConverter.ToInt32(data, start + 28))
                    : ReadAnsiZ(data, start + BitConverter.ToInt32(data, start + 16));
            }
            else if ((infoFlags & 0x2) != 0)
            {
                int net = start + BitConverter.ToInt32(data, start + 20);
                int netNameOffset = BitConverter.ToInt32(data, net + 8);
                basePath = netNameOffset > 0x14 ? ReadUnicodeZ(data, net + BitConverter.ToInt32(data, net + 20))
                    : ReadAnsiZ(data, net + netNameOffset);
            }
            string suffix = unicode ? ReadUnicodeZ(data, start + BitConverter.ToInt32(data, start + 32))
                : ReadAnsiZ(data, start + BitConverter.ToInt32(data, start + 24));
            if (suffix.Length > 0 && (infoFlags & 0x2) != 0 && (infoFlags & 0x1) == 0)
            {
                return basePath + "\\" + suffix;
            }
            return basePath + suffix;
        }

        private static string ReadAnsiZ(byte[] data, int pos)
        {
            int end = Array.IndexOf(data, (byte)0, pos);
            return Encoding.Default.GetString(data, pos, end - pos);
        }

        private static string ReadUnicodeZ(byte[] data, int pos)
        {
            int end = pos;
            while (data[end] != 0 || data[end + 1] != 0)
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, pos, end - pos);
        }

        private static byte[] Sub(byte[] data, int pos, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, pos, result, 0, length);
            return result;
        }
    }
}
