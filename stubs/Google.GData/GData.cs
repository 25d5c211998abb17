// Stand-in for Google Contacts, the sign-in service behind the GData client libraries
// (Google.GData.Client, Google.GData.Contacts, Google.GData.Extensions; that API is retired). It
// holds only what RenmeVio.ImportExport's ContactsImporter calls: a ContactsService that takes the user's
// credentials and answers a ContactsQuery with a ContactsFeed of entries (title and e-mail
// addresses). It signs nobody in: the contacts come from a local tab-separated file named by the
// environment variable RENMEVIO_GOOGLE_CONTACTS, one contact a line: the title, then each e-mail
// address after a tab. With no such file the query fails, as it does when the service cannot be
// reached.
using System;
using System.Collections.Generic;
using System.IO;

namespace Google.GData.Client
{
    public class AtomTextConstruct
    {
        private readonly string _text;

        internal AtomTextConstruct(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
        }
    }

    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message) : base(message)
        {
        }
    }
}

namespace Google.GData.Extensions
{
    public class EMail
    {
        private readonly string _address;

        internal EMail(string address)
        {
            _address = address;
        }

        public string Address
        {
            get { return _address; }
        }
    }
}

namespace Google.GData.Contacts
{
    using Google.GData.Client;
    using Google.GData.Extensions;

    public class ContactEntry
    {
        private readonly AtomTextConstruct _title;
        private readonly List<EMail> _emails = new List<EMail>();

        internal ContactEntry(string title)
        {
            _title = new AtomTextConstruct(title);
        }

        public AtomTextConstruct Title
        {
            get { return _title; }
        }

        public List<EMail> Emails
        {
            get { return _emails; }
        }
    }

    public class ContactsFeed
    {
        private readonly List<ContactEntry> _entries = new List<ContactEntry>();

        public List<ContactEntry> Entries
        {
            get { return _entries; }
        }
    }

    public class ContactsQuery
    {
        public ContactsQuery(string baseUri)
        {
        }

        public static string CreateContactsUri(string userID)
        {
            return "https://www.google.com/m8/feeds/contacts/" + userID + "/full";
        }
    }

    public class ContactsService
    {
        public const string ContactsFileVariable = "RENMEVIO_GOOGLE_CONTACTS";
        public ContactsService(string applicationName)
        {
        }

        /// <summary>
        /// The stand-in signs nobody in, so any credentials are taken.
        /// </summary>
        public void setUserCredentials(string username, string password)
        {
        }

        public ContactsFeed Query(ContactsQuery feedQuery)
        {
            string file = Environment.GetEnvironmentVariable(ContactsFileVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new GDataRequestException("Execution of request failed: the contacts service cannot be reached");
            }
            ContactsFeed feed = new ContactsFeed();
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Length == 0)
                {
                    continue;
                }
                string[] values = line.Split('\t');
                ContactEntry entry = new ContactEntry(values[0]);
                for (int i = 1; i < values.Length; i++)
                {
                    entry.Emails.Add(new EMail(values[i]));
                }
                feed.Entries.Add(entry);
            }
            return feed;
        }
    }
}
