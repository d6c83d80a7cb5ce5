// Stand-in for the online checks store that 010 IMServices orders from, with its card-token gateway
// and its tracking pages; not the real shop. An HttpListener on 127.0.0.1 that serves the app card
// pages (which hand the shopper's choice back through window.external.Proceed), the customer lookup,
// order summaries computed from its own price list and the ZIP code, the gateway that turns a card
// into a token, and the order submit. As a billing stand-in it answers unpaid: the gateway and the
// order submit decline until the caller sets Accepting. The listener is StandInServer's, linked from
// stubs/IUSService; it checks no signatures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using StandIns;

namespace ChecksStore
{
    public class ChecksStoreServer : StandInServer
    {
        private class Session
        {
            public string ShopperId, SessionId, ImprintId, ProductId;
        }

        // The products: id, name and price of a box of 250 checks.
        private static readonly Dictionary<string, KeyValuePair<string, decimal>> Products = new Dictionary<string, KeyValuePair<string, decimal>>
        {
            { "CHECK-10", new KeyValuePair<string, decimal>("Basic Checks (250)", 59.99m) },
            { "CHECK-11", new KeyValuePair<string, decimal>("Secure Plus Checks (250)", 79.99m) },
        };

        // The first digit of the ZIP codes of each state.
        private static readonly string[] ZipStates =
        {
            "CT MA ME NH NJ PR RI VT", "DE NY PA", "DC MD NC SC VA WV", "AL FL GA MS TN", "IN KY MI OH",
            "IA MN MT ND SD WI", "IL KS MO NE", "AR LA OK TX", "AZ CO ID NM NV UT WY", "AK CA HI OR WA",
        };

        private static readonly Dictionary<string, decimal> TaxRates = new Dictionary<string, decimal>
        {
            { "CA", 0.0725m }, { "IL", 0.0625m }, { "NY", 0.04m }, { "TX", 0.0625m }, { "WA", 0.065m },
        };

        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly HashSet<string> _customers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private int _lastId = 10000;

        public ChecksStoreServer(int port)
            : base(port)
        {
            Listen();
        }

        /// <summary>
        /// ChecksStore port; serves until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ChecksStore port");
                Environment.Exit(2);
            }
            new ChecksStoreServer(int.Parse(args[0]));
            Console.WriteLine("Checks store stand-in on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Whether the gateway takes cards and the store takes orders; false until set.
        /// </summary>
        public bool Accepting { get; set; }

        /// <summary>
        /// Makes the e-mail address a store customer's, as an order to it does.
        /// </summary>
        public void AddCustomer(string email)
        {
            lock (Gate)
                _customers.Add(email);
        }

        private string NewId()
        {
            return (++_lastId).ToString();
        }

        protected override void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            var query = request.QueryString;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string type = "application/json";
            string answer;

            if (path == "/home20" || path == "/redirect/redirect.asp")
            {
                type = "text/html";
                answer = Products.ContainsKey(query["pf_id"] ?? "") ? CardPage(NewSession(query["pf_id"])) : ProductPage();
            }
            else if (path == "/customization/customizationlaunch.aspx")
            {
                type = "text/html";
                Session session = _sessions.Values.FirstOrDefault(s => s.ImprintId == query["ImprintID"]);
                answer = session != null ? CardPage(session) : ProductPage();
            }
            else if (path == "/fsg/xt_FindCustomer.ashx")
            {
                string email = query["email"] ?? "";
                answer = _json.Serialize(new Dictionary<string, object> { { "errors", "success" }, { "custtype", email.Length > 0 && _customers.Contains(email) ? "existing" : "new" } });
            }
            else if (path == "/fsg/checkout/OrderSummaryHandler.ashx" && _sessions.ContainsKey(query["sessionId"] ?? ""))
            {
                answer = _json.Serialize(Summary(_sessions[query["sessionId"]].ProductId, query["ship_to_state"], query["ship_to_zip"], query["ship_address_type"],
                                                 query["bill_to_state"], query["bill_to_zip"], query["signature_required"] == "true"));
            }
            else if (path == "/fsg/checkout/OrderSubmitHandler.ashx" && request.HttpMethod == "POST")
            {
                answer = _json.Serialize(Submit(_json.Deserialize<Dictionary<string, object>>(body)));
            }
            else if (path == "/token-post-adapter" && request.HttpMethod == "POST")
            {
                type = "text/plain";
                answer = Tokenize(HttpUtility.ParseQueryString(body));
            }
            else if (path == "/fsg/checkout/rubyordersummarysc.aspx" || path == "/fsg/checkout/RubyOrderSubmitSC.aspx" || path == "/track")
            {
                type = "text/html";
                answer = "<html><body></body></html>";
            }
            else
            {
                status = 404;
                answer = "";
            }

            Answer(context, status, type + "; charset=utf-8", answer);
        }

        private Session NewSession(string productId)
        {
            Session session = new Session { ShopperId = NewId(), SessionId = Guid.NewGuid().ToString("N").ToUpperInvariant(), ImprintId = NewId(), ProductId = productId };
            _sessions[session.SessionId] = session;
            return session;
        }

