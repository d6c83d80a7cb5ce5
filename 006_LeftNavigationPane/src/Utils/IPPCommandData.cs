/*
 * Parses a command string into the fields that drive an app command. If some parameter name
 * without a '/' contains "url" or "context", the string is read as a query and each field comes
 * from its named parameter. Otherwise the whole string becomes the app URL and the other fields
 * get defaults. Enum fields fall back to UserDefined, IPPHydration and EXTERNAL_BROWSER when the
 * value is missing or not recognised. The remaining parameters form the pass-back set, which
 * GetTokenRequest appends in encoded form to a base command.
 */
using System;
using System.Web;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Utils
{
    public class IPPCommandData
    {
        // Some basic IPP app defined params
        public Context              m_context;
        public string               m_contextName;
        public HydrationContext     m_hydrationContext;
        public bool                 m_Isredirect;
        public LaunchType           m_urlLaunchType;
        public string               m_QBCmd;
        public bool                 m_forceauth;
        public string               m_strAppUrl;
        public string               m_strAction;
        public string               m_strPassbackParams;
        public bool                 m_IsModal;
        // Holds User Defined params which can be passed back to treasury in SSO
        private NameValueCollection paramsDictionary;
        /// <summary>
        /// Filled by CommandParamsParser from the parsed query; AddParam adds to it later.
        /// </summary>
        private StringDictionary    m_dictPassbackParams;

        public IPPCommandData(string urlParams)
        {
            try
            {
                // A null string makes this throw. The catch then traces the error and leaves every
                // field at its default.
                this.paramsDictionary = CommandParamsParser.GetParams(urlParams);

                // Keyed parameters are told by their names: a parameter name (not a value, nor an
                // address's path) containing "url" or "context".
                if (this.paramsDictionary.AllKeys.Any(key => key != null && !key.Contains("/") && (key.Contains("url") || key.Contains("context"))))
                {
                    this.m_contextName = GetStringValue("context");
                    this.m_context = GetContext();
                    this.m_hydrationContext = GetHydrationContext(GetStringValue("hydrationcontext"));
                    // Only the exact lowercase "true" sets the flag; "True" leaves it false.
                    this.m_Isredirect = GetStringValue("redirect") == "true";
                    this.m_urlLaunchType = GetUrlLaunchType();
                    this.m_QBCmd = GetStringValue("qbcmd");
                    this.m_forceauth = GetStringValue("forceauth") == "true";
                    this.m_strAppUrl = GetStringValue("url");
                    // The parsed collection ignores case in key lookups, so "action=..." is found
                    // too.
                    this.m_strAction = GetStringValue("Action");
                    this.m_dictPassbackParams = CommandParamsParser.GetPassbackParams(this.paramsDictionary);
                    // Only the value "y" marks the command as modal.
                    this.m_IsModal = GetStringValue("modal") == "y";
                }
                else
                {
                    this.m_strAppUrl = urlParams;
                    this.m_contextName = "";
                    // The empty context name makes the parse in GetContext fail, so this always
                    // gives Context.UserDefined.
                    this.m_context = GetContext();
                    // The hydration context and the pass-back parameters are still taken from the
                    // parsed string in this branch.
                    this.m_hydrationContext = GetHydrationContext(GetStringValue("hydrationcontext"));
                    this.m_Isredirect = false;
                    this.m_urlLaunchType = GetUrlLaunchType();
                    this.m_QBCmd = "";
                    this.m_forceauth = false;
                    this.m_strAction = "";
                    this.m_dictPassbackParams = CommandParamsParser.GetPassbackParams(this.paramsDictionary);
                    this.m_IsModal = false;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception : " + ex + "in parsing url: " + urlParams);
            }
        }

        public void AddParam(string key, string value)
        {
            // StringDictionary throws if the key is already present, and it compares keys without
            // regard to case.
            m_dictPassbackParams.Add(key, value);
        }

        public string GetTokenRequest(string strBaseCmd )
        {
            StringBuilder requestString = new StringBuilder();

            requestString.Append(strBaseCmd);

            // In the IAM case only '&' is escaped and no pass-back parameters are added, so
            // "a?x=1&y=2" becomes "base?target_url=a?x=1%26y=2".
            if (m_hydrationContext == HydrationContext.IAMHydration)
            {
                string strAppUrl = m_strAppUrl.Replace("&", "%26");
                requestString.Append( "?target_url=");
                requestString.Append(strAppUrl);
            }
                /*  append params to base url for IPP app */
            else if (m_dictPassbackParams.Count > 0)
            {
                int paramCount = 0;
               
                // If the base already has a query, the first parameter is joined with '&'. Base
                // "cmd?a=1" with {k: "v w"} gives "cmd?a=1&k=v%20w", and base "cmd" gives
                // "cmd?k=v%20w".
                if (strBaseCmd.Contains("?"))
                {
                    paramCount = 1;
                }
                else
                {
                    requestString.Append("?");
                }

                // StringDictionary stores keys in lowercase, so "MyKey" goes out as "mykey". Keys
                // are not URL-encoded; only values are.
                foreach (string param in m_dictPassbackParams.Keys)
                {
                    if (paramCount > 0)
                        requestString.Append("&");

                    // UrlEncode turns a space into '+', which is sent as "%20"; a literal '+' is
                    // already "%2B" at this point, so the receiver tells the two apart.
                    requestString.AppendFormat("{0}={1}", param, HttpUtility.UrlEncode(m_dictPassbackParams[param]).Replace("+", "%20"));
                    paramCount++;
                }
            }

            return requestString.ToString();
        }

        public string GetStringValue(string key)
        {
            // GetValues returns null when the key is absent, and an empty string is returned in
            // that case.
            string[] values = this.paramsDictionary.GetValues(key);

            if (values != null && values.Count() > 0)
            {
                // Only the first value is used. It has already been decoded by the parser and is
                // decoded once more here, so a value sent as %2541 comes back as A.
                return HttpUtility.UrlDecode(values[0].Trim(new char[] { '"', ' ', '(', ')' }));
            }
            else
            {
                return "";
            }
        }

        private LaunchType GetUrlLaunchType()
        {
            LaunchType result = LaunchType.EXTERNAL_BROWSER;

            try
            {
                // Enum.Parse ignores case here and also accepts numbers: "wpf_window" and "2" both
                // give WPF_WINDOW, and an undefined number such as "7" passes through without an
                // error.
                result = (LaunchType)(Enum.Parse(typeof(LaunchType), GetStringValue("urllaunchtype"), true));
            }
            catch (Exception)
            {
                
            }
            return result;
        }

        private Context GetContext()
        {
            Context result = Context.UserDefined;

            try
            {
                // "applaunch" gives AppLaunch. An empty or unknown name throws, which leaves
                // UserDefined in place.
                result = (Context)(Enum.Parse(typeof(Context), m_contextName, true));
            }
            catch (Exception)
            {
                
            }

            return result;
        }

        private HydrationContext GetHydrationContext(string hydrationContextName)
        {
            HydrationContext result = HydrationContext.IPPHydration;

            try
            {
                // A missing hydrationcontext comes in as the empty string, so the parse fails and
                // IPPHydration is kept.
                result = (HydrationContext)(Enum.Parse(typeof(HydrationContext), hydrationContextName, true));
            }
            catch (Exception)
            {

            }

            return result;
            
        }
    }
}
