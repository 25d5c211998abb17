/*
 * Checks UserSettings' stored lists and LanguageRecognizer, with every settings write going to a
 * temporary folder. DesktopSettingsFolder is the class fixture: it points XDG_CONFIG_HOME and
 * XDG_DATA_HOME into that folder, and on disposal restores both variables and deletes it. The save
 * methods cut the lists they are given, and each test reads the saved lists back to compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenmeVio.Core;
using RenmeVio.Utilities;
using TorroRo.Settings;
using Xunit;

namespace RenmeVio.Tests
{
    /// <summary>
    /// The desktop program's settings file (written by every UserSettings setter) and the key of
    /// the protected users' list go to a temporary folder: Mono takes them from XDG_DATA_HOME and
    /// XDG_CONFIG_HOME, on their first use in the process.
    /// </summary>
    public class DesktopSettingsFolder : IDisposable
    {
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "RenmeVioDesktopTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both old values are kept so Dispose can restore them; a null value removes the variable
        /// again.
        /// </summary>
        private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public DesktopSettingsFolder()
        {
            // Separate config and data subfolders under one directory, so a single Delete removes
            // both.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_temp, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_temp, "data"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldData);
            Directory.Delete(_temp, true);
        }
    }

    public class DesktopTests : IClassFixture<DesktopSettingsFolder>
    {
        [Fact]
        public void StoredUsersAreWrittenProtectedAndReadBackUpToTen()
        {
            // Twelve users, more than the stored limit, each with a distinct id and password.
            List<User> users = Enumerable.Range(0, 12).Select(i => new User("user" + i) { Id = Guid.NewGuid(), Password = "secret" + i }).ToList();
            // A setting on the first user checks that per-user app settings survive the round
            // trip, not only the name, id and password.
            users[0].UserAppSettings.DefaultSearchProviderId = Guid.NewGuid();

            UserSettings.SaveListStoredUsers(users);
            List<User> back = UserSettings.GetListStoredUsers();

            // The caller's list is cut to the first ten, and those come back in order.
            Assert.Equal(UserSettings.MAX_STORED_USERS, users.Count);
            // Id, name and password are joined into one string per user, so a single comparison
            // checks all three, in order.
            Assert.Equal(users.Select(u => u.Id + u.UserName + u.Password), back.Select(u => u.Id + u.UserName + u.Password));
            Assert.Equal(users[0].UserAppSettings.DefaultSearchProviderId, back[0].UserAppSettings.DefaultSearchProviderId);

            // SaveUserInfo changes a stored user (found by id) and adds nobody.
            UserSettings.SaveUserInfo(new User("renamed") { Id = users[3].Id, Password = "new" });
            UserSettings.SaveUserInfo(new User("stranger") { Id = Guid.NewGuid() });
            back = UserSettings.GetListStoredUsers();
            // Still ten after both calls: the renaming changed an entry in place and the unknown
            // id added nothing.
            Assert.Equal(UserSettings.MAX_STORED_USERS, back.Count);
            Assert.Equal("renamed", back[3].UserName);
            Assert.Equal("new", back[3].Password);
            Assert.DoesNotContain(back, u => u.UserName == "stranger");
        }

        [Fact]
        public void RecentWebsitesAndSearchQueriesKeepTheirFirstEntriesApart()
        {
            // Twenty addresses and twenty-five queries, passed in and cut in place to their MAX
            // sizes.
            List<string> urls = Enumerable.Range(0, 20).Select(i => "http://site" + i + ".example.com/").ToList();
            List<string> queries = Enumerable.Range(0, 25).Select(i => "query " + i).ToList();

            UserSettings.SaveRecentlyVisitedWebsites(urls);
            UserSettings.SaveRecentSearchQueries(queries);

            // Saving shortens the caller's lists to the limits and keeps the first entries. The
            // lists read back equal them in order, so the newest entry is expected at index 0.
            Assert.Equal(UserSettings.MAX_RECENTLY_VISITED_WEBSITES, urls.Count);
            Assert.Equal(UserSettings.MAX_RECENT_SEARCH_QUERIES, queries.Count);
            Assert.Equal(urls, UserSettings.GetRecentlyVisitedWebsites());
            Assert.Equal(queries, UserSettings.GetRecentSearchQueries());
            Assert.Equal("http://site0.example.com/", UserSettings.GetRecentlyVisitedWebsites()[0]);
        }

        [Fact]
        public void TheLanguageOfANameIsThatOfItsFirstLetterThePreferredOneFirst()
        {
            // Leading blanks are skipped and the first letter decides: a Latin letter gives en, a
            // Cyrillic one ru, and Ł gives pl.
            Assert.Equal("en", LanguageRecognizer.GetCultureName("  apple"));
            Assert.Equal("ru", LanguageRecognizer.GetCultureName("Яблоко"));
            Assert.Equal("pl", LanguageRecognizer.GetCultureName("Łódź"));
            // Spanish only as the preferred language; digits and blanks give the default.
            Assert.Equal("en", LanguageRecognizer.GetCultureName("ñandú"));
            Assert.Equal("en", LanguageRecognizer.GetCultureName("7zip"));
            Assert.Equal("en", LanguageRecognizer.GetCultureName("  ", "ru"));

            // The preferred name is matched regardless of case, and it wins when its alphabet
            // covers the first letter, as ñ does for es and a does for pl. Otherwise the letter's
            // own language is used, ru for я, and de is not taken even for a Latin letter.
            Assert.Equal("es", LanguageRecognizer.GetCultureName("ñandú", "ES"));
            Assert.Equal("pl", LanguageRecognizer.GetCultureName("apple", "pl"));
            Assert.Equal("ru", LanguageRecognizer.GetCultureName("яблоко", "pl"));
            Assert.Equal("en", LanguageRecognizer.GetCultureName("apple", "de"));
        }
    }
}
