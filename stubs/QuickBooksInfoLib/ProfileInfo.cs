// Stand-in for the native core's COM profile object, with only the members 002 IUSIntegrator calls;
// not the core. It reads the open company's profile from files in the folder that the environment
// variable PROFILEINFO_FOLDER names (the working folder when unset):
//   UserInfo.json, CompanyInfo.json, InstallationInfo.json, BankAccountsInfo.json: the profile JSON;
//   Profile.ini: UserPermission=true|false, RealmIDInfo=..., RealmUsedForSetup=...;
//   DBPrefs.ini: the company preferences, kept there as Key=Value lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuickBooksInfoLib
{
    public class ProfileInfo
    {
        private readonly string _folder = Environment.GetEnvironmentVariable("PROFILEINFO_FOLDER") ?? ".";

        public bool UserPermission
        {
            get { return ReadValues("Profile.ini").TryGetValue("UserPermission", out string admin) && admin == "true"; }
        }

        public string RealmIDInfo
        {
            get { return ReadValue("Profile.ini", "RealmIDInfo"); }
        }

        public string RealmUsedForSetup
        {
            get { return ReadValue("Profile.ini", "RealmUsedForSetup"); }
        }

        public string UserInfo
        {
            get { return ReadFile("UserInfo.json"); }
        }

        public string CompanyInfo
        {
            get { return ReadFile("CompanyInfo.json"); }
            set { File.WriteAllText(Path.Combine(_folder, "CompanyInfo.json"), value); }
        }

        public string InstallationInfo
        {
            get { return ReadFile("InstallationInfo.json"); }
        }

        public string BankAccountsInfo
        {
            get { return ReadFile("BankAccountsInfo.json"); }
        }

        public string get_DBPrefsvalueforKey(string key)
        {
            return ReadValue("DBPrefs.ini", key);
        }

        public void set_SaveDBPrefsvalueforKey(string key, string value)
        {
            Dictionary<string, string> prefs = ReadValues("DBPrefs.ini");
            prefs[key] = value;
            File.WriteAllLines(Path.Combine(_folder, "DBPrefs.ini"), prefs.Select(p => p.Key + "=" + p.Value));
        }

        private string ReadFile(string name)
        {
            string path = Path.Combine(_folder, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        private string ReadValue(string file, string key)
        {
            return ReadValues(file).TryGetValue(key, out string value) ? value : "";
        }

        private Dictionary<string, string> ReadValues(string file)
        {
            return ReadFile(file).Split('\n').Select(line => line.Trim()).Where(line => line.Contains("="))
                                 .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
        }
    }
}
