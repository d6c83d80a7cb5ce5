/*
 * Wraps a REST user and realm service behind typed calls. Each service method builds a URL from
 * the server base, signs the request with the stored OAuth tokens and sends it with
 * HttpWebRequest. JavaScriptSerializer then maps the JSON reply onto the plain data classes below.
 * The constructor must accept all four tokens before any call, because it also creates the
 * serializer, and the base URL may be replaced by the environment's "IUS" setting. GETs go through
 * ExecuteGETAPI and PUT or POST bodies through ExecuteWriteAPI, both adding an originating IPv4
 * header. Each service call catches WebException and rethrows it as IUSWrapperException, carrying
 * the HTTP status, or ServiceUnavailable when no response arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web.Script.Serialization;
using System.Net;
using System.Text;
using Tracing = ManagedCommon.Utils.Tracing;

namespace IUSWrapper
{
   /// <summary>
   /// Question and answer pair; as in every data class here, JavaScriptSerializer maps public
   /// fields by name, so field names are the JSON keys.
   /// </summary>
   public class ChallengeQuestionAnswer
   {
      public string question;
      public string answer; 
   }
   /// <summary>
   /// Phone entry shared by User and Realm; renaming a field changes the JSON key sent and read.
   /// </summary>
   public class Phone
   {
      public string id;
      public string type;
      public bool primary;
      public string phoneNumber;
   }

   /// <summary>
   /// An Email whose fields are all default serializes to exactly the text CleanUpEmail turns into
   /// null, so the names and order of these fields must match that string.
   /// </summary>
   public class Email
   {
       public string type;
       public bool primary;
       public string address;
   }

   /// <summary>
   /// User keeps an array of these, and partial updates pass the same objects into
   /// NonSensitiveUserData by reference.
   /// </summary>
   public class FullName
   {
      public string salutation;
      public string givenName;
      public string middleName;
      public string surName;
      public string suffix;
   }

   /// <summary>
   /// Address entry used by both User and Realm, shared by reference when non-sensitive data is
   /// built.
   /// </summary>
   public class Address
   {
      public string id;
      public string type;
      public string address1;
      public string address2;
      public string address3;
      public string cityOrLocality;
      public string stateOrProvince; 
      public string postalCode;
      public string country;
      public string recipientName;
      public string phone; 
   }
   public class I18nAttribute
   {
      public string Region;
      public string Country;
      public string TimeZone;
      public string PostalCodeFormat;       
      public string DateFormat;             
      public string NumberFormat;           
      public string PreferredLocale;        
      public string AlternateLocales; 
   }
   /// <summary>
   /// Filled from GET users/me and serialized whole for an update that carries a password; without
   /// a password only displayName, fullName and address leave this object.
   /// </summary>
   public class User
   { 
      public string userId;               
      public string username;
      public Phone[] phone;
      public Email email;
      public string[] displayName;
      public FullName[] fullName;
      public Address[] address;           
   }
   /// <summary>
   /// Subset sent when no current password is given; being its own type keeps userId, username,
   /// phone and email out of the serialized body.
   /// </summary>
   public class NonSensitiveUserData
   {           
      public string[] displayName;
      public FullName[] fullName;
      public Address[] address;
   }
   /// <summary>
   /// All four values must be non-empty for the wrapper to accept them; they are then used to sign
   /// every request.
   /// </summary>
   public class OAuthToken
   {
      public string ConsumerKey;
      public string ConsumerSecret;
      public string AccessToken;
      public string AccessSecret;
   }
   /// <summary>
   /// The base Exception is built without a message, so the service's reason is carried in
   /// StatusDescription rather than in Message.
   /// </summary>
   public class IUSWrapperException: Exception
   {
      /// <summary>
      /// The real HTTP status when a response arrived, ServiceUnavailable when none did, or Unused
      /// for some errors decoded from a response body.
      /// </summary>
      public HttpStatusCode StatusCode;      
      public string StatusDescription;

        public IUSWrapperException(HttpStatusCode code, string description)
      {
         StatusCode = code;          
         StatusDescription = description;
      }
   }
   public class IUSWrapperUnit
   {
      /// <summary>
      /// Paths appended to m_strIUSServer; USER_API plus "me" addresses the signed-in user.
      /// </summary>
      const string USER_API = "/v1/users/";
      const string REALM_API = "/v1/realms/";
      const string IUSServer_Production = "https://accounts.platform.intuit.com";
      /// <summary>
      /// HttpWebRequest timeouts are in milliseconds, so every call here waits up to ten seconds.
      /// </summary>
      const int ShortTimeOut = 10000;
      /// <summary>
      /// Starts as the production constant and may be replaced by the environment setting in the
      /// constructor.
      /// </summary>
      string m_strIUSServer;
      /// <summary>
      /// Stays null until SetOAuthToken accepts a complete set; each request reads all four values
      /// from it to sign.
      /// </summary>
      OAuthToken m_authTokens;
      /// <summary>
      /// Created only when the tokens are accepted; every serialize and deserialize call in the
      /// class goes through it.
      /// </summary>
      private JavaScriptSerializer m_jSeralizer;
      /// <summary>
      /// Rejects the set if any of the four values is null or empty, leaving m_authTokens as it
      /// was; otherwise copies them into a new OAuthToken, so later edits to the caller's object do
      /// not change signing.
      /// </summary>
      private bool SetOAuthToken(OAuthToken oauthTokens)
      {
         if (string.IsNullOrEmpty(oauthTokens.AccessSecret) || string.IsNullOrEmpty(oauthTokens.AccessToken) ||
            string.IsNullOrEmpty(oauthTokens.ConsumerKey) || string.IsNullOrEmpty(oauthTokens.ConsumerSecret))
         {
            return false;
         }
         m_authTokens = new OAuthToken();
         m_authTokens.ConsumerKey = oauthTokens.ConsumerKey;
         m_authTokens.ConsumerSecret = oauthTokens.ConsumerSecret;
         m_authTokens.AccessToken = oauthTokens.AccessToken;
         m_authTokens.AccessSecret = oauthTokens.AccessSecret;
         Tracing.TraceMessage.Info("IUS: OauthTokens are set");         
         return true;
      }
      public IUSWrapperUnit(OAuthToken oauthTokens)
      {
         m_strIUSServer = IUSServer_Production; 
         Tracing.TraceMessage.Info("IUS: Connecting to IUS Production Server");
         bool tokensAccepted = SetOAuthToken(oauthTokens); 
         if(tokensAccepted)
         {                    
            //Check the QBEnvironment class to find out if IUS
            //server needs to be modified.
            ManagedCommon.QBEnvironment.QBEnvironment qbEnvironment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            // Only a non-empty configured value replaces the production URL; a null environment or
            // a missing "IUS" key keeps the default.
            if (qbEnvironment != null)
            {
               string ius_server = qbEnvironment.ReadBaseURLForKey("IUS");
               if (!string.IsNullOrEmpty(ius_server))
               {
                  m_strIUSServer = ius_server;
                  Tracing.TraceMessage.Info("IUS: **** IUS Server URL changed  **** : " + m_strIUSServer);
               }
            }
            m_jSeralizer = new JavaScriptSerializer(); 
         }
         Tracing.TraceMessage.Info("IUS :  IUSWrapperUnit Configured Successfully. ");         
      }
      /// <summary>
      /// Passes straight through to the shared OAuthBase helper; it takes the exact URI and method
      /// of the request, so each request builds its own header.
      /// </summary>
      public string GetOAuthHeader(Uri uri, string apiType, string consumerKey, string consumerSecret, string oauthToken, string oauthSecret)      
      {
         return ManagedCommon.Utils.OAuthBase.GetOAuthHeader(uri, apiType, consumerKey, consumerSecret, oauthToken, oauthSecret);
      }
      /// <summary>
      /// Returns the whole response body as one string; timeOut is in milliseconds, and every
      /// caller here passes ShortTimeOut.
      /// </summary>
      private string ExecuteGETAPI(string apiURL, int timeOut)
      {        
         Uri requestURI = new Uri(apiURL);
         string oauthHeader = GetOAuthHeader(requestURI, "GET", m_authTokens.ConsumerKey, m_authTokens.ConsumerSecret, m_authTokens.AccessToken, m_authTokens.AccessSecret);
         HttpWebRequest request = (HttpWebRequest) WebRequest.Create(requestURI); 
         request.Timeout = timeOut;
         request.ContentType = "*/*";
         request.Headers.Add(HttpRequestHeader.Authorization, oauthHeader);
         // The address comes from a DNS lookup of this machine on every request and is an empty
         // string when no IPv4 address is found.
         string ipAddress = GetLocalIPAddress();
         request.Headers.Add("intuit_originatingip", ipAddress);
         // A non-success status makes GetResponse throw WebException. Callers rely on that to turn
         // service errors into IUSWrapperException.
         // The response is closed once read, which hands its connection back for the next call.
         using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
         {
         Stream receiveStream = response.GetResponseStream();
         StreamReader readStream = new StreamReader(receiveStream);
         return readStream.ReadToEnd();
         }
      }
      /// <summary>
      /// put_or_post serves as both the HTTP method and the signed method, so the two always agree.
      /// UpdateUserInfo and UpdateRealm treat a non-empty returned body as an error, while
      /// CreateRealm parses it as the new realm.
      /// </summary>
      private string ExecuteWriteAPI(string apiURL, string put_or_post, string data)
      {         
         Uri requestURI = new Uri(apiURL);
         string oauthHeader = GetOAuthHeader(requestURI, put_or_post, m_authTokens.ConsumerKey, m_authTokens.ConsumerSecret, m_authTokens.AccessToken, m_authTokens.AccessSecret);
         HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestURI); 
         request.Timeout = ShortTimeOut;
         request.ContentType = "application/json";
         request.Headers.Add(HttpRequestHeader.Authorization, oauthHeader);         
         request.Method = put_or_post;
         string ipAddress = GetLocalIPAddress();
         request.Headers.Add("intuit_originatingip", ipAddress);            
         byte[] postBytes = Encoding.UTF8.GetBytes(data);
         // ContentLength is the UTF-8 byte count, not the character count, and is set before the
         // request stream opens; a body with one é is one character but two bytes.
         request.ContentLength = postBytes.Length;
         using (var stream = request.GetRequestStream())
         {
         stream.Write(postBytes, 0, postBytes.Length);
         stream.Close();
         }
         // As in ExecuteGETAPI, error statuses surface here as WebException and are handled by the
         // callers' catch blocks.
         using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
         {
         Stream receiveStream = response.GetResponseStream();
         StreamReader readStream = new StreamReader(receiveStream);
         return readStream.ReadToEnd();
         }
      }
      
      /// <summary>
      /// Deserializes the signed-in user's record into User; an empty reply body yields whatever
      /// the serializer returns for it.
      /// </summary>
      public User GetUserInfo()
      {
         User userInfo = null;
         try
         {
            string api = m_strIUSServer+ USER_API+ "me";
            Tracing.TraceMessage.Info("IUS : Getting user info");
            string json = ExecuteGETAPI(api, ShortTimeOut);
            Tracing.TraceMessage.Info("IUS : Got the user info Successfully");
            userInfo = m_jSeralizer.Deserialize<User>(json);
         }
         catch (WebException e)
         {            
            e.ToString();            
            // e.Response is null when no HTTP reply came back, as on a timeout or name-resolution
            // failure, which takes the ServiceUnavailable path below.
            HttpWebResponse httpResponse= (HttpWebResponse) e.Response;
            if (httpResponse != null)
            {
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);
            }  
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }
         Tracing.TraceMessage.Info("IUS : Exit GetUserInfo");
         return userInfo;
      }

      /// <summary>
      /// Sends a PUT for the signed-in user. With no password only the non-sensitive fields go out;
      /// with one, the whole User plus currentPassword goes out.
      /// </summary>
      public User UpdateUserInfo(User usr, string currentPassword)
      {
         Tracing.TraceMessage.Info("IUS : Entering UpdateUserInfo");
         User updatedUserInfo = null; 
         try
         {
            string api = m_strIUSServer + USER_API + "me";            
            string postData = string.Empty;
            if (string.IsNullOrEmpty(currentPassword))
            {
               //need to construct and send just non-sensitive details
               NonSensitiveUserData nonSensitive = GetNonSensitiveDataOnly(usr);
               postData = m_jSeralizer.Serialize(nonSensitive);
               // The body nests the data under a user key; displayName ["Ann"] alone gives
               // {"user":{"displayName":["Ann"],"fullName":null,"address":null}}.
               postData = "{\"user\":" + postData + "}";
            }
            else
            {
               postData = m_jSeralizer.Serialize(usr);
               // currentPassword is serialized on its own, so quotes or backslashes in it become a
               // valid escaped JSON string.
               postData = "{\"user\":" + postData + ",\"currentPassword\":" + m_jSeralizer.Serialize(currentPassword) + "}";
            }
            // Runs after wrapping, so an empty Email anywhere inside the body becomes null.
            postData = CleanUpEmail(postData); 
            Tracing.TraceMessage.Info("IUS : Updating user info");
            string ret = ExecuteWriteAPI(api, "PUT", postData);
            Tracing.TraceMessage.Info("IUS : Updating of user Successful");
            // A non-empty body on a success status is read as an error; the IUSWrapperException
            // thrown here is not a WebException, so it skips the catch below and reaches the
            // caller with status Unused.
            if(!string.IsNullOrEmpty(ret))
            {
               //handle the error response from IUS server               
               updateResponse up = m_jSeralizer.Deserialize<updateResponse>(ret);
               Tracing.TraceMessage.Error("IUS Error : " + up.responseMessage);
               throw new IUSWrapperException(HttpStatusCode.Unused, up.responseMessage);
            }

         
         }
         catch (WebException e)
         {
            e.ToString();
            HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
            // For error statuses the body is parsed as {responseCode, responseMessage}. An empty
            // body falls back to the status description.
            if (httpResponse != null)
            {
               Stream receiveStream = httpResponse.GetResponseStream();
               StreamReader readStream = new StreamReader(receiveStream);
               string result = readStream.ReadToEnd();
               if (!string.IsNullOrEmpty(result))
               {
                  updateResponse up = m_jSeralizer.Deserialize<updateResponse>(result);                  
                  Tracing.TraceMessage.Error("IUS Error : " + up.responseMessage);
                  // Errors decoded from the body use Unused rather than the real status, unlike
                  // CreateRealm and UpdateRealm, which keep httpResponse.StatusCode.
                  throw new IUSWrapperException(HttpStatusCode.Unused, up.responseMessage);
               }               
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);
            }
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }
         Tracing.TraceMessage.Info("IUS : Exiting update user info");
         return updatedUserInfo; 
      }
      /// <summary>
      /// Makes new arrays of the same length for displayName, address and fullName and copies each
      /// element in order; the Address and FullName objects are shared with usr, not cloned. A null
      /// source array stays null and serializes as null. cnt is the write index and is reset before
      /// each array.
      /// </summary>
      private NonSensitiveUserData GetNonSensitiveDataOnly(User usr)
      {
         NonSensitiveUserData nSensitive = new NonSensitiveUserData();
         int cnt = 0;
         if (usr.displayName != null)
         {
            nSensitive.displayName = new string[usr.displayName.Length];
            foreach(string dn in usr.displayName)
            {
               nSensitive.displayName[cnt] = dn;
               cnt++;
            }
         }   
         if(usr.address!=null)
         {
            nSensitive.address = new Address[usr.address.Length];
            cnt = 0;
            foreach(Address add in usr.address)
            {
               nSensitive.address[cnt] = add;
               cnt++;
            }
         }
         if (usr.fullName != null)
         {
            nSensitive.fullName = new FullName[usr.fullName.Length];
            cnt = 0;
            foreach (FullName fn in usr.fullName)
            {
               nSensitive.fullName[cnt] = fn;
               cnt++;
            }
         }
         return nSensitive;
      }
      /// <summary>
      /// Joins the non-empty filters in the fixed order realm_type, business_role, product_id,
      /// product_field_filter, with &amp; only between present ones. For example, realm_type "R"
      /// and product_id "P" give realm_type=R&amp;product_id=P. With no filters the URL ends at the
      /// bare "?". Values are inserted as given, without URL escaping.
      /// </summary>
      public RealmsList GetRealmsList(string realm_type, string business_role, string product_id, 
         string product_field_filter)
      {
         Tracing.TraceMessage.Info("IUS : Entering GetRealmsList");
         RealmsList lst = null;
         try
         {
            string queryString = string.Empty; 
            if(!string.IsNullOrEmpty(realm_type))
            {
               queryString = "realm_type=" + realm_type;
            }
            if(!string.IsNullOrEmpty(business_role))
            { 
               if(!string.IsNullOrEmpty(queryString))
               {
                  queryString = queryString + "&business_role=" + business_role;
               }
               else
               {
                  queryString = "business_role=" + business_role;
               }
            }
            if (!string.IsNullOrEmpty(product_id))
            {
               if (!string.IsNullOrEmpty(queryString))
               {
                  queryString = queryString + "&product_id=" + product_id;
               }
               else
               {
                  queryString = "product_id=" + product_id;
               }
            }
            if (!string.IsNullOrEmpty(product_field_filter))
            {
               if (!string.IsNullOrEmpty(queryString))
               {
                  queryString = queryString + "&product_field_filter=" + product_field_filter;
               }
               else
               {
                  queryString = "product_field_filter=" + product_field_filter;
               }
            }
            string api = m_strIUSServer + "/v1/users/me/realms?";
            if(!string.IsNullOrEmpty(queryString))
            {
               api = api + queryString;
            }
            Tracing.TraceMessage.Info("IUS : Getting Realms List");
            string json = ExecuteGETAPI(api, ShortTimeOut);
            Tracing.TraceMessage.Info("IUS : Got Realms list successfully");
            // Each entry holds only an id and display names; GetRealmInfo fetches the full record.
            lst = m_jSeralizer.Deserialize<RealmsList>(json);
         }
         catch (WebException e)
         {
            e.ToString();
            HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
            if (httpResponse != null)
            {
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);
            }
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }
         Tracing.TraceMessage.Info("IUS : Exiting GetRealmsList");
         return lst;
      }
      public Realm GetRealmInfo(string realmId)
      {
         Tracing.TraceMessage.Info("IUS : Entering GetRealmInfo");
         // A transport failure with no response is thrown as IUSWrapperException too, so this
         // empty Realm is never returned.
         Realm rlm = new Realm();
         try
         {
            // realmId is appended as given, followed by a bare "?"; CreateRealm and UpdateRealm
            // both end with this call so they can return the stored realm.
            string api = m_strIUSServer + REALM_API + realmId + "?";
            Tracing.TraceMessage.Info("IUS : Getting information on Realm");
            string json = ExecuteGETAPI(api, ShortTimeOut);
            Tracing.TraceMessage.Info("IUS : Realm information acquired");
            rlm = m_jSeralizer.Deserialize<Realm>(json);            
         }
         catch (WebException e)
         {
            e.ToString();
            HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
            if (httpResponse != null)
            {
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);
            }
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }
         Tracing.TraceMessage.Info("IUS : Exiting GetRealmInfo");
         return rlm;
      }
       /// <summary>
       /// POSTs the serialized realm to the signed-in user's realms, reads only realmId from the
       /// reply and returns a fresh GetRealmInfo read. If that read fails, its IUSWrapperException
       /// reaches the caller even though the realm was already created. Error bodies keep the real
       /// HTTP status here.
       /// </summary>
       public Realm CreateRealm(Realm realmData)
       {
          Tracing.TraceMessage.Info("IUS : Entering CreateRealm");
          Realm rlm = null;          
          try
            {          
            
               string api = m_strIUSServer + "/v1/users/me/realms?";
               string postData = m_jSeralizer.Serialize(realmData);
               // An Email on the realm with no data in it is sent as null.
               postData = CleanUpEmail(postData);   
               Tracing.TraceMessage.Info("IUS : Executing Create Realm ");
               string ret = ExecuteWriteAPI(api,"POST", postData);        
               // The reply must include realmId, because the follow-up read depends on it.
               rlm = m_jSeralizer.Deserialize<Realm>(ret);
               Tracing.TraceMessage.Info("IUS : Realm created successfully. Realm ID : " + rlm.realmId.ToString());
               rlm = GetRealmInfo(rlm.realmId); 
            }          
         catch (WebException e)
         {
            e.ToString();
            HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
            if (httpResponse != null)            
            {
               Stream receiveStream = httpResponse.GetResponseStream();
               StreamReader readStream = new StreamReader(receiveStream);            
               string result = readStream.ReadToEnd();
               if (!string.IsNullOrEmpty(result))
               {                  
                  updateResponse up = m_jSeralizer.Deserialize<updateResponse>(result);
                  Tracing.TraceMessage.Error("IUS Error : " + up.responseMessage);
                  throw new IUSWrapperException(httpResponse.StatusCode, up.responseMessage);
               }
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);
            }
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }
         Tracing.TraceMessage.Info("IUS : Entering CreateRealm");
         return rlm;
       }
      /// <summary>
      /// Updates the realm.
      /// </summary>       
      /// <param name="realmData">The realm data.</param>
      public Realm UpdateRealm(Realm realmData)
      {
         // An id that is null, empty or "0" counts as a realm not yet created, so null is returned
         // without any request.
         Tracing.TraceMessage.Info("IUS : Entering UpdateRealm");
         Realm rlm = null; 
         if(string.IsNullOrEmpty(realmData.realmId) || realmData.realmId == "0")
         {            
            return rlm;
         }
         try
         {
            string api = m_strIUSServer + REALM_API + realmData.realmId;
            string postData = m_jSeralizer.Serialize(realmData);
            postData = CleanUpEmail(postData);  
            Tracing.TraceMessage.Info("IUS : Executing UpdateRealm");
            string ret = ExecuteWriteAPI(api,"PUT", postData);  
            // As in UpdateUserInfo, a non-empty body on success is an error and leaves as an
            // IUSWrapperException with status Unused, not through the catch below.
            if (!string.IsNullOrEmpty(ret))
            {
               //handle the error response from IUS server               
               updateResponse up = m_jSeralizer.Deserialize<updateResponse>(ret);
               Tracing.TraceMessage.Error("IUS Error : " + up.responseMessage);
               throw new IUSWrapperException(HttpStatusCode.Unused, up.responseMessage);
            }
            
            Tracing.TraceMessage.Info("IUS : Update Realm succeeded to realm id " + realmData.realmId);
            // After a successful PUT the realm is read back, so the caller gets the server's copy.
            rlm = GetRealmInfo(realmData.realmId); 
         }
         catch (WebException e)
         {
            e.ToString();
            HttpWebResponse httpResponse = (HttpWebResponse)e.Response;
            if (httpResponse != null)
            {
               Stream receiveStream = httpResponse.GetResponseStream();
               StreamReader readStream = new StreamReader(receiveStream);
               string result = readStream.ReadToEnd();
               if (!string.IsNullOrEmpty(result))
               {
                  updateResponse up = m_jSeralizer.Deserialize<updateResponse>(result);
                  Tracing.TraceMessage.Error("IUS Error : " + up.responseMessage);
                  throw new IUSWrapperException(httpResponse.StatusCode, up.responseMessage);
               }
               Tracing.TraceMessage.Error("IUS Error : " + httpResponse.StatusDescription);
               throw new IUSWrapperException(httpResponse.StatusCode, httpResponse.StatusDescription);

            }
            throw new IUSWrapperException(HttpStatusCode.ServiceUnavailable, e.Message);
         }         
         Tracing.TraceMessage.Info("IUS : Leaving UpdateRealm");
         return rlm;
      }
      /// <summary>
      /// Replaces every exact occurrence of an all-default serialized Email with null, so an Email
      /// with no data goes out as null rather than as empty fields. The match is on text, so it
      /// relies on JavaScriptSerializer writing type, primary and address in that order with no
      /// spaces.
      /// </summary>
      private string CleanUpEmail(string data)
      {
         data = data.Replace("{\"type\":null,\"primary\":false,\"address\":null}", "null");
         return data;
      }
      protected string GetLocalIPAddress()
      {
         string ipaddress = string.Empty;
         System.Net.IPHostEntry host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
         foreach (System.Net.IPAddress ip in host.AddressList)
         {
            if (ip.AddressFamily.ToString() == "InterNetwork")
            {
               ipaddress = ip.ToString();
            }
         }
         return ipaddress;
      }
      /// <summary>
      /// Shape of the service's error body; only responseMessage is passed on into
      /// IUSWrapperException.
      /// </summary>
      private class updateResponse
      {
         public string responseCode;
         public string responseMessage;
      }
   }

   //realm specific information.
   public class RealmAttributeList
   {
      /// <summary>
      /// Name and value pair inside a Product's attribute array.
      /// </summary>
      public string name;
      public string value;
   }
   /// <summary>
   /// Product entry on a Realm, with its attributes held as name and value pairs.
   /// </summary>
   public class Product
   {
      public string productId;
      public RealmAttributeList[] attribute;
   }
   /// <summary>
   /// Serialized whole by CreateRealm and UpdateRealm and filled by GetRealmInfo; a realmId that is
   /// null, empty or "0" makes UpdateRealm return null without sending.
   /// </summary>
   public class Realm
   {
      public string realmId;
      public string realmType;
      public string realmName;
      public string[] displayName;
      public Phone[] phone;
      public Address[] address;
      public Email email;
      public Product[] product;      
   }
   /// <summary>
   /// Short entry in the realms list, holding only the id and display names.
   /// </summary>
   public class RealmInfo
   {
      public string[] displayName;
      public string realmId;
   }
   /// <summary>
   /// Deserialized from the realms query; the reply's realm key fills this array.
   /// </summary>
   public class RealmsList
   {
      public RealmInfo[] realm;
   }
}
