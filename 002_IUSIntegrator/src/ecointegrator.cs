/*
 * Moves company and user data between a local company profile and a remote realm service.
 * ECONEDWrapper reads JSON strings from a ProfileInfo object and maps them into IRealm. IUSWrapper
 * turns IRealm into the service's Realm type and maps the server's answer into a dictionary of
 * ids. IUSIntegratorClass is the single COM-visible entry point: it owns one ECONEDWrapper and
 * creates an IUSWrapper only after setOAuthToken and a passing CanWriteToIUSServer. An HMAC over
 * the synced company fields, kept in local preferences, decides whether SyncDataToCloud pushes;
 * each push that returns ids saves them and then refreshes that hash.
 */
using IUSIntegrator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Microsoft.Win32;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;
using IUSWrapper;
using QuickBooksInfoLib;
using System.Net;

namespace IUSIntegrator
{
    /// <summary>
    /// A value type, so copying a BankAccount copies all five strings; IsDefault stays a string
    /// exactly as it appears in the bank JSON.
    /// </summary>
    public struct BankAccount
    {
        public string BankName;
        public string AccountType;
        public string RoutingNumber;
        public string AccountNumber;
        public string IsDefault;
    }
    /// <summary>
    /// Wraps the array so a JSON object with a BankAccounts array can be deserialized; as a struct
    /// field of IRealm it starts with a null array until ReadCompanyInfo fills it.
    /// </summary>
    public struct BankAccountList
    {
        public BankAccount[] BankAccounts;
    }
    /// <summary>
    /// Holds only address lines and a country; GetRealmFromIRealm borrows city, state and postal
    /// code from the legal address when sending it, and it maps to index 1 of Realm.address.
    /// </summary>
    public class IRCompanyAddress
    {
        public string AddressLine1;
        public string AddressLine2;
        public string AddressLine3;
        public string AddressLine4;
        public string Country;
    }
    /// <summary>
    /// Mirrors the Address object in the company JSON and maps to index 0 of Realm.address in both
    /// directions.
    /// </summary>
    public class IRLegalAddress
    {
        public string address1;
        public string address2;
        public string city;
        public string country;
        public string state;
        public string Zip;
    }
    //Realm Info used by clients
    public class IRealm
    {
        public string companyDisplayName;
        public string companyRealmName;
        public string realmId;
        public string realmType;
        public string phoneNumber;
        public string faxNumber;
        public string email;
        public string VersionYear;
        public string Release;
        public string LicenseNumber;
        public string Ein;
        public string SSN;
        public string website;
        public string EOC;
        public string NoOfUsers;
        public string ProductName;
        /// <summary>
        /// Null means no legal address; writeToCompanyFile then keeps the stored one, and
        /// GetRealmFromIRealm sends no index-0 data for it.
        /// </summary>
        public IRLegalAddress LegalAddress;
        public IRCompanyAddress CompanyAddress;
        public BankAccountList bankList;
        /// <summary>
        /// Server-assigned ids for the phone, fax and two address entries; they are sent back
        /// inside Realm with each update and are also persisted in local preferences under these
        /// same names.
        /// </summary>
        public string PhoneID;
        public string FaxID;
        public string LegalAddressID;
        public string CompanyAddressID;
        /// <summary>
        /// Leaves every field null and bankList holding a null array; ReadCompanyInfo starts from
        /// this instance and fills it field by field.
        /// </summary>
        public IRealm() //Only for deserialization
        {
        }
        //Created internally
        public IRealm(Realm rm)
        {
            // A null Realm gives an instance with every field null; ReadRealmInfo relies on this
            // when it has no realm id to fetch.
            if (rm == null)
                return;
            // Only the first display name is kept; any further names are dropped.
            if (rm.displayName != null && rm.displayName.Length >= 1)
            {
                this.companyDisplayName = rm.displayName[0];
            }
            this.companyRealmName = rm.realmName;
            this.realmId = rm.realmId;
            this.realmType = rm.realmType;
            // Phone entries are taken by position, not by type: index 0 becomes the phone and
            // index 1 the fax. A Realm holding only a fax entry therefore fills phoneNumber and
            // PhoneID.
            if (rm.phone != null && rm.phone.Length >= 1)
            {
                this.phoneNumber = rm.phone[0].phoneNumber;
                this.PhoneID = rm.phone[0].id;
            }
            if (rm.phone != null && rm.phone.Length >= 2)
            {
                this.faxNumber = rm.phone[1].phoneNumber;
                this.FaxID = rm.phone[1].id;
            }
            if (rm.email != null)
                this.email = rm.email.address;
            // Index 0 becomes the legal address and index 1 the company address; for index 1 the
            // city, state and postal code are not read, address3 goes whole into AddressLine3, and
            // AddressLine4 stays null.
            if (rm.address != null && rm.address.Length >= 1)
            {
                this.LegalAddress = new IRLegalAddress();
                this.LegalAddress.address1 = rm.address[0].address1;
                this.LegalAddress.address2 = rm.address[0].address2;
                this.LegalAddress.city = rm.address[0].cityOrLocality;
                this.LegalAddress.state = rm.address[0].stateOrProvince;
                this.LegalAddress.country = rm.address[0].country;
                this.LegalAddress.Zip = rm.address[0].postalCode;
                this.LegalAddressID = rm.address[0].id;
            }
            if (rm.address != null && rm.address.Length >= 2)
            {
                this.CompanyAddress = new IRCompanyAddress();
                this.CompanyAddress.AddressLine1 = rm.address[1].address1;
                this.CompanyAddress.AddressLine2 = rm.address[1].address2;
                this.CompanyAddress.AddressLine3 = rm.address[1].address3;
                this.CompanyAddress.Country = rm.address[1].country;
                this.CompanyAddressID = rm.address[1].id;
            }
        }
    }
    /// <summary>
    /// Mirrors the user JSON from the profile; the empty-string defaults mean keys absent from the
    /// JSON read as empty rather than null.
    /// </summary>
    internal class UserInfo
    {
        public string userName;
        public string Email;
        public string FirstName;
        public string LastName;

