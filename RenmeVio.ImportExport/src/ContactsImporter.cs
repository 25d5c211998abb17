/*
 * Builds contact favorites under a caller-supplied root from four sources: .contact XML files in
 * the user profile, a Google account's contact feed, Skype friends over COM, and the default
 * Outlook contacts folder. Each Get method walks its source and calls SearchForSuitableContact to
 * look for an existing contact anywhere under the root. It reuses the first hit or creates a new
 * child of the root, then appends mail, chat, call or web-page favorites built from
 * LinkTemplatesManager templates. The Is... properties probe a directory, the registry or a COM
 * object so a caller can test a source before importing. ImportFavoritesParameters only holds
 * flags, a folder path and Google login text.
 */
using System;
using System.Collections.Generic;

//windows contacts
using System.IO;
using System.Xml;
//Skype
using SKYPE4COMLib;
//Outlook
using Outlook = Microsoft.Office.Interop.Outlook;

//Google
using Google.GData;
using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.Contacts;
using Microsoft.Win32;
using RenmeVio.Tools.IntegrationUtilities;
using System.Net;
using System.Web;
using RenmeVio.Core;



namespace RenmeVio.ImportExport
{
    /// <summary>
    /// Контейнер для параметров импорта
    /// Содержит значения всех чек-боксов соответствующих базовых источников ссылок для импорта
    /// </summary>
    public class ImportFavoritesParameters
    {
        // Параметры для импорта базовых источников ссылок
        private bool _isImportRecommended;
        private bool _isImportFavoritesIE;
        private bool _isImportFavoritesFirefox;
        private bool _isImportFavoritesOpera;
        private bool _isImportProgramFiles;
        private bool _isImportDesktopShortcuts;
        private bool _isImportFolder;
        /// <summary>
        /// Held as given next to the folder-import flag; this class checks neither that the path
        /// exists nor its format.
        /// </summary>
        private string _strFolderPath;
        private bool _isImportSkypeCall;
        private bool _isImportSkypeChat;
        private bool _isImportContactsOutlook;
        private bool _isImportWindowsContacts;
        private bool _isImportContactsGoogle;
        private bool _isImportGoogleCall;
        private bool _isImportGoogleChat;
        // Login and password for Google contacts
        private string _strLoginGoogle;
        private string _strPasswordGoogle;

        // "Свойства для параметров 
        // Значения true или false указывают, выбран ли для использования данный базовый источник ссылок
        public bool IsImportRecommended
        {
            get { return _isImportRecommended; }
            set { _isImportRecommended = value; }
        }

        public bool IsImportFavoritesIE
        {
            get { return _isImportFavoritesIE; }
            set { _isImportFavoritesIE = value; }
        }
        public bool IsImportFavoritesFirefox
        {
            get { return _isImportFavoritesFirefox; }
            set { _isImportFavoritesFirefox = value; }
        }
        public bool IsImportFavoritesOpera
        {
            get { return _isImportFavoritesOpera; }
            set { _isImportFavoritesOpera = value; }
        }
        
        public bool IsImportProgramFiles
        {
            get { return _isImportProgramFiles; }
            set { _isImportProgramFiles = value; }
        }

        public bool IsImportDesktopShortcuts
        {
            get { return _isImportDesktopShortcuts; }
            set { _isImportDesktopShortcuts = value; }
        }

        public bool IsImportFolder
        {
            get { return _isImportFolder; }
            set { _isImportFolder = value; }
        }

        public string FolderPath
        {
            get { return _strFolderPath; }
            set { _strFolderPath = value; }
        }

        public bool IsImportSkypeCall
        {
            get { return _isImportSkypeCall; }
            set { _isImportSkypeCall = value; }
        }

        public bool IsImportSkypeChat
        {
            get { return _isImportSkypeChat; }
            set { _isImportSkypeChat = value; }   
        }
        
        public bool IsImportContactsOutlook
        {
            get { return _isImportContactsOutlook; }
            set { _isImportContactsOutlook = value; }
        }

        public bool IsImportWindowsContacts
        {
            get { return _isImportWindowsContacts; }
            set { _isImportWindowsContacts = value; }
        }
                

        public bool IsImportContactsGoogle
        {
            get { return _isImportContactsGoogle; }
            set { _isImportContactsGoogle = value; }
        }

