using System;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace EISIntegration
{
    /// <summary>
    /// Client of the billing (EIS) service: the billing profile of a customer account, asked for
    /// with the user's OAuth 1.0a tokens and identity user id. The service's base URL is the
    /// QBEnvironment setting "EIS", else production.
    /// </summary>
    public class EISData
    {
        private const string EISProduction = "https://eis.example";
        private const string BillingProfileApi = "/v1/customers/{0}/billingprofile";
        /// <summary>
        /// Milliseconds: 10 seconds.
        /// </summary>
        private const int Timeout = 10000;
        /// <summary>
        /// Created on first use and shared, so tokens and account number set by one caller hold for
        /// all.
        /// </summary>
        private static EISData instance;

        private string _consumerKey, _consumerSecret, _accessToken, _accessSecret;
        private string _authId;
        private string _customerAccountNumber;

        private EISData()
        {
        }

        public static EISData GetEISDataInstance()
        {
            return instance ?? (instance = new EISData());
        }

        public void SetOAuth(string consumerKey, string consumerSecret, string accessToken, string accessSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _accessToken = accessToken;
            _accessSecret = accessSecret;
        }

        public void SetAuthID(string userId)
        {
            _authId = userId;
        }

        public void SetCustomerAccountNumber(string customerAccountNumber)
        {
            _customerAccountNumber = customerAccountNumber;
        }

        /// <summary>
        /// The account's billing profile, or null when the service can't give it.
        /// </summary>
        public EISCustomer GetBillingProfile()
        {
            try
            {
                ManagedCommon.QBEnvironment.QBEnvironment environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
                string server = environment != null ? environment.ReadBaseURLForKey("EIS") : string.Empty;
                // A null account number makes EscapeDataString throw, so the method returns null.
                Uri uri = new Uri((string.IsNullOrEmpty(server) ? EISProduction : server) + string.Format(BillingProfileApi, Uri.EscapeDataString(_customerAccountNumber)));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Timeout = Timeout;
                request.Accept = "application/json";
                // The signature covers the final URI, so it has to be made after the URI is built.
                request.Headers[HttpRequestHeader.Authorization] = OAuthBase.GetOAuthHeader(uri, "GET", _consumerKey, _consumerSecret, _accessToken, _accessSecret);
                request.Headers["intuit_authid"] = _authId;
                // A timeout or an error status throws here and ends in the catch, giving null.
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return new JavaScriptSerializer().Deserialize<EISCustomer>(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("EIS: billing profile not read: " + ex.Message);
                return null;
            }
        }
    }
}