        public UserInfo()
        {
            userName = string.Empty;
            Email = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
        }
    }
    /// <summary>
    /// Only FullNumber is read or written in this file; the other parts still survive
    /// writeToCompanyFile because it starts from the stored JSON.
    /// </summary>
    internal class CompanyPhone
    {
        public string FullNumber;
        public string CountryCode;
        public string AreaCode;
        public string Number;
        public string Extension;

        public CompanyPhone()
        {
            FullNumber = string.Empty;
            CountryCode = string.Empty;
            AreaCode = string.Empty;
            Number = string.Empty;
            Extension = string.Empty;
        }
    }
    /// <summary>
    /// Same shape as CompanyPhone without an extension; only FullNumber is used here.
    /// </summary>
    internal class companyFax
    {
        public string FullNumber;
        public string CountryCode;
        public string AreaCode;
        public string Number;

        public companyFax()
        {
            FullNumber = string.Empty;
            CountryCode = string.Empty;
            AreaCode = string.Empty;
            Number = string.Empty;
        }
    }
    /// <summary>
    /// The constructor creates the nested address, phone and fax objects, so code that dereferences
    /// ci.Address or ci.Phone works when the JSON omits those keys.
    /// </summary>
    internal class CompanyInfo
    {
        public string RealmId;
        public string DisplayName;
        public string LegalName;
        public string CompanyType;
        public string Industry;
        public string TaxId;
        public string SSN;
        public IRLegalAddress Address;
        public IRCompanyAddress CompanyAddress;
        public CompanyPhone Phone;
        public companyFax Fax;
        public string Email;
        public string Website;

        public CompanyInfo()
        {
            RealmId = string.Empty;
            DisplayName = string.Empty;
            LegalName = string.Empty;
            CompanyType = string.Empty;
            Industry = string.Empty;
            TaxId = string.Empty;
            SSN = string.Empty;
            Email = string.Empty;
            Website = string.Empty;

            Address = new IRLegalAddress();
            CompanyAddress = new IRCompanyAddress();
            Phone = new CompanyPhone();
            Fax = new companyFax();
        }
    }
    /// <summary>
    /// Read into IRealm by ReadCompanyInfo; writeToCompanyFile never writes these values back.
    /// </summary>
    internal class InstallInfo
    {
        public string VersionYear;
        public string Release;
        public string EOC;
        public string LicenseNumber;
        public string NoOfUsers;
        public string ProductName;

