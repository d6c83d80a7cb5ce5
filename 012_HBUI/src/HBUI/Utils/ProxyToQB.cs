using System.Runtime.InteropServices;

namespace HBUI.Utils
{
    /// <summary>
    /// HomeBase's usage events, as the core's tracker counts them.
    /// </summary>
    public enum HomeBaseTrackingCode
    {
        QB_HB_AdminView,
        QB_HB_NonAdminView,
        QB_HB_EditWindow,
        QB_HB_RegisterNow,
        QB_HB_SignIn,
        QB_HB_SignOut,
        QB_HB_ClickViewOwner,
        QB_HB_ViewOwnerFailure
    }

    /// <summary>
    /// HomeBase's bridge to the native core: the product's ProxyToQb with HomeBase's own calls,
    /// each the core's FeaturesBridge.DLL export of the same name.
    /// </summary>
    public class ProxyToQB : ManagedCommon.Utils.ProxyToQb
    {
        private static class FeaturesBridge
        {
            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsProductActivated")]
            public static extern bool IsProductActivated();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsSampleCoFile")]
            public static extern bool IsSampleCoFile();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsUserHasPermissionForEdit")]
            public static extern bool IsUserHasPermissionForEdit();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackQBHomeBaseEvents")]
            public static extern void TrackQBHomeBaseEvents(int code);
        }

        /// <summary>
        /// True once the product is registered.
        /// </summary>
        public bool IsProductActivated()
        {
            return FeaturesBridge.IsProductActivated();
        }

        /// <summary>
        /// True when the open company file is a sample company.
        /// </summary>
        public bool IsSampleCoFile()
        {
            return FeaturesBridge.IsSampleCoFile();
        }

        /// <summary>
        /// True when the user may edit the company information (an admin).
        /// </summary>
        public bool IsUserHasPermissionForEdit()
        {
            return FeaturesBridge.IsUserHasPermissionForEdit();
        }

        public static void TrackQBHomeBaseEvents(HomeBaseTrackingCode code)
        {
            FeaturesBridge.TrackQBHomeBaseEvents((int)code);
        }
    }
}
