/*
 * Builds home-screen app entries from GenericServicesConfig.xml beside the assembly, keeping only
 * items whose eligibility expression ProxyToQb accepts, and runs the configured command when an
 * entry is chosen. The constructor only starts a 100 ms timer, whose tick runs Init once. Init
 * fills _myAppList, the inherited srvmetadatalist and itemActions, which is keyed by each item's
 * MessageText, then invokes m_callback when one is set. Execute needs Init to have finished:
 * before that, itemActions is null, so the lookup throws and FAILURE is returned. Execute picks
 * the subscribed or recommended command for the subtype and logs a usage event through the native
 * bridge.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Xml;

namespace GenericServices
{
    /// <summary>
    /// Per-item command pair captured in Init; Execute runs myAppAction when subscribed was true at
    /// load time, else recommendedAppAction.
    /// </summary>
    public struct GenericServiceAppItemActions
    {
        public string myAppAction;
        public string recommendedAppAction;
        public bool subscribed;
    }

    public class GenericServicesServiceImpl : HBServiceEngine.BasicServiceImpl
    {
        private const string STR_PAYROLL = "Payroll";
        private const string STR_TURN_ON_PAYROLL = "Turn on Payroll";

        /// <summary>
        /// Keyed by MessageText, so two config items with the same text leave only the later
        /// actions here, while both still appear in _myAppList.
        /// </summary>
        private Dictionary<string, GenericServiceAppItemActions> itemActions;
        private Timer _timer;
        private List<HBServiceEngine.srvMetaData> _myAppList;

        /// <summary>
        /// Native Cdecl export; Execute and AppCardProceed pass it free-form event text.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "TrackHomeBaseGenSvcsUsage", CallingConvention = CallingConvention.Cdecl)]
        public static extern void TrackHomeBaseGenSvcsUsage(string eventData);

        private String strQBServicesPath = string.Empty;
       

        public GenericServicesServiceImpl()
        {
           
            try
            {
                _myAppList = new List<HBServiceEngine.srvMetaData>();
                // A Windows Forms timer ticks through the thread's message loop, so Init runs only
                // after the constructor has returned and messages are pumped.
                _timer = new Timer();
                _timer.Interval = 100;
                _timer.Tick += Init;
                _timer.Start();
            }
            catch (Exception exc)
            {
                TraceMessage.Error("Error loading Generic Service Module(s): " + exc.Message);
            }
        }
        void Init(object sender, EventArgs e)
        {
            try
            {
                // Stopping and disposing first makes the tick one-shot; if a later step throws,
                // the catch only logs and no retry happens.
                _timer.Stop();
                _timer.Dispose();

                this.itemActions = new Dictionary<string, GenericServiceAppItemActions>();
                this.SERVICEID = "GenericServices";


                // The config must sit in the executing assembly's directory; a missing or
                // malformed file makes Load throw, leaving no items and skipping the callback.
                strQBServicesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                System.String strGenericServicesConfigFilePath = strQBServicesPath + @"\GenericServicesConfig.xml";
                XmlDocument _xmlConfigFile = new XmlDocument();
                _xmlConfigFile.Load(strGenericServicesConfigFilePath);

                ManagedCommon.Utils.ProxyToQb proxyToQb = new ManagedCommon.Utils.ProxyToQb();
                // Evaluated once and reused for every PAYMENTS_ item in the loop below.
                bool isAccountSubscribedForPayments = proxyToQb.EvaluateAceExpression("PaymentServices.UserHasPaaf == true");

                foreach (XmlNode node in _xmlConfigFile.SelectNodes(@"ItemConfiguration/ItemList/Message"))
                {
                    // SelectSingleNode returns null for a missing child element, so one incomplete
                    // item throws and aborts the loop, which leaves srvmetadatalist untouched and
                    // skips the callback.
                    string appEligibilityCheck = node.SelectSingleNode("AppEligibilityCheck").InnerText;
                    // Ineligible items are stored nowhere, so Execute later fails for their
                    // subtype.
                    if (!proxyToQb.EvaluateAceExpression(appEligibilityCheck))
                    {
                        continue;
                    }
                    string appEnablementCheck = node.SelectSingleNode("AppEnablementCheck").InnerText;
                    string messageText = node.SelectSingleNode("MessageText").InnerText;
                    string recommendedAppAction = node.SelectSingleNode("RecommendedAppAction").InnerText;
                    string myAppAction = node.SelectSingleNode("MyAppAction").InnerText;
                    string description = node.SelectSingleNode("Description").InnerText;
                    string icon = node.SelectSingleNode("Icon").InnerText;
                    
                    HBServiceEngine.srvMetaData myApp1 = new HBServiceEngine.srvMetaData();
                    myApp1.serviceID = this.SERVICEID;
                    // MessageText doubles as the subtype id that Execute receives and that keys
                    // itemActions.
                    myApp1.subTypeID = messageText;
                    myApp1.priority = HBServiceEngine.APP_PRIORITY.HIGH;
                    myApp1.isSubscribed = proxyToQb.EvaluateAceExpression(appEnablementCheck);

                    // App is considered subscribed if it's subscription status is set or if it's subscribed for payments
                    if (node.Attributes["Name"].Value.StartsWith("PAYMENTS_"))
                    {
                        myApp1.isSubscribed |= isAccountSubscribedForPayments;
                    }

                    // Subscribed items get a disabled button.
                    myApp1.isBtnDisabled = myApp1.isSubscribed;
                    
                    // For example, an unsubscribed PAYROLL_ item shows "Turn on Payroll" both on
                    // and under its image, ignoring MessageText and Description.
                    if (node.Attributes["Name"].Value.StartsWith("PAYROLL_") && !myApp1.isSubscribed)
                    {
                        myApp1.srvText4Image = myApp1.srvTextunderImage = STR_TURN_ON_PAYROLL;
                    }
                    else
                    {
                        myApp1.srvText4Image = messageText;
                        myApp1.srvTextunderImage = description;
                    }
                    myApp1.srvIcon = IconPath(node.Attributes["Name"].Value, myApp1.isSubscribed);
                    _myAppList.Add(myApp1);

                    GenericServiceAppItemActions actions = new GenericServiceAppItemActions();
                    actions.myAppAction = myAppAction;
                    actions.recommendedAppAction = recommendedAppAction;
                    actions.subscribed = myApp1.isSubscribed;
                    this.itemActions[myApp1.subTypeID] = actions;
                }

                // Added only after the whole loop succeeds, so a failure mid-loop adds nothing
                // here.
                srvmetadatalist.AddRange(_myAppList);

                if (m_callback != null)
                {
                    m_callback(srvmetadatalist);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error initializing Generic Service Module(s): " + ex.Message);
            }
            finally
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Info("END GenericServicesServiceImpl.GenericServicesServiceImpl");
            }
        }

         /// <summary>
         /// Maps an item's Name attribute to a pack URI inside the GenericServices assembly. For
         /// example, "PAYROLL_X" gives ac_payroll.png, while "PAYMENTS_OTHER" or any unmatched
         /// prefix returns an empty string.
         /// </summary>
         internal string IconPath(string appType, bool isActive)
        {
           string iconPath = string.Empty;

            if(appType.StartsWith("PAYMENTS_"))
            {
                if(appType == "PAYMENTS_ACCEPT_CREDIT_CARDS_GS" || appType == "PAYMENTS_ACCEPT_CREDIT_CARDS_ACCT_GS")
                {
                    iconPath = @"/GenericServices;component/res/ac_accept_cc.png";
                }
                else if(appType == "PAYMENTS_IPN_GS")
                {
                    iconPath = @"/GenericServices;component/res/ac_payment_network.png";
                }                
                else if(appType == "PAYMENTS_ACCEPT_ECHECKS_PAPER_CHECKS_GS")
                {
                    iconPath = @"/GenericServices;component/res/ac_echecks.png";
                }
            }
            else if(appType.StartsWith("PAYROLL_"))
            {
                iconPath = @"/GenericServices;component/res/ac_payroll.png";
            }

            return iconPath;
        }

         /// <summary>
         /// Returns FAILURE for an unknown subtype, an empty command or any thrown exception. After
         /// a successful command it returns EXIT_HOMEBASE or NONE.
         /// </summary>
         public override HBServiceEngine.SERVICE_STATUS Execute(string subTypeId)
         {
             try
             {
                 ManagedCommon.Utils.Tracing.TraceMessage.Info("BEGIN GenericServicesServiceImpl.Execute");
                 ManagedCommon.Utils.ProxyToQb proxyToQb = new ManagedCommon.Utils.ProxyToQb();

                 // An unknown subTypeId throws here and is caught below, so no usage event is
                 // logged, no command runs and FAILURE is returned.
                 GenericServiceAppItemActions actions = itemActions[subTypeId];

                 // log into features dll about user action
                 string appState = actions.subscribed ? @"Subscribed" : @"Recommended";
                 string eventData = String.Format(@"HomeBase UI: MainApp = Generic Services, AppName = {0}, State = {1}", subTypeId, appState);
                 TrackHomeBaseGenSvcsUsage(eventData);

                 // For example, an item loaded as subscribed runs myAppAction, and one loaded as
                 // unsubscribed runs recommendedAppAction; the choice does not change until Init
                 // runs again.
                 string actionToPerform = actions.subscribed ? itemActions[subTypeId].myAppAction : itemActions[subTypeId].recommendedAppAction;
                 if (string.IsNullOrEmpty(actionToPerform))
                 {
                     ManagedCommon.Utils.Tracing.TraceMessage.Error(@"No Action could be found for the subTypeId passed: " + subTypeId);
                     return HBServiceEngine.SERVICE_STATUS.FAILURE;
                 }

                 // The flag uses a case-sensitive check of the subtype id, which is MessageText,
                 // not the Name attribute; a text holding "payroll" in lower case yields false.
                 proxyToQb.ProcessQBCommand(actionToPerform, subTypeId.Contains(STR_PAYROLL));
             }
             catch (Exception ex)
             {
                 ManagedCommon.Utils.Tracing.TraceMessage.Error("Error in Generic Services :: Execute" + ex.Message);
                 return HBServiceEngine.SERVICE_STATUS.FAILURE;
             }
             finally
             {
                 ManagedCommon.Utils.Tracing.TraceMessage.Info("END GenericServicesServiceImpl.Execute");
             }

             // Reached after a command runs; any subtype containing "Payroll" asks to leave the
             // home screen.
             return subTypeId.Contains(STR_PAYROLL) ? HBServiceEngine.SERVICE_STATUS.EXIT_HOMEBASE : HBServiceEngine.SERVICE_STATUS.NONE;
         }

        /// <summary>
        /// Logs the stage, hides the app card if one exists and returns true whatever the arguments
        /// are.
        /// </summary>
        public override bool AppCardProceed(string subtypeid, string itemRefNum, string xmldata)
        {
            TrackHomeBaseGenSvcsUsage(@"Generic Service App - AppCard proceed stage for " + subtypeid);

            //close the appcard
            if (null != srvAppCard)
            {
                srvAppCard.Hide();
            }
            return true;
           
        }
        /// <summary>
        /// A new control is created on each call, and subtypeid does not affect the result.
        /// </summary>
        public override System.Windows.Controls.UserControl GetBuyUserControl(string subtypeid)
        {
            return new HBAttachServices.ServiceUserControl();
            
        }
    }
}