        public bool IsImportGoogleCall
        {
            get { return _isImportGoogleCall; }
            set { _isImportGoogleCall = value; }
        }

        public bool IsImportGoogleChat
        {
            get { return _isImportGoogleChat; }
            set { _isImportGoogleChat = value; }
        }

        public string LoginGoogle
        {
            get { return _strLoginGoogle; }
            set { _strLoginGoogle = value; }
        }

        public string PasswordGoogle
        {
            get { return _strPasswordGoogle; }
            set { _strPasswordGoogle = value; }
        }
    }

    /// <summary>
    /// Provides static methods for importing contacts from different sources (Outlook, Windows contacts integration, Skype, etc)
    /// </summary>
    public static class ContactsImporter
    {
        /// <summary>
        /// Indicates if windows contacts directory is available and can be imported
        /// </summary>
        public static bool IsWindowsContactsAvailable
        {
            get
            {
                // If USERPROFILE is unset, the null value concatenates to just "\Contacts", so the
                // root of the current drive is tested instead.
                string sPath = System.Environment.GetEnvironmentVariable("USERPROFILE") + "\\Contacts";
                if (Directory.Exists(sPath))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets contacts from windows Contacts directory
        /// </summary>
        /// <param name="Root">Root favorite where contacts will be added</param>
        public static void GetWindowsContacts(Favorite Root)
        {
            //формируем путь к каталогу контактов
            string sPath = System.Environment.GetEnvironmentVariable("USERPROFILE") + "\\Contacts";
            if (Directory.Exists(sPath))
            {
                string sFileName;
                XmlDocument xmlFile;
                XmlNode xmlNodeEmails;
                string email;
                Favorite targetContact;
                // Subfolders are searched too. A file yields a contact favorite only if it holds
                // at least one non-empty address, so address-less contacts leave no trace.
                foreach (string file in Directory.GetFiles(sPath,"*.contact",SearchOption.AllDirectories))
                {
                    sFileName = file.Remove(file.LastIndexOf(".contact"));
                    if (sFileName.Contains(System.IO.Path.DirectorySeparatorChar.ToString()))
                        sFileName = sFileName.Substring(sFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
                    sFileName = sFileName.Trim(new char[] { '\'', '"', ' ' });

                    xmlFile = new XmlDocument();
                    // With no resolver set, Load does not fetch external DTDs or entities
                    // referenced by the file. A file that is not well-formed makes Load throw, and
                    // since nothing here catches it, the remaining files are not imported.
                    xmlFile.XmlResolver = null;
                    xmlFile.Load(file);
                    // Elements are looked up by their prefixed names, so the c: prefix must match
                    // the file; a contact without an address collection is skipped by the null
                    // check.
                    xmlNodeEmails = xmlFile["c:contact"]["c:EmailAddressCollection"];
                    if (xmlNodeEmails != null)
                    { 
                        foreach (XmlNode xmlNodeCurrentMail in xmlNodeEmails.ChildNodes)
                        {
                            email = xmlNodeCurrentMail["c:Address"].InnerText;
                            if (!string.IsNullOrEmpty(email))
                            {
                                targetContact = null;

                                // The search runs again for every address. The first address of a
                                // new file adds the contact under Root, and later addresses of the
                                // same file normally find it by name and attach to it rather than
                                // creating a duplicate. A match may sit at any depth and is the
                                // first hit in depth-first order.
                                Favorite[] arrSearchRes = SearchForSuitableContact(Root, sFileName, null);

                                if (arrSearchRes.Length > 0)
                                {
                                    targetContact = arrSearchRes[0];
                                }
                                else
                                {
                                    targetContact = new Favorite(sFileName, string.Empty);
                                    Root.AddChild(targetContact);
                                }
                                // Each address becomes its own favorite named by the address, with
                                // a mail link built from the address, an empty second argument and
                                // a fixed URL-encoded signature text.
                                Favorite ff = new Favorite(email, LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.Email).GenerateLink(new string[] { email, string.Empty, "%0a%0aSent%20by%20www.RenmeVio.example" }));
                                targetContact.AddChild(ff);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether Google chat supported on this system
        /// </summary>
        public static bool IsGoogleTalkInstalled
        {
            get
            {
                // GetValue returns null when the key is missing and the "" default when it has no
                // default value, so both cases count as not installed.
                string s = (string)Registry.GetValue(@"HKEY_CLASSES_ROOT\gtalk\shell\open\command", "", "");
                if (string.IsNullOrEmpty(s))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets google contacts
        /// </summary>
        /// <param name="GoogleCreditals">Google account creditals</param>
        /// <param name="Root">Root favorite where contacts and links will be added</param>
        /// <param name="Chat">Indicates whether to create gtalk chat links</param>
        /// <param name="Call">Indicates whether to create gtalk call links</param>
        public static void GetGoogleContacts(NetworkCredential GoogleCreditals, Favorite Root, bool Chat, bool Call)
        {
            // Only the credential is checked; a null Root fails later, when a contact is searched
            // or added.
            if (GoogleCreditals == null)
                throw new NullReferenceException("Input parameters cannot be null");

            Favorite rootFav = Root;
            
            // The service is authenticated with the user name and password from the credential,
            // then queried once at the default contacts URI; each entry of the returned feed is
            // processed in order.
            ContactsService service = new ContactsService("default");
            
            service.setUserCredentials(GoogleCreditals.UserName, GoogleCreditals.Password);
            //Requesting contacts list
            ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
            ContactsFeed feed = service.Query(query);
            //building tree structure
            Favorite[] arrSearchRes;
            Favorite targetContact;
            foreach (ContactEntry entry in feed.Entries)
            {
                // Untitled entries are skipped even when they carry addresses, because the title
                // is the only key used to find or name the contact.
                if (entry.Title.Text != "")
                {
                    arrSearchRes = SearchForSuitableContact(Root, entry.Title.Text, null);
                    targetContact = null;
                    if (arrSearchRes.Length > 0)
                    {
                        targetContact = arrSearchRes[0];
                    }
                    else
                    {
                        // New contacts go directly under Root, while a match found by the search
                        // may be nested anywhere below it.
                        targetContact = new Favorite(entry.Title.Text, null);
                        rootFav.AddChild(targetContact);
                    }
                    
                    foreach (EMail ema in entry.Emails)
                    {
                        targetContact.AddChild(new Favorite(ema.Address, LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.GoogleMail).GenerateLink(new string[] { ema.Address, "", HttpUtility.UrlEncodeUnicode("\n\nSent by www.RenmeVio.example") })));
                        // Chat and call links are added only for addresses whose text ends with
                        // gmail.com or googlemail.com, compared case-sensitively; every address
                        // still gets a mail link. With both flags set, one such address yields
                        // three children: mail, chat and call.
                        if (ema.Address.EndsWith("gmail.com") || ema.Address.EndsWith("googlemail.com"))
                        {
                            if (Chat)
                            {
                                targetContact.AddChild(new Favorite("Send GTalk Message", LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.GTalkChat).GenerateLink(new string[] { ema.Address})));
                            }
                            if(Call)
                            {
                                targetContact.AddChild(new Favorite("Call by GTalk", LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.GTalkImCall).GenerateLink(new string[] { ema.Address })));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether Skype supported on this system
        /// </summary>
        public static bool IsSkypeInstalled
        {
            get
            {
                //first, trying to read skype path from registry
                string registeredPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Skype\Phone", "SkypePath", "");
                // Only a non-empty SkypePath value is required; the path itself is not tested on
                // disk.
                if (!string.IsNullOrEmpty(registeredPath))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets Skype contacts
        /// </summary>
        /// <param name="Root">Parent favorite where contacts will be created</param>
        /// <param name="Chat">Indicates whether to create skype chat links</param> 
        /// <param name="Call">Indicates whether to create skype call links</param>
        public static void GetSkypeContacts(Favorite Root, bool Chat, bool Call)
        {
            // Any COM failure while creating the client or reading its Friends collection
            // propagates to the caller.
            SkypeClass skype = new SkypeClass();
            Favorite[] sr;
            Favorite newContact;

            //import contacts
            foreach (SKYPE4COMLib.User skyUser in skype.Friends)
            {
                // Friends without a full name are skipped, since the name is both the matching key
                // and the display name.
                if (!string.IsNullOrEmpty(skyUser.FullName))
                {
                    sr = SearchForSuitableContact(Root, skyUser.FullName, null);
                    if (sr.Length > 0)
                    {
                        // A matched contact is already in the tree, so it only receives links and
                        // is not added again.
                        newContact = sr[0];
                    }
                    else
                    {
                        newContact = new Favorite(skyUser.FullName, null);
                    }
                    // Chat links are skipped for handles starting with "+"; call links are made
                    // for every handle when Call is set.
                    if (Chat && !skyUser.Handle.StartsWith("+"))
                    {
                        newContact.AddChild(new Favorite("Skype chat", LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.SkypeChat).GenerateLink(new string[] { skyUser.Handle })));
                    }
                    if (Call)
                    {
                        newContact.AddChild(new Favorite("Skype call", LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.SkypeCall).GenerateLink(new string[] { skyUser.Handle })));
                    }
                    // A newly created contact is attached to Root only if it received at least one
                    // link. For example, with Chat true and Call false, a friend whose handle
                    // starts with "+" gets none and is dropped.
                    if (sr.Length == 0 && newContact.Children.Count > 0)
                        Root.AddChild(newContact);
                }
            }
        }

        /// <summary>
        /// Walks the whole tree below Root depth-first and returns every descendant that matches,
        /// each parent before its own descendants; Root itself is never tested. A child matches
        /// when its name equals UserName, or when more than 75% of the words from UserName (plus
        /// Others) occur in its name as case-sensitive substrings. The word test runs for every
        /// child whether or not the names are equal.
        /// </summary>
        private static Favorite[] SearchForSuitableContact(Favorite Root, string UserName, string[] Others)
        {
            List<Favorite> favsResult = new List<Favorite>();
            bool isFind;
            List<string> words;
            int c;

            foreach (Favorite child in Root.Children)
            {
                isFind = false;
                if (child.Name == UserName)
                    isFind = true;
                    words = new List<string>();
                    // Splitting on single spaces keeps empty entries, and IndexOf finds an empty
                    // word at position 0, so doubled spaces or an empty UserName count as matched
                    // words.
                    words.AddRange(UserName.Split(' '));
                    if (Others != null)
                        words.AddRange(Others); //all words that should be in contact name
                    c = 0;
                    foreach (string w in words)
                    {
                        if (child.Name.IndexOf(w) > -1)
                        {
                            c++;
                        }
                    }
                    // Split yields at least one word, so the divisor is never zero. The test is
                    // strict: with up to four words every word must appear, e.g. 3 of 4 gives 0.75
                    // and fails, while 4 of 5 gives 0.8 and passes. "John Smith" matches a child
                    // "John Smith Jr" (2/2) but not "John Doe" (1/2).
                    if (Convert.ToDouble(c) / Convert.ToDouble(words.Count) > 0.75)
                        isFind = true;

                if (isFind)
                    favsResult.Add(child);

                // Recursion enters every child, matched or not, so callers that take element 0 get
                // the first hit in this pre-order.
                favsResult.AddRange(SearchForSuitableContact(child, UserName, Others));
            }
            return favsResult.ToArray();

        }

        /// <summary>
        /// Normalizes only numbers that contain "(": parentheses, hyphens and spaces are removed,
        /// and "+1" is prefixed unless the result already starts with "+". For example, "(555)
        /// 123-4567" becomes "+15551234567". Numbers without "(" come back unchanged, e.g.
        /// "555-1234".
        /// </summary>
        private static string CheckPhoneNumber(string PhoneNumber)
        {
            if (PhoneNumber.IndexOf("(") > -1)
            {
                string r = PhoneNumber.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
                if (!r.StartsWith("+"))
                    r = "+1" + r;
                return r;
            }
            return PhoneNumber;
        }

        /// <summary>
        /// Indicates whether outlook contacts available
        /// </summary>
        public static bool IsOutlookContactsAvailable
        {
            get
            {
                // Creating the COM application object is the whole test; any exception, such as an
                // unregistered class, yields false.
                try
                {
                    Outlook.Application app = new Outlook.Application();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets outlook contacts
        /// </summary>
        /// <param name="Root">Parent favorite where contacts will be created</param>
        /// <param name="GenSkypeCall">Indicates whether to create skype call links</param>
        public static void GetOutlookContacts(Favorite Root, bool GenSkypeCall)
        {
            Outlook._Application oApp = new Outlook.ApplicationClass();
           
            // Both templates are fetched once and reused for every contact.
            LinkTemplate emailLinkTemplate = LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.Email);
            LinkTemplate skypeLinkTemplate = LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.SkypeCall);
            
            Outlook.MAPIFolder contactsFolder = oApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
            Outlook.Items contactsItems = contactsFolder.Items;
            
            // Outlook item collections are indexed from 1, so the loop runs from 1 to Count
            // inclusive.
            for (int i = 1; i <= contactsItems.Count; i++)
            {
                Outlook.ContactItem contactItem;            
                // A contacts folder also holds distribution lists, which are no ContactItem.
                contactItem = contactsItems[i] as Outlook.ContactItem;
                if (contactItem == null) continue;

                string contactName = contactItem.FullName;
                Favorite contactFavorite = null;
                        
                // Same find-or-create step as the other sources: the first match anywhere in the
                // tree, or a new child of Root.
                Favorite[] arrSearchRes = SearchForSuitableContact(Root, contactName, null);
                if (arrSearchRes.Length > 0)
                {
                    contactFavorite = arrSearchRes[0];
                }
                else
                {
                    contactFavorite = new Favorite(contactName, string.Empty);
                    Root.AddChild(contactFavorite);
                }

                //adding emails        
                if (!string.IsNullOrEmpty(contactItem.Email1Address))
                {
                    // Up to three mail favorites are added, one per non-empty Email1-3 field, each
                    // named by its address. Here "%20" is passed as the second template argument,
                    // where the Windows contacts import passes an empty string.
                    contactFavorite.AddChild(new Favorite(contactItem.Email1Address, emailLinkTemplate.GenerateLink(new string[] { contactItem.Email1Address, "%20", "%0a%0aSent%20by%20www.RenmeVio.example" })));
                }
                if (!string.IsNullOrEmpty(contactItem.Email2Address))
                {
                    contactFavorite.AddChild(new Favorite(contactItem.Email2Address, emailLinkTemplate.GenerateLink(new string[] { contactItem.Email2Address, "%20", "%0a%0aSent%20by%20www.RenmeVio.example" })));   
                }
                if (!string.IsNullOrEmpty(contactItem.Email3Address))
                {
                    contactFavorite.AddChild(new Favorite(contactItem.Email3Address, emailLinkTemplate.GenerateLink(new string[] { contactItem.Email3Address, "%20", "%0a%0aSent%20by%20www.RenmeVio.example" })));
                }

                //adding website
                if (!string.IsNullOrEmpty(contactItem.WebPage))
                {
                    // The web-page field text is used unchanged as the link.
                    contactFavorite.AddChild(new Favorite("Web page", contactItem.WebPage));
                }
        
                //call
                if (GenSkypeCall)
                { 
                    // Each of these four phone fields that is non-empty gets its own call
                    // favorite, with the number passed through CheckPhoneNumber; no other phone
                    // field is read.
                    if (!string.IsNullOrEmpty(contactItem.HomeTelephoneNumber))
                    {
                        contactFavorite.AddChild(new Favorite("Skype call (Home)", skypeLinkTemplate.GenerateLink(new string[] { CheckPhoneNumber(contactItem.HomeTelephoneNumber) })));
                    }
                    if (!string.IsNullOrEmpty(contactItem.Business2TelephoneNumber))
                    {
                        contactFavorite.AddChild(new Favorite("Skype call (Busines 2)", skypeLinkTemplate.GenerateLink(new string[] { CheckPhoneNumber(contactItem.Business2TelephoneNumber) })));
                    }
                    if (!string.IsNullOrEmpty(contactItem.BusinessTelephoneNumber))
                    {
                        contactFavorite.AddChild(new Favorite("Skype call (Business)", skypeLinkTemplate.GenerateLink(new string[] { CheckPhoneNumber(contactItem.BusinessTelephoneNumber) })));
                    }
                    if (!string.IsNullOrEmpty(contactItem.CarTelephoneNumber))
                    {
                        contactFavorite.AddChild(new Favorite("Skype call (CarTelephoneNumber)", skypeLinkTemplate.GenerateLink(new string[] { CheckPhoneNumber(contactItem.CarTelephoneNumber) })));
                    }
                }
            }
            // Outlook is quit only when it has no active window, so an instance that shows a
            // window stays running after the import.
            if (oApp.ActiveWindow() == null)
                oApp.Quit();
        }
    }
}
