/*
 * Runs the data layer against a RenmeVioServer process on the port named by the config's client
 * endpoints, with DataManager's data folder redirected to a temporary directory. StandInServer is
 * the class fixture: it points XDG_CONFIG_HOME at that directory, starts the server and waits for
 * its ready line, and on disposal kills the server, restores the variable and deletes the
 * directory. The tests share DataManager's static state, so most of them begin with
 * NewInstallation. InBackground waits for background commits and updates to finish, and calls that
 * fail under Mono on WPF-dependent types go through UpToWpfViews.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using System.Web.Security;
using System.Xml.Linq;
using RenmeVio.Core;
using RenmeVio.Data;
using RenmeVio.Data.Events;
using RenmeVio.Data.Exceptions;
using RenmeVio.LORRAVAN;
using Xunit;

namespace RenmeVio.Tests
{
    /// <summary>
    /// The stand-in server (stubs/RenmeVioServer, built with the tests) on the port that the test
    /// config's client endpoints name, with a fresh store; and the program's data folder moved to
    /// a temporary one (Mono takes ApplicationData from XDG_CONFIG_HOME).
    /// </summary>
    public class StandInServer : IDisposable
    {
        /// <summary>
        /// One directory per fixture, named from a fresh Guid. Both the server's store file and the
        /// program's data folder live in it, so Dispose removes everything with one Delete.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "RenmeVioDataTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put back the process's own
        /// value, null included.
        /// </summary>
        private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly int _port;
        private Process _server;

        /// <summary>
        /// The RenmeVio folder under _temp, which is where the program's data folder ends up once
        /// the variable points at _temp.
        /// </summary>
        public string DataDir { get { return Path.Combine(_temp, "RenmeVio"); } }
        public string StoreFile { get { return Path.Combine(_temp, "store.xml"); } }

        public StandInServer()
        {
            // Set first, so every later data-folder lookup by DataManager resolves under _temp.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _temp);
            // Mono's WCF finds a contract type by scanning the types of every loaded assembly. After a
            // RenmeVio.Core type (WPF fields) has failed to load, the first such scan fails; later
            // ones skip that assembly. So clients are made here until one is made.
            for (int i = 0; i < 10; i++)
            {
                // The client is aborted as soon as it is made, because only a successful creation
                // matters here. At most ten attempts are made; after that the constructor carries
                // on regardless.
                try
                {
                    RenmeVio.Communication.WCFClient.WCFClient.GetRegisterClient().Abort();
                    break;
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
            // The server is given the port of the first client endpoint, so it listens where the
            // program's clients will connect.
            ClientSection clients = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            _port = clients.Endpoints[0].Address.Port;
            Start();
        }

        public void Start()
        {
            // Binding and releasing the port makes Start fail at once, before any process is
            // launched, if the port is still taken.
            TcpListener probe = new TcpListener(IPAddress.Loopback, _port);
            probe.Start();
            probe.Stop();
            // Goes four levels up from the test output folder, then into the server's bin folder
            // with the same last two folder names. For example, a bin of root/tests/bin/Debug/x
            // gives root/stubs/RenmeVioServer/bin/Debug/x/RenmeVioServer.exe.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            string exe = Path.GetFullPath(Path.Combine(bin, "../../../../stubs/RenmeVioServer/bin",
                Path.GetFileName(Path.GetDirectoryName(bin)), Path.GetFileName(bin), "RenmeVioServer.exe"));
            // The store path is quoted so that a temporary path containing spaces stays a single
            // argument.
            string args = string.Format("--port {0} --data \"{1}\"", _port, StoreFile);
            // Under Mono the server runs through the mono command, with the quoted executable path
            // placed before the arguments.
            bool mono = Type.GetType("Mono.Runtime") != null;
            // Standard output is redirected so the ready line can be read, which requires
            // UseShellExecute to be off.
            _server = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args)
                { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            // Blocks until a line starting with "listening on" appears. If the process exits
            // first, ReadLine returns null and the assertion fails instead of hanging.
            while ((line = _server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on")) { }
            Assert.NotNull(line);
            // Copied to a local so the drain thread keeps reading this process even after a later
            // Start replaces _server.
            Process server = _server;
            // The remaining output is drained on a background thread so the server never blocks on
            // a full pipe, and this thread cannot keep the test process alive.
            new Thread(() => server.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            // Waits for the exit after the kill, so the process is gone before a later Start
            // probes the port.
            _server.Kill();
            _server.WaitForExit();
        }

        public void Dispose()
        {
            // Stops the server before deleting the directory that holds its store file.
            Stop();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
            Directory.Delete(_temp, true);
        }
    }

    public class DataTests : IClassFixture<StandInServer>
    {
        /// <summary>
        /// Fixed ids the assertions compare against: World is the location returned for Guid.Empty,
        /// and Warsaw's parent is named Poland.
        /// </summary>
        static readonly Guid World = new Guid("1c000000-0000-0000-0000-000000000001");
        static readonly Guid Warsaw = new Guid("1c000000-0000-0000-0000-000000000004");
        static readonly Guid English = new Guid("1a000000-0000-0000-0000-000000000001");
        static readonly Guid Google = new Guid("5e000000-0000-0000-0000-000000000001");
        const string DraneMexSkin = "0a241fb2-6422-4a4b-88af-4703b7006aff";
        static readonly Guid Polish = new Guid("1a000000-0000-0000-0000-000000000003");
        static readonly Guid Wikipedia = new Guid("5c000000-0000-0000-0000-000000000001");
        static readonly Guid Onet = new Guid("5c000000-0000-0000-0000-000000000005");
        static readonly CultureInfo PolishCulture = new CultureInfo("pl");

        readonly StandInServer _server;

        public DataTests(StandInServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Under Mono, building the Shortcut and SearchProvider views fails (those classes have WPF
        /// fields); all that the call does before that has been done.
        /// </summary>
        static void UpToWpfViews(Action call)
        {
            // Swallows only a TypeLoadException, either direct or as the inner exception, and only
            // under Mono. Any other failure, and any failure on .NET, still fails the test.
            try
            {
                call();
            }
            catch (Exception e) when (Type.GetType("Mono.Runtime") != null && (e is TypeLoadException || e.InnerException is TypeLoadException))
            {
            }
        }

        static void InBackground(Action start)
        {
            // The handler is attached before start runs, so a WorkFinished raised before start
            // returns is not missed. It is detached in finally so later events never touch this
            // event after it is disposed.
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                EventHandler finished = (s, e) => done.Set();
                DataManager.WorkFinished += finished;
                try
                {
                    start();
                    // Waits up to 60 seconds; a timeout fails the test instead of hanging it.
                    Assert.True(done.WaitOne(60000));
                }
                finally
                {
                    DataManager.WorkFinished -= finished;
                }
            }
        }

        /// <summary>
        /// Starts as a newly installed program: no data file, signed out, then registered.
        /// </summary>
        void NewInstallation()
        {
            // Signing out, deleting the data folder and checking the storages leaves DataManager
            // unregistered, with nothing carried over from earlier tests. RegisterApplication must
            // then succeed and give a non-empty owner id.
            UpToWpfViews(DataManager.PerformLogout);
            if (Directory.Exists(_server.DataDir))
                Directory.Delete(_server.DataDir, true);
            UpToWpfViews(DataManager.CheckDataStorages);
            Assert.False(DataManager.IsRegistered);
            Assert.Equal(RegistrationResult.Succeed, DataManager.RegisterApplication());
            Assert.True(DataManager.IsRegistered);
            Assert.NotEqual(Guid.Empty, DataManager.InstallationOwnerID);
        }

        static User NewAccount()
        {
            // Eight hex characters of a new Guid give a name the server's shared store has not
            // seen yet. The returned User carries only the name and password, ready to pass to
            // PerformLogin.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DataManager.TryCreateNewUser(name, "secret", name + "@example.com", Warsaw, PolishCulture);
            return new User(name) { Password = "secret" };
        }

        [Fact]
        public void DataFileIsLoadedAgainAndFromTheBackupWhenTheMainFileIsDamaged()
        {
            NewInstallation();
            Guid owner = DataManager.InstallationOwnerID;
            int failures = 0;
            EventHandler failed = (s, e) => failures++;
            DataManager.DataFileReadFailed += failed;
            try
            {
                // Reading an intact data file again keeps the same owner.
                UpToWpfViews(DataManager.CheckDataStorages);
                Assert.Equal(owner, DataManager.InstallationOwnerID);

                // A damaged Data.dat is quietly replaced by reading Data.bak: the owner stays the
                // same and DataFileReadFailed is not raised.
                File.WriteAllText(Path.Combine(_server.DataDir, "Data.dat"), "damaged");
                UpToWpfViews(DataManager.CheckDataStorages);
                Assert.Equal(owner, DataManager.InstallationOwnerID);
                Assert.Equal(0, failures);

                // With Data.dat removed, the backup is still used without raising the event.
                File.Delete(Path.Combine(_server.DataDir, "Data.dat"));
                UpToWpfViews(DataManager.CheckDataStorages);
                Assert.Equal(owner, DataManager.InstallationOwnerID);
                Assert.Equal(0, failures);

                // Only when both the main file and the backup are unreadable is DataFileReadFailed
                // raised, once, and the installation then counts as unregistered.
                File.WriteAllText(Path.Combine(_server.DataDir, "Data.bak"), "damaged");
                UpToWpfViews(DataManager.CheckDataStorages);
                Assert.Equal(1, failures);
                Assert.False(DataManager.IsRegistered);
            }
            finally
            {
                DataManager.DataFileReadFailed -= failed;
            }
        }

        [Fact]
        public void AFirstStartHasTheInitialDataBeforeAnyUpdate()
        {
            // The same start as NewInstallation but without registering, so the data comes only
            // from the initial source.
            UpToWpfViews(DataManager.PerformLogout);
            if (Directory.Exists(_server.DataDir))
                Directory.Delete(_server.DataDir, true);
            // What the desktop program does when no data file can be read.
            EventHandler restore = (s, e) => Infrastructure.RestoreDataFromInitialSource();
            // With no data file to read, CheckDataStorages raises DataFileReadFailed, and this
            // handler restores the initial data in response.
            DataManager.DataFileReadFailed += restore;
            try
            {
                UpToWpfViews(DataManager.CheckDataStorages);
            }
            finally
            {
                DataManager.DataFileReadFailed -= restore;
            }
            Assert.False(DataManager.IsRegistered);
            // The initial data holds three languages, en, pl and ru, compared here in sorted
            // order.
            Assert.Equal(new[] { "en", "pl", "ru" }, DataManager.Languages.Select(l => l.Culture.Name).OrderBy(n => n));
            // The bar's location while none is chosen: the root, here a real one.
            Assert.Equal(World, LocationManager.GetLocation(Guid.Empty).Id);
            Assert.Equal("Poland", LocationManager.GetLocation(Warsaw).Parent.Name);
            // The loaded storage has English as its default language and exactly one default
            // search provider, the one with id Google.
            DataStorage data = DataStorage.Load();
            Assert.Equal(English, data.DefaultLanguageID);
            Assert.Equal(new[] { Google }, data.SearchProvidersList.Where(p => p.SearchProvidersDefault).Select(p => p.ObjectID));
        }

        [Fact]
        public void ARegisteredInstallationIsOfferedTheDraneMexSkin()
        {
            NewInstallation();
            // Resources/SkinUsers.xml, as the desktop program reads it.
            XElement skinUsers = XElement.Load(new ResourceManager("RenmeVio.g", typeof(TorroRo.Settings.UserSettings).Assembly).GetStream("resources/skinusers.xml"));
            // Single fails if the new owner id is missing or listed twice. The owner's entry must
            // list the skin id among its children.
            XElement owner = skinUsers.Elements().Single(o => (Guid)o.Attribute("id") == DataManager.InstallationOwnerID);
            Assert.Contains(owner.Elements(), skin => (string)skin.Attribute("id") == DraneMexSkin);
        }

        [Fact]
        public void AnAccountIsCreatedOnceAndSigningInChecksItsPassword()
        {
            NewInstallation();
            User user = NewAccount();
            // The same name with a different e-mail, so only the name clashes and the status must
            // be DuplicateUserName.
            UserCreateException duplicate = Assert.Throws<UserCreateException>(() =>
                DataManager.TryCreateNewUser(user.UserName, "other", "other." + user.UserName + "@example.com", Warsaw, PolishCulture));
            Assert.Equal(MembershipCreateStatus.DuplicateUserName, duplicate.Status);
            // A wrong password and an unknown name give two different exception types.
            Assert.Throws<WrongUserNameOrPasswordException>(() => DataManager.PerformLogin(new User(user.UserName) { Password = "wrong" }));
            Assert.Throws<UnexistingUserNameException>(() => DataManager.PerformLogin(new User("nobody") { Password = "secret" }));
        }

        [Fact]
        public void UserObjectsGoToTheServerAndUpdatesBringThemWithTheCommonDataToEachInstallation()
        {
            NewInstallation();
            User user = NewAccount();
            UpToWpfViews(() => DataManager.PerformLogin(user));
            // Signing in fills the User's Id and default location from the account, which was
            // created with Warsaw.
            Assert.NotEqual(Guid.Empty, user.Id);
            Assert.Equal(Warsaw, user.DefaultLocationId);
            Banner banner = new Banner { Id = Guid.NewGuid(), Url = "http://mine.example/", ToolTip = "Mine", ImageData = new byte[] { 1, 2, 3 }, DisplaySeconds = 5 };
            DataManager.AddBanner(banner);
            // The commit sends the new banner to the server. The data file is then copied aside as
            // the first installation's state, taken before the banner changes.
            InBackground(DataManager.PerformBackgroundCommit);
            // _temp/first.dat sits outside DataDir, so it survives the folder deletion done by
            // NewInstallation.
            string firstInstallation = Path.Combine(_server.DataDir, "..", "first.dat");
            File.Copy(Path.Combine(_server.DataDir, "Data.dat"), firstInstallation, true);

            // A second installation gets the banner, and the common data of its location and language.
            NewInstallation();
            UpToWpfViews(() => DataManager.PerformLogin(new User(user.UserName) { Password = "secret" }));
            UpToWpfViews(() => DataManager.SetCurrentLocation(Warsaw));
            UpToWpfViews(() => DataManager.SetCurrentLanguage(Polish));
            List<Guid> newLinks = null;
            // Records the ids that the update reports as new common shortcuts.
            CommonShortcutsUpdatedEventHandler announced = e => newLinks = e.IDs;
            DataManager.CommonShortcutsUpdated += announced;
            try
            {
                InBackground(DataManager.PerformBackgroundUpdateIfNeeded);
            }
            finally
            {
                DataManager.CommonShortcutsUpdated -= announced;
            }
            // For Warsaw and Polish, the new common shortcuts are Wikipedia and Onet, compared
            // sorted by id.
            Assert.Equal(new[] { Wikipedia, Onet }, newLinks.OrderBy(id => id));
            DataStorage saved = DataStorage.Load();
            // The saved banner's UserCreate is the account's id, so the server keeps a record of
            // which user created it.
            Assert.Equal(user.Id, saved.GetBanner(banner.Id).UserCreate);
            Assert.Equal(3, saved.LanguagesList.Count);
            Assert.Contains(DataManager.Banners, b => b.Id == banner.Id && b.Url == "http://mine.example/");
            Assert.Equal("Poland", LocationManager.GetLocation(Warsaw).Parent.Name);

            // It changes the banner; the first installation's next update takes the newer one.
            banner.Url = "http://changed.example/";
            // The second installation commits the change. The first installation's copied file is
            // then put back and read, so its state predates the change.
            DataManager.ModifyBanner(banner);
            InBackground(DataManager.PerformBackgroundCommit);
            File.Copy(firstInstallation, Path.Combine(_server.DataDir, "Data.dat"), true);
            UpToWpfViews(DataManager.CheckDataStorages);
            UpToWpfViews(() => DataManager.PerformLogin(new User(user.UserName) { Password = "secret" }));
            // Before updating, the first installation still has the old Url;
            // PerformBackgroundUpdate then brings in the newer one.
            Assert.Equal("http://mine.example/", DataManager.Banners.Single(b => b.Id == banner.Id).Url);
            InBackground(DataManager.PerformBackgroundUpdate);
            Assert.Equal("http://changed.example/", DataManager.Banners.Single(b => b.Id == banner.Id).Url);
        }

        [Fact]
        public void WithoutTheServerTheHostVerifiesASignInAgainstTheStoredAccount()
        {
            NewInstallation();
            User user = NewAccount();
            UpToWpfViews(() => DataManager.PerformLogin(user));
            // With the server stopped, every call to it fails with EndpointNotFoundException.
            _server.Stop();
            VerifyUserEventHandler verify = (s, e) => e.IsVerified = e.Password == "secret";
            try
            {
                // Without a VerifyUser handler, an unreachable server makes the sign-in fail.
                Assert.Throws<EndpointNotFoundException>(() => DataManager.PerformLogin(new User(user.UserName) { Password = "secret" }));
                // The handler accepts only the password secret. With it, the sign-in succeeds
                // offline and gives the stored account's id, while a wrong password still ends in
                // the endpoint error.
                DataManager.VerifyUser += verify;
                User offline = new User(user.UserName) { Password = "secret" };
                UpToWpfViews(() => DataManager.PerformLogin(offline));
                Assert.Equal(user.Id, offline.Id);
                Assert.Throws<EndpointNotFoundException>(() => DataManager.PerformLogin(new User(user.UserName) { Password = "wrong" }));
                // Registration has no offline path and reports ServerInaccessible.
                Assert.Equal(RegistrationResult.ServerInaccessible, DataManager.RegisterApplication());
            }
            finally
            {
                DataManager.VerifyUser -= verify;
                // Restarts the server whatever the outcome, because the later tests share this
                // fixture.
                _server.Start();
            }
        }

        [Fact]
        public void StatisticsReachTheServer()
        {
            NewInstallation();
            Guid provider = Guid.NewGuid();
            // A fresh provider id makes this test's record easy to find in the store file, which
            // older records also fill.
            Statistics.SearchQueryExecuted("cats", provider);
            // Polls up to 100 times at 100 ms intervals, about ten seconds, and stops early once
            // the provider id appears. If it never appears, the assertions below fail.
            for (int i = 0; i < 100 && !(File.Exists(_server.StoreFile) && File.ReadAllText(_server.StoreFile).Contains(provider.ToString())); i++)
                Thread.Sleep(100);
            string store = File.ReadAllText(_server.StoreFile);
            // The record is stored as XML with the type UserSearchQuery and the query text as its
            // data.
            Assert.Contains("<TypeID>UserSearchQuery</TypeID>", store);
            Assert.Contains("<Data>cats</Data>", store);
        }
    }
}
