using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Signs requests for the online services with OAuth 1.0a (HMAC-SHA1).
    /// </summary>
    public class OAuthBase
    {
        /// <summary>
        /// Returns the Authorization header for a request. The signature covers the method, the
        /// URI without its query, and the OAuth and query parameters sorted by name, so the URI
        /// must be exactly the one the request goes to.
        /// </summary>
        public static string GetOAuthHeader(Uri uri, string method, string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            return GetOAuthHeader(uri, method, consumerKey, consumerSecret, token, tokenSecret, null);
        }

        /// <summary>
        /// The same, with extra OAuth parameters (such as xoauth_ ones) sent and signed in the header.
        /// </summary>
        public static string GetOAuthHeader(Uri uri, string method, string consumerKey, string consumerSecret, string token, string tokenSecret, IDictionary<string, string> extraParameters)
        {
            SortedDictionary<string, string> oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "oauth_consumer_key", consumerKey },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
                { "oauth_token", token },
                { "oauth_version", "1.0" }
            };
            foreach (KeyValuePair<string, string> parameter in extraParameters ?? new Dictionary<string, string>())
                oauth[parameter.Key] = parameter.Value ?? "";

            List<string> parameters = oauth.Select(p => UrlEncode(p.Key) + "=" + UrlEncode(p.Value)).ToList();
            foreach (string pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameValue = pair.Split(new[] { '=' }, 2);
                parameters.Add(UrlEncode(UrlDecode(nameValue[0])) + "=" + UrlEncode(nameValue.Length > 1 ? UrlDecode(nameValue[1]) : ""));
            }
            parameters.Sort(StringComparer.Ordinal);

            string baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() +
                             (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            string signatureBase = method.ToUpperInvariant() + "&" + UrlEncode(baseUri) + "&" + UrlEncode(string.Join("&", parameters));
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(UrlEncode(consumerSecret) + "&" + UrlEncode(tokenSecret))))
            {
                oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
            }

            return "OAuth " + string.Join(", ", oauth.Select(p => p.Key + "=\"" + UrlEncode(p.Value) + "\""));
        }

        /// <summary>
        /// Percent-encodes the UTF-8 bytes of the text, leaving only the unreserved characters of
        /// RFC 3986 as they are.
        /// </summary>
        private static string UrlEncode(string value)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
            {
                char c = (char)b;
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                    result.Append(c);
                else
                    result.Append('%').Append(b.ToString("X2"));
            }
            return result.ToString();
        }

        private static string UrlDecode(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }
}
