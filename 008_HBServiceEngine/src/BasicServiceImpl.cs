/*
 * Gives services shared state and do-nothing defaults. Init stores the loader's callback and
 * SetAppCardHandler stores the handler. The status, control and app card methods return fixed
 * values until a subclass overrides them.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace HBServiceEngine
{
    /// <summary>
    /// Base of every HomeBase service: keeps the service's tiles, the callback the loader hands in
    /// and the app card handler HomeBase sets, and gives defaults for the rest of IQBService.
    /// </summary>
    public abstract class BasicServiceImpl : IQBService
    {
        protected string SERVICEID;
        protected List<srvMetaData> srvmetadatalist = new List<srvMetaData>();
        /// <summary>
        /// Starts as NONE and nothing here changes it, so a subclass that never assigns it reports
        /// NONE.
        /// </summary>
        protected SERVICE_STATUS status = SERVICE_STATUS.NONE;
        /// <summary>
        /// Null until Init has been called.
        /// </summary>
        protected WorkCompletedCallBack m_callback;
        protected IAppCardHandler serviceAppCardHandler;
        protected AppCard srvAppCard;
        protected BillingDetails srvBillingDialog;
        protected BillingDetailsViewModel _billingDetails;

        public virtual List<srvMetaData> GetServiceMetaData()
        {
            return srvmetadatalist;
        }

        public virtual void Init(WorkCompletedCallBack callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// The subtype id is ignored, so every subtype shares the one status.
        /// </summary>
        public virtual SERVICE_STATUS GetServiceStatus(string SubtypeId)
        {
            return status;
        }

        public virtual SERVICE_STATUS Execute(string subtypeId)
        {
            return status;
        }

        public virtual void SetAppCardHandler(IAppCardHandler appCardHandler)
        {
            serviceAppCardHandler = appCardHandler;
        }

        public virtual bool AppCardProceed(string SubtypeId, string itemRefNum, string xmldata)
        {
            return false;
        }

        /// <summary>
        /// Null means no control, and callers of both control getters get null from the base.
        /// </summary>
        public virtual UserControl GetManageUserControl(string SubtypeId)
        {
            return null;
        }

        public virtual UserControl GetBuyUserControl(string SubtypeId)
        {
            return null;
        }
    }
}
