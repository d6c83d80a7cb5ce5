/*
 * Collects the billing and shipping details and the priced order summary for an order placed
 * through web services. The constructor fills a state list, copies company and user data into the
 * billing address and from there into the shipping address, then asks a user-type service whether
 * this is a new customer. InitializeData stores the shopper and session ids and calls
 * GenerateOrderSummary, which fetches summary JSON over HTTP GET, deserializes it, sets
 * ErrorMessage from its zip check and renders an HTML table into OrderSummaryHtml. UpdateAddress
 * pulls edited addresses from the shared BillingDetailsViewModel but does not refresh the summary,
 * so GenerateOrderSummary has to run again to price them. Except in AddSignatureItem, failures are
 * logged and swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.IO;
using HBServiceEngine;
using ManagedCommon.Utils.Tracing;
using System.Threading;
using System.Net;
using IUSIntegrator;
using IUSWrapper;
using Address = HBServiceEngine.Address;
using System.Web;
using System.Web.Script.Serialization;
using System.Text;
using System.Windows.Controls;

namespace IMServices
{
    /// <summary>
    /// Of the properties here, only ErrorMessage raises PropertyChanged, so a binding to any other
    /// property sees a new value only when it reads that property again.
    /// </summary>
    public class IMServicesDetailsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// FillAddress fills these contact values and GetIMUserJson sends them as query values;
        /// they stay empty when the company record lacks them, and empty values are sent as such.
        /// </summary>
        private string _email = string.Empty;
        private string _busname = string.Empty;
        private string _phone = string.Empty;

        #region Private Fields

        /// <summary>
        /// Shared view model whose edited addresses UpdateAddress copies in; UpdateAddress reads it
        /// without a null check, so it must be set by the constructor.
        /// </summary>
        private BillingDetailsViewModel _billingViewModel = null;
        #endregion //Private Fields

        #region Constructor
        private string _orderSummaryUrl;

        /// <summary>
        /// Each GenerateOrderSummary call whose deserialization completes replaces this value, even
        /// when that call yields null.
        /// </summary>
        public OrderSummaryResponseDTO _orderSummary;
        /// <summary>
        /// Only GetIMUserJson sets this to true, and nothing resets it, so it reflects the single
        /// check made during construction.
        /// </summary>
        private bool _newUser;

        private string _orderSummaryhtml = "";

        private string _confirmationTrackUrl = string.Empty;

        /// <summary>
        /// Both addresses start with the state USStates[0]; FillAddress may overwrite the billing
        /// fields and then copies them into the shipping address.
        /// </summary>
        private Address _shippingAddress = new Address();
        private Address _billingAddress = new Address();
        /// <summary>
        /// Sent unchanged as the ship_address_type query value.
        /// </summary>
        private string _shipType = "Commercial";
        /// <summary>
        /// Starts true, so the first summary request sends signature_required=true.
        /// </summary>
        private bool _signatureRequired = true;

        private bool _sameasshipping;

        private string _errorMessage = string.Empty;

        //6-3-2012 added ShopperId
        private string _shopperId;

        //6-3-2012 added SessionId
        private string _sessionId;
        /// <summary>
        /// Base address for the user-type query; GetIMUserJson appends its own "?", so this value
        /// should carry no query string of its own.
        /// </summary>
        private string _userTypeUrl = string.Empty;

        private string title = "";
        private string imageSource = string.Empty;
        /// <summary>
        /// Constructor for view model. 
        /// </summary>
        public IMServicesDetailsViewModel(BillingDetailsViewModel billingViewModel, string usertypeurl)
        {
            // Order matters below: FillAddress must run before GetIMUserJson because it fills
            // _email, _phone and _busname, which that request sends. Both calls block, so
            // constructing this object waits for the HTTP response.
            _userTypeUrl = usertypeurl;
            // Set view model.
            this._billingViewModel = billingViewModel;

            // The list holds 52 two-letter codes in alphabetical order, including DC and PR, so
            // index 0 is AK.
            USStates = new ObservableCollection<string>();
            USStates.Add("AK");
            USStates.Add("AL");
            USStates.Add("AR");
            USStates.Add("AZ");
            USStates.Add("CA");
            USStates.Add("CO");
            USStates.Add("CT");
            USStates.Add("DC");
            USStates.Add("DE");
            USStates.Add("FL");
            USStates.Add("GA");
            USStates.Add("HI");
            USStates.Add("IA");
            USStates.Add("ID");
            USStates.Add("IL");
            USStates.Add("IN");
            USStates.Add("KS");
            USStates.Add("KY");
            USStates.Add("LA");
            USStates.Add("MA");
            USStates.Add("MD");
            USStates.Add("ME");
            USStates.Add("MI");
            USStates.Add("MN");
            USStates.Add("MO");
            USStates.Add("MS");
            USStates.Add("MT");
            USStates.Add("NC");
            USStates.Add("ND");
            USStates.Add("NE");
            USStates.Add("NH");
            USStates.Add("NJ");
            USStates.Add("NM");
            USStates.Add("NV");
            USStates.Add("NY");
            USStates.Add("OH");
            USStates.Add("OK");
            USStates.Add("OR");
            USStates.Add("PA");
            USStates.Add("PR");
            USStates.Add("RI");
            USStates.Add("SC");
            USStates.Add("SD");
            USStates.Add("TN");
            USStates.Add("TX");
            USStates.Add("UT");
            USStates.Add("VA");
            USStates.Add("VT");
            USStates.Add("WA");
            USStates.Add("WI");
            USStates.Add("WV");
            USStates.Add("WY");

            // The list must be filled before these lines, because indexing an empty collection
            // throws. If the company record has no state, billing keeps AK and FillAddress copies
            // AK to shipping.
            _shippingAddress.State = USStates[0];
            _billingAddress.State = USStates[0];

            FillAddress();
            GetIMUserJson();

          }

        #endregion //Constructor


        #region Public Members

        /// <summary>
        /// The getter is private, so callers can assign this value but not read it.
        /// </summary>
        public string ConfirmationTrackUrl
        {
            private get { return _confirmationTrackUrl; }
            set { _confirmationTrackUrl = value; }
        }
        /// <summary>
        /// True only when GetIMUserJson matched the new-customer marker during construction.
        /// </summary>
        public bool NewUser
        {
            get { return _newUser; }
        }

        /// <summary>
        /// Set only through InitializeData.
        /// </summary>
        public string ShopperId
        {
            get { return _shopperId; }
        }
        /// <summary>
        /// Holds the full HTML page written by GenerateOrderSummary; assigning it raises no change
        /// notification.
        /// </summary>
        public string OrderSummaryHtml
        {
            get
            {
                return _orderSummaryhtml;
            }
            set
            {
                _orderSummaryhtml = value;
            }
        }

        //1-18-2012
        public string OrderSummaryUrl
        {
            // Base address of the summary service, which must be set before InitializeData or any
            // SignatureRequired assignment, because GetOrderSummaryJSON appends its query to it. A
            // null value leaves a relative address that WebRequest.Create rejects; the catch then
            // logs and returns an empty string.
            get
            {
                return _orderSummaryUrl;
            }
            set
            {
                _orderSummaryUrl = value;
            }
        }

        /// <summary>
        /// The setter swaps the whole Address object, while FillAddress and UpdateAddress change
        /// fields on the current one.
        /// </summary>
        public Address OrderShippingAddress
        {
            get
            {
                return _shippingAddress;
            }
            set
            {
                _shippingAddress = value;
            }
        }

        public Address BillingAddress
        {
            get
            {
                return _billingAddress;
            }
            set
            {
                _billingAddress = value;
            }
        }

        /// <summary>
        /// Defaults to Commercial and is sent unchanged as ship_address_type.
        /// </summary>
        public string ShipToAddressType
        {
            get
            {
                return _shipType;
            }
            set
            {
                _shipType = value;
            }
        }

        public bool SignatureRequired
        {
            get
            {
                return _signatureRequired;
            }
            set
            {
                _signatureRequired = value;
                // Every assignment, even of the same value, sends a new HTTP summary request and
                // rebuilds OrderSummaryHtml and ErrorMessage on the calling thread before the
                // setter returns.
                GenerateOrderSummary();
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }


        public string ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
            }
        }

        public BillingDetailsViewModel BillingViewModel
        {
            get { return _billingViewModel; }
            private set { _billingViewModel = value; }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // InitializeData and GenerateOrderSummary both write through this setter, so each
                // change notifies a bound error display.
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// When true, UpdateAddress leaves BillingAddress as it is and copies only the shipping
        /// fields.
        /// </summary>
        public Boolean SameAsShipping
        {
            get
            {
                return _sameasshipping;
            }
            set
            {
                _sameasshipping = value;
            }
        }

        /// <summary>
        /// Event handler that fires whenever a public property of 
        /// this view model is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion //Public Methods

        #region Protected Methods

        /// <summary>
        /// Update any UI elements that are bound to properties
        /// of this view model.
        /// </summary>
        /// <param name="propertyName">Name of any changed property.</param>
        public virtual void NotifyPropertyChanged(string propertyName)
        {
            // Raise an event to say that a public property has been changed.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this,
                new PropertyChangedEventArgs(propertyName));
            }
        }
        public void InitializeData(string shopperId, string sessionId)
        {
            // Clearing first means that if the new summary fails or deserializes to null,
            // ErrorMessage stays empty instead of keeping the previous zip message.
            ErrorMessage = "";
            _shopperId = shopperId;
            _sessionId = sessionId;

            GenerateOrderSummary();
        }

        /// <summary>
        /// Filled once in the constructor; the private setter stops callers from replacing the
        /// collection.
        /// </summary>
        public ObservableCollection<string> USStates { get; private set; }

        /// <summary>
        /// These plain auto-properties are not linked to the State of either address.
        /// </summary>
        public string SelectedState { get; set; }
        public string SelectedBillingState { get; set; }

        /// <summary>
        /// Reads the company and user records through the integrator, fills BillingAddress, then
        /// mirrors it into OrderShippingAddress. A field is overwritten only by a non-empty value,
        /// so missing data keeps the earlier value, such as the AK default. One catch covers the
        /// whole body, so an exception part way keeps the fields already set and skips the copy to
        /// shipping.
        /// </summary>
        private void FillAddress()
        {
            try
            {
                IUSIntegrator.IUSIntegratorClass utility = IUSIntegrator.IUSIntegratorClass.CreateIUSIntegrator(false);
                if (utility != null)
                {
                    IUSIntegrator.IRealm companyInfo = utility.ReadCompanyInfo(false);
                    if (companyInfo != null)
                    {
                        if (!string.IsNullOrEmpty(companyInfo.companyDisplayName))
                        {
                            BillingAddress.CompanyName = companyInfo.companyDisplayName;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.LegalAddress.address1))
                        {
                            BillingAddress.Address1 = companyInfo.LegalAddress.address1;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.LegalAddress.address2))
                        {
                            BillingAddress.Address2 = companyInfo.LegalAddress.address2;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.LegalAddress.city))
                        {
                            BillingAddress.City = companyInfo.LegalAddress.city;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.LegalAddress.state))
                        {
                            BillingAddress.State = companyInfo.LegalAddress.state;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.LegalAddress.Zip))
                        {
                            BillingAddress.Zip = companyInfo.LegalAddress.Zip;
                        }

                        if (!string.IsNullOrEmpty(companyInfo.phoneNumber))
                        {
                            BillingAddress.Phone = companyInfo.phoneNumber;
                        }

                        if(!string.IsNullOrEmpty(companyInfo.email))
                        {
                            _email = companyInfo.email;
                        }

                        // _busname and _phone get the same values as CompanyName and Phone above;
                        // they feed GetIMUserJson, not the addresses.
                        if(!string.IsNullOrEmpty(companyInfo.companyDisplayName))
                        {
                            _busname = companyInfo.companyDisplayName;
                        }

                        if(!string.IsNullOrEmpty(companyInfo.phoneNumber))
                        {
                            _phone = companyInfo.phoneNumber;
                        }
                    }
                    // User info is read even when the company record was null.
                    IUSWrapper.User user = utility.ReadUserInfo();
                    if (user != null)
                    {
                        // Only the first fullName entry is read. An empty or null array leaves
                        // both name fields unchanged. The service gives the family name in
                        // surName; the local profile has no surName and puts it in suffix.
                        if (user.fullName != null && user.fullName.Length >= 1)
                        {
                            if (!string.IsNullOrEmpty(user.fullName[0].givenName))
                            {
                                BillingAddress.FirstName = user.fullName[0].givenName;
                            }

                            if (!string.IsNullOrEmpty(user.fullName[0].surName))
                            {
                                BillingAddress.LastName = user.fullName[0].surName;
                            }
                            else if (!string.IsNullOrEmpty(user.fullName[0].suffix))
                            {
                                BillingAddress.LastName = user.fullName[0].suffix;
                            }
                        }
                    }
                    // This copy runs only when the integrator was created and neither read threw.
                    // It copies field values rather than sharing the object, so later edits to
                    // billing do not change shipping.
                    OrderShippingAddress.FirstName = BillingAddress.FirstName;
                    OrderShippingAddress.LastName = BillingAddress.LastName;
                    OrderShippingAddress.CompanyName = BillingAddress.CompanyName;
                    OrderShippingAddress.Address1 = BillingAddress.Address1;
                    OrderShippingAddress.Address2 = BillingAddress.Address2;
                    OrderShippingAddress.City = BillingAddress.City;
                    OrderShippingAddress.State = BillingAddress.State;
                    OrderShippingAddress.Zip = BillingAddress.Zip;
                    OrderShippingAddress.Phone = BillingAddress.Phone;
                }
                utility = null;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in FillAddress : " + ex.ToString());
            }
        }
        /// <summary>
        /// Copies address fields edited in BillingDetailsViewModel into this model; names, company
        /// and phone are not copied.
        /// </summary>
        public void UpdateAddress()
        {
            // Billing is copied only when SameAsShipping is false; when it is true, the billing
            // fields keep their earlier values.
            if (_billingViewModel.BillingAddress != null && !SameAsShipping)
            {
                BillingAddress.Address1 = _billingViewModel.BillingAddress.Address1;
                BillingAddress.Address2 = _billingViewModel.BillingAddress.Address2;
                BillingAddress.City = _billingViewModel.BillingAddress.City;
                BillingAddress.State = _billingViewModel.BillingAddress.State;
                BillingAddress.Zip = _billingViewModel.BillingAddress.Zip;
            }

            // Shipping is copied whenever the source address exists, whatever SameAsShipping
            // holds.
            if (_billingViewModel.ShippingAddress != null)
            {
                OrderShippingAddress.Address1 = _billingViewModel.ShippingAddress.Address1;
                OrderShippingAddress.Address2 = _billingViewModel.ShippingAddress.Address2;
                OrderShippingAddress.City = _billingViewModel.ShippingAddress.City;
                OrderShippingAddress.State = _billingViewModel.ShippingAddress.State;
                OrderShippingAddress.Zip = _billingViewModel.ShippingAddress.Zip;
            }
        }
        /// <summary>
        /// Asks the user-type service whether this company is a new customer, sending the escaped
        /// contact values gathered by FillAddress; for example, an empty _email is sent as "email="
        /// with no value. Any failure, including a timeout or an error status that GetResponse
        /// raises as a WebException, is logged and leaves NewUser false.
        /// </summary>
        private void GetIMUserJson()
        {
            try
            {
                string url = this._userTypeUrl + "?accesspoint=ruby1click";

                url = url + "&email="  + Uri.EscapeDataString(_email);
                url = url + "&phone="  + Uri.EscapeDataString(_phone);
                url = url + "&busname="+ Uri.EscapeDataString(_busname);

                HttpWebRequest httpRequest =
                (HttpWebRequest)WebRequest.Create(url);

                httpRequest.Method = "GET";
                // Timeout is in milliseconds: 1,000,000 ms is about 16.7 minutes, and the
                // constructor can block for up to that long.
                httpRequest.Timeout = 1000000;
                httpRequest.ContentLength = 0;

                string response = string.Empty;
                using (WebResponse httpResponse = httpRequest.GetResponse())
                {
                    using (StreamReader readStream = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        response = readStream.ReadToEnd();
                        // Lower-casing the body makes the match case-insensitive, but the keys
                        // must appear in exactly this order with no spaces. A body with
                        // "Errors":"Success","CustType":"New" matches; one with a space after a
                        // colon does not.
                        if (response.ToLower().Contains("\"errors\":\"success\",\"custtype\":\"new\""))
                        {
                            _newUser = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in GetIMUserJson : " + ex.ToString());
            }
        }

        /// <summary>
        /// Fetches the summary JSON, deserializes it into _orderSummary, sets ErrorMessage from
        /// ZipValidation and wraps the rendered table in an HTML page. If deserialization throws,
        /// the rest is skipped and OrderSummaryHtml keeps its previous page.
        /// </summary>
        public void GenerateOrderSummary()
        {
            try
            {
                string orderSummaryJson = GetOrderSummaryJSON();

                //convert it to OrderSummaryResponseDTO
                JavaScriptSerializer deserializer = new JavaScriptSerializer();
                _orderSummary = deserializer.Deserialize<OrderSummaryResponseDTO>(orderSummaryJson);



                // A null summary leaves ErrorMessage as it was. A non-empty ZipValidation becomes
                // the error; otherwise the error is cleared.
                if (_orderSummary != null)
                {
                    if (!string.IsNullOrEmpty(_orderSummary.ZipValidation))
                    {
                        ErrorMessage = _orderSummary.ZipValidation;
                    }
                    else
                    {
                        ErrorMessage = string.Empty;
                    }
                }

                // Also runs when _orderSummary is null; buildOrderSummaryPage then catches the
                // failure and returns an empty string, which gives a page with an empty body.
                string itemsListHTML = buildOrderSummaryPage(_orderSummary);

                OrderSummaryHtml = @"<html><head><title></title></head>  <body>" +
                    itemsListHTML + "</body></html>";
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in GenerateOrderSummary : " + ex.ToString());
            }
        }

        /// <summary>
        /// Deserializes a summary, appends a fixed $5.00 "Signature Required" line to its ItemPrice
        /// list and serializes it back, leaving SubTotal and Total as they were. It has no catch,
        /// so a null list or malformed JSON throws to the caller.
        /// </summary>
        private string AddSignatureItem(string itemsListJSON)
        {
            JavaScriptSerializer deserializer = new JavaScriptSerializer();

            OrderSummaryResponseDTO resDTO = deserializer.Deserialize<OrderSummaryResponseDTO>(itemsListJSON);

            List<ItemPrice> priceDTOList = resDTO.ItemPrice;

            ItemPrice iPrice = new ItemPrice();
            iPrice.Description = "Signature Required";
            iPrice.Item = "Signature Required";
            iPrice.Price = "$5.00";
            priceDTOList.Add(iPrice);

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(resDTO);
        }
        /// <summary>
        /// Builds the summary query from the ids, the shipping and billing fields, the address type
        /// and the signature flag, sends a GET and returns the raw body. On any exception it logs
        /// and returns an empty string, the same result an empty response would give.
        /// </summary>
        private string GetOrderSummaryJSON()
        {
            try
            {
                // The address values are escaped, so a "&" or "#" in a city cannot split the
                // query. signature_required is sent as lower-case "true" or "false".
                HttpWebRequest httpRequest =
                (HttpWebRequest)WebRequest.Create(OrderSummaryUrl
                + "?shopperId=" + _shopperId
                + "&sessionId=" + _sessionId
                + "&ship_to_city=" + HttpUtility.UrlEncode(OrderShippingAddress.City)
                + "&ship_to_state=" + HttpUtility.UrlEncode(OrderShippingAddress.State)
                + "&ship_to_zip=" + HttpUtility.UrlEncode(OrderShippingAddress.Zip)
                + "&ship_address_type=" + HttpUtility.UrlEncode(ShipToAddressType)
                + "&bill_to_state=" + HttpUtility.UrlEncode(BillingAddress.State)
                + "&bill_to_zip=" + HttpUtility.UrlEncode(BillingAddress.Zip)
                + "&signature_required=" + SignatureRequired.ToString().ToLower()
                );

                httpRequest.Method = "GET";
                // Same 1,000,000 ms limit as the user-type request; the calling thread can wait
                // that long.
                httpRequest.Timeout = 1000000;
                httpRequest.ContentLength = 0;

                string response = string.Empty;
                using (WebResponse httpResponse = httpRequest.GetResponse())
                {
                    using (StreamReader readStream = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        response = readStream.ReadToEnd();
                    }
                }

                return response;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in GetOrderSummaryJSON : " + ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Renders the summary as a table with a header row, one row per ItemPrice entry, then
        /// Subtotal, Shipping, Sales Tax, an optional Discount and TOTAL. For example, two items
        /// and no discount give 1 + 2 + 4 = 7 rows, and a non-empty Discount adds an eighth. Values
        /// are inserted as received, with no formatting.
        /// </summary>
        private string buildOrderSummaryPage(OrderSummaryResponseDTO res)
        {
            StringBuilder html = new StringBuilder();

            try
            {
                // A null res or null ItemPrice throws here, before anything is appended, so the
                // method returns an empty string.
                int rowCnt = res.ItemPrice.Count;

                html.Append("<table cellspacing='0' cellpadding='2' style='margin-left:0px;" +
                    " width: 375px;" +
                    " font-family:Arial; font-size:10px;' border=0" +                 
                    ">");

                html.Append("<tr>" +
                            "<td style='height: 15px;'>" +
                            "<label>Item Description</label>" +
                            "</td>" +
                            "<td style='height: 15px;' align='right'>" +
                            "<label>Price</label>" +
                            "</td>" +
                            "</tr>");

                // Each row shows Item and Price; the Description field is not rendered.
                for (int x = 0; x < res.ItemPrice.Count; x++)
                {
                    html.Append("<tr>" +
                            "<td style='height: 15px;border:none;'>" +
                            "<label>" + res.ItemPrice[x].Item + "</label>" +
                            "</td>" +
                            "<td style='height: 15px;border:none;' align='right'>" +
                            "<label>" + res.ItemPrice[x].Price + "</label>" +
                            "</td>" +
                            "</tr>");
                }


                html.Append("<tr>" +
                                "<td style='height: 15px; border:none;' align='right'>" +
                                "<label>Subtotal:</label>" +
                                "</td>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>" + res.SubTotal + "</label>" +
                                "</td>" +
                                "</tr>");


                html.Append("<tr>" +
                                "<td style='height: 15px; border:none;' align='right'>" +
                                "<label>Shipping:</label>" +
                                "</td>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>" + res.Shipping + "</label>" +
                                "</td>" +
                                "</tr>");


                html.Append("<tr>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>Sales Tax:</label>" +
                                "</td>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>" + res.Tax + "</label>" +
                                "</td>" +
                                "</tr>");

                // The Discount row appears only when the service sent a non-empty value; the other
                // total rows always appear, even when their values are null.
                if (!string.IsNullOrEmpty(res.Discount))
                {
                html.Append("<tr>" +
                              "<td style='height: 15px;border:none;' align='right'>" +
                              "<label>Discount</label>" +
                              "</td>" +
                              "<td style='height: 15px;border:none;' align='right'>" +
                              "<label>" + res.Discount + "</label>" +
                              "</td>" +
                              "</tr>");
                }

                html.Append("<tr>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>TOTAL</label>" +
                                "</td>" +
                                "<td style='height: 15px;border:none;' align='right'>" +
                                "<label>" + res.Total + "</label>" +
                                "</td>" +
                                "</tr>");
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in buildOrderSummaryPage : " + ex.ToString());
            }

            // Also reached after a caught exception, and then returns whatever rows were appended
            // before it.
            return html.ToString();
        }
        #endregion //Private Methods
    }
}
