/*
 * Builds an OAuth 1.0 Authorization header value for a POST to a template-upload endpoint. It uses
 * the stored consumer and access tokens and signs with HMAC-SHA1.
 */
using System;
using DevDefined.OAuth.Consumer;
using DevDefined.OAuth.Framework;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;
using SetUp.QIM;
using Intuit.IntuitSyncManager.SyncServicesConfig;
using ManagedCommon.Utils.Tracing;
using LeftNavigationPane.MyApplications.Model;

namespace LeftNavigationPane.Utils
{
    class IPPOauthUtil
    {
        private static string kIDSTemplateUploadURLInInProd = "https://services.example/sb/templateUpload/v2/";        

        public IPPOauthUtil()
        {

        }

        public static string GenerateOAuthAuthorizationHeaderFromKey()
		{
			OAuthCredentials credentials = QBIdentityManager.Instance.GetOauthTokens();
			// Returns null when no stored tokens exist, so callers must handle a null header.
			if (credentials == null)
				return null;
			OAuthConsumerContext consumerContext = new OAuthConsumerContext()
			{
				ConsumerKey = credentials.ConsumerKey,
				ConsumerSecret = credentials.ConsumerKeySecret,
				SignatureMethod = "HMAC-SHA1"
			};
			OAuthSession session = new OAuthSession(consumerContext, "https://oauth.example", "https://oauth.example", "https://oauth.example");
			session.AccessToken = new TokenBase
			{
				Token = credentials.AccessKey,
				ConsumerKey = credentials.ConsumerKey,
				TokenSecret = credentials.AccessKeySecret
			};
			// The parameters are placed in the header, and GenerateOAuthParametersForHeader reads
			// them there at the end.
			session.ConsumerContext.UseHeaderForOAuthParameters = true;

			IConsumerRequest idsRequest = session.Request();
			idsRequest = idsRequest.Post();
			string uploadURL = EnvConfig.Current[SyncService.IDSBase].ToString();
            // The path is appended directly, so the configured base needs a trailing slash.
            uploadURL += "sb/templateUpload/v2/";

            // The comparison only decides whether to log a message; the built URL is used either
            // way.
            if (!uploadURL.Equals(kIDSTemplateUploadURLInInProd))
            {
                TraceMessage.Info("Custom template upload, We are not in production env");
            }
			// The realm id is the last segment of the URL, and the signature covers this full URL.
			string completeURL = uploadURL + QIMWrapper.GetRealmId();
			idsRequest = idsRequest.ForUrl(completeURL);
			try
			{
				// A signing failure is only traced, and the header is still generated from the
				// request context below.
				idsRequest = idsRequest.SignWithToken();
			}
			catch (Exception e)
			{
				TraceMessage.Error("Exception in GenerateOAuthAuthorizationHeaderFromKey method" + e);
			}
			return idsRequest.Context.GenerateOAuthParametersForHeader();
		}
    }
}