        public InstallInfo()
        {
            VersionYear = string.Empty;
            Release = string.Empty;
            EOC = string.Empty;
            LicenseNumber = string.Empty;
            NoOfUsers = string.Empty;
            ProductName = string.Empty;
        }
    }
    /// <summary>
    /// Local side of the integration: every read and write goes through one ProfileInfo, and every
    /// JSON string goes through one JavaScriptSerializer.
    /// </summary>
    internal class ECONEDWrapper
    {
        /// <summary>
        /// Preference key under which the hash of the last pushed company fields is stored.
        /// </summary>
        private const string LocalHashValue = "LocalHashValue";
        /// <summary>
        /// HMAC key, taken as ASCII bytes; changing it changes every computed hash, so every
        /// company would read as changed once.
        /// </summary>
        private const string Key = "HMAC_KEY_PLACEHOLDER";
        /// <summary>
        /// Preference key for a hash handled only by ReadIUSHashFromDB and UpdateIUSHashInDB, which
        /// store and return it without computing it.
        /// </summary>
        private const string IUSHashValue = "IUSHashValue";
        private ProfileInfo iPI;
        private System.Web.Script.Serialization.JavaScriptSerializer js;
        /// <summary>
        /// Cached by doRealmExist; no other method here reads it.
        /// </summary>
        private string realmId;
        public ECONEDWrapper()
        {
            iPI = new ProfileInfo();
            js = new System.Web.Script.Serialization.JavaScriptSerializer();
        }
        /// <summary>
        /// The profile's permission flag; CanWriteToIUSServer accepts it or the upgrade flow as the
        /// first of its three conditions.
        /// </summary>
        public bool IsAdminUser()
        {
            return iPI.UserPermission;
        }
        /// <summary>
        /// Builds a User from the profile's user JSON. Email and a one-element fullName array are
        /// always created; FirstName goes to givenName and LastName to the suffix slot.
        /// </summary>
        public User ReadUserInfo()
        {
            User usr = new User();
            if (this.iPI != null)
            {
                string userData = iPI.UserInfo;
                UserInfo ui = js.Deserialize<UserInfo>(userData);
                usr.email = new Email();
                usr.email.address = ui.Email;
                usr.fullName = new FullName[1];
                usr.fullName[0] = new FullName();
                usr.fullName[0].givenName = ui.FirstName;
                usr.fullName[0].suffix = ui.LastName;
                
            }
            return usr;
        }
        /// <summary>
        /// Combines the company, installation and bank JSON blobs with four id preferences into one
        /// IRealm. Phone and fax are copied as full numbers only.
        /// </summary>
        public IRealm ReadCompanyInfo()
        {
            IRealm irealm = new IRealm();
            if (this.iPI != null)
            {
                string companyData = iPI.CompanyInfo;
                string installData = iPI.InstallationInfo;
                string bankAccountData = iPI.BankAccountsInfo;
                // The three blobs are deserialized separately; the company blob alone feeds names,
                // contact data and both addresses.
                CompanyInfo ci = js.Deserialize<CompanyInfo>(companyData);
                InstallInfo ii = js.Deserialize<InstallInfo>(installData);
                BankAccountList bankAccounts = js.Deserialize<BankAccountList>(bankAccountData);
                irealm.companyDisplayName = ci.DisplayName;
                irealm.companyRealmName = ci.LegalName;
                // Picks the realm id: the company's own id unless empty or "0", then the realm
                // used for setup under the same test, else empty. For example, RealmId "0" with
                // setup realm "123" yields "123".
                if (!string.IsNullOrEmpty(ci.RealmId) && ci.RealmId != "0")
                    irealm.realmId = ci.RealmId;
                else if (!string.IsNullOrEmpty(iPI.RealmUsedForSetup) && iPI.RealmUsedForSetup != "0")
                    irealm.realmId = iPI.RealmUsedForSetup;
                else
                    irealm.realmId = string.Empty;
                irealm.realmType = ci.CompanyType;
                irealm.email = ci.Email;
                irealm.phoneNumber = ci.Phone.FullNumber;
                irealm.faxNumber = ci.Fax.FullNumber;
                // New address objects are built, so later edits to the returned realm never touch
                // the deserialized CompanyInfo.
                irealm.LegalAddress = new IRLegalAddress();
                irealm.LegalAddress.address1 = ci.Address.address1;
                irealm.LegalAddress.address2 = ci.Address.address2;
                irealm.LegalAddress.city = ci.Address.city;
                irealm.LegalAddress.country = ci.Address.country;
                irealm.LegalAddress.state = ci.Address.state;
                irealm.LegalAddress.Zip = ci.Address.Zip;
                irealm.CompanyAddress = new IRCompanyAddress();
                irealm.CompanyAddress.AddressLine1 = ci.CompanyAddress.AddressLine1;
                irealm.CompanyAddress.AddressLine2 = ci.CompanyAddress.AddressLine2;
                irealm.CompanyAddress.AddressLine3 = ci.CompanyAddress.AddressLine3;
                irealm.CompanyAddress.AddressLine4 = ci.CompanyAddress.AddressLine4;
                irealm.CompanyAddress.Country = ci.CompanyAddress.Country;
                irealm.website = ci.Website;
                irealm.Ein = ci.TaxId;
                irealm.SSN = ci.SSN;
                irealm.LicenseNumber = ii.LicenseNumber;
                irealm.VersionYear = ii.VersionYear;
                irealm.Release = ii.Release;
                irealm.EOC = ii.EOC;
                irealm.ProductName = ii.ProductName;
                irealm.NoOfUsers = ii.NoOfUsers;
                // Copies the bank accounts into a fresh array; BankAccount is a struct, so each
                // element is an independent copy.
                irealm.bankList.BankAccounts = new BankAccount[bankAccounts.BankAccounts.Length];
                for (int i = 0; i < bankAccounts.BankAccounts.Length; i++)
                {
                    irealm.bankList.BankAccounts[i] = bankAccounts.BankAccounts[i];
                }
                // An id stored as empty or "0" leaves the realm's id null, so GetRealmFromIRealm
                // sends that entry without an id.
                string legalAddressId = iPI.get_DBPrefsvalueforKey("LegalAddressID");
                if(!string.IsNullOrEmpty(legalAddressId) && legalAddressId != "0")
                    irealm.LegalAddressID = legalAddressId;
                string companyAddressId = iPI.get_DBPrefsvalueforKey("CompanyAddressID");
                if (!string.IsNullOrEmpty(companyAddressId) && companyAddressId != "0")
                    irealm.CompanyAddressID = companyAddressId;
                string phoneId = iPI.get_DBPrefsvalueforKey("PhoneID");
                if (!string.IsNullOrEmpty(phoneId) && phoneId != "0")
                    irealm.PhoneID = phoneId;
                string faxId = iPI.get_DBPrefsvalueforKey("FaxID");
                if (!string.IsNullOrEmpty(faxId) && faxId != "0")
                    irealm.FaxID = faxId;
            }
            return irealm;
        }
        /// <summary>
        /// Writes the company fields of the realm back to the core's profile, the inverse of
        /// ReadCompanyInfo. An address the realm does not carry keeps its stored value.
        /// </summary>
        public void writeToCompanyFile(IRealm irealm)
        {
            if (this.iPI == null)
                return;
            CompanyInfo ci = js.Deserialize<CompanyInfo>(iPI.CompanyInfo);
            ci.RealmId = irealm.realmId;
            ci.DisplayName = irealm.companyDisplayName;
            ci.LegalName = irealm.companyRealmName;
            ci.CompanyType = irealm.realmType;
            ci.Email = irealm.email;
            ci.Phone.FullNumber = irealm.phoneNumber;
            ci.Fax.FullNumber = irealm.faxNumber;
            if (irealm.LegalAddress != null)
                ci.Address = irealm.LegalAddress;
            if (irealm.CompanyAddress != null)
                ci.CompanyAddress = irealm.CompanyAddress;
            ci.Website = irealm.website;
            ci.TaxId = irealm.Ein;
            ci.SSN = irealm.SSN;
            iPI.CompanyInfo = js.Serialize(ci);
        }
        /// <summary>
        /// Prefers RealmIDInfo and falls back to the setup realm, caching the result in realmId.
        /// Unlike ReadCompanyInfo, a value of "0" counts as an existing realm here.
        /// </summary>
        public bool doRealmExist()
        {
            bool doExist = false;
            realmId = iPI.RealmIDInfo;
            if (string.IsNullOrEmpty(realmId))
                realmId = iPI.RealmUsedForSetup;
            if (!string.IsNullOrEmpty(realmId))
                doExist = true;
            return doExist;
        }
        /// <summary>
        /// Hashes sixteen synced fields concatenated in a fixed order; a null field contributes
        /// nothing. Website, TaxId, SSN and CompanyType are not included, so a change to those
        /// alone does not mark the data as changed.
        /// </summary>
        private string ComputeHashSignature()
        {
            CompanyInfo ci = js.Deserialize<CompanyInfo>(iPI.CompanyInfo);
            string syncedFields = ci.DisplayName + ci.LegalName + ci.Address.address1 + ci.Address.address2 +
                         ci.Address.city + ci.Address.state + ci.Address.country + ci.Address.Zip +
                         ci.Email + ci.Phone.FullNumber + ci.Fax.FullNumber + ci.CompanyAddress.AddressLine1 +
                         ci.CompanyAddress.AddressLine2 + ci.CompanyAddress.AddressLine3 + ci.CompanyAddress.AddressLine4 +
                         ci.CompanyAddress.Country;
            System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1();
            // The key is set before hashing; HMAC-SHA1 yields 20 bytes, which Base64 turns into a
            // 28-character string.
            hmac.Key = System.Text.Encoding.ASCII.GetBytes(Key);
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(syncedFields);
            byte[] hash = hmac.ComputeHash(bytes);
            return Convert.ToBase64String(hash);
        }
        /// <summary>
        /// A missing or empty stored hash never equals a fresh 28-character one, so a company never
        /// synced before always reports a change.
        /// </summary>
        public bool HasLocalCompanyHashChanged()
        {
            bool hasChanged = false;
            string existCompanyHash = iPI.get_DBPrefsvalueforKey(LocalHashValue);
            string newCompanyHash = ComputeHashSignature();
            if (existCompanyHash != newCompanyHash)
                hasChanged = true;
            return hasChanged;
        }
        /// <summary>
        /// Stores the hash of the current profile fields; callers run it after a push so the stored
        /// value matches what the server received.
        /// </summary>
        public void UpdateLocalHash()
        {
            string hashValue = ComputeHashSignature();
            iPI.set_SaveDBPrefsvalueforKey(LocalHashValue, hashValue);
        }
        public string ReadIUSHashFromDB()
        {
            return iPI.get_DBPrefsvalueforKey(IUSHashValue);
        }
        public void UpdateIUSHashInDB(string hashValue)
        {
            iPI.set_SaveDBPrefsvalueforKey(IUSHashValue, hashValue);
        }
        /// <summary>
        /// Copies server ids into the realm only where the realm has none, so existing ids are
        /// never replaced. The four entry ids are also saved to preferences, while RealmId goes
        /// only into the realm and is taken even when its value is empty.
        /// </summary>
        public void UpdateIDsIfRequired(IDictionary<string, string> mapData, ref IRealm irm)
        {
            // A null map means nothing came back from the server; the realm and preferences stay
            // as they are.
            if (mapData == null)
                return;
            string realmId = string.Empty;
            bool isRealmAvailable = mapData.TryGetValue("RealmId", out realmId);
            if (isRealmAvailable && String.IsNullOrEmpty(irm.realmId))
                irm.realmId = realmId;

            string phoneId = string.Empty;
            bool isPhoneAvailable = mapData.TryGetValue("PhoneID", out phoneId);
            if (isPhoneAvailable && !String.IsNullOrEmpty(phoneId) && String.IsNullOrEmpty(irm.PhoneID))
            {
                irm.PhoneID = phoneId;
                // Saved under the key ReadCompanyInfo reads, so the next local read carries the
                // id.
                iPI.set_SaveDBPrefsvalueforKey("PhoneID", phoneId);
            }
            string faxId = string.Empty;
            bool isFaxAvailable = mapData.TryGetValue("FaxID", out faxId);
            if (isFaxAvailable && !String.IsNullOrEmpty(faxId) && String.IsNullOrEmpty(irm.FaxID))
            {
                irm.FaxID = faxId;
                iPI.set_SaveDBPrefsvalueforKey("FaxID", faxId);
            }
            string legalAddressId = string.Empty;
            bool isLegalAddressAvailable = mapData.TryGetValue("LegalAddressID", out legalAddressId);
            if (isLegalAddressAvailable && !String.IsNullOrEmpty(legalAddressId) && String.IsNullOrEmpty(irm.LegalAddressID))
            {
                irm.LegalAddressID = legalAddressId;
                iPI.set_SaveDBPrefsvalueforKey("LegalAddressID", legalAddressId);
            }
            string companyAddressId = string.Empty;
            bool isCompanyAddressAvailable = mapData.TryGetValue("CompanyAddressID", out companyAddressId);
            if (isCompanyAddressAvailable && !String.IsNullOrEmpty(companyAddressId) && String.IsNullOrEmpty(irm.CompanyAddressID))
            {
                irm.CompanyAddressID = companyAddressId;
                iPI.set_SaveDBPrefsvalueforKey("CompanyAddressID", companyAddressId);
            }
        }
    }
    //Exception objects to be thrown to client application
    public class IUSIntegratorException : Exception
    {
        public HttpStatusCode StatusCode;
        public string StatusDescription;
        public IUSIntegratorException(HttpStatusCode code, string description)
        {
            StatusCode = code;
            StatusDescription = description;
        }
    }
    //OAuth Credentials getting passed from client application
    public class OAuthCredential
    {
        public string AccessKey;
        public string AccessKeySecret;
        public string ConsumerKey;
        public string ConsumerKeySecret;
        public OAuthCredential()
        {
            AccessKey = String.Empty;
            AccessKeySecret = String.Empty;
            ConsumerKey = String.Empty;
            ConsumerKeySecret = String.Empty;
        }
    }
    /// <summary>
    /// AutoDual exposes the public members of this class to COM clients through a dual interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class IUSIntegratorClass
    {
        /// <summary>
        /// Resolved only to test whether the network is reachable; the result of the lookup is
        /// discarded.
        /// </summary>
        const string googleDNS = "www.google.com";
        /// <summary>
        /// The one shared instance returned by CreateIUSIntegrator.
        /// </summary>
        private static IUSIntegratorClass m_iusIntegrator;
        private ECONEDWrapper m_ecoNedWrapper;
        private OAuthCredential m_oauthTokens;
        private IUSWrapper m_iusWrapper;
        private bool m_isUpgradeFlow;

        /// <summary>
        /// Creates the instance on first call; later calls return it and their upgradeFlow argument
        /// is ignored.
        /// </summary>
        public static IUSIntegratorClass CreateIUSIntegrator(bool upgradeFlow)
        {
            if (m_iusIntegrator == null)
                m_iusIntegrator = new IUSIntegratorClass(upgradeFlow);
            return m_iusIntegrator;
        }
        private IUSIntegratorClass(bool upgradeFlow)
        {
            // Not allowing them to create instance using new
            m_ecoNedWrapper = new ECONEDWrapper();
            m_isUpgradeFlow = upgradeFlow;
        }
        /// <summary>
        /// Assigns a new wrapper only when writing is allowed; otherwise the previous wrapper, if
        /// any, stays in place.
        /// </summary>
        private void createIUSWrapper()
        {
            if (CanWriteToIUSServer())
                m_iusWrapper = new IUSWrapper(m_oauthTokens);
        }
        //Public method to check if IUS OAuth Servioce can be called. This method will be called by client
        public bool CanWriteToIUSServer()
        {
            // Conditions are checked in order: admin or upgrade flow, then a DNS lookup, then
            // stored tokens, so the network is probed only when the first condition holds.
            bool canWrite = false;
            if(m_ecoNedWrapper.IsAdminUser() || m_isUpgradeFlow)
            {
                if(IsInternetConnectionAvailable() && IsOAuthTokenAvailable())
                    canWrite = true;
            }            
            return canWrite;
        }
        //Public method to set user OAuthTokens
        public void setOAuthToken(OAuthCredential userOAuthTokens)
        {
            // A null argument is ignored and any earlier credentials stay. The values are copied
            // so later changes to the caller's object have no effect here.
            if (userOAuthTokens != null)
            {
                m_oauthTokens = new OAuthCredential();
                m_oauthTokens.ConsumerKey = userOAuthTokens.ConsumerKey;
                m_oauthTokens.ConsumerKeySecret = userOAuthTokens.ConsumerKeySecret;
                m_oauthTokens.AccessKeySecret = userOAuthTokens.AccessKeySecret;
                m_oauthTokens.AccessKey = userOAuthTokens.AccessKey;
                createIUSWrapper();
            }
        }
        //Public method to update company data changes to server if changed since last sync
        public IRealm SyncDataToCloud(string realmId, IRealm rm)
        {
            IRealm irm = rm;
            try
            {
                bool hasHashCodeChanged = m_ecoNedWrapper.HasLocalCompanyHashChanged();
                if (hasHashCodeChanged && this.CanWriteToIUSServer())
                {
                    // With no realm passed in, the current profile data is read and pushed.
                    if (irm == null)
                        irm = m_ecoNedWrapper.ReadCompanyInfo();
                    // The realmId argument is used only when the realm carries none; for example,
                    // a realm with an empty id and argument "123" is pushed as realm "123".
                    if (String.IsNullOrEmpty(irm.realmId) && (!String.IsNullOrEmpty(realmId)))
                        irm.realmId = realmId;                    
                    UpdateCompanyInfoToServer(ref irm);
                }
            }
            catch(IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
            // Returns the realm with any new ids filled in, or the argument unchanged, possibly
            // null, when nothing was pushed.
            return irm;
        }
        //Checks if logged in user is admin
        private bool IsAdminUser()
        {
            return m_ecoNedWrapper.IsAdminUser();
        }
        //Checks if internet connection is available
        private bool IsInternetConnectionAvailable()
        {
            // Any exception from the lookup, whatever its kind, is taken to mean no connection.
            bool isConnected = false;
            try
            {
                Dns.GetHostEntry(googleDNS);
                isConnected = true;
            }
            catch
            {}
            return isConnected;
        }
        //Public method to check if OAuth credentail is set
        public bool IsOAuthTokenAvailable()
        {
            bool isOAuthTokenSet = false;
            if (m_oauthTokens != null)
                isOAuthTokenSet = true;
            return isOAuthTokenSet;
        }
        //Public method to read User info
        public User ReadUserInfo()
        {
            // Without a server wrapper the user comes from the local profile; otherwise from the
            // server.
            User usr = null;
            if (m_iusWrapper == null)
                usr = m_ecoNedWrapper.ReadUserInfo();
            else
                usr = m_iusWrapper.GetUserInfo();
            return usr;
        }
        //Public method to update User info
        public string UpdateUserInfo(User usr, string password)
        {
            // Returns empty both when there is no wrapper and when the update succeeds; a failure
            // returns the server's status description.
            string status = String.Empty;
            if (m_iusWrapper != null)
                status = m_iusWrapper.UpdateUser(usr, password);
            return status;
        }
        //Public method to read company information
        public IRealm ReadCompanyInfo(bool forceFetchFromServer)
        {
            // A forced fetch returns null when the local realm id is empty or no wrapper exists;
            // it never falls back to local data.
            IRealm irm = null;
            if (!forceFetchFromServer)
            {
                irm = m_ecoNedWrapper.ReadCompanyInfo();
            }
            else
            {
                IRealm localRealm = m_ecoNedWrapper.ReadCompanyInfo();
                if (!String.IsNullOrEmpty(localRealm.realmId) && m_iusWrapper != null)
                {
                    try
                    {
                        irm = m_iusWrapper.ReadRealmInfo(localRealm.realmId);
                    }
                    catch (IUSWrapperException ex)
                    {
                        throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
                    }
                }
            }
            return irm;
        }
        //Public method to write company information
        public void UpdateCompanyInfo(ref IRealm irm)
        {
            // The profile is written first, so local data changes even when the server push is
            // skipped or throws.
            m_ecoNedWrapper.writeToCompanyFile(irm);
            if (m_iusWrapper == null)
                createIUSWrapper();
            if (m_iusWrapper != null)
                UpdateCompanyInfoToServer(ref irm);
        }
        /// <summary>
        /// Returns the ids from the server, or null if no wrapper could be created or the realm has
        /// no id. Updating the ids also refreshes the local hash, which marks the data as synced,
        /// unless the result is null.
        /// </summary>
        public IDictionary<string, string> UpdateCompanyInfoToServer(ref IRealm rm)
        {
            IDictionary<string, string> mapData = null;
            try
            {
                if (m_iusWrapper == null)
                    createIUSWrapper();
                if (m_iusWrapper != null)
                {
                    mapData = m_iusWrapper.UpdateRealm(rm);
                    this.UpdateIDsIfRequired(mapData, ref rm);
                }
            }
            catch(IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
            return mapData;
        }
        /// <summary>
        /// The ids are stored before the hash is refreshed, so the saved hash reflects the data
        /// that was just pushed. A null mapData means nothing was pushed, so the hash stays.
        /// </summary>
        public void UpdateIDsIfRequired(IDictionary<string, string> mapData, ref IRealm rm)
        {
            // Fills missing ids in the realm and preferences before the hash step below.
            m_ecoNedWrapper.UpdateIDsIfRequired(mapData, ref rm);
            if (mapData != null)
                m_ecoNedWrapper.UpdateLocalHash();
        }
        public bool doRealmExist()
        {
            // Delegates to the local profile; server state is not consulted.
            return m_ecoNedWrapper.doRealmExist();
        }
        /// <summary>
        /// Creates the realm on the server and stores the returned ids, including RealmId on the
        /// realm. Unlike UpdateIDsIfRequired, the local hash is refreshed even when the server
        /// returned no map.
        /// </summary>
        public void CreateRealm(ref IRealm realm)
        {
            try
            {
                if (m_iusWrapper == null)
                    createIUSWrapper();
                if (m_iusWrapper != null)
                {
                    IDictionary<string, string> dictionary = m_iusWrapper.CreateRealm(realm);
                    m_ecoNedWrapper.UpdateIDsIfRequired(dictionary, ref realm);
                    m_ecoNedWrapper.UpdateLocalHash();
                }
            }
            catch (IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
        }
    }

    /// <summary>
    /// Server side: converts IRealm to Realm, calls the service, and maps returned entry ids into a
    /// dictionary keyed PhoneID, FaxID, LegalAddressID, CompanyAddressID and, on creation, RealmId.
    /// </summary>
    internal class IUSWrapper
    {
        private OAuthToken authToken;
        private IUSWrapperUnit iusWrapperUnit;
        public IUSWrapper(OAuthCredential userOAuthTokens)
        {
            // Maps field names: ConsumerKeySecret to ConsumerSecret, AccessKeySecret to
            // AccessSecret and AccessKey to AccessToken.
            authToken = new OAuthToken();
            authToken.ConsumerKey = userOAuthTokens.ConsumerKey;
            authToken.ConsumerSecret = userOAuthTokens.ConsumerKeySecret;
            authToken.AccessSecret = userOAuthTokens.AccessKeySecret;
            authToken.AccessToken = userOAuthTokens.AccessKey;
            iusWrapperUnit = new IUSWrapperUnit(authToken);
        }

        /// <summary>
        /// Builds the Realm sent to the service. Each entry carries its stored id, so entries
        /// without a saved id go out with a null id.
        /// </summary>
        private Realm GetRealmFromIRealm(IRealm irm, bool create)
        {
            Realm rm = new Realm();
            rm.realmId = irm.realmId;
            // Always exactly one display name, even when the company display name is null.
            rm.displayName = new string[1];
            rm.displayName[0] = irm.companyDisplayName;
            // Email is sent only when present, marked primary and WORK.
            if (!String.IsNullOrEmpty(irm.email))
            {
                rm.email = new Email();
                rm.email.address = irm.email;
                rm.email.primary = true;
                rm.email.type = "WORK";
            }
            // The array is sized by the slots used. The legal address is expected at index 0 and
            // the company address at index 1; IRealm(Realm) reads them back in the same order, so a
            // company address alone still takes index 1 behind an empty index 0.
            int numAddresses = 0;
            if (irm.LegalAddress != null)
                numAddresses++;
            if (irm.CompanyAddress != null)
                numAddresses = 2;
            rm.address = new Address[numAddresses];
            if (numAddresses > 0)
                rm.address[0] = new Address();
            if (irm.LegalAddress != null)
            {
                // Both addresses are typed WORK; the id saved in preferences goes with each.
                rm.address[0].type = "WORK";
                rm.address[0].address1 = irm.LegalAddress.address1;
                rm.address[0].address2 = irm.LegalAddress.address2;
                rm.address[0].cityOrLocality = irm.LegalAddress.city;
                rm.address[0].stateOrProvince = irm.LegalAddress.state;
                rm.address[0].country = irm.LegalAddress.country;
                rm.address[0].postalCode = irm.LegalAddress.Zip;
                rm.address[0].id = irm.LegalAddressID;
            }
            if (irm.CompanyAddress != null)
            {
                rm.address[1] = new Address();
                rm.address[1].type = "WORK";
                rm.address[1].address1 = irm.CompanyAddress.AddressLine1;
                rm.address[1].address2 = irm.CompanyAddress.AddressLine2;
                rm.address[1].address3 = irm.CompanyAddress.AddressLine3 + " " + irm.CompanyAddress.AddressLine4;
                rm.address[1].country = irm.CompanyAddress.Country;
                // City, state and postal code come from the legal address, if any, because the
                // local company address carries only lines and a country.
                if (irm.LegalAddress != null)
                {
                    rm.address[1].cityOrLocality = irm.LegalAddress.city;
                    rm.address[1].stateOrProvince = irm.LegalAddress.state;
                    rm.address[1].postalCode = irm.LegalAddress.Zip;
                }
                rm.address[1].id = irm.CompanyAddressID;
            }
            // Counts only numbers that ConvertPhoneNumber accepts, so a rejected phone or fax
            // takes no slot.
            int numPhones = 0;
            string phoneStr = String.Empty, faxStr = String.Empty;
            // Empty or "0" means no number and is not converted.
            if (!String.IsNullOrEmpty(irm.phoneNumber) && irm.phoneNumber != "0")
            {
                bool getPhone = this.ConvertPhoneNumber(irm.phoneNumber, ref phoneStr);
                if(getPhone)
                    numPhones++;
            }
            if (!String.IsNullOrEmpty(irm.faxNumber) && irm.faxNumber != "0")
            {
                bool getFax = this.ConvertPhoneNumber(irm.faxNumber, ref faxStr);
                if(getFax)
                    numPhones++;
            }
            // Phone goes first and fax next, packed with no gaps; for example only a valid fax
            // gives a one-element array with the fax at index 0.
            if (numPhones > 0)
            {
                int i = 0;
                rm.phone = new Phone[numPhones];
                if (!String.IsNullOrEmpty(phoneStr))
                {
                    rm.phone[i] = new Phone();
                    rm.phone[i].phoneNumber = phoneStr;
                    rm.phone[i].type = "WORK";
                    rm.phone[i].id = irm.PhoneID;
                    i++;
                }
                if (!String.IsNullOrEmpty(faxStr))
                {
                    rm.phone[i] = new Phone();
                    rm.phone[i].phoneNumber = faxStr;
                    rm.phone[i].type = "FAX";
                    rm.phone[i].id = irm.FaxID;
                }
            }
            return rm;
        }
        /// <summary>
        /// Returns true and writes "+1 " plus ten digits when the input reduces to a ten-digit
        /// number; otherwise returns false with an empty result.
        /// </summary>
        private bool ConvertPhoneNumber(string phoneNumber, ref string convertedPhoneNumber)
        {
            bool isPhoneConverted = false;
            // Inputs of ten characters or fewer skip stripping and must already be ten digits;
            // longer ones lose spaces, dashes and commas.
            if (phoneNumber.Length > 10)
            {
                phoneNumber = phoneNumber.Replace(" ", "");
                phoneNumber = phoneNumber.Replace("-", "");
                phoneNumber = phoneNumber.Replace(",", "");
                // Keeps the last ten digits as the local number and treats whatever precedes them
                // as a country code. For example, "+1 555-123-4567" becomes "+15551234567", giving
                // "5551234567" and a prefix of "+1".
                // Fewer than ten characters left are all taken as the number, which the length
                // check below then rejects.
                string number = phoneNumber.Substring(Math.Max(0, phoneNumber.Length - 10));
                string countryCode = phoneNumber.Substring(0, (phoneNumber.Length-number.Length));
                // Only an empty, "1", "+1", "001" or "01" prefix is accepted; a prefix such as
                // "+44" empties the number, so it is rejected.
                if (String.IsNullOrEmpty(countryCode) || countryCode == "1" || countryCode == "+1" || countryCode == "001" || countryCode == "01")
                    phoneNumber = number;
                else
                    phoneNumber = String.Empty;
            }
            // With the length check, this pattern requires exactly ten digits; for example
            // "5551234567" becomes "+1 5551234567".
            string pattern = @"^\d{10}";
            convertedPhoneNumber = String.Empty;
            if ((phoneNumber.Length == 10) && System.Text.RegularExpressions.Regex.IsMatch(phoneNumber,pattern))
            {
                convertedPhoneNumber = "+1 " + phoneNumber;
                isPhoneConverted = true;
            }
            return isPhoneConverted;
        }
        /// <summary>
        /// Pushes an existing realm and collects the ids the server returns; returns null without
        /// calling the server when the realm id is empty or "0".
        /// </summary>
        public IDictionary<string, string> UpdateRealm(IRealm irm)
        {
            Realm rm = null;
            IDictionary<string, string> dictionary = null;
            try
            {
                if (!String.IsNullOrEmpty(irm.realmId) && (irm.realmId != "0"))
                {
                    Realm inrm = this.GetRealmFromIRealm(irm, false);
                    rm = iusWrapperUnit.UpdateRealm(inrm);
                    if (rm != null)
                    {
                        dictionary = new Dictionary<string, string>();
                        // Phone ids are keyed by their returned type, WORK or FAX; entries of
                        // another type are skipped.
                        if (rm.phone != null && rm.phone.Length > 0)
                        {
                            string id = rm.phone[0].id;
                            if (rm.phone[0].type == "WORK")
                                dictionary.Add("PhoneID", id);
                            else if (rm.phone[0].type == "FAX")
                                dictionary.Add("FaxID", id);
                        }
                        if (rm.phone != null && rm.phone.Length > 1)
                        {
                            string id = rm.phone[1].id;
                            if (rm.phone[1].type == "WORK")
                                dictionary.Add("PhoneID", id);
                            else if (rm.phone[1].type == "FAX")
                                dictionary.Add("FaxID", id);
                        }
                        // Address ids are keyed by position, index 0 legal and index 1 company,
                        // matching the order GetRealmFromIRealm sends.
                        if (rm.address != null && rm.address.Length > 0)
                        {
                            string id = rm.address[0].id;
                            dictionary.Add("LegalAddressID", id);  
                        }
                        if (rm.address != null && rm.address.Length > 1)
                        {
                            string id = rm.address[1].id;
                            dictionary.Add("CompanyAddressID", id);
                        }
                    }
                }
            }
            catch (IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
            return dictionary;
            }
        /// <summary>
        /// An empty realm id skips the server call and returns an IRealm with every field null.
        /// </summary>
        public IRealm ReadRealmInfo(string realmId)
        {
            IRealm irm = null;
            try
            {
                Realm rm = null;
                if(!String.IsNullOrEmpty(realmId))
                    rm = iusWrapperUnit.GetRealmInfo(realmId);
                irm = new IRealm(rm);
            }
            catch (IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
            return irm;
        }
        /// <summary>
        /// Creates a new realm on the server and maps the returned ids. There is no catch here, so
        /// an IUSWrapperException reaches IUSIntegratorClass.CreateRealm, which rethrows it as
        /// IUSIntegratorException.
        /// </summary>
        public IDictionary<string, string> CreateRealm(IRealm irm)
        {
            Realm inrm = this.GetRealmFromIRealm(irm, true);
            Realm rm = iusWrapperUnit.CreateRealm(inrm);
            IDictionary<string, string> dictionary = null;
            if (rm != null)
            {
                dictionary = new Dictionary<string, string>();
                // Only creation reports RealmId, which UpdateIDsIfRequired then copies into a
                // realm that has none.
                dictionary.Add("RealmId", rm.realmId);
                if (rm.phone != null && rm.phone.Length > 0)
                {
                    
                    string id = rm.phone[0].id;
                    if(rm.phone[0].type == "WORK")
                        dictionary.Add("PhoneID", id);
                    else if (rm.phone[0].type == "FAX")
                        dictionary.Add("FaxID", id);
                }
                if (rm.phone != null && rm.phone.Length > 1)
                {
                    string id = rm.phone[1].id;
                    if (rm.phone[1].type == "WORK")
                        dictionary.Add("PhoneID", id);
                    else if (rm.phone[1].type == "FAX")
                        dictionary.Add("FaxID", id);
                }
                if (rm.address != null && rm.address.Length > 0)
                {
                    string id = rm.address[0].id;
                    dictionary.Add("LegalAddressID", id);
                }
                if (rm.address != null && rm.address.Length > 1)
                {
                    string id = rm.address[1].id;
                    dictionary.Add("CompanyAddressID", id);
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Fetches the signed-in user from the service.
        /// </summary>
        public User GetUserInfo()
        {
            global::IUSWrapper.User user = null;
            try
            {
                user = iusWrapperUnit.GetUserInfo();
            }
            catch (IUSWrapperException ex)
            {
                throw new IUSIntegratorException(ex.StatusCode, ex.StatusDescription);
            }
            return user;
        }
        /// <summary>
        /// A service failure is not thrown; its status description is returned instead, and success
        /// returns an empty string.
        /// </summary>
        public string UpdateUser(User usr, string password)
        {
            string status = string.Empty;
            try
            {
                iusWrapperUnit.UpdateUserInfo(usr, password);
            }
            catch (IUSWrapperException ex)
            {
                status = ex.StatusDescription;
            }
            return status;
        }
    }
}
