using System;
using System.Collections.Generic;
using System.IO;

namespace ManagedCommon.QBEnvironment
{
    /// <summary>
    /// The environment settings that point the online clients at other servers. They are read from
    /// QBEnvironment.ini beside this assembly: one "Key=BaseURL" per line, for example
    /// "IUS=http://127.0.0.1:8111".
    /// </summary>
    public class QBEnvironment
    {
        public const string SettingsFileName = "QBEnvironment.ini";

        private readonly Dictionary<string, string> _baseUrls = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private QBEnvironment()
        {
        }

        /// <summary>
        /// Returns null when no settings file exists, so the callers keep their production URLs.
        /// </summary>
        public static QBEnvironment CreateQBEnvironment()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(QBEnvironment).Assembly.Location), SettingsFileName);
            if (!File.Exists(path))
                return null;

            QBEnvironment env = new QBEnvironment();
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    env._baseUrls[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return env;
        }

        /// <summary>
        /// Returns the key's base URL, or "" when the key is not set.
        /// </summary>
        public string ReadBaseURLForKey(string key)
        {
            string url;
            return _baseUrls.TryGetValue(key, out url) ? url : string.Empty;
        }
    }
}
