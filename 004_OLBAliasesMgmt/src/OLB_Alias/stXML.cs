using System.Runtime.InteropServices;

namespace OLB_Alias
{
    /// <summary>
    /// The data block of QBOLBWorkflow_ExecuteCmd: the XML going in, and the core's error text
    /// coming back when a command fails.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct stXML
    {
        public string m_strData;
        public uint m_nSize;
    }
}
