using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;
using ManagedCommon.Utils;

namespace SetUp.Utils
{
    /// <summary>
    /// Sends web requests signed with the user's OAuth 1.0a tokens (HMAC-SHA1, in the Authorization
    /// header). The extra OAuth parameters, such as xoauth_opaque_token, are signed and sent in the
    /// header too.
    /// </summary>
    public class OAuthWebRequestProcessor
    {
        private const int Timeout = 30000;
        private readonly OAuthCredentials _credentials;

        public OAuthWebRequestProcessor(OAuthCredentials credentials)
        {
            _credentials = credentials ?? throw new ArgumentNullException("credentials", "No OAuth tokens: the user is not signed in");
        }

        /// <summary>
        /// POSTs the XML body and returns the reply; a failed request throws WebException.
        /// </summary>
        public string PostWebRequestForXmlContentType(string url, string body, Dictionary<string, string> oauthParams)
        {
            return Send(url, "POST", body, "application/xml; charset=utf-8", oauthParams);
        }

        /// <summary>
        /// Returns the reply; a failed request throws WebException.
        /// </summary>
        public string SendWebRequest(string url, string method, string body, Dictionary<string, string> oauthParams)
        {
            return Send(url, method, body, "text/plain; charset=utf-8", oauthParams);
        }

        /// <summary>
        /// Returns the reply and its status, also when the server answers with an error status.
        /// </summary>
        public string SendWebRequest(string url, string method, string body, Dictionary<string, string> oauthParams, ref HttpStatusCode responseStatusCode)
        {
            try
            {
                string reply = Send(url, method, body, "text/plain; charset=utf-8", oauthParams);
                responseStatusCode = HttpStatusCode.OK;
                return reply;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                HttpWebResponse response = (HttpWebResponse)ex.Response;
                responseStatusCode = response.StatusCode;
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private string Send(string url, string method, string body, string contentType, Dictionary<string, string> oauthParams)
        {
            Uri uri = new Uri(url);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Timeout = Timeout;
            request.Headers[HttpRequestHeader.Authorization] = OAuthBase.GetOAuthHeader(uri, method, _credentials.ConsumerKey, _credentials.ConsumerKeySecret,
                                                                                          _credentials.AccessKey, _credentials.AccessKeySecret, oauthParams);
            if (method != "GET" && !string.IsNullOrEmpty(body))
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = contentType;
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
