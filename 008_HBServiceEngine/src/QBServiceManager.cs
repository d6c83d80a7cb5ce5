/*
 * Central point over the loaded services. The constructor loads them through QBServiceLoader and
 * QBServiceFinder and passes the UI callback along. Metadata queries flatten every service's list,
 * and lookups match type and subtype ids against that metadata. SelectService runs the matched
 * service's Execute with this object registered as its app card handler. Proceed forwards to that
 * service only while Execute is running, because the finally block clears serviceInAction and
 * serviceSubTypeId. The class is COM-visible and carries a FullTrust permission demand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;



namespace HBServiceEngine
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class QBServiceManager : IQBServiceManager, IAppCardHandler
    {
        private List<IQBService> servRefs;
        /// <summary>
        /// Together with serviceInAction, this holds the selection only for the duration of a
        /// SelectService call.
        /// </summary>
        private string serviceSubTypeId = "";
        private IQBService serviceInAction;
        private EISIntegration.EISCustomer _cust;

        public QBServiceManager( WORKCOMPLETEDUI callback)
        {
            QBServiceLoader loader = new QBServiceLoader();
            // LoadServices returns a list, possibly empty, unless it throws, so the loops below
            // need no null check.
            servRefs = loader.LoadServices(new QBServiceFinder(), callback );
        }

        public void SetCustomerDetails(EISIntegration.EISCustomer customer)
        {
            _cust = customer;
        }
        
        /// <summary>
        /// Gets the service meta data. 
        /// </summary>
        /// <returns>List of serivce meta data</returns>
        public List<srvMetaData> GetServiceMetaData()
        {           
            // Entries follow service load order, then each service's own order.
            List<srvMetaData> metaDataList = new List<srvMetaData>();
            foreach (IQBService s in servRefs)
            {

                foreach (srvMetaData m in s.GetServiceMetaData())
                {                   
                    metaDataList.Add(m);
                }
            }
            return metaDataList;
        }

        public IQBService GetServiceRef(string typeid, string subtypeid )
        {
            IQBService srvRef = null;
            foreach (IQBService s in servRefs)
            {
                // Metadata is fetched from each service again on every lookup.
                foreach (srvMetaData m in s.GetServiceMetaData())
                {
                    if ((m.serviceID == typeid) && (m.subTypeID == subtypeid))
                    {
                        srvRef = s;                       
                        // The break leaves only the inner loop and the scan goes on. If several
                        // services report the same pair, the last one wins; if none match, null is
                        // returned.
                        break;
                    }
                }
            }
            return srvRef;
        }
                

        /// <summary>
        /// Notifies the service manager to open the selected service. HomeBase will call this function on app card flip
        /// </summary>
        /// <param name="serviceid">Parent service id</param>
        /// <param name="subtypeid">Child service id</param>
        /// <returns>Service status</returns>
        public SERVICE_STATUS SelectService(string serviceid, string subtypeid)
        {
            // Returned unchanged when no service matches or when Execute throws.
            SERVICE_STATUS srvState = SERVICE_STATUS.APP_STATE_NONE;
            IQBService srv = GetServiceRef(serviceid, subtypeid);
            try
            {
                serviceInAction = srv;
                if (serviceInAction != null)
                {
                    // The handler is registered before Execute, so the service can call Proceed
                    // back during Execute.
                    serviceInAction.SetAppCardHandler(this);
                    serviceSubTypeId = subtypeid;
                    srvState = serviceInAction.Execute(subtypeid);
                }
            }
            catch (System.Exception ex)
            {
                TraceMessage.Error("Select service error: " + ex.ToString());
            }
            finally
            {
                // The selection is cleared whether Execute succeeds or throws, so a Proceed that
                // arrives after SelectService returns is ignored.
                serviceSubTypeId = "";
                serviceInAction = null;
            }

            return srvState;
        }

        /// <summary>
        /// Notifies selected service control to proceed further 
        /// </summary>
        /// <param name="itemRefNum">Item ref number to identify selected service</param>
        /// <param name="xmldata">xml data to be processed</param>
        public void Proceed( string itemRefNum, string xmldata )
        {
            // Calls made outside a running SelectService do nothing, and the bool from
            // AppCardProceed is dropped.
            if (serviceInAction != null)
            {
                serviceInAction.AppCardProceed(serviceSubTypeId, itemRefNum, xmldata);
            }
        }
    }
}
