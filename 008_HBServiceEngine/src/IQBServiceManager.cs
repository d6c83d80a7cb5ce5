/*
 * Contracts for the service manager, which lists metadata and finds or selects a service by type
 * and subtype ids, and for the COM-visible app card handler.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace HBServiceEngine
{
    public interface IQBServiceManager
    {
        List<srvMetaData> GetServiceMetaData();
        IQBService GetServiceRef(string typeid, string subtypeid);
        SERVICE_STATUS SelectService(string typeid, string subtypeid );        
    }


    [ComVisible(true)]
    public interface IAppCardHandler
    {
        void Proceed(string itemRefNum, string xmldata );
    }
}
