/*
 * Turns the finder's DLL paths into running service objects. Each path is loaded as an assembly.
 * An HBAttachServices.ServiceCreator instance is created from it and asked for one service. That
 * service is initialized with a delegate to Refresh. When a service reports completed work,
 * Refresh passes its metadata list on to the UI callback given to LoadServices.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using ManagedCommon.Utils.Tracing;


namespace HBServiceEngine
{
    public class QBServiceLoader : IQBServiceLoader
    {

        /// <summary>
        /// Reassigned for each loaded service, so every service gets its own delegate, all of them
        /// bound to this loader's Refresh.
        /// </summary>
        private WorkCompletedCallBack callbackServices;
        /// <summary>
        /// Set only after a service is created. If no DLL yields a service, it stays null and
        /// Refresh does nothing.
        /// </summary>
        private WORKCOMPLETEDUI m_uiCallback;      


        public List<IQBService> LoadServices( IQBServiceFinder srvFinder, WORKCOMPLETEDUI callback )
        {
            List<IQBService> loadedServices = new List<IQBService>();           
            List<string> serviceNames = srvFinder.GetServiceDllNames();
            // A null list means the finder's search failed; an empty list of services is returned.
            if (serviceNames == null)
                return loadedServices;
            foreach (string srvName in serviceNames)
            {
                Assembly asmbl = null;
                try
                {
                    TraceMessage.Info("Load service : " + srvName);
                    asmbl = Assembly.LoadFile(srvName);
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception during load file " + e.ToString());                    
                    // A DLL that fails to load is logged and skipped.
                    continue;
                }
                              


                IQBServiceCreator srvCreator = null;
                try
                {
                    // Create instance of the service creator
                    srvCreator = asmbl.CreateInstance("HBAttachServices.ServiceCreator") as IQBServiceCreator;

                    // Assembly.CreateInstance returns null when the type is absent, and "as" gives
                    // null when the type does not implement IQBServiceCreator. Either way the DLL
                    // is skipped.
                    if (srvCreator == null)
                        continue;
                }
                catch (Exception e)
                {
                    TraceMessage.Error("Exception during CreateInstance for ServiceCreator " + e.ToString());                    
                    continue;
                }
                               

                // CreateService and Init are outside any try, so an exception here leaves
                // LoadServices and ends the whole load.
                IQBService srvInstance = srvCreator.CreateService();
                m_uiCallback = callback;
                callbackServices = new WorkCompletedCallBack(Refresh);
                srvInstance.Init(callbackServices);
                loadedServices.Add(srvInstance);

                
                
            }
            return loadedServices;
        }

        public void Refresh(List<srvMetaData> metaData)
        {               
            if ( m_uiCallback != null)
            {
                m_uiCallback(metaData);
            }
        }       
    }
}
