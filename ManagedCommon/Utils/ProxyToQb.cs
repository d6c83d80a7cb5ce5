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
    }
}