        private static string ProductPage()
        {
            return "<html><body style='font-family:Arial'><h2>Order checks</h2>" +
                   string.Concat(Products.Select(p => "<p><a href='/home20?pf_id=" + p.Key + "'>" + p.Value.Key + ": " + Money(p.Value.Value) + "</a></p>")) +
                   "</body></html>";
        }

        /// <summary>
        /// The imprint form: the bank account printed on the checks (which also pays by e-check) and
        /// the e-mail address, handed to the product through window.external.Proceed.
        /// </summary>
        private static string CardPage(Session session)
        {
            string ids = "ShopperId:" + session.ShopperId + "|SessionId:" + session.SessionId + "|ImprintId:" + session.ImprintId;
            return "<html><body style='font-family:Arial'><h2>" + HttpUtility.HtmlEncode(Products[session.ProductId].Key) + "</h2>" +
                   "<p>Bank name <input id='bank' /></p><p>Routing number <input id='routing' /></p>" +
                   "<p>Account number <input id='account' /></p><p>E-mail <input id='email' /></p>" +
                   "<button onclick='proceed()'>Continue to payment</button><script type='text/javascript'>" +
                   "function v(id) { return document.getElementById(id).value; }" +
                   "function proceed() { window.external.Proceed('" + ids + "', v('account') + '|' + v('routing') + '|' + v('bank') + '|' + v('email') + '|" + session.ProductId + "'); }" +
                   "</script></body></html>";
        }

        private static string Money(decimal amount)
        {
            return "$" + amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "" when the ZIP code has 5 digits and lies in the state, else the message to show.
        /// </summary>
        private static string ZipMessage(string state, string zip)
        {
            zip = zip ?? "";
            if (zip.Length != 5 || !zip.All(char.IsDigit))
                return "Please enter a 5-digit ZIP code.";
            if (!ZipStates[zip[0] - '0'].Split(' ').Contains(state))
                return "The ZIP code " + zip + " is not in " + state + ".";
            return "";
        }

        private static Dictionary<string, object> Summary(string productId, string shipState, string shipZip, string shipType, string billState, string billZip, bool signature)
        {
            var items = new List<Dictionary<string, object>>();
            Action<string, decimal> add = (name, price) => items.Add(new Dictionary<string, object> { { "Description", name }, { "Item", name }, { "Price", Money(price) } });
            add(Products[productId].Key, Products[productId].Value);
            if (signature)
                add("Signature Required", 5.00m);
            decimal subTotal = Products[productId].Value + (signature ? 5.00m : 0m);
            decimal shipping = shipType == "Residential" ? 9.95m : 7.95m;
            decimal rate;
            decimal tax = Math.Round((subTotal + shipping) * (TaxRates.TryGetValue(shipState ?? "", out rate) ? rate : 0m), 2);
            string zipMessage = ZipMessage(shipState, shipZip);
            return new Dictionary<string, object>
            {
                { "ItemPrice", items },
                { "ZipValidation", zipMessage != "" ? zipMessage : ZipMessage(billState, billZip) },
                { "SubTotal", Money(subTotal) },
                { "Shipping", Money(shipping) },
                { "Tax", Money(tax) },
                { "Total", Money(subTotal + shipping + tax) },
            };
        }

        private static bool Luhn(string number)
        {
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                sum += i % 2 == 1 ? (digit * 2 > 9 ? digit * 2 - 9 : digit * 2) : digit;
            }
            return number.Length >= 13 && number.All(char.IsDigit) && sum % 10 == 0;
        }

        /// <summary>
        /// The gateway: "success|token" for a card number it takes, else "failure|error: ...".
        /// </summary>
        private string Tokenize(System.Collections.Specialized.NameValueCollection form)
        {
            if (!Luhn(form["_cc_number"] ?? ""))
                return "failure|error: invalid card number";
            if (!Accepting)
                return "failure|error: declined";
            string token = "tok" + Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            return "success|" + token;
        }

        /// <summary>
        /// Takes the order, giving it an order id, when its session is known, its shipping address
        /// is deliverable and it is paid with a token from the gateway or a bank account, and the
        /// store is accepting; else the order comes back with an empty order id.
        /// </summary>
        private Dictionary<string, object> Submit(Dictionary<string, object> order)
        {
            Func<string, string> field = name => order.ContainsKey(name) ? order[name] as string ?? "" : "";
            Session session;
            bool paid = field("pymtMethod") == "creditcard" ? _tokens.Contains(field("cc_Number"))
                      : field("echeck_routingNo").Length == 9 && field("echeck_routingNo").All(char.IsDigit) && field("echeck_accNo").Length > 0;
            bool taken = Accepting && paid && _sessions.TryGetValue(field("sessionId"), out session) && session.ShopperId == field("shopperId")
                         && ZipMessage(field("ship_to_state"), field("ship_to_zip")) == "";
            order["orderid"] = taken ? NewId() : "";
            if (taken && field("ship_to_email").Length > 0)
                _customers.Add(field("ship_to_email"));
            return order;
        }
    }
}
