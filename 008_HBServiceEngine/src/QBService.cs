using System.Collections.Generic;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;


namespace HBServiceEngine
{
    /// <summary>
    /// Returned by Execute and GetServiceStatus. The manager returns APP_STATE_NONE when nothing
    /// ran.
    /// </summary>
    public enum SERVICE_STATUS
    {
        RECOMMENDEDAPP,
        RECOMMENDEDAPP_DISABLED,
        MYAPP,
        MYAPP_DISABLED,
        INVALID_PARENTID,
        INVALID_CHILDID,
        LOGINSTATE_SIGNOUT,
        LOGINSTATE_OFFLINE,
        LOGINSTATE_UNKNOWN,
        MYAPP_SETUP,
        MYAPP_MANAGE,
        APP_REQUEST_HB_CLOSURE,
        APP_STATE_NONE,
        OK,
        NONE,
        FAILURE,
        NOT_CLICKABLE,
        NOTHING_TODO,
        LAUNCHED_SUCCESSFULLY,
        OPENED_SUCCESSFULLY,
        SIGNIN_REQUIRED,
        SIGNING_IN,
        NOT_AUTHORIZED,
        // A service that asks HomeBase to close, under the names the services and HomeBase use.
        EXIT_HOMEBASE = APP_REQUEST_HB_CLOSURE,
        SELECT_SERVICE_SUCESS = APP_REQUEST_HB_CLOSURE
    }

    /// <summary>
    /// Implemented by each service DLL, with instances created through its ServiceCreator.
    /// </summary>
    public interface IQBService
    {      
        /// <summary>
        /// Gets the service meta data for the service. 
        /// </summary>
        /// <returns>List of serivce meta data</returns>
        List<srvMetaData> GetServiceMetaData();

        /// <summary>
        /// Called once by the loader right after creation. The callback forwards metadata lists to
        /// the UI callback.
        /// </summary>
        void Init( WorkCompletedCallBack callback );  

        /// <summary>
        /// Gets the service status for selected Subtype
        /// </summary>
        /// <param name="SubtypeId">Selected Subtype id</param>
        SERVICE_STATUS GetServiceStatus(string SubtypeId);


        /// <summary>
        /// Notifies the service to execute the step for selected Subtype. HomeBase will call this function on app card flip.
        /// </summary>
        /// <param name="subtypeId">Selected child service id</param>
        /// <returns>Service status</returns>
        SERVICE_STATUS Execute(string subtypeId);

        /// <summary>
        /// HomeBase sets it's app card handler to service control
        /// </summary>
        /// <param name="appCardHandler">App card interface</param>
        void SetAppCardHandler(IAppCardHandler appCardHandler);

        /// <summary>
        /// HomeBase notifies the service control to proceed with the data sent 
        /// </summary>
        /// <param name="SubtypeId">Child service id to identify selected service</param>
        /// <param name="itemRefNum">Application specific reference number</param>
        /// <param name="xmldata">XML data to be processed</param>
        bool AppCardProceed(string SubtypeId, string itemRefNum, string xmldata);

        /// <summary>
        /// Gets the user control to manage the information about selected Subtype(Service). HomeBase will shows the content user control on screen.
        /// </summary>
        /// <param name="SubtypeId">Selected Subtype id </param>
        /// <returns>Controls.UserControl to be rendered in HB content region</returns>
        UserControl GetManageUserControl(string SubtypeId);

        /// <summary>
        /// Gets the user control to buy a service(application) for selected Subtype. HomeBase will shows the content user control on screen.
        /// </summary>
        /// <param name="SubtypeId">Selected Subtype id </param>
        /// <returns>Controls.UserControl to be rendered in HB content region</returns>        
        UserControl GetBuyUserControl(string SubtypeId);

        
    }
}
