using System.Diagnostics;

namespace ManagedCommon.Utils.Tracing
{
    /// <summary>
    /// Writes the product's log lines to System.Diagnostics.Trace, each with its level.
    /// </summary>
    public static class TraceMessage
    {
        public static void Info(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void Error(string message)
        {
            Trace.TraceError(message);
        }

        public static void Warning(string message)
        {
            Trace.TraceWarning(message);
        }

        public static void Debug(string message)
        {
            Trace.WriteLine(message, "Debug");
        }
    }
}
