using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using HBUI.ViewModel;
using InProductRegistration;
using IPPService;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.MyApplications.ViewModel;
using LeftNavigationPane.Utils;
using RegistrationService;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// HomeBase's login context, the My Apps states and the IPP app commands against the core, the
    /// sign-in service and the app services stand-ins, all fresh for each test.
    /// </summary>
    public class HomeBaseTests : IDisposable
    {
        /// <summary>
        /// One subscribed app, with realm r1, and one recommended app, m2. The app list test later
        /// drops the RealmId element to make the list differ.
        /// </summary>
        private const string AppList =
            "<AppListResponse xmlns='http://desktop.api.example/api/v1'>" +
            "<SubscribedApps><App><MasterAppId>m1</MasterAppId><AppId>a1</AppId><AppName>Payments Plus</AppName><RealmId>r1</RealmId></App></SubscribedApps>" +
            "<RecoApps><App><MasterAppId>m2</MasterAppId><AppName>Time Sheets</AppName></App></RecoApps></AppListResponse>";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "homebase-" + Guid.NewGuid().ToString("N"));
        private readonly string _qim, _appList;
        private readonly int _port = FreePort.Next();
        /// <summary>
        /// The company info test expects QBInstallDate=30 days to come back as "You have 30 days
        /// left to".
        /// </summary>
        private readonly CoreStandIn _core = new CoreStandIn("QBInstallDate=30 days");
        private readonly IPPServer _ipp;

        public HomeBaseTests()
        {
            Directory.CreateDirectory(_dir);
            _qim = Path.Combine(_dir, "QIM.ini");
            _appList = Path.Combine(_dir, "AppList.xml");
            File.WriteAllText(_appList, AppList);
            // SignedIn=false makes each test start signed out. The consumer and access keys match
            // those the IPPServer is started with, so signed requests verify until a test appends
            // a wrong AccessSecret.
            SignInService("Started=true", "SignedIn=false", "UserName=pat", "FirstName=Pat", "LastName=Lee", "IsAdmin=true", "RealmId=r0",
                          "OpaqueToken=o1", "ConsumerKey=ck", "ConsumerSecret=cs", "AccessToken=at", "AccessSecret=as");
            Environment.SetEnvironmentVariable("QIM_SETTINGS", _qim);
            _ipp = new IPPServer(_port, "ck", "cs", "at", "as", _appList);
            string ipp = "http://127.0.0.1:" + _port;
            // These settings send app list, token, hydration and tracking calls to the local
            // server. The file is shared by path with ManagedCommonTests and is deleted in
            // Dispose, so the next test writes it fresh.
            File.WriteAllLines(ManagedCommonTests.SettingsPath, new[] { "GetAppAPI=" + ipp + "/apps", "GetTokenAPI=" + ipp + "/token",
                "HydrateAPI=" + ipp + "/hydrate?token=", "IAMHydration=" + ipp + "/iam/hydration", "QBTrackAPI=" + ipp + "/track" });
            // The view model is one per process; each test starts from a new one.
            typeof(HomeBaseViewModel).GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            _ipp.Dispose();
            _core.Dispose();
            Environment.SetEnvironmentVariable("QIM_SETTINGS", null);
            File.Delete(ManagedCommonTests.SettingsPath);
            Directory.Delete(_dir, true);
        }

        private void SignInService(params string[] settings)
        {
            WhileTheFileIsFree(() => File.WriteAllLines(_qim, settings));
        }

        /// <summary>
        /// Appends rather than rewrites. The tests expect a key added later to win over an earlier
        /// one, as with IsAdmin=false after IsAdmin=true.
        /// </summary>
        private void AddToSignInService(string setting)
        {
            WhileTheFileIsFree(() => File.AppendAllText(_qim, setting + "\n"));
        }

        private void SignedIn()
        {
            AddToSignInService("SignedIn=true");
        }

        /// <summary>
        /// The app list refresh reads the sign-in file on a background thread, and Mono refuses a
        /// write while it holds the file open: the write is tried again once it has let go.
        /// </summary>
        private static void WhileTheFileIsFree(Action write)
        {
            // Up to 50 tries 10 ms apart, about half a second of waiting. On the 50th try the
            // filter is false, so the IOException escapes and fails the test.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    write();
                    return;
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(10);
                }
            }
        }

        [Fact]
        public void CompanyInfoKeepsNonAsciiTextAndGivesTheLicenceNumber()
        {
            // The text says utf-16 while being a .NET string. The test checks that accented
            // characters survive the parse, that an empty HBEntitlements element gives an empty
            // collection, and that the licence number lands in the static
            // LoginState.licenseNumber.
            HomeBaseViewModel.Instance.SetCompanyInfo("<?xml version=\"1.0\" encoding=\"utf-16\"?><CompanyInfo><CompName>Café Lumière</CompName>" +
                                                      "<QBLicenseNum>1234-5678</QBLicenseNum><HBEntitlements /></CompanyInfo>");

            CompanyInfo company = HomeBaseViewModel.Instance._cmpInfo;
            Assert.Equal("Café Lumière", company.CompName);
            Assert.Empty(company.HBEntitlements);
            Assert.Equal("You have 30 days left to", company.RegisterDays);
            Assert.Equal("1234-5678", LoginState.licenseNumber);
        }
    

        [Fact]
        public void ContextStateFollowsTheSignInServiceAndItsCommands()
        {
            HomeBaseViewModel context = HomeBaseViewModel.Instance;
            // SignedIn=false in the sign-in file gives SignOutState, and the factory returns this
            // same context as the current one.
            Assert.IsType<SignOutState>(context.State);
            Assert.Same(context, LoginStateFactory.GetCurrentContext());

            ((SignOutState)context.State).OnSignInCommandExecuted("From HomeBase");
            Assert.IsType<SignInState>(context.State);
            Assert.Equal(IAMLoginState.LoggedIn, context.State.CurrentState);

            // The profile area signs out through the state it was made with.
            context._stateCommandWrapper._stateVal = context.State;
            // The wrapper is pointed at the current state before its sign-out command runs. The
            // core log must then show event 5 tracked.
            context._stateCommandWrapper.HBSignOutCommand.Execute(null);
            Assert.Equal(IAMLoginState.LoggedOut, context.State.CurrentState);
            Assert.Contains("TrackQBHomeBaseEvents(5)", _core.Log);
        }

        [Fact]
        public void StateManagerReadsTheSignInService()
        {
            LoginStateManager manager = LoginStateFactory.GetStateManager();
            // Each appended key changes the answer. StrongHint gives CallSignInAPI, CatchAll then
            // outranks it, and SignedIn outranks both. A file holding only Started=false gives
            // StartState.
            Assert.Equal(IAMLoginState.LoggedOut, manager.GetCurrentState());
            AddToSignInService("StrongHint=true");
            Assert.Equal(IAMLoginState.CallSignInAPI, manager.GetCurrentState());
            AddToSignInService("CatchAll=true");
            Assert.Equal(IAMLoginState.DirectToCatchAll, manager.GetCurrentState());
            SignedIn();
            Assert.Equal(IAMLoginState.SignIn, manager.GetCurrentState());
            SignInService("Started=false");
            Assert.Equal(IAMLoginState.StartState, manager.GetCurrentState());
        }

        [Fact]
        public void DeferredOperationRunsOnceWhenTheStateIsReached()
        {
            HomeBaseViewModel context = HomeBaseViewModel.Instance;
            int runs = 0;

            // Reaching SignIn runs the operation once. Signing out and in again must not run it a
            // second time; only a new request does.
            context.PerformOperation(() => runs++, IAMLoginState.SignIn);
            Assert.Equal(1, runs);
            Assert.IsType<SignInState>(context.State);

            ((SignInState)context.State).OnSignOutCommandExecuted(null);
            ((SignOutState)context.State).OnSignInCommandExecuted(null);
            Assert.Equal(1, runs);

            context.PerformOperation(() => runs++, IAMLoginState.SignIn);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void ProfileAreaIsToldWhenTheAdminStatusChanges()
        {
            SignedIn();
            StateCommandWrapper profile = new StateCommandWrapper(HomeBaseViewModel.Instance.State);
            Assert.True(profile.IsAdminUser);
            bool told = false;
            // The flag is or-ed so that other property names raised by the refresh do not clear
            // it.
            profile.PropertyChanged += (sender, e) => told |= e.PropertyName == "IsAdminUser";

            AddToSignInService("IsAdmin=false");
            profile.refreshSignedInUserName();
            Assert.False(profile.IsAdminUser);
            Assert.True(told);
        }

        [Fact]
        public void SignInFromOfflineRunsTheCatchAllOverTheCoreWindow()
        {
            HomeBaseViewModel context = HomeBaseViewModel.Instance;
            AddToSignInService("CatchAll=true");
            // Forces the Offline state with CatchAll set. The requested sign-in must go through
            // the core's main window, seen as GetQBMainWindow() in the log, and still run the
            // operation once.
            context.State = LoginStateFactory.GetInstance(context, IAMLoginState.Offline);
            int runs = 0;

            context.PerformOperation(() => runs++, IAMLoginState.SignIn);
            Assert.Contains("GetQBMainWindow()", _core.Log);
            Assert.IsType<SignInState>(context.State);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void AppListFillsTheAppsAndTellsTheContextWhenItChanges()
        {
            HomeBaseViewModel context = HomeBaseViewModel.Instance;
            AutoResetEvent changed = new AutoResetEvent(false);
            bool subscribedChanged = false;
            // The callback comes from the refresh's background thread, so the test waits on an
            // event. The callback's argument says whether the subscribed apps changed.
            context.AppChangeCallBack = isSubscribedAppChanged => { subscribedChanged = isSubscribedAppChanged; changed.Set(); };

            ((SignOutState)context.State).OnSignInCommandExecuted(null);
            Assert.True(changed.WaitOne(10000));
            Assert.True(subscribedChanged);
            Assert.Equal(new[] { "Payments Plus" }, context.State.SubscribedApps.Select(app => app.AppName));
            Assert.Equal(new[] { "m2" }, context.State.RecoApps.Select(app => app.MasterAppId));

            // The refresh timer's reload: only a change is told.
            LoginState.isRefreshMandatory = true;
            // A reload of the same list must raise no callback within a second. Removing the
            // RealmId must then raise one, and the single subscribed app's RealmId becomes null.
            context.State.Refresh();
            Assert.False(changed.WaitOne(1000));
            File.WriteAllText(_appList, AppList.Replace("<RealmId>r1</RealmId>", ""));
            LoginState.isRefreshMandatory = true;
            context.State.Refresh();
            Assert.True(changed.WaitOne(10000));
            Assert.Null(context.State.SubscribedApps.Single().RealmId);
        }

        [Fact]
        public void AppCommandOpensTheHydrateUrlWithATokenFromTheAppServices()
        {
            SignedIn();
            HomeBaseViewModel context = HomeBaseViewModel.Instance;

            // Asks for app m1 in the internal browser. The core log must show a browser command
            // whose hydrate token, the 32 characters after the prefix, was issued by the server
            // for a request carrying appcontext=AppLaunch.
            IPPCommandHelper.InvokeIPPAppCommandHandler("context=AppLaunch&urllaunchtype=INTERNAL_BROWSER&MasterAppId=m1");

            string command = _core.Log.Single(line => line.StartsWith("ExecQBCommand(qbw:browser"));
            string prefix = "ExecQBCommand(qbw:browser?url=http://127.0.0.1:" + _port + "/hydrate?token=";
            Assert.StartsWith(prefix, command);
            string token = command.Substring(prefix.Length, 32);
            Assert.Contains("appcontext=AppLaunch", _ipp.IssuedTokens[token]);
            Assert.EndsWith("&browserSize=fullClient&HideURL=y&unique=y)", command);
        }

        [Fact]
        public void ForcedAuthCommandSignsInFirst()
        {
            HomeBaseViewModel context = HomeBaseViewModel.Instance;

            // The test starts signed out. forceauth=true must bring the context to SignIn before
            // the command opens, and EXTERNAL_BROWSER shows as &external=Y.
            IPPCommandHelper.InvokeIPPAppCommandHandler("context=AccountMgmt&urllaunchtype=EXTERNAL_BROWSER&forceauth=true");

            Assert.Equal(IAMLoginState.SignIn, context.State.CurrentState);
            Assert.Contains(_core.Log, line => line.StartsWith("ExecQBCommand(qbw:browser?url=http://127.0.0.1:" + _port + "/hydrate?token=") && line.EndsWith("&external=Y)"));
        }

        [Fact]
        public void IAMCommandsGetTheHydrationUrlOrOpenThePlainOne()
        {
            SignedIn();
            HomeBaseViewModel context = HomeBaseViewModel.Instance;

            string hydrated = IPPCommandHelper.GetHydrationURLFromIAM("url=https://apps.example/books&hydrationcontext=IAMHydration");
            Assert.StartsWith("http://127.0.0.1:" + _port + "/hydrate?token=", hydrated);
            // The token is everything after the first '=', which is the one in "?token=". The
            // server recorded the target URL it was asked to hydrate.
            Assert.Equal("target_url=https://apps.example/books", _ipp.IssuedTokens[hydrated.Substring(hydrated.IndexOf('=') + 1)]);

            // With redirect=true the plain URL is opened with no token, as a modal external
            // browser.
            IPPCommandHelper.InvokeIPPAppCommandHandler("url=http://apps.example/help&redirect=true&hydrationcontext=IAMHydration");
            Assert.Contains("ExecQBCommand(qbw:browser?url=http://apps.example/help&browserSize=fullClient&HideURL=y&modal=y&external=Y)", _core.Log);

            AddToSignInService("AccessSecret=wrong");
            // A wrong secret makes the server reject the signature, and the helper then gives an
            // empty string.
            Assert.Equal("", IPPCommandHelper.GetHydrationURLFromIAM("url=https://apps.example/books&hydrationcontext=IAMHydration"));
        }

        [Fact]
        public void LicenceServerGivesNoCustomerAccountNumber()
        {
            SignedIn();
            int port = FreePort.Next();
            using (new RegistrationServer(port, "ck", "cs", "at", "as"))
            {
                File.AppendAllText(ManagedCommonTests.SettingsPath, "InProdRegEnv=http://127.0.0.1:" + port + "\n");
                Assert.Equal("", RegisterProduct.GetCAN("1234-5678", "123-456"));

                AddToSignInService("AccessSecret=wrong");
                Assert.Null(RegisterProduct.GetCAN("1234-5678", "123-456"));
            }
        }
    

        [Fact]
        public void AutoFillPicksTheStateAndCountryOfTheAddress()
        {
            // The address's last line, "Springfield, IL 62701", must give state IL and country
            // USA. Cleanup makes Instance build a new form from this company info.
            HomeBaseViewModel.Instance.SetCompanyInfo("<CompanyInfo><CompAddr>1 Main St\nSpringfield, IL 62701</CompAddr></CompanyInfo>");
            CompanyInfoEditViewModel.Cleanup();
            CompanyInfoEditViewModel form = CompanyInfoEditViewModel.Instance;

            form.AutoFillCommand.Execute(null);
            Assert.Equal("IL", form.SelectedState);
            Assert.Equal("USA", form.SelectedCountry);

            // A Canadian address changes the country but, as asserted, leaves the earlier state IL
            // in place.
            form.Address = "12 High St, Toronto, ON, Canada";
            form.AutoFillCommand.Execute(null);
            Assert.Equal("IL", form.SelectedState);
            Assert.Equal("Canada", form.SelectedCountry);
        }
    }
}
