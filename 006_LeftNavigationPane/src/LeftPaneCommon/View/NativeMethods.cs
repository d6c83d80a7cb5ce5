using System;
using System.Security;
using System.Web;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace LeftNavigationPane.LeftPaneCommon.View
{
    /// <summary>
    /// Class containing DLL imports for IE Webbrowser
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// To temporarily change the url security settings.
        /// </summary>
         /// <param name="featureEntry">Feature to change</param>
         /// <param name="dwFlags">PROCESS-specific settings</param>
         /// <param name="fEnable">boolean</param>
         /// <returns>Success/Failure</returns>

         [SuppressUnmanagedCodeSecurity]
         [SecurityCritical] // for code that calls unmanaged code
        [DllImport("urlmon.dll", ExactSpelling = true)]
        internal static extern Int32 CoInternetSetFeatureEnabled(Int32 featureEntry, Int32 dwFlags, Boolean fEnable);

    }
}
