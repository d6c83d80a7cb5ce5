// Stand-in for the licence (registration) server whose GetLicenseInfo SOAP call 012's
// RegisterProduct.GetCAN makes; not the real server. An HttpListener on 127.0.0.1 that refuses
// every licence: a request whose OAuth 1.0a (HMAC-SHA1) signature does not verify with the keys it
// was started with gets 401, any other a GetLicenseInfo reply with a failure code and no customer
// account number.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace RegistrationService
{
    public class RegistrationServer : IDisposable
    {
        private const string LicenseInfoPath = "/api/v4.5/authenticated/AuthenticatedRegistrationService.asmx";
        private const string GetLicenseInfoAction = "http://registration.example/GetLicenseInfo";
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _consumerKey, _consumerSecret, _token, _tokenSecret;

        public RegistrationServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret)
        {
            _consumerKey = consumerKey;
            _consumerSecret = consumerSecret;
            _token = token;
            _tokenSecret = tokenSecret;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// RegistrationService port consumerKey consumerSecret accessToken accessSecret; serves until
        /// the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: RegistrationService port consumerKey consumerSecret accessToken accessSecret");
                Environment.Exit(2);
            }
            new RegistrationServer(int.Parse(args[0]), args[1], args[2], args[3], args[4]);
            Console.WriteLine("Licence server stand-in on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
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
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string answer = "";
            if (request.Url.AbsolutePath != LicenseInfoPath || request.HttpMethod != "POST" || request.Headers["SOAPAction"] != GetLicenseInfoAction)
            {
                status = 404;
            }
            else if (!SignatureVerifies(request))
            {
                status = 401;
            }
            else
            {
                // The licence is refused, whatever the body asks for.
                string licenseInfo = "<LicenseInfo><code>1</code><text>unauthorized</text></LicenseInfo>";
                answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                         "<GetLicenseInfoResponse xmlns=\"http://registration.example/\"><GetLicenseInfoResult>" + SecurityElement.Escape(licenseInfo) +
                         "</GetLicenseInfoResult></GetLicenseInfoResponse></soap:Body></soap:Envelope>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Signs the request as received: the method, the URL without its query, and the OAuth
        /// parameters (but the signature), each percent-encoded and sorted; the SOAP body is not signed.
        /// </summary>
        private bool SignatureVerifies(HttpListenerRequest request)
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
            parameters.Sort(StringComparer.Ordinal);
            string signed = request.HttpMethod + "&" + Uri.EscapeDataString("http://" + request.Url.Authority + request.Url.AbsolutePath) + "&" +
                            Uri.EscapeDataString(string.Join("&", parameters));
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Uri.EscapeDataString(_consumerSecret) + "&" + Uri.EscapeDataString(_tokenSecret))))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signed))) == signature;
            }
        }
    }
}
