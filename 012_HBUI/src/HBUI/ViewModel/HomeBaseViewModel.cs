/*
 * A single shared view model for the home base panel. It holds the current login state object, the
 * company info deserialized from XML, and the billing customer. That customer is fetched through a
 * chain of OAuth tokens, then the IUS user, then the account number, then the EIS billing profile.
 * A dispatcher timer started in the constructor decides when to call State.Refresh. The interval
 * starts short and backs off to longer ones. PerformOperation runs an action at once when the
 * wanted login state is current. Otherwise it starts sign-in and defers the action through a
 * one-shot PropertyChanged handler that waits for the State notification.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;

using ManagedCommon.Commands;
using ManagedCommon.Utils.Tracing;
using HBUI.Model;
using LeftNavigationPane.MyApplications.ViewModel;
using ManagedCommon.BusienssObjects;
using LeftNavigationPane.MyApplications.Model;
using IUSIntegrator;
using IUSWrapper;
using EISIntegration;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using Intuit.IntuitSyncManager.SyncManagerServiceCommonTypes;
using HBServiceEngine;
using HBUI.Utils;
using System.Linq.Expressions;
using System.Xml;

namespace HBUI.ViewModel
{
    public class HomeBaseViewModel : BusinessBase, ILoginStateContext
    {
        /// <summary>
        /// Cached window handle; filled lazily by ParentHwnd.
        /// </summary>
        IntPtr parentHwnd = IntPtr.Zero;
        public LoginState _state;
        public StateCommandWrapper _stateCommandWrapper;
        public CompanyInfo _cmpInfo;
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static HomeBaseViewModel _viewModel = null;

        public IUSIntegratorClass _iusIntegratorClass;
        private EISCustomer _customerdata;
        /// <summary>
        /// Invoked after every actual State change, following the PropertyChanged notification.
        /// </summary>
        public NofityStateChange m_StateChange;
        private DispatcherTimer _timer;

        NotifyAppChangeDelegate _AppChangeCallBack = null;
        private bool _IsModalWin = false;

        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetQBInstallDate")]
        public static extern String GetQBInstallDate();

        [DllImport("FeaturesBridge.dll")]
        public static extern IntPtr GetQBMainWindow();

        /// <summary>
        /// The first timer tick comes 120 seconds after construction. State must be assigned before
        /// the wrapper is built, because the wrapper keeps the state object passed here. A later
        /// State assignment does not reach it.
        /// </summary>
        private HomeBaseViewModel()
        {
            _timer = new DispatcherTimer();
            _timer.Tick += new EventHandler(dispatcherTimer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 120);
            _timer.Start();
            IAMLoginState loginState = LoginStateFactory.GetStateManager().GetCurrentState();
            this.State = LoginStateFactory.GetInstance(this, loginState);
            _stateCommandWrapper = new StateCommandWrapper(State);
        }

        public LoginState State
        {
            get
            {
                return _state;                
            }
            set
            {
                // Notifies only on a real change. The one-shot handlers from RunOnceInState rely
                // on this "State" notification to run their operation.
                if (_state != value)
                {
                    _state = value;
                    NotifyPropertyChanged("State");
                    if (m_StateChange != null)
                    {
                        m_StateChange();
                    }
                }
            }
        }

		#region singleton

        public static HomeBaseViewModel Instance
        {
            get
            {
                //Instantiate the class only once for the entire application
                if (_viewModel == null)
                {
                    _viewModel = new HomeBaseViewModel();
                }
                return _viewModel;
            }
        }
        #endregion

        public EISCustomer Customer
        {
            get
            {
                return _customerdata;
            }
            set
            {
                _customerdata = value;
            }
        }
        
        /// <summary>
        /// Each step depends on the previous one. The tokens feed the IUS user lookup, the license
        /// and product numbers give the account number, and both configure EIS. Returning early on
        /// a null user or a bad account number leaves Customer unchanged. Any exception is logged
        /// and swallowed.
        /// </summary>
        private void fetchBillingInfo()
        {
            TraceMessage.Info("fetchBillingInfo Begins ...");
            try
            {
                 OAuthToken qbOauth = new OAuthToken();
                 OAuthCredentials tokens = QIMWrapper.GetOauthToken();
                 qbOauth.AccessSecret = tokens.AccessKeySecret;
                 qbOauth.AccessToken = tokens.AccessKey;
                 qbOauth.ConsumerKey = tokens.ConsumerKey;
                 qbOauth.ConsumerSecret = tokens.ConsumerKeySecret;

                // fetchUserInfo
                IUSWrapperUnit iusWrapper = new IUSWrapperUnit(qbOauth);
                User user = iusWrapper.GetUserInfo();
                if (user == null)
                {
                    TraceMessage.Error("Fetched from IUS : User is NULL ");
                    return;
                }
                // fetchCanValue
                string canValue = InProductRegistration.RegisterProduct.GetCAN(_cmpInfo.QBLicenseNum, _cmpInfo.QBProductNum);
                // Empty and "unauthorized" (compared case-insensitively) both stop the fetch. The
                // inner test only picks which message is logged.
                if (String.IsNullOrEmpty(canValue) || canValue.ToLower() == "unauthorized")
                {
                    if(!String.IsNullOrEmpty(canValue) && canValue.ToLower() == "unauthorized")
                        TraceMessage.Error("Fetched from UniReg : Login User is Unathorized to get Customer Account Number");
                    else
                        TraceMessage.Error("Fetched from UniReg : Customer Account Number value is Null or Empty");
                    return;
                }
                TraceMessage.Debug("Fetched from UniReg : CAN value is " + canValue);

                // fetchBillingProfileInfo
                EISData eisData = EISData.GetEISDataInstance();
                eisData.SetOAuth(tokens.ConsumerKey, tokens.ConsumerKeySecret, tokens.AccessKey, tokens.AccessKeySecret);
                eisData.SetAuthID(user.userId);
                eisData.SetCustomerAccountNumber(canValue);
                Customer = eisData.GetBillingProfile();

                if (Customer == null)
                    TraceMessage.Error("Fetched from EIS : Customer is NULL ");
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in Fetch Billing Info " + e.Message);
            }
            TraceMessage.Info("fetchBillingInfo Ends ...");
        }
        
        /// <summary>
        /// Does nothing until company info is set. The billing profile is fetched only while
        /// Customer is null, so a fetched profile is reused on later calls. An empty owner name
        /// records a failure event and shows a message box.
        /// </summary>
        public void initializeOwnerInfo()
        {
            if (_cmpInfo != null)
            {
                if (_cmpInfo.OwnerInfoDetails == null)
                {
                    _cmpInfo.OwnerInfoDetails = new OwnerInfo();
                }
                if (Customer == null)
                {
                    fetchBillingInfo();             
                }

                _cmpInfo.OwnerInfoDetails.OwnerName = GetOwnerName();

                // Empty only when Customer or its account is missing. If both name parts are
                // empty, GetOwnerName returns " ", which is not string.Empty, so no message is
                // shown.
                if (_cmpInfo.OwnerInfoDetails.OwnerName == string.Empty)
                {
                    ProxyToQB.TrackQBHomeBaseEvents(HomeBaseTrackingCode.QB_HB_ViewOwnerFailure);

                    String message = "Sorry, this link isn't working right now.  \nPlease try again in a little while.";
                    String caption = "Encountered a Problem";
                        MessageBox.Show(message,caption);
                }          
            }
        }
        
        /// <summary>
        /// Joins the account's first and last name with one space, e.g. "First" and "Last" give
        /// "First Last".
        /// </summary>
        public string GetOwnerName()
        {
            string strOwnerName = string.Empty;
            if (Customer != null && Customer.CustAccount != null)
            {
                strOwnerName = Customer.CustAccount.FirstName + " " + Customer.CustAccount.LastName; 
            }

            return strOwnerName;     
        }

        /// <summary>
        /// _cmpInfo is assigned only when deserialization succeeds. After a failure, the block
        /// below still acts on any earlier company info.
        /// </summary>
        public void SetCompanyInfo(String compInfo)
        {
            var ser = new System.Xml.Serialization.XmlSerializer(typeof(CompanyInfo));
            StringReader reader = new StringReader(compInfo);
            try
            {
                _cmpInfo = (CompanyInfo)ser.Deserialize(reader);
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in setting company info " + e.Message);
            }

            if (_cmpInfo != null)
            {
                // Builds display text around the native install-date string. The license number is
                // also copied into LoginState's static field.
                _cmpInfo.RegisterDays = "You have " + GetQBInstallDate() + " left to";
                LoginState.licenseNumber = _cmpInfo.QBLicenseNum;
            }
        }

        /// <summary>
        /// Elapsed time comes from LoginState.lastRefreshTime, stored in ticks. For example, with a
        /// 300-second threshold and 320 seconds elapsed, a refresh runs. While refreshCount is
        /// below _RefreshCount, the timer uses the second interval and the threshold moves to
        /// nextRefreshIntervalSeconds. After that, both thresholds become _RefreshMins*60 and the
        /// timer waits the default hours.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                double secs = TimeSpan.FromTicks(System.DateTime.Now.Ticks - LoginState.lastRefreshTime).TotalSeconds;
                if (secs >= LoginState.refreshIntervalSeconds)
                {
                    LoginState.isRefreshMandatory = true;
                    State.Refresh();
                    if (LoginState.refreshCount < MyAppsMetadata._RefreshCount)
                    {
                        _timer.Interval = new TimeSpan(0, 0, MyAppsMetadata._RefreshAppsSecondIntervalSeconds);
                        LoginState.refreshIntervalSeconds = LoginState.nextRefreshIntervalSeconds;
                        LoginState.refreshCount++;
                    }
                    else
                    {
                        LoginState.refreshIntervalSeconds = MyAppsMetadata._RefreshMins * 60;
                        LoginState.nextRefreshIntervalSeconds = MyAppsMetadata._RefreshMins * 60;
                        LoginState.refreshCount = MyAppsMetadata._RefreshCount;
                        // Converts hours to seconds, e.g. 2 hours gives a 7200-second interval.
                        _timer.Interval = new TimeSpan(0, 0, 3600 * MyAppsMetadata._RefreshDefaultIntervalHours);
                    }
                }
                else
                {
                    // When no refresh is due yet, the next check still waits the full default
                    // hours, not just the remaining time.
                    _timer.Interval = new TimeSpan(0, 0, 3600 * MyAppsMetadata._RefreshDefaultIntervalHours);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in dispatcherTimer_Tick method of Homebase:" + ex.Message);
            }

        }

        public DispatcherTimer Timer
        {
            get { return _timer; }
        }

        /// <summary>
        /// A zero handle from the native call is not cached, so the next read asks again.
        /// </summary>
        public IntPtr ParentHwnd
        {
            get
            {
                if (parentHwnd == IntPtr.Zero)
                    parentHwnd = GetQBMainWindow();
                return parentHwnd;
            }
        }

        /// <summary>
        /// A null operation is ignored. If opState is already current, the operation runs
        /// immediately. Otherwise only a SignIn target is handled. It needs a connection, or the
        /// offline dialog returning true, and the service up, or the server-down dialog returning
        /// true. Each dialog appears only when its check fails. Other target states do nothing.
        /// </summary>
        public virtual void PerformOperation(StateOperation operation, IAMLoginState opState)
        {
            try
            {
                if (operation == null)
                    return;
                if (opState != State.CurrentState)
                {
                    if (opState == IAMLoginState.SignIn && (QIMWrapper.IsInternetConnectionAvailable() || State.ShowOfflineDialog()) && (QIMWrapper.IsIPPUp() || State.ShowServerDownDialog()))
                    {     
                        // From Offline the catch-all call uses the main window handle; any other
                        // state uses plain sign-in. In either case nothing is subscribed unless
                        // the call returns true.
                        if (State.CurrentState == IAMLoginState.Offline)
                        {
                            if (QIMWrapper.CallCatchAll(ParentHwnd))
                            {
                                // The handler removes itself, so the operation runs once, when the
                                // state is first reached.
                                PropertyChanged += RunOnceInState(operation, opState);
                                // Subscribing before HandleState lets the handler see a State
                                // change raised during HandleState.
                                State.HandleState();                          
                            }
                        }
                        else
                        {
                            if (QIMWrapper.CallSignIn())
                            {
                                PropertyChanged += RunOnceInState(operation, opState);
                                State.HandleState();                                
                            }
                                
                        }
                    }
                 }
                else
                {
                    operation();
                }
             }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in performOperation method of Homebase:" + ex.Message);
            }

        }

        /// <summary>
        /// The handler is declared first so the lambda can unsubscribe itself. It ignores other
        /// property names and other states and stays attached until opState is reached. Each call
        /// adds a separate handler.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler RunOnceInState(StateOperation operation, IAMLoginState opState)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = null;
            handler = (o, e) =>
                      {
                          if (e.PropertyName.Equals("State") && State.CurrentState == opState)
                          {
                              PropertyChanged -= handler;
                              operation();
                          }
                      };
            return handler;
        }

        public delegate void NofityStateChange();

        /// <summary>
        /// Stored and returned only.
        /// </summary>
        public NotifyAppChangeDelegate AppChangeCallBack
        {
            get
            {
                return _AppChangeCallBack;
            }
            set
            {
                _AppChangeCallBack = value;
            }
        }

        public bool IsModalWin
        {
            get { return _IsModalWin; }
            set { _IsModalWin = value; }
        }
    }
}
