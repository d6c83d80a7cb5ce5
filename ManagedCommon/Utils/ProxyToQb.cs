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
        }

        /// <summary>
        /// Runs a qbw: command in the core.
        /// </summary>
        public void ExecQBCommand(string cmd)
        {
            FeaturesBridge.ExecQBCommand(cmd);
        }
    }
}
