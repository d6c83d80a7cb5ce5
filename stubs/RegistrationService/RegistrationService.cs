// Stand-in for the licence (registration) server whose GetLicenseInfo SOAP call 012's
// RegisterProduct.GetCAN makes; not the real server. An HttpListener on 127.0.0.1 that refuses
// every licence: a request whose OAuth 1.0a (HMAC-SHA1) signature does not verify with the keys it
// was started with gets 401, any other a GetLicenseInfo reply with a failure code and no customer
// account number. The listener and the signature check are StandInServer's, linked from
// stubs/IUSService; neither the query nor the SOAP body is signed.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using StandIns;

namespace RegistrationService
{
    public class RegistrationServer : StandInServer
    {
        private const string LicenseInfoPath = "/api/v4.5/authenticated/AuthenticatedRegistrationService.asmx";
        private const string GetLicenseInfoAction = "http://registration.example/GetLicenseInfo";

        public RegistrationServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret)
            : base(port, consumerKey, consumerSecret, token, tokenSecret)
        {
            Listen();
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

        protected override void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string answer = "";
            if (request.Url.AbsolutePath != LicenseInfoPath || request.HttpMethod != "POST" || request.Headers["SOAPAction"] != GetLicenseInfoAction)
            {
                status = 404;
            }
            else if (!SignatureVerifies(request, request.Url.AbsolutePath, ""))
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
            Answer(context, status, "text/xml; charset=utf-8", answer);
        }
    }
}
