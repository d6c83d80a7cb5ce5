// Replacement for the DevDefined.OAuth library (not served by any registry here): only the members
// that 006's IPPOauthUtil calls. A request signed with the session's consumer and access token gives
// the OAuth 1.0a Authorization header, computed by ManagedCommon's OAuthBase.
using System;
using DevDefined.OAuth.Framework;
using ManagedCommon.Utils;

namespace DevDefined.OAuth.Framework
{
    public class TokenBase
    {
        public string Token { get; set; }

        public string ConsumerKey { get; set; }

        public string TokenSecret { get; set; }
    }
}

namespace DevDefined.OAuth.Consumer
{
    public class OAuthConsumerContext
    {
        public string ConsumerKey { get; set; }

        public string ConsumerSecret { get; set; }

        /// <summary>
        /// Only "HMAC-SHA1" is supported.
        /// </summary>
        public string SignatureMethod { get; set; }

        /// <summary>
        /// The OAuth parameters always go in the Authorization header here.
        /// </summary>
        public bool UseHeaderForOAuthParameters { get; set; }
    }

    public class OAuthSession
    {
        public OAuthSession(OAuthConsumerContext consumerContext, string requestTokenUrl, string userAuthorizeUrl, string accessTokenUrl)
        {
            ConsumerContext = consumerContext;
        }

        public OAuthConsumerContext ConsumerContext { get; private set; }

        public TokenBase AccessToken { get; set; }

        public IConsumerRequest Request()
        {
            return new ConsumerRequest(this);
        }
    }

    public interface IOAuthContext
    {
        /// <summary>
        /// The Authorization header value of the signed request.
        /// </summary>
        string GenerateOAuthParametersForHeader();
    }

    public interface IConsumerRequest
    {
        IOAuthContext Context { get; }

        IConsumerRequest Post();

        IConsumerRequest ForUrl(string url);

        IConsumerRequest SignWithToken();
    }

    internal class ConsumerRequest : IConsumerRequest, IOAuthContext
    {
        private readonly OAuthSession _session;
        private string _method = "GET";
        private string _url;
        private string _header;

        public ConsumerRequest(OAuthSession session)
        {
            _session = session;
        }

        public IOAuthContext Context
        {
            get { return this; }
        }

        public IConsumerRequest Post()
        {
            _method = "POST";
            return this;
        }

        public IConsumerRequest ForUrl(string url)
        {
            _url = url;
            return this;
        }

        public IConsumerRequest SignWithToken()
        {
            if (_session.ConsumerContext.SignatureMethod != "HMAC-SHA1")
                throw new NotSupportedException("Signature method " + _session.ConsumerContext.SignatureMethod);
            _header = OAuthBase.GetOAuthHeader(new Uri(_url), _method, _session.ConsumerContext.ConsumerKey, _session.ConsumerContext.ConsumerSecret,
                                               _session.AccessToken.Token, _session.AccessToken.TokenSecret);
            return this;
        }

        public string GenerateOAuthParametersForHeader()
        {
            return _header;
        }
    }
}
