/*
 * Builds the list of QuickBooks entitlement tiles shown by the service engine. The constructor
 * asks a ProxyToQb instance to evaluate one ACE expression per entitlement, in the order MLI,
 * ACFT, EMAIL, FSP, PAP, ISP. It adds an srvMetaData entry to the inherited srvmetadatalist only
 * when that expression is true. IconPath maps each subtype to a packaged image. The remaining
 * overrides return the inherited status, hide the app card, or supply the buy page control.
 * ServiceCreator is the factory that builds this service, so every CreateService call repeats all
 * six entitlement queries.
 */
namespace QBEntitlementService
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using HBServiceEngine;
    using ManagedCommon.Utils.Tracing;
    using ManagedCommon.Utils;

    /// <summary>
    /// Entitlement service whose entries are built entirely in its constructor; later calls read or
    /// return inherited state and never rebuild the list.
    /// </summary>
    public class QBEntitlementServiceImpl : BasicServiceImpl
    {
        public QBEntitlementServiceImpl()
        {
            // Set before any entry is built because each entry copies SERVICEID into its serviceID
            // field.
            SERVICEID = "QBEntitlements";

            // One proxy instance is created and reused for all six expression evaluations.
            ManagedCommon.Utils.ProxyToQb proxyToQb = new ProxyToQb();

            // Managed Local Inventory
            bool isMLIPermitted = proxyToQb.EvaluateAceExpression("Application.IsMLI == true");

            // A false result adds nothing, so the list can end up empty when no entitlement
            // applies.
            if (isMLIPermitted == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "MLI";
                srvMdata.priority = 0;
                // Always true here, because the branch runs only when the expression evaluated
                // true.
                srvMdata.isSubscribed = isMLIPermitted;
                srvMdata.srvText4Image = "AI";
                srvMdata.srvTextunderImage = "Advanced Inventory";
                // Every entitlement tile is created with its button disabled.
                srvMdata.isBtnDisabled = true;
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, isMLIPermitted);

                // Entries are appended in evaluation order, and all of them share priority 0.
                srvmetadatalist.Add(srvMdata);
            }

            bool isACFTPermitted = proxyToQb.EvaluateAceExpression("Application.IsACFT == true");

            // Same pattern as the MLI block: set the metadata, derive the icon from the subtype,
            // then append.
            if (isACFTPermitted == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "ACFT";
                srvMdata.priority = 0;
                srvMdata.isSubscribed = isACFTPermitted;

                srvMdata.isBtnDisabled = true;
                srvMdata.srvText4Image = "ACFT";
                srvMdata.srvTextunderImage = "Accountant Copy File Transfer";
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, isACFTPermitted);

                srvmetadatalist.Add(srvMdata);
            }

            bool hasEMAIL = proxyToQb.EvaluateAceExpression("Application.HasEMAIL == true");

            if (hasEMAIL == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "EMAIL";
                srvMdata.priority = 0;
                srvMdata.isSubscribed = hasEMAIL;
                srvMdata.isBtnDisabled = true;
                srvMdata.srvText4Image = "EMAIL";
                srvMdata.srvTextunderImage = "QuickBooks Email";
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, hasEMAIL);

                srvmetadatalist.Add(srvMdata);
            }

            // The FSP, PAP and ISP blocks below repeat this pattern with only their subtype and
            // text changed.
            bool isFSPPermitted = proxyToQb.EvaluateAceExpression("Application.IsFSP == true");

            if (isFSPPermitted == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "FSP";
                srvMdata.priority = 0;
                srvMdata.isSubscribed = isFSPPermitted;
                srvMdata.isBtnDisabled = true;
                srvMdata.srvText4Image = "FSP";
                srvMdata.srvTextunderImage = "Full Service Plan";
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, isFSPPermitted);

                srvmetadatalist.Add(srvMdata);
            }

            bool isPAPPermitted = proxyToQb.EvaluateAceExpression("Application.IsPAP == true");

            if (isPAPPermitted == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "PAP";
                srvMdata.priority = 0;
                srvMdata.isSubscribed = isPAPPermitted;
                srvMdata.isBtnDisabled = true;
                srvMdata.srvText4Image = "PAP";
                srvMdata.srvTextunderImage = "ProAdvisor Program";
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, isPAPPermitted);

                srvmetadatalist.Add(srvMdata);
            }

            bool isISPPermitted = proxyToQb.EvaluateAceExpression("Application.IsISP == true");

            if (isISPPermitted == true)
            {
                HBServiceEngine.srvMetaData srvMdata = new HBServiceEngine.srvMetaData();
                srvMdata.serviceID = SERVICEID;
                srvMdata.subTypeID = "ISP";
                srvMdata.priority = 0;
                srvMdata.isSubscribed = isISPPermitted;
                srvMdata.isBtnDisabled = true;
                srvMdata.srvText4Image = "ISP";
                srvMdata.srvTextunderImage = "Intuit Solution Provider";
                srvMdata.srvIcon = this.IconPath(srvMdata.subTypeID, isISPPermitted);

                srvmetadatalist.Add(srvMdata);
            }
        }

        /// <summary>
        /// Maps a subtype to a component resource path ending in .png. For example, "FSP" gives
        /// "/QBEntitlementService;component/res/ac_full_service_plan.png". The isMyApp argument
        /// does not affect the result.
        /// </summary>
        internal string IconPath(string enttType, bool isMyApp)
        {
            string iconfile = string.Empty;
            try
            {
                // Matching is exact and case-sensitive. A null or unlisted subtype falls through
                // every branch.
                if (enttType == "EMAIL")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_qb_email";
                }
                else if (enttType == "ACFT")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_accopy_file_transfer";
                }
                else if (enttType == "FSP")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_full_service_plan";
                }
                else if (enttType == "PAP")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_pro_advisor";
                }
                else if (enttType == "ISP")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_ISP";
                }
                else if (enttType == "MLI")
                {
                    iconfile = "/QBEntitlementService;component/res/ac_MLI";
                }
                // Appended unconditionally, so an unmatched subtype returns just ".png" rather
                // than an empty string.
                iconfile += ".png";
            }
            catch (Exception exception)
            {
                // On an exception the error is traced and whatever iconfile held at that point is
                // returned.
                TraceMessage.Error("Exception in fetching the icon path: " + exception.Message);
            }
            return iconfile;
        }

        ///<summary>
        /// This method will return the service execution state
        ///</summary>
        ///<param name="subTypeId">
        /// subTypeId of selected service app
        ///</param>
        public override HBServiceEngine.SERVICE_STATUS Execute(string subTypeId)
        {
            // Only logs in the NOT_CLICKABLE case and does not change the status.
            if (this.status == HBServiceEngine.SERVICE_STATUS.NOT_CLICKABLE)
            {
                TraceMessage.Info("No OnClick action currently available for this subTypeId: " + subTypeId);
            }

            // Returns the inherited status as-is, whatever subTypeId was passed.
            return this.status;
        }// end of function


        ///<summary>
        /// This method will be called after completion of publishing service 
        /// activity to AppCore. This may be required to hide service activity 
        /// window
        ///</summary>
        public override bool AppCardProceed(string subtypeid, string itemRefNum, string xmldata)
        {

            //Hide popup
            if (this.srvAppCard != null)
            {
                // The subtype, reference number and XML arguments are not used; the call only
                // hides the card when one exists.
                this.srvAppCard.Hide();
            }

            // Reports success on every call, whether or not there was a card to hide.
            return true;
        }//end of function

        ///<summary>
        /// This method will returns buy page custom UC
        /// </summary>
        /// <returns>
        /// Returns a custom User control
        /// </returns>
        /// <param name="subtypeid">
        /// subtypeid of selected service application
        /// </param>
        public override UserControl GetBuyUserControl(string subtypeid)
        {
            // Returns a fresh control on each call, whatever subtypeid is passed.
            return new HBAttachServices.ServiceUserControl();
        } //end of function
    }
}

namespace HBAttachServices
{
    using HBServiceEngine;

    /// <summary>
    /// Factory the service engine can use through IQBServiceCreator to obtain this service.
    /// </summary>
    public class ServiceCreator : IQBServiceCreator
    {
        public IQBService CreateService()
        {
            // Each call builds a new instance, which reruns every entitlement query in the
            // constructor.
            return new QBEntitlementService.QBEntitlementServiceImpl();
        }
    }
}
