// Stand-in for the online app services ("IPP") that 006's My Apps states and app commands call; not
// the real services. An HttpListener on 127.0.0.1 that serves the app list (the XML file it was
// started with, in the schema of 006's ApplicationInfo), one-time tokens, the hydrate page that a
// token opens, IAM hydration and the app-card tracking call, and refuses any request whose OAuth
// 1.0a (HMAC-SHA1) signature does not verify with the keys it was started with. As an app store it
// grants nothing: the subscribed apps are only those its file lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace IPPService
{
    public class IPPServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _consumerKey, _consumerSecret, _token, _tokenSecret, _appListFile, _baseUrl;
        private readonly Dictionary<string, string> _issuedTokens = new Dictionary<string, string>();

        public IPPServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret, string appListFile)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _token = token;
            _tokenSecret = tokenSecret;
            _appListFile = appListFile;
            _baseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(_baseUrl + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// IPPService port consumerKey consumerSecret accessToken accessSecret appListFile; serves
        /// until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.Error.WriteLine("usage: IPPService port consumerKey consumerSecret accessToken accessSecret appListFile");
                Environment.Exit(2);
            }
            new IPPServer(int.Parse(args[0]), args[1], args[2], args[3], args[4], args[5]);
            Console.WriteLine("App services stand-in on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// The tokens given so far, each with the request it was given for.
        /// </summary>
        public Dictionary<string, string> IssuedTokens
        {
            get { lock (_issuedTokens) return new Dictionary<string, string>(_issuedTokens); }
        }

        public void Dispose()
        {
            _listener.Close();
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

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string query = request.RawUrl.Contains("?") ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : "";
            int status = 200;
            string contentType = "application/xml";
            string answer = "";

            if (path == "/hydrate" && request.HttpMethod == "GET")
            {
                // Opened by the core's browser, which has the token and no OAuth keys.
                string issuedFor;
                lock (_issuedTokens)
                    _issuedTokens.TryGetValue(request.QueryString["token"] ?? "", out issuedFor);
                status = issuedFor != null ? 200 : 403;
                contentType = "text/html";
                answer = "<html><body>" + HttpUtility.HtmlEncode(issuedFor != null ? "Signed in for " + issuedFor : "Unknown token") + "</body></html>";
            }
            else if (!SignatureVerifies(request, path, query))
            {
                status = 401;
                answer = "The OAuth signature does not verify";
            }
            else if (path == "/apps" && request.HttpMethod == "POST")
            {
                answer = File.ReadAllText(_appListFile);
            }
            else if (path == "/token" && request.HttpMethod == "GET")
            {
                answer = "<TokenResponse xmlns=\"http://desktop.api.example/api/v1\"><Token>" + Issue(query) + "</Token></TokenResponse>";
            }
            else if (path == "/iam/hydration" && request.HttpMethod == "GET")
            {
                string target = request.QueryString["target_url"] ?? "";
                contentType = "application/json";
                answer = new JavaScriptSerializer().Serialize(new Dictionary<string, string> { { "hydrationURL", _baseUrl + "/hydrate?token=" + Issue("target_url=" + target) } });
            }
            else if (path == "/track" && request.HttpMethod == "GET")
            {
                status = 204;
            }
            else
            {
                status = 404;
                answer = "No such resource: " + request.HttpMethod + " " + path;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Issue(string issuedFor)
        {
            string token = Guid.NewGuid().ToString("N");
            lock (_issuedTokens)
                _issuedTokens[token] = issuedFor;
            return token;
        }

        /// <summary>
        /// Signs the request as received: the method, the URL without its query, and the OAuth
        /// parameters (but the signature) with the query's, each percent-encoded and sorted.
        /// </summary>
        private bool SignatureVerifies(HttpListenerRequest request, string path, string query)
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
