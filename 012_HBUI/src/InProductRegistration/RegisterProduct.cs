/*
 * Looks up a customer account number for a license and product number by making an OAuth
 * 1.0-signed SOAP call to a registration web service. GetCAN gets OAuth credentials from
 * QIMWrapper and passes them to SendRequest. SendRequest builds the signed Authorization header,
 * posts the GetLicenseInfo envelope and returns the raw response body. ParseResponse then reads
 * the status code, message text and account number from that body. Failures are logged through
 * TraceMessage and come back as an empty string or false instead of being thrown, except that
 * GetCAN returns null when no response body came back.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using QBEnvironment = ManagedCommon.QBEnvironment;
using LeftNavigationPane.MyApplications.Model;
using ManagedCommon.Utils.Tracing;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;


namespace InProductRegistration
{
    public static class RegisterProduct
    {
        /// <summary>
        /// Request timeout in milliseconds, as WebRequest.Timeout expects, so 10000 means ten
        /// seconds.
        /// </summary>
        private static Int32 INT_TIMEOUT = 10000;
        /// <summary>
        /// Fallback base URL, used when the environment supplies none; AUTH_API is appended to
        /// whichever base is chosen.
        /// </summary>
        private static String REG_DOMAIN = "https://registration-service.example";
        private static String AUTH_API = "/api/v4.5/authenticated/AuthenticatedRegistrationService.asmx";
        private static String SOAP_NAMESPACE = @"http://schemas.xmlsoap.org/soap/envelope/";
        private static String UNIREG_NAMESPACE = @"http://registration.example/";
        private static String SOAPACTION = @"http://registration.example/GetLicenseInfo";
        /// <summary>
        /// Format template for the request body: {0} receives the license number and {1} the
        /// product number, both with dashes already removed.
        /// </summary>
        private static String GETLICENSEINFOSTRING = @"<?xml version=""1.0"" encoding=""utf-8""?><soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/""><soap:Body><GetLicenseInfo xmlns=""http://registration.example/""><licenseNum>{0}</licenseNum><productEoc>{1}</productEoc></GetLicenseInfo></soap:Body></soap:Envelope>";

        /// <summary>
        /// Returns the base URL configured for the key, or null when the environment cannot be
        /// created or the value is empty, so callers can test the result with IsNullOrEmpty.
        /// </summary>
        private static string GetConfigValue(string endpointKey)
        {
            QBEnvironment.QBEnvironment qbEnvironment = QBEnvironment.QBEnvironment.CreateQBEnvironment();
            if (null != qbEnvironment)
            {
                string url = qbEnvironment.ReadBaseURLForKey(endpointKey);
                if (!string.IsNullOrEmpty(url))
                {
                    return url;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the response body, or an empty string when an input is missing or any exception
        /// occurs, which GetCAN treats as a failed call.
        /// </summary>
        private static string SendRequest(string consumerKey, string consumerKeySecret, string accessKey, string accessKeySecret,
                                        string lic,string prono)
        {
            string responseString = string.Empty;
            try
            {
                //input validations
                if (string.IsNullOrEmpty(lic) || string.IsNullOrEmpty(prono))
                {
                    TraceMessage.Error("License No or Product No is Empty");
                    return responseString;
                }
                if (string.IsNullOrEmpty(consumerKey) || string.IsNullOrEmpty(consumerKeySecret) ||
                    string.IsNullOrEmpty(accessKey) || string.IsNullOrEmpty(accessKeySecret))
                {
                    TraceMessage.Error("Auth credentials are missing");
                    return responseString;
                }

                string licNO = lic;
                string prodEOC = prono;
                // Dashes are stripped before the values go into the envelope, so "1234-5678-90" is
                // sent as "1234567890".
                String licNum = licNO.Replace("-", "");
                String proEoc = prodEOC.Replace("-", "");
                OAuth.OAuthBase base1 = new OAuth.OAuthBase();

                string normalizedParams = string.Empty;
                string normalizedUrl = string.Empty;
                string outUrl = string.Empty;
                string outHeaderUrl = string.Empty;
                // The nonce and timestamp are generated once and used both in the signature and in
                // the header; if the two differed, the server's signature check would not match.
                string nonce = base1.GenerateNonce();
                string timeStamp = base1.GenerateTimeStamp();
                string token = null;
                string tokenSecret = null;
                string reqUrl = GetConfigValue("InProdRegEnv");

                if (string.IsNullOrEmpty(reqUrl))
                {
                    reqUrl = REG_DOMAIN;
                    
                }

                token = accessKey;
                tokenSecret = accessKeySecret;

                // The API path must be appended before signing because the signature is computed
                // over this full URI; with no configured value the request goes to REG_DOMAIN
                // followed by AUTH_API.
                reqUrl += AUTH_API;
                

                string signature = base1.GenerateSignature(new Uri(reqUrl), consumerKey, consumerKeySecret, token, tokenSecret, "POST", timeStamp, nonce, OAuth.OAuthBase.SignatureTypes.HMACSHA1, out normalizedUrl, out outUrl, string.Empty, out normalizedParams, out outHeaderUrl);

                StringBuilder formatContent = new StringBuilder();
                // The header repeats the same consumer key, nonce, timestamp, method, version and
                // token that went into the signature, as comma-separated quoted pairs.
                formatContent.AppendFormat("oauth_consumer_key=\"{0}\",", consumerKey);
                formatContent.AppendFormat("oauth_nonce=\"{0}\",", nonce);
                formatContent.AppendFormat("oauth_timestamp=\"{0}\",", timeStamp);
                formatContent.AppendFormat("oauth_signature_method=\"{0}\",", "HMAC-SHA1");
                formatContent.AppendFormat("oauth_version=\"{0}\",", "1.0");
                formatContent.AppendFormat("oauth_token=\"{0}\",", accessKey);
                // The signature is URL-encoded because it is placed inside a quoted header value
                // and may contain characters such as '+', '/' or '='.
                formatContent.AppendFormat("oauth_signature=\"{0}\"", base1.UrlEncode(signature));
                String authorization = "OAuth " + formatContent.ToString();

                string postData = string.Format(GETLICENSEINFOSTRING, licNum, proEoc);
                // ContentLength is taken from the UTF-8 byte count, not the string length, so
                // non-ASCII characters are counted correctly.
                byte[] data = Encoding.UTF8.GetBytes(postData);

                WebRequest wr = WebRequest.Create(reqUrl);
                wr.Method = "POST";
                wr.ContentType = "text/xml; charset=utf-8";
                wr.Timeout = INT_TIMEOUT;
                wr.ContentLength = data.Length;
                wr.Headers.Add(HttpRequestHeader.Authorization, authorization);
                wr.Headers.Add("SOAPAction", SOAPACTION);
                Stream streamOut = wr.GetRequestStream();
                streamOut.Write(data, 0, data.Length);
                streamOut.Close();
                // GetResponse throws WebException for an error HTTP status or a timeout; the catch
                // below logs it and the method returns the empty string.
                WebResponse response = wr.GetResponse();
                Stream streamIn = response.GetResponseStream();
                StreamReader loginResponse = new StreamReader(streamIn);
                responseString = loginResponse.ReadToEnd();
                loginResponse.Close();
                response.Close();

            }
            catch (System.Net.WebException webEx)
            {
                TraceMessage.Error("Webex: " + webEx.Message);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Ex: " + ex.Message);
            }
            TraceMessage.Debug("Inside ParseResponse");
            return responseString;
        }
        /// <summary>
        /// Returns true only when the response's code is 0 and an account number was found; can is
        /// passed by ref, so a value read before a failing check still reaches the caller.
        /// </summary>
        private static bool ParseResponse(string responseString,ref string can)
        {
            bool result = true;
            try
            {

                XmlDocument respDoc = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities
                // named in the response.
                respDoc.XmlResolver = null;
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(respDoc.NameTable);
                nsmgr.AddNamespace("soapenv", SOAP_NAMESPACE);
                nsmgr.AddNamespace("multi", UNIREG_NAMESPACE);

                respDoc.LoadXml(responseString);

                XmlNodeList xlist = respDoc.SelectNodes("//multi:GetLicenseInfoResponse", nsmgr);
                // The inner text of GetLicenseInfoResponse is itself an XML document and is parsed
                // a second time; if no such element exists, xlist[0] is null and the resulting
                // exception makes the method return false.
                XDocument xDoc = XDocument.Parse(xlist[0].InnerText);
                string status = string.Empty;
                string text = string.Empty;
                System.Xml.XmlReader reader = xDoc.CreateReader();
                
                // Walks every node, matching element names without regard to case. For code, text
                // and customeraccountnum it steps one node forward and takes that node's value as
                // the element's text, so an empty element gives an empty string and a later repeat
                // overwrites an earlier one.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.Name.ToLower() == "code")
                            {
                                reader.Read();
                                status = reader.HasValue ? reader.Value : string.Empty;
                            }
                            if (reader.Name.ToLower() == "text")
                            {
                                reader.Read();
                                text = reader.HasValue ? reader.Value : string.Empty;
                            }

                            if (reader.Name.ToLower() == "customeraccountnum")
                            {
                                reader.Read();
                                can = reader.HasValue ? reader.Value : string.Empty;
                            }
                            break;
                    }
                }

                // If no code element was seen, status is still empty and Convert.ToInt32 throws a
                // FormatException, which the general catch turns into false.
                if (Convert.ToInt32(status) != 0)
                {
                    TraceMessage.Error("Failed with Status code" + status + " " + text);
                    return false;
                }
                // A zero status alone is not enough; the account number must also be present.
                if (string.IsNullOrEmpty(can))
                {
                    TraceMessage.Error("CAN is Empty or NULL");
                    return false;
                }

            }
            catch (System.Net.WebException webEx)
            {
                TraceMessage.Error("Webex: " + webEx.Message);
                result = false;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Ex: " + ex.Message);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Public entry point. It returns the account number, an empty string when credentials,
        /// parsing or anything else fails, and null when the request produced no response body.
        /// </summary>
        public static string GetCAN(string lic, string product )
        {
            string CAN = string.Empty;
            try
            {
                OAuthCredentials outhCredential = QIMWrapper.GetOauthToken();
                if (null == outhCredential)
                {
                    TraceMessage.Error("Failed to get OAuthCredentials");
                    return CAN;
                }

                String responseString = SendRequest(outhCredential.ConsumerKey,outhCredential.ConsumerKeySecret,
                                                        outhCredential.AccessKey, outhCredential.AccessKeySecret, lic, product);
                if (string.IsNullOrEmpty(responseString))
                {
                    TraceMessage.Error("Failed while sending and getting response during authenticated call");
                    return null;
                }
                TraceMessage.Info("User got the response");
                bool bResult = false;
                bResult = ParseResponse(responseString,ref CAN);
                if (!bResult)
                {
                    // ParseResponse may already have written an account number before failing its
                    // status check, so the value is reset to keep a failed lookup from returning
                    // it.
                    CAN = string.Empty;
                    TraceMessage.Error("Failed to parse the response during authenticated call");
                }
                 
                
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Failed to get CAN from UniReg server :" + ex.ToString());
                
            }
            return CAN;
        }
       
    }
}
