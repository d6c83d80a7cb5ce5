namespace Intuit.IntuitSyncManager.SyncServicesConfig
{
    using System;

    /// <summary>
    /// Enum defining the SyncServices
    /// </summary>
    public enum SyncService
    {
        /// <summary>
        /// The base URL of the IPP service
        /// </summary>
        IPPBase,

        /// <summary>
        /// Service to accept Key and secret of admin user to retrieve new tokens for the user
        /// </summary>
        GetOAuthTokensForUser,

        /// <summary>
        /// This service allows for Passing QBN cookies to sync manager
        /// </summary>
        GetOAuthTokensForQBNCookies,

        /// <summary>
        /// Service for sharing progress information with PH
        /// </summary>
        PHNotifySyncProgress,

        /// <summary>
        /// Service for getting sync manager version
        /// </summary>
        SyncManagerVersionInfo,

        /// <summary>
        /// The base URL of the IDS service
        /// </summary>
        IDSBase,

        /// <summary>
        /// Service to authenticate ipp user for the ids service
        /// </summary>
        Authenticate,

        /// <summary>
        /// Service to fetch over companies to sync using OAuth key and secret.
        /// </summary>
        GetCompaniesAvailableV2,

        /// <summary>
        /// Service to send Fault information to Sync service. This service is called from POS P and appsync to fault information.
        /// </summary>
        WriteBackWebService,
        
        /// <summary>
        /// Service to Get Base URL for Hydrate service to get the Mobilink server
        /// </summary>
        MobilinkServerUrl,

        /// <summary>
        /// Service to log supp information. This service is called from POS P and appsync to fault information.
        /// </summary>
        SupportabilityLogger,

        /// <summary>
        /// Service to authenticate ipp user for the Hydrate IPP service
        /// </summary>
        AppSyncLogon,

        /// <summary>
        /// Service get info about IDS user
        /// </summary>
        GetUserInfo,

        /// <summary>
        /// Service to create new company using IDS v2
        /// </summary>
        CreateCompanyV2,

        /// <summary>
        /// Service to check if the user exists on IPP
        /// </summary>
        DoesUserExists,

        /// <summary>
        /// Service to create new IDS user v1 
        /// </summary>
        LoginUserV1,

        /// <summary>
        /// Service to create new IPP account v1 
        /// </summary>
        RegisterIPPAccountV1,

        /// <summary>
        /// Service to get the URL for the user to change his password
        /// </summary>
        ForgetPasswordLink,

        /// <summary>
        /// Service to create a OAuth consumer (Auth1 key/secret) for a customer/company
        /// </summary>
        OAuthCreateConsumer,

        /// <summary>
        /// Base URL for the Hydrate App API 
        /// </summary>
        GetAppAPI,

        /// <summary>
        /// Base URL for the Hydrate AuthToken API 
        /// </summary>
        GetTokenAPI,

        /// <summary>
        /// Base URL for the Hydrate Entity data API 
        /// </summary>
        HydrateAPI,

        /// <summary>
        /// Service to ping the mobilink server.
        /// </summary>
        IPPPing,

        /// <summary>
        /// Service to check the pulse status of the mobilink server.
        /// </summary>
        IPPPPulseCheck,

        /// <summary>
        /// Base URL for the sync manager asset repo 
        /// </summary>
        LearnMoreAboutSync,

        /// <summary>
        /// Base URL for the telemetry track API 
        /// </summary>
        QBTrackAPI,

        /// <summary>
        /// Throttling Service for all calls going from SM against APIs
        /// </summary>
        ThrottlingService,

        /// <summary>
        /// Service to be invoked just after creating a company/realm by the consumer. 
        /// </summary>
        /// <remarks>This service does the initial steps required to sync data with QBO.</remarks>
        CompanyInitialize,
    }
}
