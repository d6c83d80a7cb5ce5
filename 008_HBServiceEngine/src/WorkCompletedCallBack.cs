/*
 * Two delegates with the same shape, each taking a service metadata list; QBServiceLoader.Refresh
 * forwards one to the other.
 */
using System.Collections.Generic;
using System.Windows;


namespace HBServiceEngine
{
    public delegate void WORKCOMPLETEDUI(List<srvMetaData> metaData);
    public delegate void WorkCompletedCallBack(List<srvMetaData> metadata);  
}
