/*
 * Exercises the order screen's view models against a local checks store server, with profile JSON
 * files written to a temp folder that PROFILEINFO_FOLDER points at. The constructor writes the
 * profile, clears the static integrator field and starts the store; Dispose stops the store,
 * resets the variable and deletes the folder, so each test starts clean.
 * IMServicesDetailsViewModel is built against the store's URLs, so the customer lookup and the
 * order summary pricing come from the server. BillingDetailsViewModel steps run with no server at
 * all and are driven through their commands, delegates and validation events.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using ChecksStore;
using HBServiceEngine;
using IMServices;
using IUSIntegrator;
using IUSService;
using IUSWrapper;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Order checks against the checks store stand-in, with the company from the profile stand-in.
    /// IMServiceWrapper does not load here (its base BasicServiceImpl has fields of WPF window
    /// types), so the tests use the URLs it builds from the store's base URL.
    /// </summary>
    public class IMServicesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own uniquely
        /// named profile folder.
        /// </summary>
        private readonly string _profile = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"));
        private readonly ChecksStoreServer _store;

        public IMServicesTests()
        {
            Directory.CreateDirectory(_profile);
            // The variable is process-wide, which is why Dispose resets it to null after the test.
            Environment.SetEnvironmentVariable("PROFILEINFO_FOLDER", _profile);
            Write("UserInfo.json", "{'userName':'pat','Email':'pat@example.com','FirstName':'Pat','LastName':'Lee'}");
            // The company Email here is the address the customer lookup checks: adding it to the
            // store is what turns NewUser false.
            Write("CompanyInfo.json", "{'DisplayName':'Lee Bakery','Email':'office@example.com','Address':{'address1':'1 Main St','city':'Springfield','state':'IL','Zip':'62701'}," +
                  "'CompanyAddress':{},'Phone':{'FullNumber':'217-555-0100'},'Fax':{}}");
            Write("InstallationInfo.json", "{}");
            Write("BankAccountsInfo.json", "{'BankAccounts':[]}");
            // Nulls the static integrator field so a later CreateIUSIntegrator builds a new one
            // from this test's profile instead of reusing one left by an earlier test.
            typeof(IUSIntegratorClass).GetField("m_iusIntegrator", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            int port = FreePort.Next();
            _store = new ChecksStoreServer(port);
        }

        public void Dispose()
        {
            _store.Dispose();
            Environment.SetEnvironmentVariable("PROFILEINFO_FOLDER", null);
            Directory.Delete(_profile, true);
        }

        private void Write(string file, string json)
        {
            File.WriteAllText(Path.Combine(_profile, file), json.Replace('\'', '"'));
        }

        private IMServicesDetailsViewModel ViewModel(BillingDetailsViewModel billing = null)
        {
            // The customer lookup URL goes to the constructor, and NewUser is read straight after
            // construction; the summary URL is only needed by the later InitializeData and
            // GenerateOrderSummary calls, so it is set afterwards.
            var vm = new IMServicesDetailsViewModel(billing ?? new BillingDetailsViewModel(), _store.BaseUrl + "/fsg/xt_FindCustomer.ashx");
            vm.OrderSummaryUrl = _store.BaseUrl + "/fsg/checkout/OrderSummaryHandler.ashx";
            return vm;
        }

        // The app card page for the product, as the store serves it: its Proceed call's ids.
        private string[] AppCardIds(string productId)
        {
            // Fetches the product's app card page and pulls the ids out of its Proceed call text;
            // only the shopper and session ids are returned, in the order InitializeData takes
            // them.
            string page = new WebClient().DownloadString(_store.BaseUrl + "/redirect/redirect.asp?src=home20&pf_id=" + productId);
            Match ids = Regex.Match(page, @"ShopperId:(\w+)\|SessionId:(\w+)\|ImprintId:(\w+)");
            return new[] { ids.Groups[1].Value, ids.Groups[2].Value };
        }

        [Fact]
        public void StoreTellsNewFromExistingCustomers()
        {
            // The store does not know the company email yet, so the view model reports a new user.
            Assert.True(ViewModel().NewUser);

            _store.AddCustomer("office@example.com");
            Assert.False(ViewModel().NewUser);

            // With the store stopped the lookup cannot complete, and NewUser comes back false, so
            // an unreachable store is treated like an existing customer.
            _store.Dispose();
            Assert.False(ViewModel().NewUser);
        }

        [Fact]
        public void OrderAddressesStartFromTheCompanyProfile()
        {
            IMServicesDetailsViewModel vm = ViewModel();

            // Billing fields come from two profile files: company name, street and phone from
            // CompanyInfo.json, first and last name from UserInfo.json.
            Assert.Equal("Lee Bakery", vm.BillingAddress.CompanyName);
            Assert.Equal("1 Main St", vm.BillingAddress.Address1);
            Assert.Equal("Pat", vm.BillingAddress.FirstName);
            Assert.Equal("Lee", vm.BillingAddress.LastName);
            Assert.Equal("217-555-0100", vm.BillingAddress.Phone);
            Assert.Equal("Springfield", vm.OrderShippingAddress.City);
            Assert.Equal("62701", vm.OrderShippingAddress.Zip);
            // Shipping starts with the same values but is a separate object, so the two addresses
            // can be edited apart.
            Assert.NotSame(vm.BillingAddress, vm.OrderShippingAddress);
        }

        [Fact]
        public void SignedInUsersFamilyNameIsTheLastName()
        {
            int port = FreePort.Next();
            // UserPermission=true lets the integrator write the user update to the service, and
            // the settings file sends it to the local identity server on this test's port.
            Write("Profile.ini", "UserPermission=true");
            File.WriteAllText(ManagedCommonTests.SettingsPath, "IUS=http://127.0.0.1:" + port);
            try
            {
                // The server accepts the same four OAuth keys that setOAuthToken is given below.
                using (new IUSServer(port, "ck", "cs", "at", "as", "pat", "secret"))
                {
                    IUSIntegratorClass integrator = IUSIntegratorClass.CreateIUSIntegrator(false);
                    integrator.setOAuthToken(new OAuthCredential { ConsumerKey = "ck", ConsumerKeySecret = "cs", AccessKey = "at", AccessKeySecret = "as" });
                    // The online name carries both a surname and a suffix; the assertion shows
                    // LastName is taken from surName, not from suffix.
                    integrator.UpdateUserInfo(new User { fullName = new[] { new FullName { givenName = "Pat", surName = "Lee", suffix = "Jr." } } }, null);

                    Assert.Equal("Lee", ViewModel().BillingAddress.LastName);
                }
            }
            finally
            {
                // The settings file path is shared with other test classes, so it is removed even
                // when an assertion fails.
                File.Delete(ManagedCommonTests.SettingsPath);
            }
        }

        [Fact]
        public void OrderSummaryFollowsTheAddressAndShowsARejectedZip()
        {
            IMServicesDetailsViewModel vm = ViewModel();
            string[] ids = AppCardIds("CHECK-11");

            // InitializeData takes the shopper and session ids from the app card and fetches the
            // first order summary; an empty ErrorMessage means the store accepted the address.
            vm.InitializeData(ids[0], ids[1]);
            Assert.Equal("", vm.ErrorMessage);
            Assert.Contains("Secure Plus Checks (250)", vm.OrderSummaryHtml);
            Assert.Contains("$79.99", vm.OrderSummaryHtml);
            Assert.Contains("Signature Required", vm.OrderSummaryHtml);
            // Tax is taken on checks plus shipping: 84.99 + 7.95 = 92.94, 92.94 × 6.25% = 5.81,
            // total 98.75; tax on the checks alone would give 98.25.
            Assert.Contains("<label>$98.75</label>", vm.OrderSummaryHtml); // 84.99 + 7.95 shipping + 6.25% IL tax

            // The ZIP no longer fits the state IL, so the store rejects the summary and its
            // message is shown in ErrorMessage.
            vm.OrderShippingAddress.Zip = "10001";
            vm.GenerateOrderSummary();
            Assert.Equal("The ZIP code 10001 is not in IL.", vm.ErrorMessage);

            // No GenerateOrderSummary call follows: setting State and SignatureRequired must
            // refresh the summary by themselves, clearing the error and dropping the signature
            // line.
            vm.OrderShippingAddress.State = "NY";
            vm.SignatureRequired = false;
            Assert.Equal("", vm.ErrorMessage);
            Assert.DoesNotContain("Signature Required", vm.OrderSummaryHtml);
        }

        [Fact]
        public void CardIsCheckedLocallyThenByTheServiceBeforeItPays()
        {
            var billing = new BillingDetailsViewModel();
            billing.FillEISCreditCardDetails();
            bool accept = false;
            int asked = 0;
            // The handler answers the service check: it counts each call, sets a token on the card
            // and reports accept as the result.
            billing.ValidateCreditCard += (s, e) => { asked++; e._newcreditcard.TokenizedCreditCardNumber = "tok1"; e.ValidationStatus = accept; };
            CreditCard card = billing.NewCreditCardForm.NewCreditCard;

            // An eight-digit number fails the local check, so ValidateCreditCard is never raised.
            card.Number = "4111-1111";
            card.CVV = "123";
            billing.NewCreditCardForm.AddNewCreditCardCommand.Execute(null);
            Assert.Equal(0, asked);

            // A full sixteen-digit number passes locally and reaches the handler, which declines
            // it: the error is shown and no card is stored.
            card.Number = "4111111111111111";
            billing.NewCreditCardForm.AddNewCreditCardCommand.Execute(null);
            Assert.Equal(1, asked);
            Assert.Equal("The card was declined.", billing.ErrorMessage);
            Assert.Empty(billing.CreditCards);

            // Once accepted, the card becomes the selected credit card payment and the form gets a
            // new card object for the next entry.
            accept = true;
            billing.NewCreditCardForm.AddNewCreditCardCommand.Execute(null);
            Assert.Same(card, billing.BillingDetails.SelectedCreditCard);
            Assert.Equal(PAYMENT_TYPE.CREDIT_CARD, billing.BillingDetails.SelectedPaymentType);
            Assert.NotSame(card, billing.NewCreditCardForm.NewCreditCard);
        }

        [Fact]
        public void BankAccountIsEnteredForAnECheck()
        {
            var billing = new BillingDetailsViewModel();
            billing.FillBankAccountDetails();
            billing.NewECheck.BankName = "First Bank";
            // An eight-digit routing number is refused, so the add leaves EChecks empty.
            billing.NewECheck.RoutingNumber = "12345678";
            billing.NewECheck.AccountNumber = "000123456";

            billing.AddNewECheckCommand.Execute(null);
            Assert.Empty(billing.EChecks);

            // The refused entry stays in NewECheck, so correcting it to nine digits and adding
            // again succeeds and selects that same object.
            ECheck entered = billing.NewECheck;
            entered.RoutingNumber = "123456789";
            billing.AddNewECheckCommand.Execute(null);
            Assert.Same(entered, billing.BillingDetails.SelectedECheck);
            Assert.Equal(PAYMENT_TYPE.BANK_ACCOUNT, billing.BillingDetails.SelectedPaymentType);
        }

        [Fact]
        public void OrderIsPlacedOnlyWithTheChosenPaymentAndAValidProfile()
        {
            var billing = new BillingDetailsViewModel();
            int placed = 0, edited = 0;
            bool profileValid = false;
            // The two commands end in these delegates, so counting calls shows whether each
            // command got through.
            billing.MyPlaceOrder = () => placed++;
            billing.MyEditOrder = () => edited++;
            billing.ValidateBillingProfile += (s, e) => e.ValidationStatus = profileValid;

            // As AppCardProceed sets it: the store's e-check, paid by bank account.
            ECheck echeck = new ECheck("000123456", "123456789", "First Bank");
            billing.AddNewECheck(echeck);
            billing.SelectedECheck = echeck;
            // The payment type is credit card, no card is chosen and the profile is still invalid,
            // so nothing is placed.
            billing.PaymentType = PAYMENT_TYPE.CREDIT_CARD;
            billing.PlaceOrderCommand.Execute(null);
            Assert.Equal(0, placed);

            // Switching to bank account keeps the e-check chosen earlier; the order still waits on
            // the profile check.
            billing.PaymentType = PAYMENT_TYPE.BANK_ACCOUNT;
            Assert.Same(echeck, billing.BillingDetails.SelectedECheck);
            billing.PlaceOrderCommand.Execute(null);
            Assert.Equal(0, placed);

            profileValid = true;
            // With the matching payment selected and ValidateBillingProfile reporting valid,
            // MyPlaceOrder runs once.
            billing.PlaceOrderCommand.Execute(null);
            Assert.Equal(1, placed);

            // EditOrderCommand ends in MyEditOrder, called once for this one execution.
            billing.EditOrderCommand.Execute(null);
            Assert.Equal(1, edited);
        }
    }
}
