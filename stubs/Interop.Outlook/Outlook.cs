// Stand-in for Microsoft Outlook, the host program behind the Outlook interop assembly
// (Microsoft.Office.Interop.Outlook). It holds only what RenmeVio.ImportExport's ContactsImporter calls: the
// application, its session's default contacts folder and the ContactItem fields read there.
// The contacts come from a local tab-separated file named by the environment variable
// RENMEVIO_OUTLOOK_CONTACTS. Its first line names the columns (any of FullName, Email1Address,
// Email2Address, Email3Address, WebPage, HomeTelephoneNumber, BusinessTelephoneNumber,
// Business2TelephoneNumber, CarTelephoneNumber, MessageClass); each further line is one contact,
// or a distribution list where MessageClass is IPM.DistList. With no such file, creating the
// application fails as it does where Outlook is not installed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderContacts = 10
    }

    public interface _Application
    {
        NameSpace Session { get; }
        object ActiveWindow();
        void Quit();
    }

    public class ApplicationClass : _Application
    {
        public const string ContactsFileVariable = "RENMEVIO_OUTLOOK_CONTACTS";
        private readonly NameSpace _session;

        public ApplicationClass()
        {
            string file = Environment.GetEnvironmentVariable(ContactsFileVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                // REGDB_E_CLASSNOTREG, as COM reports a class that is not installed.
                throw new COMException("Class not registered", unchecked((int)0x80040154));
            }
            _session = new NameSpace(file);
        }

        public NameSpace Session
        {
            get { return _session; }
        }

        /// <summary>
        /// The stand-in shows no window.
        /// </summary>
        public object ActiveWindow()
        {
            return null;
        }

        public void Quit()
        {
        }
    }

    public class Application : ApplicationClass
    {
    }

    public class NameSpace
    {
        private readonly string _file;

        internal NameSpace(string file)
        {
            _file = file;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return new MAPIFolder(ReadContacts(_file));
        }

        private static Items ReadContacts(string file)
        {
            List<object> contacts = new List<object>();
            string[] lines = File.ReadAllLines(file);
            string[] columns = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                string[] values = lines[i].Split('\t');
                ContactItem contact = new ContactItem();
                for (int c = 0; c < columns.Length && c < values.Length; c++)
                {
                    contact.Fields[columns[c]] = values[c];
                }
                contacts.Add(contact.Fields.ContainsKey("MessageClass") && contact.Fields["MessageClass"] == "IPM.DistList" ? (object)new DistListItem() : contact);
            }
            return new Items(contacts);
        }
    }

    public class MAPIFolder
    {
        private readonly Items _items;

        internal MAPIFolder(Items items)
        {
            _items = items;
        }

        public Items Items
        {
            get { return _items; }
        }
    }

    /// <summary>
    /// Outlook collections are 1-based.
    /// </summary>
    public class Items
    {
        private readonly List<object> _items;

        internal Items(List<object> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public object this[object Index]
        {
            get { return _items[Convert.ToInt32(Index) - 1]; }
        }
    }

    public class DistListItem
    {
    }

    public class ContactItem
    {
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private string Field(string name)
        {
            string value;
            return Fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        public string FullName { get { return Field("FullName"); } }
        public string Email1Address { get { return Field("Email1Address"); } }
        public string Email2Address { get { return Field("Email2Address"); } }
        public string Email3Address { get { return Field("Email3Address"); } }
        public string WebPage { get { return Field("WebPage"); } }
        public string HomeTelephoneNumber { get { return Field("HomeTelephoneNumber"); } }
        public string BusinessTelephoneNumber { get { return Field("BusinessTelephoneNumber"); } }
        public string Business2TelephoneNumber { get { return Field("Business2TelephoneNumber"); } }
        public string CarTelephoneNumber { get { return Field("CarTelephoneNumber"); } }
    }
}
