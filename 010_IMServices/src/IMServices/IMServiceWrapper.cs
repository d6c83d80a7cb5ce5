/*
 * Registers a check-ordering service tile from settings in an XML file beside the assembly, and
 * runs its order flow when the tile is executed. The constructor chooses between hiding the tile,
 * running a native legacy command and running the in-app flow, and it builds every endpoint from
 * one base address. Execute opens an app card. AppCardProceed reads the ids and payment data
 * passed back from it and opens the billing dialog, whose place, edit and try-again delegates call
 * PlaceOrder, EditOrder and TryAgain. Credit cards are exchanged for a token during validation,
 * and PlaceOrder posts the order and shows a confirmation page. The dialogs share state through
 * instance fields such as the ids, the view model and the _edit and _orderSucceeded flags.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;

using ManagedCommon.Utils.Tracing;
using ManagedCommon.QBEnvironment;

using HBServiceEngine;
using System.Data;
using System.Xml;
using System.Web.Script.Serialization;

namespace IMServices
{
    /// <summary>
    /// Service implementation that fills the inherited srvmetadatalist, srvAppCard,
    /// srvBillingDialog, _billingDetails and status members.
    /// </summary>
    public class IMServiceWrapper : BasicServiceImpl
    {
        /// <summary>
        /// View model created fresh by each non-legacy Execute. It holds the addresses, title and
        /// order summary, and the handlers and PlaceOrder read it.
        /// </summary>
        private IMServicesDetailsViewModel _servicevm;
        /// <summary>
        /// View shown by the most recent ShowBillingDialog. It stays null until the first billing
        /// dialog, and the address handlers check for that before refreshing the summary.
        /// </summary>
        private IMServicesView _serviceview;
        /// <summary>
        /// Set by EditOrder while the billing dialog is open. Execute's loop reads it to reopen the
        /// app card on the edit page, and it is cleared before each showing.
        /// </summary>
        private bool _edit;

        // test the order result
        private bool _orderSucceeded = false;

        // flag: whether show the service in home base, or still use legacy flow
        private bool _bShowInHomebase = true;
        /// <summary>
        /// True when the config file's UseLegacy attribute is "true" in any letter case; Execute
        /// then only runs _legacyCommand.
        /// </summary>
        private bool _useLegacyFlow = false;

        /// <summary>
        /// Sub-type id placed in the tile metadata next to SERVICEID.
        /// </summary>
        private string M_APPCHILD_ID_APPCENTER = "SecurePlusCheck";
        /// <summary>
        /// Native command run on the legacy path and for existing users. The constructor sets a
        /// built-in default and replaces it with the LegacyAction node's text when that node is
        /// present.
        /// </summary>
        private string _legacyCommand = String.Empty;
        /// <summary>
        /// Email from the fourth field of AppCardProceed's pipe-separated data; it is sent as the
        /// ship-to email and printed on the confirmation page.
        /// </summary>
        private string _email = "";
        /// <summary>
        /// Product id from the fifth data field; it picks the dialog title and is passed to the
        /// confirmation page script.
        /// </summary>
        private string pf_id = "";
        /// <summary>
        /// Shopper, session and imprint ids parsed from itemRefNum in AppCardProceed. The first two
        /// go into tokenization and the order; the imprint id goes into the edit-order address.
        /// </summary>
        private string _shopperid = "";
        private string _sessionId = "";
        private string _imprintId = String.Empty;

        /// <summary>
        /// Fixed id passed with every tracking event to the native TrackHomebase call.
        /// </summary>
        private static int HOMEBASE_TRK_ID = 211;


        /// <summary>
        /// Resolved endpoints, filled in the constructor only when the tile is shown; otherwise
        /// they stay empty.
        /// </summary>
        private string _orderChecksUrl = String.Empty;
        private string _gwpost_url = String.Empty;
        private string _confirmtrackUrl = String.Empty;
        private string _appcardUrl = String.Empty;
        private string _orderSummaryUrl = String.Empty;
        private string _orderSubmitUrl = String.Empty;
        private string _sdsa_fwd_url = String.Empty;
        private string _sdsa_err_url = String.Empty;
        private string _product_thumb_url = String.Empty;
        private string _userTypeUrl = String.Empty;
        private string _editOrderUrl = String.Empty;
        private string _shippingTrackUrl = String.Empty;
        private string _submitTrackUrl = String.Empty;

        // URLS:
        private string APPCARD_URL = "https://checks-store.example/home20";
        private string ORDERSUMMARY_URL = "/fsg/checkout/OrderSummaryHandler.ashx";
        private string ORDERSUBMIT_URL = "/fsg/checkout/OrderSubmitHandler.ashx";
        private string SDSAFWD_URL = "/fsg/checkout/xt_summary.ashx";
        private string SDSAERR_URL = "/fsg/checkout/xt_summary.ashx";
        private string IMAGE_URL = "/Landing/Image/Product_Thumb.png";
        private string USERTYPE_URL = "/fsg/xt_FindCustomer.ashx";
        private string EDITORDER_URL = "/customization/customizationlaunch.aspx";
        private string SHIPPINGTRACK_URL = "/fsg/checkout/rubyordersummarysc.aspx";
        private string SUBMITTRACK_URL = "/fsg/checkout/RubyOrderSubmitSC.aspx";
        
        /// <summary>
        /// Defaults used when the environment gives no override for the token gateway, the
        /// confirmation tracking or the base address.
        /// </summary>
        private string GWPOST_URL = "https://token-gateway.example/token-post-adapter";
        private string CONFIRMATIONTRACK_URL = @"http://tracking.example/b/ss/checksstore/1/H.20.3--NS/0\";
        private string ORDERCHECKS_PROD_URL = "https://checks-store.example";

        /// <summary>
        /// Reads the config, registers tile metadata and resolves URLs. Each stage catches and logs
        /// its own errors, so missing or broken settings leave the defaults in place instead of
        /// failing construction.
        /// </summary>
        public IMServiceWrapper()
        {
            try
            {
                SERVICEID = "PelleRo";

                // The config is looked up in the folder of the executing assembly, not in the
                // working directory.
                string assemblyFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                XmlDocument xmldoc = new XmlDocument();
                try
                {
                    string configFile = assemblyFolder + "\\IMServicesConfig.xml";
                    xmldoc.Load(configFile);

                    // If the file is missing or malformed, Load throws and both flags keep their
                    // defaults: tile shown, in-app flow.
                    if (xmldoc.SelectSingleNode("IMServices").Attributes.Count > 0)
                    {
                        XmlAttribute attribute = xmldoc.SelectSingleNode("IMServices").Attributes["Enable"];
                        if (attribute != null)
                        {
                            string valueEnable = attribute.Value;

                            // Only the value "false", in any letter case, hides the tile; any
                            // other value leaves it shown.
                            if (valueEnable.ToLower().Equals("false"))
                            {
                                _bShowInHomebase = false;
                            }
                        }

                        attribute = xmldoc.SelectSingleNode("IMServices").Attributes["UseLegacy"];
                        if (attribute != null)
                        {
                            string valueUseLegacy = attribute.Value;

                            if (valueUseLegacy.ToLower().Equals("true"))
                            {
                                _useLegacyFlow = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Error in selecting IMServices Node : " + ex.ToString());
                }

                // When the tile is hidden, no metadata is registered and all URL fields stay
                // empty.
                if (_bShowInHomebase)
                {
                    srvMetaData srvData = new srvMetaData();
                    srvData.serviceID = SERVICEID;
                    srvData.subTypeID = M_APPCHILD_ID_APPCENTER;
                    srvData.priority = APP_PRIORITY.ADDITIONAL_SERVICES;
                    srvData.srvText4Image = "Order Checks";
                    srvData.srvTextunderImage = "Guaranteed to work with QuickBooks";
                    srvData.srvIcon = "/HBUI;component/Resources/Images/IMServicesIcon.png";
                    _legacyCommand = "qbw:appcardbrowser?url=www.checks-store.example/learnservices&HideURL=y&unique=y&Height=220&Width=340&XOffset=10&YOffset=10";
                   
                    // Each node is read in turn, and a missing node throws on InnerText. Values
                    // read before it keep their config text, and the rest keep the defaults above.
                    // For example, with no Icon node, title and description come from the file but
                    // icon and legacy command stay built-in. If the file failed to load, all four
                    // stay at their defaults.
                    try
                    {   
                        srvData.srvText4Image = xmldoc.SelectSingleNode("IMServices/Metadata/Title").InnerText;
                        srvData.srvTextunderImage = xmldoc.SelectSingleNode("IMServices/Metadata/Description").InnerText;
                        srvData.srvIcon = xmldoc.SelectSingleNode("IMServices/Metadata/Icon").InnerText;
                        _legacyCommand = xmldoc.SelectSingleNode("IMServices/OrderChecks/LegacyAction").InnerText;
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in IMServiceWrapper during setting Metadata : " + ex.ToString());
                    }

                    srvData.isSubscribed = false;
                    srvmetadatalist.Add(srvData);


                    // Defaults are assigned first, so a failed or empty environment lookup still
                    // leaves working addresses.
                    _gwpost_url = GWPOST_URL;
                    _confirmtrackUrl = CONFIRMATIONTRACK_URL;
                    _orderChecksUrl = ORDERCHECKS_PROD_URL;
                    _appcardUrl = APPCARD_URL;
                    
                    try
                    {
                        QBEnvironment environment = QBEnvironment.CreateQBEnvironment();
                        if (environment != null)
                        {
                            string orderChecksUrl = environment.ReadBaseURLForKey("OrderChecks");
                            if (!string.IsNullOrEmpty(orderChecksUrl))
                            {
                                _orderChecksUrl = orderChecksUrl;
                                _appcardUrl = _orderChecksUrl + "/redirect/redirect.asp?src=home20";
                            }

                            string tokenWebserviceUrl = environment.ReadBaseURLForKey("OrderChecks_Tokenization");
                            if (!string.IsNullOrEmpty(tokenWebserviceUrl))
                            {
                                _gwpost_url = tokenWebserviceUrl;
                            }

                            string confirmationTrackUrl = environment.ReadBaseURLForKey("OrderChecks_CONFIRMATIONTRACK");
                            if (!string.IsNullOrEmpty(confirmationTrackUrl))
                            {
                                _confirmtrackUrl = confirmationTrackUrl;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in IMServiceWrapper during setting Ordercheck details : " + ex.ToString());
                    }

                    // Built after the overrides, so every derived endpoint follows the
                    // environment's base address.
                    _orderSummaryUrl = _orderChecksUrl + ORDERSUMMARY_URL;
                    _orderSubmitUrl = _orderChecksUrl + ORDERSUBMIT_URL;
                    _sdsa_fwd_url = _orderChecksUrl + SDSAFWD_URL;
                    _sdsa_err_url = _orderChecksUrl + SDSAERR_URL;
                    _product_thumb_url = _orderChecksUrl + IMAGE_URL;
                    _userTypeUrl = _orderChecksUrl + USERTYPE_URL;
                    _editOrderUrl = _orderChecksUrl + EDITORDER_URL;
                    _shippingTrackUrl = _orderChecksUrl + SHIPPINGTRACK_URL;
                    _submitTrackUrl = _orderChecksUrl + SUBMITTRACK_URL;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in IMServiceWrapper : " + ex.ToString());
            }
        }

        #region P/Invoke
        /// <summary>
        /// Native entry points in the bridge library. TrackHomebase is declared cdecl, while
        /// StartWorksExecuteQBCommand uses the DllImport default convention.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "StartWorksExecuteQBCommand")]
        public static extern int StartWorksExecuteQBCommand(string cmd);
        [DllImport("FeaturesBridge.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TrackHomebase(int trkId, string eventString);
        #endregion

        //For Legacy Flow
        public bool ExecQBCommand(string cmd)
        {
            // Runs a command through the native bridge and reports true only when it returns 0. A
            // failed load or call is logged and reported as false, and the callers in Execute
            // ignore the result.
            bool retVal = false;
            try
            {
                int iRetVal = StartWorksExecuteQBCommand(cmd);
                if(iRetVal == 0)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error("Error in ExecQBCommand : " + ex.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Starts the service from its tile and returns OK on every path that completes. Legacy
        /// mode only runs the native command. Otherwise, a user the view model marks as new gets
        /// the app card loop, and an existing user gets the native command.
        /// </summary>
        public override SERVICE_STATUS Execute(string subtypeid)
        {
            if (_useLegacyFlow)
            {
                TrackOrderChecksEvents("LegacyFlow");
                ExecQBCommand(_legacyCommand);
                
                return SERVICE_STATUS.OK;
            }

            // A new billing model for each run, shared by the view model, AppCardProceed and
            // PlaceOrder.
            _billingDetails = new BillingDetailsViewModel();
            _servicevm = new IMServicesDetailsViewModel(_billingDetails, _userTypeUrl);
            _servicevm.OrderSummaryUrl = _orderSummaryUrl;
            _servicevm.ConfirmationTrackUrl = _confirmtrackUrl;

            if (_servicevm.NewUser)
            {
                // Each pass shows the app card modally. On a plain pass the start page loads and
                // the billing model is reset and refilled with card and bank details. After
                // EditOrder the edit page loads instead, and the billing data is kept.
                do
                {
                    if (!_edit)
                    {
                        TrackOrderChecksEvents("OneClickFlow");
                        
                        // The start page is _appcardUrl, which the environment may have switched
                        // to its redirect page.
                        srvAppCard = new AppCard(_appcardUrl, serviceAppCardHandler);

                        _billingDetails.Reset();
                        _billingDetails.FillEISCreditCardDetails();
                        _billingDetails.FillBankAccountDetails();

                        _servicevm.UpdateAddress();
                    }

                    else
                    {
                        // For example, imprint id 49725 gives _editOrderUrl +
                        // "?ImprintID=49725&Step=1&brand=3&Action=rubyedit".
                        string src = _editOrderUrl + "?ImprintID=" + _imprintId + "&Step=1&brand=3&Action=rubyedit";
                        srvAppCard = new AppCard(src, serviceAppCardHandler);
                    }

                    // Cleared before showing, so the loop ends unless EditOrder sets it again
                    // while this dialog is open.
                    _edit = false;
                    srvAppCard.Title = "Order Checks";
                    srvAppCard.ShowDialog();

                } while (_edit);
            }
            else
            {
                TrackOrderChecksEvents("Existing User - LegacyFlow");
                ExecQBCommand(_legacyCommand);
            }

            return SERVICE_STATUS.OK;
        }

        /// <summary>
        /// Continues from the app card. It parses ids and payment data, sets up the billing model,
        /// wires the billing delegates and address handlers, and then blocks in ShowBillingDialog.
        /// It sets status to OK and returns true whatever the parsing outcome.
        /// </summary>
        public override bool AppCardProceed(string AppIdSubType, string itemRefNum, string pipeSeparatedData)
        {
            TrackOrderChecksEvents("ProceedToPayment");

            // Hidden rather than closed; ShowBillingDialog closes it once billing ends.
            if (srvAppCard != null)
            {
                srvAppCard.Hide();
            }

            // Subscribed on each call and removed after the billing dialog closes in
            // ShowBillingDialog, so repeated app card passes do not stack handlers.
            _billingDetails.ValidateCreditCard += new EventHandler<CreditCardEventArgs>(_billingDetails_ValidateCreditCard);


            char[] splitChar = { '|' };
            string[] args = itemRefNum.Split(splitChar);

            try
            {
                // Expects "ShopperId:x|SessionId:y|ImprintId:z" and takes the text after the first
                // colon of each part. With fewer than three parts, or a part without a colon, the
                // index throws. Ids assigned before the failure take the new values, and the rest
                // keep the earlier ones.
                _shopperid = itemRefNum.Split(splitChar)[0].Split(':')[1];
                _sessionId = itemRefNum.Split(splitChar)[1].Split(':')[1];
                _imprintId = itemRefNum.Split(splitChar)[2].Split(':')[1];
            }
            catch (Exception ex)
            {
                TraceMessage.Error("IMServices - Error in Getting ShopperId/SessionId/ImpringId - " + ex.ToString());
            }

            //ShopperId:0000000001 | SessionId:AB3C4E228445B821CD55374B1136016B | ImprintId:49725
            args = pipeSeparatedData.Split(splitChar);

            // With fewer than five fields, no eCheck is added and email and pf_id keep their
            // previous values, which start empty. Fields beyond the fifth are ignored.
            if (args.Length >= 5)
            {
                ECheck ech = new ECheck(args[0], args[1], args[2]);
                _billingDetails.AddNewECheck(ech);
                _billingDetails.SelectedECheck = ech;
                _email = args[3];
                pf_id = args[4];
            }

            // Only the exact, case-sensitive value "CHECK-11" gives the Secure Plus title;
            // anything else, including empty, gives Basic.
            if (pf_id.Equals("CHECK-11"))
            {
                _servicevm.Title = "Order Checks (Secure Plus)";
            }
            else
            {
                _servicevm.Title = "Order Checks (Basic)";
            }
            _servicevm.ImageSource = "/HBUI;component/Resources/Images/IMServicesIcon.png";

            // Both ways to pay are offered, with bank account preselected to match the eCheck just
            // added.
            _billingDetails.SupportedPaymentType = PAYMENT_TYPE.CREDIT_CARD | PAYMENT_TYPE.BANK_ACCOUNT;
            _billingDetails.PaymentType = PAYMENT_TYPE.BANK_ACCOUNT;

            // These delegates are how the billing dialog's actions reach PlaceOrder, EditOrder and
            // TryAgain.
            _billingDetails.MyPlaceOrder = new BillingDetailsViewModel.OnPlaceOrder(PlaceOrder);
            _billingDetails.MyEditOrder = new BillingDetailsViewModel.OnEditOrder(EditOrder);
            _billingDetails.MyTryAgain = new BillingDetailsViewModel.OnTryAgain(TryAgain);

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // A failure here is logged, and the dialog still opens with whatever data was
                // loaded.
                _servicevm.InitializeData(_shopperid, _sessionId);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("IMServices - Error in initializing service view model - " + ex.ToString());
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            // Hooked after InitializeData, so the address changes it makes do not trigger summary
            // refreshes. ShowBillingDialog unhooks these handlers when the dialog closes.
            _servicevm.OrderShippingAddress.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OrderShippingAddress_PropertyChanged);
            _servicevm.BillingAddress.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(BillingAddress_PropertyChanged);

            ShowBillingDialog();

            status = SERVICE_STATUS.OK;

            return true;
        }

        /// <summary>
        /// Refreshes the order summary when the billing State or Zip changes. It acts only if a
        /// view exists, billing is not marked same as shipping, and both State and Zip are
        /// non-empty.
        /// </summary>
        void BillingAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip"))
            {
                // if state and zipcode are valid 
                if (_serviceview != null && !_servicevm.SameAsShipping && (!string.IsNullOrEmpty(_servicevm.BillingAddress.State) && !string.IsNullOrEmpty(_servicevm.BillingAddress.Zip)))
                {
                    try
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        _servicevm.GenerateOrderSummary();
                        // The regenerated HTML is pushed into the view's summary browser. Errors
                        // are logged, and the finally block restores the cursor.
                        _serviceview.orderSummary.NavigateToString(_servicevm.OrderSummaryHtml);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in BillingAddress_PropertyChanged : " + ex.ToString());
                    }
                    finally
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// This method blocks until the billing dialog closes, then unhooks the handlers added in
        /// AppCardProceed. TryAgain calls it nested, from the confirmation dialog, while the outer
        /// call still blocks; the innermost call unhooks them, and each call unhooks its own view.
        /// </summary>
        private void ShowBillingDialog()
        {
            // Each call builds a new view, which replaces _serviceview.
            _serviceview = new IMServicesView(_servicevm);
            // The local copy keeps this call's view for unhooking, because a nested call from
            // TryAgain replaces _serviceview before this call resumes.
            IMServicesView shownView = _serviceview;
            _serviceview.ShippingTrack.Navigate(_shippingTrackUrl);
            srvBillingDialog = new BillingDetails(_serviceview, _billingDetails);

            _billingDetails.ValidateBillingProfile += new EventHandler<BillingDetailEventArgs>(_serviceview.ValidateShippingProfile);
            srvBillingDialog.Title = _servicevm.Title;
            // Blocks until the billing dialog closes; PlaceOrder, EditOrder or TryAgain may run
            // during that time.
            srvBillingDialog.ShowDialog();

            _billingDetails.ValidateCreditCard -= new EventHandler<CreditCardEventArgs>(_billingDetails_ValidateCreditCard);
            _billingDetails.ValidateBillingProfile -= new EventHandler<BillingDetailEventArgs>(shownView.ValidateShippingProfile);
            _servicevm.OrderShippingAddress.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OrderShippingAddress_PropertyChanged);
            _servicevm.BillingAddress.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(BillingAddress_PropertyChanged);

            // The app card hidden in AppCardProceed is closed once billing ends, and Execute's
            // loop then checks _edit.
            if(srvAppCard != null)
            {
                srvAppCard.Close();
            }
        }

        /// <summary>
        /// Mirrors shipping fields into billing while the same-as-shipping box is checked, and
        /// refreshes the summary once City, State and Zip are all non-empty. For example, changing
        /// Zip while City and State are filled copies all nine fields, if the box is checked, and
        /// then regenerates the summary.
        /// </summary>
        private void OrderShippingAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("FirstName") || e.PropertyName.Equals("LastName") || e.PropertyName.Equals("CompanyName") ||
              e.PropertyName.Equals("Address1") || e.PropertyName.Equals("Address2") || e.PropertyName.Equals("City") ||
              e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip") || e.PropertyName.Equals("Phone"))
            {
                // The view's checkbox is read directly, and all nine fields are copied whichever
                // one changed.
                if (_serviceview.cbsameasshipping.IsChecked == true)
                {
                    _servicevm.BillingAddress.FirstName = _servicevm.OrderShippingAddress.FirstName;
                    _servicevm.BillingAddress.LastName = _servicevm.OrderShippingAddress.LastName;
                    _servicevm.BillingAddress.CompanyName = _servicevm.OrderShippingAddress.CompanyName;
                    _servicevm.BillingAddress.Address1 = _servicevm.OrderShippingAddress.Address1;
                    _servicevm.BillingAddress.Address2 = _servicevm.OrderShippingAddress.Address2;
                    _servicevm.BillingAddress.City = _servicevm.OrderShippingAddress.City;
                    _servicevm.BillingAddress.State = _servicevm.OrderShippingAddress.State;
                    _servicevm.BillingAddress.Zip = _servicevm.OrderShippingAddress.Zip;
                    _servicevm.BillingAddress.Phone = _servicevm.OrderShippingAddress.Phone;
                }
            }
            // Needs City, State and Zip to be non-empty; a change to any other field never
            // refreshes the summary here.
            if (e.PropertyName.Equals("City") || e.PropertyName.Equals("State") || e.PropertyName.Equals("Zip"))
            {
                // if city, state and zipcode are valid 
                if (_serviceview != null && (!string.IsNullOrEmpty(_servicevm.OrderShippingAddress.City) && !string.IsNullOrEmpty(_servicevm.OrderShippingAddress.State) && !string.IsNullOrEmpty(_servicevm.OrderShippingAddress.Zip)))
                {
                    try
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        _servicevm.GenerateOrderSummary();
                        _serviceview.orderSummary.NavigateToString(_servicevm.OrderSummaryHtml);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("Error in OrderShippingAddress_PropertyChanged : " + ex.ToString());
                    }
                    finally
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Answers the billing model's card check by tokenizing the card. Success also stores the
        /// token on the card, and PlaceOrder later sends that token as the card number.
        /// </summary>
        void _billingDetails_ValidateCreditCard(object sender, CreditCardEventArgs e)
        {
            e.ValidationStatus = ValidateCreditCard(e._newcreditcard);
        }


        /// <summary>
        /// Closes the billing dialog and sets _edit. Once ShowBillingDialog returns, Execute's loop
        /// reopens the app card on the edit page for the current imprint id.
        /// </summary>
        public void EditOrder()
        {
            TrackOrderChecksEvents("EditOrder");

            if (srvBillingDialog != null)
            {
                srvBillingDialog.Close();
            }

            _edit = true;
        }

        /// <summary>
        /// Called from the confirmation dialog. It reopens billing, nested inside PlaceOrder's
        /// ShowDialog, only when the last order failed, and does nothing after a success.
        /// </summary>
        public void TryAgain()
        {
            TrackOrderChecksEvents("TryAgain");

            if (!_orderSucceeded)
            {
                ShowBillingDialog();
            }
        }

        /// <summary>
        /// Builds the order from the addresses and the chosen way to pay, posts it, closes billing
        /// and shows a confirmation that blocks until closed. An order id in the response marks
        /// success; any build, network or parse failure leaves the id empty and marks failure.
        /// </summary>
        public void PlaceOrder()
        {
            TrackOrderChecksEvents("PlaceOrder");

            OrderChecksDTO orderObj = new OrderChecksDTO();

            // This becomes false when building the DTO throws, for example when no card or eCheck
            // is selected for the chosen way to pay. The request is then skipped and the confirmation shows the failure view
            // with an empty order id.
            bool orderBuilt = true;
            try
            {

                orderObj.bill_to_address1 = _servicevm.BillingAddress.Address1;
                orderObj.bill_to_address2 = _servicevm.BillingAddress.Address2;
                orderObj.bill_to_business_name = _servicevm.BillingAddress.CompanyName;
                orderObj.bill_to_city = _servicevm.BillingAddress.City;
                orderObj.bill_to_first_name = _servicevm.BillingAddress.FirstName;
                orderObj.bill_to_last_name = _servicevm.BillingAddress.LastName;
                orderObj.bill_to_phone = _servicevm.BillingAddress.Phone;
                orderObj.bill_to_state = _servicevm.BillingAddress.State;
                orderObj.bill_to_zip = _servicevm.BillingAddress.Zip;
                // Only the chosen way to pay is filled in; the other one may have nothing selected.
                if (_billingDetails.BillingDetails.SelectedPaymentType == PAYMENT_TYPE.CREDIT_CARD)
                {
                orderObj.cc_cvv = _billingDetails.BillingDetails.SelectedCreditCard.CVV;
                // The expiry is sent as separate month and year, with the combined date left
                // empty.
                orderObj.cc_expdate = "";
                orderObj.cc_expmonth = _billingDetails.BillingDetails.SelectedCreditCard.ExpiryMonth;
                orderObj.cc_expyear = _billingDetails.BillingDetails.SelectedCreditCard.ExpiryYear;
                orderObj.cc_Number = _billingDetails.BillingDetails.SelectedCreditCard.TokenizedCreditCardNumber;
                orderObj.cc_type = _billingDetails.BillingDetails.SelectedCreditCard.Type;
                }
                else
                {
                orderObj.echeck_accNo = _billingDetails.BillingDetails.SelectedECheck.AccountNumber;
                orderObj.echeck_routingNo = _billingDetails.BillingDetails.SelectedECheck.RoutingNumber;
                orderObj.echeck_BankName = _billingDetails.BillingDetails.SelectedECheck.BankName;
                }

                if (_billingDetails.BillingDetails.SelectedPaymentType == PAYMENT_TYPE.CREDIT_CARD)
                {
                    orderObj.pymtMethod = "creditcard";
                }
                else
                {
                    orderObj.pymtMethod = "echeck";
                }

                orderObj.ship_to_address1 = _servicevm.OrderShippingAddress.Address1;
                orderObj.ship_to_address2 = _servicevm.OrderShippingAddress.Address2;
                orderObj.ship_to_business_name = _servicevm.OrderShippingAddress.CompanyName;
                orderObj.ship_to_city = _servicevm.OrderShippingAddress.City;
                orderObj.ship_to_email = _email;
                orderObj.ship_to_first_name = _servicevm.OrderShippingAddress.FirstName;
                orderObj.ship_to_last_name = _servicevm.OrderShippingAddress.LastName;
                orderObj.ship_to_phone = _servicevm.OrderShippingAddress.Phone;
                orderObj.ship_to_state = _servicevm.OrderShippingAddress.State;
                orderObj.ship_to_zip = _servicevm.OrderShippingAddress.Zip;
                orderObj.ship_address_type = _servicevm.ShipToAddressType;
                orderObj.shopperId = _shopperid;

                // The bool becomes "true" or "false", lower-cased from "True" or "False".
                orderObj.signature_required = _servicevm.SignatureRequired.ToString().ToLower();
                // Sent empty; only the orderid in the response decides success.
                orderObj.orderid = "";

                orderObj.sessionId = _sessionId;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in PlaceOrder : " + ex.ToString());
                orderBuilt = false;
            }

            OrderChecksDTO orderResultObj = null;
            if (orderBuilt)
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    string orderJson = ser.Serialize(orderObj);
                    // Every double quote becomes a single quote, including any inside values, so
                    // {"shopperId":"1"} becomes {'shopperId':'1'}.
                    byte[] requestContent = Encoding.UTF8.GetBytes(orderJson.Replace("\"", "'"));
                    WebRequest request = WebRequest.Create(_orderSubmitUrl);
                    request.Method = "POST";
                    request.ContentType = "text/xml; charset=utf-8";
                    // Timeout in milliseconds, which is 100 seconds.
                    request.Timeout = 100000;
                    request.ContentLength = requestContent.Length;

                    using (Stream dataStream = request.GetRequestStream())
                    {
                        dataStream.Write(requestContent, 0, requestContent.Length);
                    }

                    using (WebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        string responseString = reader.ReadToEnd();
                        JavaScriptSerializer jser = new JavaScriptSerializer();
                        // The reply is read into the same DTO type. A reply that is not such JSON
                        // throws and leaves orderResultObj null.
                        orderResultObj = jser.Deserialize<OrderChecksDTO>(responseString);
                    }
                }
                catch (WebException wex)
                {
                    TraceMessage.Error("Web Exception during PlaceOrder: " + wex.Message);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception during PlaceOrder: " + ex.Message);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }

            // Billing closes before the confirmation, whether or not the order went through.
            if (srvBillingDialog != null)
            {
                srvBillingDialog.Close();
            }

            String confirmOrderid = "";
            if (orderResultObj != null)
            {
                confirmOrderid = orderResultObj.orderid;
            }

            string confirmHtml = GetConfirmationHtml(confirmOrderid, _servicevm.Title);
            // For example, order id 12345 gives _submitTrackUrl + "?status=success&orderid=12345",
            // and an empty id gives "?status=fail&orderid=".
            string closeCommand = _submitTrackUrl;
            if (!String.IsNullOrEmpty(confirmOrderid))
            {
                closeCommand += "?status=success&orderid=" + confirmOrderid;
                // Set before the confirmation dialog opens, so TryAgain, which runs from that
                // dialog, sees the result.
                _orderSucceeded = true;
            }
            else
            {
                closeCommand += "?status=fail&orderid=" + confirmOrderid;
                _orderSucceeded = false;
            }

            ConfirmDialog confirmDlog = new ConfirmDialog(_servicevm.BillingViewModel, confirmHtml, confirmOrderid, closeCommand);
            confirmDlog.Title = _servicevm.Title;
            confirmDlog.ShowDialog();

            // Shopper and session ids are cleared after every attempt. TryAgain runs inside
            // ShowDialog above, so a retry still tokenizes and submits with them.
            _sessionId = String.Empty;
            _shopperid = String.Empty;
        }

        /// <summary>
        /// Wraps TokenizeCreditCard and returns false on any exception.
        /// </summary>
        private bool ValidateCreditCard(CreditCard cc)
        {
            try
            {
                return TokenizeCreditCard(cc);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in ValidateCreditCard: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Posts the card to the token gateway as form data and stores the second pipe-separated
        /// field of the reply as the token. It returns true only when that token does not contain
        /// "error". A reply with no pipe, or any request failure, is logged and returns false.
        /// </summary>
        private bool TokenizeCreditCard(CreditCard cc)
        {
            try
            {
                WebRequest req = WebRequest.Create(_gwpost_url);
                HttpWebRequest httpreq = (HttpWebRequest)req;

                httpreq.Method = "POST";

                // This sets the process-wide callback, which then applies to every later HTTPS
                // request in the application domain, not just this one.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AcceptValidCertificates);

                string paramdata = "cc_type={0}&_cc_number={1}&_cc_expmonth={2}&_cc_expyear={3}&payment_method={4}&SDSA_FWD_URL={5}&SDSA_ERR_REDIRECT_URL={6}&SDSA_CC_FIELDS=_cc_number&shopper_id={7}&imsessionid={8}";

                // The forward and error URLs are URL-encoded; the card fields and ids are placed
                // as given.
                string formData = string.Format(paramdata, cc.Type, cc.Number, cc.ExpiryMonth, cc.ExpiryYear, "creditcard",
                                                   System.Web.HttpUtility.UrlEncode(_sdsa_fwd_url), System.Web.HttpUtility.UrlEncode(_sdsa_err_url),                                                   
                                                   _shopperid, _sessionId);


                // The form is sent as ASCII bytes, and ContentLength is set from their count
                // before the stream is opened.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] data = encoding.GetBytes(formData);

                httpreq.ContentType = "application/x-www-form-urlencoded";
                httpreq.ContentLength = data.Length;
                Stream requestStream = httpreq.GetRequestStream();
                requestStream.Write(data, 0, data.Length);

                Console.WriteLine("The value of 'ContentLength' property after sending the data is {0}",httpreq.ContentLength);
                // Close the Stream object.
                requestStream.Close();

                // Get the associated response for the above request.
                string responseFromServer;
                using (WebResponse res = httpreq.GetResponse())
                {
                    Console.WriteLine(((HttpWebResponse)res).StatusDescription);

                    Stream responseStream = res.GetResponseStream();

                    StreamReader sr = new StreamReader(responseStream);
                    responseFromServer = sr.ReadToEnd();
                }
                // For example, a reply "OK|tok123" stores "tok123". The token is stored even when
                // it contains "error", in which case the method returns false.
                cc.TokenizedCreditCardNumber = responseFromServer.Split('|')[1];
                if (cc.TokenizedCreditCardNumber.Contains("error"))
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in TokenizeCreditCard: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Certificate callback for tokenization that accepts a server certificate only when no SSL
        /// policy errors are reported.
        /// </summary>
        public bool AcceptValidCertificates(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Builds the confirmation page with both a success block and a failure block hidden, and
        /// the closing script shows failure when the order id is empty and success otherwise. The
        /// title becomes a thank-you only when there is an id. Title, email and id are
        /// HTML-encoded, and id and pf_id are JavaScript-string-encoded for the scripts.
        /// </summary>
        private string GetConfirmationHtml(String orderid, String title)
        {
            if (!String.IsNullOrEmpty(orderid))
                title = "Thank You for Your Order";

            string confirmationHtml = "  <html>" +
                                      "    <head>" +
                                      "       <title></title>" +
                                      "   <script src=\"https://checks-store.example/fsg/js/sitecatalyst/s_code.js\" type=\"text/javascript\"></script>" +
                                      "     <script type=\"text/javascript\" language=\"JavaScript\" src=\"https://checks-store.example/fsg/js/mbox.js\"></script> </head>" +

                                      "   <body scroll='no' style='background-color: #EFEFEF'>" +
                                      "    <input type='hidden' id='rubyHidden' value='ruby' />" +
                                      "     <div >" +
                                      "         <div style=\" background-color: #EFEFEF; width: 900px; margin: auto;" +
                                      "             height: 60px;\">" +
                                      "             <span style='width: 55px'>" +
                                      "                      <img src='" + _product_thumb_url + "' /></span>" +



                                      "        <span style='left:10px;font-size: 18px; font-family: Arial; position: relative; font-weight:bold;'>" + HttpUtility.HtmlEncode(title) + "</span><br/><br/>" +
                                      "       </div>" +
                                      "            <div id=\"success\" style=\"display: none;\" style=\"background-color: #EFEFEF;" +
                                      "             width: 900px;height:200px; margin-top: 40px;\">" +
                                      "               <table style=\"margin-left: 15px; font-family: Arial;\">" +
                                      "                  <tr>" +
                                      "                      <td><br />" +
                                      "                          <label style=\"font-size: 16px;\">" +
                                      "                               Within a few minutes, you'll receive a detailed order confirmation at the " +
                                      "</label> <br />" +
                                      " <label style=\"font-size: 16px;\"> following email address:" +
                                      " </label> <br /> <br /> ";
            // The email comes from the fourth data field read in AppCardProceed.
            confirmationHtml += "                        <span id=\"email\" style=\"font-weight: bold;font-size: 16px;\">" + HttpUtility.HtmlEncode(_email) + "</label> " +
                                 " </span>" +

                                      "                        <br /><br /><label style=\"font-size: 16px;font-weight: bold;\">Order Confirmation Number:";
            confirmationHtml += "<span style=\"font-size: 16px;font-weight: normal;\">" + HttpUtility.HtmlEncode(orderid) + "</span>" +
                                      "                    </td>" +
                                      "                 </tr>" +
                                      "             </table>" +
                                      "          </div>" +
                                      "        </div>" +

                                      "        <div id=\"failure\" style=\"display: none;margin-left: 55px\">" +
                        "         <div style=\"background-color: #EFEFEF;" +
                        "            width: 900px; margin: auto;font-family: Arial; margin-top: 30px\">" +
                        "                           <label style='font-size: 18px; font-family: Arial; position: relative;'>" +
                        "                              Sorry, an error occurred." +
                        "</label>" +
                        " <label style=\"font-size: 16px;\">" +
                        "<br />" +
                        " <br />" +
                        "                            Sorry, we couldn't complete your transaction. " +
                        "<br />" +
                        "Please try again or call us at" +
                        " <span style=\"color: Blue\">1-800-555-0100</span> and an agent will help you finish the transaction." +
                        "                         </label>" +
                        "          </div>" +
                        "        </div>" +
                        "     <script language=\"JavaScript1.2\">" +
                        "         var orderID =\"" + HttpUtility.JavaScriptStringEncode(orderid) + "\"; " +
                        "     mboxCreate('orderConfirmPageRubyOneClick', 'OrderID=' + orderID, 'ProductPlatform=RUBY');" +
                        "     </script>" +
                        "     <script language=\"javascript\" type=\"text/javascript\">" +
                        "         var orderID =\"" + HttpUtility.JavaScriptStringEncode(orderid) + "\"; " +
                        "           var pf_id =\"" + HttpUtility.JavaScriptStringEncode(pf_id) + "\"; " +
                        "           if (orderID == '')" +
                        "              {" +
                        "              document.getElementById('failure').style.display = 'block';" +
                        "               document.getElementById('success').style.display = 'none';" +
                        "            }" +
                        "         else" +
                        "             {" +
                        "                document.getElementById('failure').style.display = 'none';" +
                        "                document.getElementById('success').style.display = 'block';" +
                        "           }" +
                        "         </script>" +
                        " </body>" +
                        "   </html>";
            return confirmationHtml;
        }

        #region Home Base tracking

        // For tracking
        public static void TrackOrderChecksEvents(string evnt)
        {
            // Sends "HomeBase UI: MainApp = OrderChecks, AppName = OrderChecks, Event=" plus the
            // event name, for example "...Event=PlaceOrder", under HOMEBASE_TRK_ID. A native
            // failure is only logged, so tracking never interrupts the order flow.
            try
            {
                string strEvent = "HomeBase UI: MainApp = OrderChecks, AppName = OrderChecks, Event=" + evnt;
                TrackHomebase(HOMEBASE_TRK_ID, strEvent);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("IMServices - Error in Tracking OrderCheck Events - " + ex.ToString());
            }
        }

        #endregion
    }
}
