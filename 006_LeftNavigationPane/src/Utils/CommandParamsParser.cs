/*
 * Turns a query string into name/value pairs, then picks out the pairs that are passed back,
 * leaving out the keys the command layer reads itself.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Web;

namespace LeftNavigationPane.Utils
{
    public class CommandParamsParser
    {
        public static StringDictionary GetPassbackParams( NameValueCollection args )
        {
            // Keys are compared after trimming and lowercasing, so "URL " and "Url" are both left
            // out.
            string[] nonPassbackKeys = 
            {
                "context",
                "urllaunchtype",
                "qbcmd",
                "forceauth",
                "url",
                "action",
                "hydrationcontext"
            };

            StringDictionary dict = new StringDictionary();

            if (args == null || args.Count == 0)
            {
                return dict;
            }

            // When a key occurs more than once, args[argKey] returns the values joined by commas:
            // "a=1&a=2" gives "1,2".
            foreach( string argKey in args.AllKeys)
            {
                if ( !string.IsNullOrEmpty(argKey) && !  nonPassbackKeys.Contains(argKey.Trim().ToLower()) 
                    && !string.IsNullOrEmpty(args[argKey]) )
                {
                    // Quotes, spaces and parentheses are stripped from both ends, so "\"(abc)\""
                    // becomes abc.
                    string value = args[argKey].Trim(new char[] { '"', ' ', '(', ')' });
                    dict.Add(argKey, value);
                }
            }

            return dict;
        }

        public static NameValueCollection GetParams(string urlParams)
        {
            // ParseQueryString URL-decodes both names and values. It throws on a null argument.
            return HttpUtility.ParseQueryString(urlParams); 
        }
    }
}
