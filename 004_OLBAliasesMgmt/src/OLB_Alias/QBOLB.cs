/*
 * Wraps native entry points in QBONLI32.DLL and routes alias commands through one of them.
 * QBONLI32 declares the P/Invoke signatures. ProxyQBOLB turns each alias operation into a command
 * name plus an XML payload and sends both through ExecuteQBCommand. That method reports success as
 * a bool and keeps the native side's text from the last failed call for GetLastError. Commands
 * carry no state between calls apart from that stored error text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using OLB_Alias;

namespace OLB_Alias 
{
    public class QBONLI32 
    {
        /// <summary>
        /// Returns 0 on success. The data is passed by reference, so text written back into it is
        /// visible to the caller after the call.
        /// </summary>
        [DllImport("QBONLI32.DLL", EntryPoint = "QBOLBWorkflow_ExecuteCmd")]
        public static extern int QBOLBWorkflow_ExecuteCmd(string strCmd, ref stXML data);

        /// <summary>
        /// prefValue is a caller-allocated buffer that is filled in, which is why it is a
        /// StringBuilder rather than a string.
        /// </summary>
        [DllImport("QBONLI32.DLL", EntryPoint = "ReadPreferencesFromDB")]
        public static extern void ReadPreferencesFromDB([MarshalAs(UnmanagedType.LPStr)] String prefName, [MarshalAs(UnmanagedType.LPStr)] StringBuilder prefValue, Boolean bEncrypt);
        [DllImport("QBONLI32.DLL", EntryPoint = "WritePreferencesToDB")]
        public static extern void WritePreferencesToDB([MarshalAs(UnmanagedType.LPStr)] String prefName, [MarshalAs(UnmanagedType.LPStr)] String prefValue, Boolean bEncrypt);
        [DllImport("QBONLI32.DLL", EntryPoint = "QBOLB_RunAliasMgmtUI")]
        public static extern int QBOLB_RunAliasMgmtUI();
        [DllImport("QBONLI32.DLL", EntryPoint = "QBOLBWorkflow_SetAskBeforeCreatingPref")]
        public static extern int QBOLBWorkflow_SetAskBeforeCreatingPref(int newVal);
    }
    
    class ProxyQBOLB
    {
                  
        private string m_strLastError;

        public ProxyQBOLB()
        {
        }

        /// <summary>
        /// Sends strCmd with strData and returns true only when the native call returns 0. On a
        /// nonzero code the text left in data.m_strData is kept as the last error. On an exception,
        /// including a null strData failing at Length, a message box shows it and false is
        /// returned, with the previous last error unchanged.
        /// </summary>
        public bool ExecuteQBCommand(string strCmd,string strData)
        {
            bool bRet = false;
            stXML data = new stXML();

            try 
            {            
                data.m_strData = strData;
                // The size is the character count of the payload, not a byte count.
                data.m_nSize   = (uint)data.m_strData.Length;

                int nError = QBONLI32.QBOLBWorkflow_ExecuteCmd(strCmd, ref data);
                if (0 == nError)
                {
                    bRet = true;
                }
                else
                {
                    m_strLastError = data.m_strData;                                                     
                }
            } 
            catch (Exception ex) 
            {   
                MessageBox.Show(ex.ToString());                
            }
            
            return bRet;
        }

        public void SetAskBeforeCreatingPref(int val)
        {
            QBONLI32.QBOLBWorkflow_SetAskBeforeCreatingPref(val);
        }

        /// <summary>
        /// Sends the same CloseAliasMgmtUI command as AliasMgmtUIClosing, with an empty payload.
        /// </summary>
        public void DoCloseQBForm() 
        {
            ExecuteQBCommand("CloseAliasMgmtUI", "");
        }

        /// <summary>
        /// Returns null until some call has failed with a nonzero code.
        /// </summary>
        public string GetLastError()
        {
            return m_strLastError;
        }

        /// <summary>
        /// Returns strCmd unchanged; the StringBuilder adds nothing to the text.
        /// </summary>
        private string GetCommand(string strCmd)
        {
             StringBuilder strCommand = new StringBuilder();
             strCommand.Append(strCmd);
             return strCommand.ToString();
        }

        public bool SaveAliases(string strXMLAliasUpdate)
        {
            string strCommand = GetCommand("AddQBAliases");
            return ExecuteQBCommand(strCommand, strXMLAliasUpdate);
        }

        public bool SaveAliasesAndApplyDelta (string strXMLAliasUpdate)
        {
            string strCommand = GetCommand("AddQBAliasesAndApplyDelta");
            return ExecuteQBCommand(strCommand, strXMLAliasUpdate);
        }

        public bool EditSaveAlias(string strXMLAliasUpdate)
        {
            string strCommand = GetCommand("EditQBAlias");
            return ExecuteQBCommand(strCommand, strXMLAliasUpdate);
        }

        public bool DeleteAlias(string strXMLAliasUpdate)
        {
            string strCommand = GetCommand("DeleteQBAlias");
            return ExecuteQBCommand(strCommand, strXMLAliasUpdate);
        }

        public void AliasMgmtUIClosing()
        {
            string strCommand = GetCommand("CloseAliasMgmtUI");
            ExecuteQBCommand(strCommand, "");
        }        
    }
}
