// Stand-in for Skype, the host program behind the Skype4COM interop (Interop.SKYPE4COMLib). It
// holds only what RenmeVio.ImportExport's ContactsImporter calls: SkypeClass.Friends and each friend's FullName and
// Handle. The friends come from a local tab-separated file named by the environment variable
// RENMEVIO_SKYPE_FRIENDS, one friend a line: handle, a tab, full name. With no such file, creating
// SkypeClass fails as it does where Skype4COM is not installed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace SKYPE4COMLib
{
    public class User
    {
        private readonly string _handle;
        private readonly string _fullName;

        internal User(string handle, string fullName)
        {
            _handle = handle;
            _fullName = fullName;
        }

        public string Handle
        {
            get { return _handle; }
        }

        public string FullName
        {
            get { return _fullName; }
        }
    }

    public class UserCollection : IEnumerable
    {
        private readonly List<User> _users;

        internal UserCollection(List<User> users)
        {
            _users = users;
        }

        public IEnumerator GetEnumerator()
        {
            return _users.GetEnumerator();
        }
    }

    public class SkypeClass
    {
        public const string FriendsFileVariable = "RENMEVIO_SKYPE_FRIENDS";
        private readonly string _file;

        public SkypeClass()
        {
            _file = Environment.GetEnvironmentVariable(FriendsFileVariable);
            if (string.IsNullOrEmpty(_file) || !File.Exists(_file))
            {
                // REGDB_E_CLASSNOTREG, as COM reports a class that is not installed.
                throw new COMException("Class not registered", unchecked((int)0x80040154));
            }
        }

        public UserCollection Friends
        {
            get
            {
                List<User> users = new List<User>();
                foreach (string line in File.ReadAllLines(_file))
                {
                    string[] values = line.Split('\t');
                    if (values[0].Length > 0)
                    {
                        users.Add(new User(values[0], values.Length > 1 ? values[1] : string.Empty));
                    }
                }
                return new UserCollection(users);
            }
        }
    }
}
