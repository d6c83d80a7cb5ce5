namespace LeftNavigationPane.MyApplications.Model
{
    /// <summary>
    /// Names and numbers of the My Apps requests, app card and app-list refresh.
    /// </summary>
    public static class MyAppsMetadata
    {
        // App card buttons.
        public const string _SubscribedAppWPFButtonName = "Activate";
        public const string _RecoAppWPFButtonName = "Get App";

        // Extra OAuth parameters of every app service request.
        public const string _xoauth_opaque_token = "xoauth_opaque_token";
        public const string _xoauth_license_number = "xoauth_license_number";

        // Token request parameters.
        public const string _AppContext = "AppContext";
        public const string _MasterAppId = "MasterAppId";
        public const string _AppId = "AppId";
        public const string _RealmId = "RealmId";

        public const string _https = "https";
        public const int _httpStatusOK = 200;
        public const int _httpStatusFoundrorRedirect = 302;

        // App-list refresh: after a launch or purchase, _RefreshCount refreshes
        // _RefreshAppsSecondIntervalSeconds apart, then one every _RefreshMins, checked every
        // _RefreshDefaultIntervalHours.
        public const int _RefreshCount = 3;
        public const int _RefreshAppsSecondIntervalSeconds = 60;
        public const int _RefreshMins = 60;
        public const int _RefreshDefaultIntervalHours = 1;
    }
}
