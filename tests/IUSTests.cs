/*
 * Exercises the identity integrator and the lower-level IUSWrapperUnit against a local identity
 * server that also records each request. Every test gets a fresh profile folder of JSON and INI
 * files named by PROFILEINFO_FOLDER, a settings file pointing the service at the server's port,
 * and a cleared static integrator, all undone in Dispose. Before setOAuthToken the integrator
 * reads user and company from the profile; once signed in it reads and writes through the service,
 * and writing also depends on UserPermission in Profile.ini or on the upgrade flow. IUSWrapperUnit
 * calls the service directly and is used to create, change and inspect realms around the
 * integrator calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using IUSIntegrator;
using IUSService;
using IUSWrapper;
using QuickBooksInfoLib;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The company and user sync against the identity service stand-in and the profile stand-in,
    /// both fresh for each test.
    /// </summary>
    public class IUSTests : IDisposable
    {
        /// <summary>
        /// A new folder per test, since xUnit makes a new class instance for each one.
        /// </summary>
        private readonly string _profile = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"));
        private readonly RecordingServer _server;
        /// <summary>
        /// The same four keys in the two shapes the APIs take, OAuthCredential for the integrator
        /// and OAuthToken for IUSWrapperUnit; they match the keys the server is built with, and a
        /// changed secret is refused with Unauthorized.
        /// </summary>
        private readonly OAuthCredential _credential = new OAuthCredential { ConsumerKey = "ck", ConsumerKeySecret = "cs", AccessKey = "at", AccessKeySecret = "as" };
        private readonly OAuthToken _token = new OAuthToken { ConsumerKey = "ck", ConsumerSecret = "cs", AccessToken = "at", AccessSecret = "as" };

        public IUSTests()
        {
            Directory.CreateDirectory(_profile);
            Environment.SetEnvironmentVariable("PROFILEINFO_FOLDER", _profile);
            Write("UserInfo.json", "{'userName':'pat','Email':'pat@example.com','FirstName':'Pat','LastName':'Lee'}");
            // RealmId is empty, so an offline read takes the realm id from RealmUsedForSetup in
            // Profile.ini when a test writes one; LegalName is read back as companyRealmName.
            Write("CompanyInfo.json", "{'RealmId':'','DisplayName':'Lee Bakery','LegalName':'Lee Bakery LLC','Email':'office@example.com','Website':'example.com'," +
                  "'Address':{'address1':'1 Main St','city':'Springfield','state':'IL','country':'US','Zip':'62701'}," +
                  "'CompanyAddress':{'AddressLine1':'2 Side St','Country':'US'},'Phone':{'FullNumber':'217-555-0100'},'Fax':{'FullNumber':'217-555-0101'}}");
            Write("InstallationInfo.json", "{'VersionYear':'2026','Release':'R1','NoOfUsers':'1'}");
            Write("BankAccountsInfo.json", "{'BankAccounts':[]}");
            // UserPermission=true lets the integrator write online; tests that need another value
            // overwrite this file.
            Write("Profile.ini", "UserPermission=true");

            int port = FreePort.Next();
            _server = new RecordingServer(port);
            // Points the service address at this test's server; Dispose deletes the file again.
            File.WriteAllText(ManagedCommonTests.SettingsPath, "IUS=http://127.0.0.1:" + port);

            ForgetIntegrator();
        }

        // The stand-in, keeping the method and URL of each request it gets.
        private class RecordingServer : IUSServer
        {
            /// <summary>
            /// Each entry is the HTTP method and raw URL joined by a space, for example "POST
            /// /v1/users/me/realms?".
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public RecordingServer(int port) : base(port, "ck", "cs", "at", "as", "pat", "secret")
            {
            }

            protected override void Handle(HttpListenerContext context)
            {
                Requests.Add(context.Request.HttpMethod + " " + context.Request.RawUrl);
                // Recording comes first, so requests the base handler answers with an error are
                // listed too.
                base.Handle(context);
            }
        }

        public void Dispose()
        {
            _server.Dispose();
            File.Delete(ManagedCommonTests.SettingsPath);
            Directory.Delete(_profile, true);
        }

        // The integrator is one per process; each test starts from a new one.
        private static void ForgetIntegrator()
        {
            typeof(IUSIntegratorClass).GetField("m_iusIntegrator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private void Write(string file, string json)
        {
            File.WriteAllText(Path.Combine(_profile, file), json.Replace('\'', '"'));
        }

        private IUSIntegratorClass SignedIn(bool upgradeFlow = false)
        {
            // A test that needs a different flag clears the static integrator first, as
            // OnlyAnAdminOrTheUpgradeFlowMayWriteOnline does.
            IUSIntegratorClass integrator = IUSIntegratorClass.CreateIUSIntegrator(upgradeFlow);
            // Setting the token is what moves reads from the profile files to the service.
            integrator.setOAuthToken(_credential);
            return integrator;
        }

        [Fact]
        public void UserIsReadFromTheProfileOfflineAndFromTheServiceOnline()
        {
            // No token is set, so the user comes from UserInfo.json.
            User offline = IUSIntegratorClass.CreateIUSIntegrator(false).ReadUserInfo();
            Assert.Equal("Pat", offline.fullName[0].givenName);
            Assert.Equal("Lee", offline.fullName[0].suffix);
            Assert.Equal("pat@example.com", offline.email.address);

            // Signed in, the user comes from the server, whose user name is the one given to its
            // constructor.
            Assert.Equal("pat", SignedIn().ReadUserInfo().username);
        }

        [Fact]
        public void UserUpdateGoesOnlineAndSensitiveFieldsNeedTheCurrentPassword()
        {
            IUSIntegratorClass integrator = SignedIn();
            User user = new User { username = "pat.lee", fullName = new[] { new FullName { givenName = "Patricia", surName = "Lee" } } };

            // An empty string means success; with no password the name change is applied but the
            // user name is not.
            Assert.Equal("", integrator.UpdateUserInfo(user, null));
            User online = integrator.ReadUserInfo();
            Assert.Equal("Patricia", online.fullName[0].givenName);
            Assert.Equal("pat", online.username);

            // The user name needs the current password: a wrong one returns this message instead
            // of throwing, and the right one applies it.
            Assert.Equal("The current password is not correct", integrator.UpdateUserInfo(user, "wrong"));
            Assert.Equal("", integrator.UpdateUserInfo(user, "secret"));
            Assert.Equal("pat.lee", integrator.ReadUserInfo().username);
        }

        [Fact]
        public void CompanyIsReadFromTheProfileWithTheStoredOnlineIds()
        {
            // RealmUsedForSetup gives the realm id, and DBPrefs.ini holds the online ids of phone,
            // fax and addresses.
            Write("Profile.ini", "UserPermission=true\nRealmUsedForSetup=4711");
            Write("DBPrefs.ini", "PhoneID=11\nFaxID=0\nLegalAddressID=12");

            IRealm company = IUSIntegratorClass.CreateIUSIntegrator(false).ReadCompanyInfo(false);

            Assert.Equal("4711", company.realmId);
            Assert.Equal("Lee Bakery", company.companyDisplayName);
            Assert.Equal("Springfield", company.LegalAddress.city);
            Assert.Equal("11", company.PhoneID);
            // FaxID=0 reads as null, the same as CompanyAddressID, which is absent from the file.
            Assert.Null(company.FaxID);
            Assert.Equal("12", company.LegalAddressID);
            Assert.Null(company.CompanyAddressID);
        }

        [Fact]
        public void CreatedRealmIdsAreStoredInTheCompanyPreferences()
        {
            IUSIntegratorClass integrator = SignedIn();
            IRealm company = integrator.ReadCompanyInfo(false);

            // CreateRealm creates the realm online and writes the new ids back through the ref
            // parameter as well as into DBPrefs.ini.
            integrator.CreateRealm(ref company);

            Realm online = new IUSWrapperUnit(_token).GetRealmInfo(company.realmId);
            // The profile phone is sent as +1, a space, and its digits without dashes.
            Assert.Equal("+1 2175550100", online.phone[0].phoneNumber);
            ProfileInfo prefs = new ProfileInfo();
            // Phones are stored phone then fax, addresses legal then company address, and each id
            // lands under its own DBPrefs key.
            Assert.Equal(online.phone[0].id, prefs.get_DBPrefsvalueforKey("PhoneID"));
            Assert.Equal(online.phone[1].id, prefs.get_DBPrefsvalueforKey("FaxID"));
            Assert.Equal(online.address[0].id, prefs.get_DBPrefsvalueforKey("LegalAddressID"));
            Assert.Equal(online.address[1].id, prefs.get_DBPrefsvalueforKey("CompanyAddressID"));
            Assert.Equal(online.address[1].id, company.CompanyAddressID);
        }

        [Fact]
        public void SyncPushesOnlyWhenTheLocalCompanyChanged()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            string realmId = unit.CreateRealm(new Realm { displayName = new[] { "New company" } }).realmId;
            IUSIntegratorClass integrator = SignedIn();

            // The first sync finds the local company not yet pushed and overwrites the realm's
            // display name with the profile's.
            integrator.SyncDataToCloud(realmId, null);
            Assert.Equal("Lee Bakery", unit.GetRealmInfo(realmId).displayName[0]);

            unit.UpdateRealm(new Realm { realmId = realmId, displayName = new[] { "Renamed online" } });
            // Nothing changed locally since the last push, so the second sync leaves the online
            // rename in place.
            integrator.SyncDataToCloud(realmId, null);
            Assert.Equal("Renamed online", unit.GetRealmInfo(realmId).displayName[0]);
        }

        [Fact]
        public void SyncWithoutARealmIdLeavesTheCompanyToPushLater()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            string realmId = unit.CreateRealm(new Realm { displayName = new[] { "New company" } }).realmId;
            IUSIntegratorClass integrator = SignedIn();

            // A sync with an empty realm id pushes nothing and still leaves the company to push,
            // so the next sync with a real id sends it.
            integrator.SyncDataToCloud("", null);
            integrator.SyncDataToCloud(realmId, null);
            Assert.Equal("Lee Bakery", unit.GetRealmInfo(realmId).displayName[0]);
        }

        [Fact]
        public void ARealmWithNoEmailPhoneOrAddressIsReadAndUpdated()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            string realmId = unit.CreateRealm(new Realm { displayName = new[] { "New company" } }).realmId;
            Write("Profile.ini", "UserPermission=true\nRealmUsedForSetup=" + realmId);
            IUSIntegratorClass integrator = SignedIn();

            // With true the company is read from the service by the realm id in Profile.ini; a
            // realm holding only a display name gives null email and legal address rather than
            // failing.
            IRealm online = integrator.ReadCompanyInfo(true);
            Assert.Equal("New company", online.companyDisplayName);
            Assert.Null(online.email);
            Assert.Null(online.LegalAddress);

            online.phoneNumber = "+1 555-0100"; // too few digits: left out
            integrator.UpdateCompanyInfo(ref online);
            Assert.Null(unit.GetRealmInfo(realmId).phone);

            // A company address alone is still stored second in the realm's address list, the
            // place company addresses take.
            online.CompanyAddress = new IRCompanyAddress { AddressLine1 = "2 Side St" };
            integrator.UpdateCompanyInfo(ref online);
            Assert.Equal("2 Side St", unit.GetRealmInfo(realmId).address[1].address1);
        }

        [Fact]
        public void CompanyUpdateIsWrittenToTheProfileThenPushed()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            string realmId = unit.CreateRealm(new Realm { displayName = new[] { "New company" } }).realmId;
            IUSIntegratorClass integrator = SignedIn();
            IRealm company = integrator.ReadCompanyInfo(false);
            company.realmId = realmId;
            // The changes are made on the offline copy, with the realm id set so the update has an
            // online target.
            company.companyDisplayName = "Lee Bakery and Cafe";
            company.LegalAddress.city = "Chicago";

            // The change is written to the profile files and then sent to the service.
            integrator.UpdateCompanyInfo(ref company);

            IRealm stored = integrator.ReadCompanyInfo(false);
            Assert.Equal(realmId, stored.realmId);
            Assert.Equal("Lee Bakery and Cafe", stored.companyDisplayName);
            Assert.Equal("Chicago", stored.LegalAddress.city);
            // The legal name is untouched by the update and still reads as companyRealmName.
            Assert.Equal("Lee Bakery LLC", stored.companyRealmName);
            IRealm online = integrator.ReadCompanyInfo(true);
            Assert.Equal("Lee Bakery and Cafe", online.companyDisplayName);
            Assert.Equal("Chicago", online.LegalAddress.city);
            // The legal address id made online is saved locally, so the offline and online reads
            // agree on it.
            Assert.Equal(online.LegalAddressID, stored.LegalAddressID);
        }

        [Fact]
        public void OnlyAnAdminOrTheUpgradeFlowMayWriteOnline()
        {
            // Without UserPermission the signed-in integrator may not write, and ReadUserInfo
            // returns the same name fields as the offline read in the first test.
            Write("Profile.ini", "UserPermission=false");
            IUSIntegratorClass integrator = SignedIn();
            Assert.False(integrator.CanWriteToIUSServer());
            Assert.Equal("Lee", integrator.ReadUserInfo().fullName[0].suffix);

            // The integrator is kept per process, so it is cleared before asking for one with the
            // upgrade flow.
            ForgetIntegrator();
            Assert.True(SignedIn(upgradeFlow: true).CanWriteToIUSServer());
        }

        [Fact]
        public void UnknownRealmGivesIUSIntegratorException()
        {
            Write("Profile.ini", "UserPermission=true\nRealmUsedForSetup=999");

            // The service answers 404 for the unknown realm, and the integrator throws
            // IUSIntegratorException carrying that status.
            IUSIntegratorException error = Assert.Throws<IUSIntegratorException>(() => SignedIn().ReadCompanyInfo(true));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        }

        [Fact]
        public void AnEmailWithNoValuesIsNotSentAndTheRealmIsCreatedAtThePlainAddress()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            // An Email object with no values is left out of the request, so the created realm has
            // none.
            Realm created = unit.CreateRealm(new Realm { displayName = new[] { "Lee Bakery" }, email = new Email() });
            Assert.Null(created.email);
            // List.Contains compares whole entries, so this checks the create call went to exactly
            // this path with an empty query string.
            Assert.Contains("POST /v1/users/me/realms?", _server.Requests);

            // The same holds for a user update: the empty Email is not sent.
            unit.UpdateUserInfo(new User { username = "pat", email = new Email() }, "secret");
            Assert.Null(unit.GetUserInfo().email);
        }

        [Fact]
        public void AServiceThatCannotBeReachedComesBackAsAnError()
        {
            // The settings now name a port from FreePort.Next that the server does not listen on;
            // the wrapper throws, while the integrator's UpdateUserInfo turns the failure into a
            // non-empty message.
            File.WriteAllText(ManagedCommonTests.SettingsPath, "IUS=http://127.0.0.1:" + FreePort.Next());

            Assert.Throws<IUSWrapperException>(() => new IUSWrapperUnit(_token).GetRealmInfo("1001"));
            Assert.NotEqual("", SignedIn().UpdateUserInfo(new User { displayName = new[] { "Pat" } }, null));
        }

        [Fact]
        public void RealmsAreListedAndServiceErrorsComeBackAsIUSWrapperException()
        {
            IUSWrapperUnit unit = new IUSWrapperUnit(_token);
            Realm created = unit.CreateRealm(new Realm { realmType = "COMPANY", displayName = new[] { "Lee Bakery" } });
            unit.CreateRealm(new Realm { realmType = "PERSONAL", displayName = new[] { "Pat" } });

            // The filtered list returns only the COMPANY realm; the PERSONAL one is left out.
            RealmInfo[] realms = unit.GetRealmsList("COMPANY", null, null, null).realm;
            Assert.Equal(created.realmId, Assert.Single(realms).realmId);
            Assert.Equal("Lee Bakery", realms[0].displayName[0]);

            // Service errors keep their HTTP status on IUSWrapperException: 404 for an unknown
            // realm, 401 when the consumer secret differs from the server's.
            Assert.Equal(HttpStatusCode.NotFound, Assert.Throws<IUSWrapperException>(() => unit.GetRealmInfo("999")).StatusCode);
            IUSWrapperUnit badSecret = new IUSWrapperUnit(new OAuthToken { ConsumerKey = "ck", ConsumerSecret = "other", AccessToken = "at", AccessSecret = "as" });
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<IUSWrapperException>(() => badSecret.GetUserInfo()).StatusCode);
        }
    }
}
