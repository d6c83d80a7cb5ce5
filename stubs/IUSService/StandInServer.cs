// The part that the online service stand-ins (IUSService, IPPService, RegistrationService,
// ChecksStore) share; not a real service. Linked into each of their projects: the HttpListener on
// 127.0.0.1 that hands each request to the stand-in's own Handle, one at a time, writing the answers,
// and the OAuth 1.0a (HMAC-SHA1) signature check with the keys and secrets it was started with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace StandIns
{
    public abstract class StandInServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _consumerKey, _consumerSecret, _token, _tokenSecret;

        /// <summary>
        /// Held while a request is handled.
        /// </summary>
        protected readonly object Gate = new object();

        protected StandInServer(int port, string consumerKey = null, string consumerSecret = null, string token = null, string tokenSecret = null)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _token = token;
            _tokenSecret = tokenSecret;
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public string BaseUrl { get; private set; }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// Starts serving; called by the stand-in once it is set up.
        /// </summary>
        protected void Listen()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }
                lock (Gate)
                {
                    try
                    {
                        Handle(context);
                    }
                    catch (Exception)
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                    }
                }
            }
        }

        protected abstract void Handle(HttpListenerContext context);

        protected static void Answer(HttpListenerContext context, int status, string contentType, string answer, string statusDescription = null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            if (statusDescription != null)
                context.Response.StatusDescription = statusDescription;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// What follows the first '?' of the URL as received, or "".
        /// </summary>
        protected static string QueryOf(HttpListenerRequest request)
        {
            return request.RawUrl.Contains("?") ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : "";
        }

        /// <summary>
        /// Signs the request as received: the method, the URL without its query (the path given), and
        /// the OAuth parameters (but the signature) with those of the query given, each percent-encoded
        /// and sorted.
        /// </summary>
        protected bool SignatureVerifies(HttpListenerRequest request, string path, string query)
        {
            string header = request.Headers["Authorization"] ?? "";
            if (!header.StartsWith("OAuth "))
                return false;
            Dictionary<string, string> oauth = new Dictionary<string, string>();
            foreach (string part in header.Substring(6).Split(','))
            {
                string[] nameValue = part.Trim().Split(new[] { '=' }, 2);
                if (nameValue.Length == 2)
                    oauth[nameValue[0]] = Uri.UnescapeDataString(nameValue[1].Trim('"'));
            }
            string signature, signatureMethod, consumerKey, token;
            if (!oauth.TryGetValue("oauth_signature", out signature) || !oauth.TryGetValue("oauth_signature_method", out signatureMethod) ||
                !oauth.TryGetValue("oauth_consumer_key", out consumerKey) || !oauth.TryGetValue("oauth_token", out token) ||
                signatureMethod != "HMAC-SHA1" || consumerKey != _consumerKey || token != _token)
                return false;

            List<string> parameters = oauth.Where(p => p.Key != "oauth_signature")
                                           .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).ToList();
            foreach (string pair in query.Split('&').Where(p => p.Length > 0))
            {
                string[] nameValue = pair.Split(new[] { '=' }, 2).Select(s => Uri.UnescapeDataString(s.Replace('+', ' '))).ToArray();
                parameters.Add(Uri.EscapeDataString(nameValue[0]) + "=" + Uri.EscapeDataString(nameValue.Length > 1 ? nameValue[1] : ""));
            }
            parameters.Sort(StringComparer.Ordinal);
            string signed = request.HttpMethod + "&" + Uri.EscapeDataString("http://" + request.Url.Authority + path) + "&" +
                            Uri.EscapeDataString(string.Join("&", parameters));
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Uri.EscapeDataString(_consumerSecret) + "&" + Uri.EscapeDataString(_tokenSecret))))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signed))) == signature;
            }
        }
    }
}
