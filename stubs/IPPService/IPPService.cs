// Stand-in for the online app services ("IPP") that 006's My Apps states and app commands call; not
// the real services. An HttpListener on 127.0.0.1 that serves the app list (the XML file it was
// started with, in the schema of 006's ApplicationInfo), one-time tokens, the hydrate page that a
// token opens, IAM hydration and the app-card tracking call, and refuses any request whose OAuth
// 1.0a (HMAC-SHA1) signature does not verify with the keys it was started with (the listener and that
// check are StandInServer's, linked from stubs/IUSService). As an app store it grants nothing: the
// subscribed apps are only those its file lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using StandIns;

namespace IPPService
{
    public class IPPServer : StandInServer
    {
        private readonly string _appListFile;
        private readonly Dictionary<string, string> _issuedTokens = new Dictionary<string, string>();

        public IPPServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret, string appListFile)
            : base(port, consumerKey, consumerSecret, token, tokenSecret)
        {
            _appListFile = appListFile;
            Listen();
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

        protected override void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string query = QueryOf(request);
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
                answer = new JavaScriptSerializer().Serialize(new Dictionary<string, string> { { "hydrationURL", BaseUrl + "/hydrate?token=" + Issue("target_url=" + target) } });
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

            Answer(context, status, contentType, answer);
        }

        private string Issue(string issuedFor)
        {
            string token = Guid.NewGuid().ToString("N");
            lock (_issuedTokens)
                _issuedTokens[token] = issuedFor;
            return token;
        }
    }
}
