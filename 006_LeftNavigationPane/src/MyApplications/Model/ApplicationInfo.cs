using System;
using System.Xml.Serialization;

namespace LeftNavigationPane.MyApplications.Model
{
    /// <summary>
    /// One app of the app list, in the app services' schema (beside AppCenterSchemaTypes).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://desktop.api.example/api/v1")]
    public class ApplicationInfo
    {
        public string MasterAppId { get; set; }

        public string AppId { get; set; }

        public string AppName { get; set; }

        /// <summary>
        /// Empty while the app is not yet activated for this company.
        /// </summary>
        public string RealmId { get; set; }

        /// <summary>
        /// Listed with the subscribed apps but opened through the recommended-app (app card) flow.
        /// </summary>
        public bool KickStarterApp { get; set; }

        public string SubscribedAppIconPath { get; set; }

        public string RecommendedAppIconPath { get; set; }
    }

    /// <summary>
    /// The app-list request that SignInState posts: the company it asks for.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://desktop.api.example/api/v1")]
    [XmlRoot(Namespace = "http://desktop.api.example/api/v1", IsNullable = false)]
    public class AppListRequest
    {
        public string RealmId { get; set; }

        public CompanyDesc CompanyType { get; set; }
    }

    /// <summary>
    /// The app-list reply: the company's subscribed apps and the recommended ones.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://desktop.api.example/api/v1")]
    [XmlRoot(Namespace = "http://desktop.api.example/api/v1", IsNullable = false)]
    public class AppListResponse
    {
        [XmlArrayItem("App")]
        public ApplicationInfo[] SubscribedApps { get; set; }

        [XmlArrayItem("App")]
        public ApplicationInfo[] RecoApps { get; set; }
    }

    /// <summary>
    /// The token service's reply: a one-time token that the hydrate URL takes.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://desktop.api.example/api/v1")]
    [XmlRoot(Namespace = "http://desktop.api.example/api/v1", IsNullable = false)]
    public class TokenResponse
    {
        public string Token { get; set; }
    }
}
