// Stand-in for the online identity service ("IUS") that 013 IUSWrapper calls; not the real service.
// An HttpListener on 127.0.0.1 that keeps one user and its realms in memory, serves the user and
// realm calls in the JSON shapes of 013's DTOs, and refuses any request whose OAuth 1.0a
// (HMAC-SHA1) signature does not verify with the keys and secrets it was started with (the listener
// and that check are StandInServer's, shared with the other service stand-ins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using StandIns;

namespace IUSService
{
    public class IUSServer : StandInServer
    {
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
        private readonly string _password;
        private readonly Dictionary<string, object> _user;
        private readonly Dictionary<string, Dictionary<string, object>> _realms = new Dictionary<string, Dictionary<string, object>>();
        private int _lastId = 1000;

        public IUSServer(int port, string consumerKey, string consumerSecret, string token, string tokenSecret, string username, string password)
            : base(port, consumerKey, consumerSecret, token, tokenSecret)
        {
            _password = password;
            _user = new Dictionary<string, object> { { "userId", NewId() }, { "username", username } };
            Listen();
        }

        /// <summary>
        /// IUSService port consumerKey consumerSecret accessToken accessSecret username password;
        /// serves until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 7)
            {
                Console.Error.WriteLine("usage: IUSService port consumerKey consumerSecret accessToken accessSecret username password");
                Environment.Exit(2);
            }
            new IUSServer(int.Parse(args[0]), args[1], args[2], args[3], args[4], args[5], args[6]);
            Console.WriteLine("Identity service stand-in on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private string NewId()
        {
            return (++_lastId).ToString();
        }

        protected override void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string method = request.HttpMethod;
            string path = request.RawUrl.Split('?')[0];
            string realmId = path.StartsWith("/v1/realms/") ? path.Substring(11) : null;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            string message = null;
            object answer = null;

            if (!SignatureVerifies(request, path, QueryOf(request)))
            {
                status = 401;
                message = "The OAuth signature does not verify";
            }
            else if (path == "/v1/users/me" && method == "GET")
            {
                answer = _user;
            }
            else if (path == "/v1/users/me" && method == "PUT")
            {
                Dictionary<string, object> update = (Dictionary<string, object>)_json.DeserializeObject(body);
                Dictionary<string, object> user = (Dictionary<string, object>)update["user"];
                object currentPassword;
                bool sensitive = update.TryGetValue("currentPassword", out currentPassword);
                if (sensitive && (string)currentPassword != _password)
                {
                    status = 403;
                    message = "The current password is not correct";
                }
                else
                {
                    // Without the current password only the non-sensitive fields may change.
                    foreach (KeyValuePair<string, object> field in user)
                    {
                        if (field.Key != "userId" && (sensitive || field.Key == "displayName" || field.Key == "fullName" || field.Key == "address"))
                            _user[field.Key] = field.Value;
                    }
                }
            }
            else if (path == "/v1/users/me/realms" && method == "GET")
            {
                string realmType = request.QueryString["realm_type"];
                answer = new Dictionary<string, object>
                {
                    { "realm", _realms.Values.Where(r => realmType == null || realmType.Equals(r.ContainsKey("realmType") ? r["realmType"] as string : null))
                                             .Select(r => new Dictionary<string, object> { { "realmId", r["realmId"] }, { "displayName", r.ContainsKey("displayName") ? r["displayName"] : null } }).ToArray() }
                };
            }
            else if (path == "/v1/users/me/realms" && method == "POST")
            {
                answer = StoreRealm(NewId(), body);
            }
            else if (realmId != null && _realms.ContainsKey(realmId) && method == "GET")
            {
                answer = _realms[realmId];
            }
            else if (realmId != null && _realms.ContainsKey(realmId) && method == "PUT")
            {
                StoreRealm(realmId, body);
            }
            else
            {
                status = 404;
                message = "No such resource: " + method + " " + path;
            }

            if (message != null)
                answer = new Dictionary<string, object> { { "responseCode", status.ToString() }, { "responseMessage", message } };
            Answer(context, status, "application/json", answer == null ? "" : _json.Serialize(answer), message);
        }

        /// <summary>
        /// Keeps the realm as sent, under the given id, and gives its phones and addresses that
        /// have none an id of their own.
        /// </summary>
        private Dictionary<string, object> StoreRealm(string realmId, string body)
        {
            Dictionary<string, object> realm = (Dictionary<string, object>)_json.DeserializeObject(body);
            realm["realmId"] = realmId;
            foreach (string list in new[] { "phone", "address" })
            {
                object items;
                if (realm.TryGetValue(list, out items) && items is object[])
                {
                    foreach (Dictionary<string, object> item in ((object[])items).OfType<Dictionary<string, object>>())
                    {
                        if (!item.ContainsKey("id") || string.IsNullOrEmpty(item["id"] as string))
                            item["id"] = NewId();
                    }
                }
            }
            _realms[realmId] = realm;
            return realm;
        }
    }
}
