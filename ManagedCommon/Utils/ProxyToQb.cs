using System.Runtime.InteropServices;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// The product's bridge to its native core: each member calls the core's export of the same
    /// name in FeaturesBridge.DLL.
    /// </summary>
    public class ProxyToQb
    {
        private static class FeaturesBridge
        {
            [DllImport("FeaturesBridge.DLL", EntryPoint = "ExecQBCommand")]
            public static extern void ExecQBCommand([MarshalAs(UnmanagedType.LPStr)] string cmd);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "EvaluateAceExpression")]
            public static extern bool EvaluateAceExpression([MarshalAs(UnmanagedType.LPStr)] string expression);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "ProcessQBCommand")]
            public static extern void ProcessQBCommand([MarshalAs(UnmanagedType.LPStr)] string cmd, bool isPayroll);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackLeftNavWPFStringEvents")]
            public static extern void TrackLeftNavWPFStringEvents([MarshalAs(UnmanagedType.LPStr)] string eventData);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchQBInternalBrowser")]
            public static extern void LaunchQBInternalBrowser([MarshalAs(UnmanagedType.LPStr)] string url, [MarshalAs(UnmanagedType.LPStr)] string postData);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "UpdateACEVariables")]
            public static extern void UpdateACEVariables([MarshalAs(UnmanagedType.LPStr)] string subscribedApps);

            [DllImport("FeaturesBridge.DLL", EntryPoint = "IsCountryCAUK")]
            public static extern bool IsCountryCAUK();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetLocale")]
            public static extern int GetLocale();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LoadFavoriteReports")]
            public static extern void LoadFavoriteReports();

            [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchAddFavoriteReports")]
            public static extern void LaunchAddFavoriteReports();
        }

        /// <summary>
        /// Runs a qbw: command in the core.
        /// </summary>
        public void ExecQBCommand(string cmd)
        {
            FeaturesBridge.ExecQBCommand(cmd);
        }

        /// <summary>
        /// Evaluates a licence or feature (ACE) expression, such as "Application.IsMLI == true", in the core.
        /// </summary>
        public bool EvaluateAceExpression(string expression)
        {
            return FeaturesBridge.EvaluateAceExpression(expression);
        }

        /// <summary>
        /// Runs a qbw: command in the core; isPayroll marks a payroll command.
        /// </summary>
        public void ProcessQBCommand(string cmd, bool isPayroll)
        {
            FeaturesBridge.ProcessQBCommand(cmd, isPayroll);
        }
    

        /// <summary>
        /// Records a usage event of the left pane, "Key=Value" pairs separated by spaces.
        /// </summary>
        public void TrackLeftNavWPFStringEvents(string eventData)
        {
            FeaturesBridge.TrackLeftNavWPFStringEvents(eventData);
        }

        /// <summary>
        /// Opens the URL in the core's internal browser; postData, when not empty, is posted to it.
        /// </summary>
        public void LaunchQBInternalBrowser(string url, string postData)
        {
            FeaturesBridge.LaunchQBInternalBrowser(url, postData);
        }

        /// <summary>
        /// Hands the core the master app ids of the subscribed apps (comma-separated) for its ACE
        /// variables.
        /// </summary>
        public void UpdateACEVariables(string subscribedApps)
        {
            FeaturesBridge.UpdateACEVariables(subscribedApps);
        }

        /// <summary>
        /// True when the company's country is Canada or the United Kingdom.
        /// </summary>
        public bool IsCountryCAUK()
        {
            return FeaturesBridge.IsCountryCAUK();
        }

        /// <summary>
        /// The product's locale number.
        /// </summary>
        public int GetLocale()
        {
            return FeaturesBridge.GetLocale();
        }

        /// <summary>
        /// Has the core load the user's favorite reports.
        /// </summary>
        public void LoadFavoriteReports()
        {
            FeaturesBridge.LoadFavoriteReports();
        }

        /// <summary>
        /// Opens the core's dialog for adding favorite reports.
        /// </summary>
        public void LaunchAddFavoriteReports()
        {
            FeaturesBridge.LaunchAddFavoriteReports();
        }
    }
}
