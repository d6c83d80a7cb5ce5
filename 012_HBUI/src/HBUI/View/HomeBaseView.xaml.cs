/*
 * Builds a window that shows company details, the user's subscribed apps, recommended apps,
 * registration state and sign-in controls, and keeps them in step with a login state machine and a
 * service manager. The constructor wires two callbacks: the view model's state-change delegate
 * calls refreshUI(), and the service manager's work-completed callback calls RefreshUI(list).
 * refreshUI() updates the sign-in controls and then calls RefreshAll, which reloads every
 * entitlement from the service manager under QBlock. RefreshUI(list) merges only the changed
 * entries into the existing lists under the same lock. Both lists are paged into fixed sets of six
 * buttons by UpdateSubscriptions and UpdateRecommendedSubscriptions, using currPtr and currRecPtr
 * as start offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LeftNavigationPane.MyApplications.Model;
using LeftNavigationPane.MyApplications.ViewModel;
using HBServiceEngine;

namespace HBUI.View
{
    /// <summary>
    /// Interaction logic for HomeBaseView.xaml
    /// </summary>
    public partial class HomeBaseView : System.Windows.Window
    {
        /// <summary>
        /// Shared singleton view model. Its _cmpInfo holds the company fields and both entitlement
        /// lists that every refresh path reads and rewrites.
        /// </summary>
        HBUI.ViewModel.HomeBaseViewModel _homeBaseModel;
        HBUI.Utils.ProxyToQB m_ProxyQB;
        /// <summary>
        /// Step limits checked by the forward handlers: forward_Click lets currPtr grow only while
        /// it is below the list count minus entMax, and forwardUnSub_Click does the same with
        /// recEntMax.
        /// </summary>
        int entMax = 4, recEntMax = 2;
        /// <summary>
        /// Zero-based index of the first entitlement drawn in the first button of each panel; the
        /// paging handlers move them by one.
        /// </summary>
        int currPtr, currRecPtr;
        /// <summary>
        /// Lock object taken by RefreshAll and by the queued body of RefreshUI(list), so a full
        /// reload and an incremental merge of the entitlement lists do not run interleaved.
        /// </summary>
        private Object QBlock = new Object();

        private IQBServiceManager srvMgr;
        /// <summary>
        /// Delegate handed to the service manager; it points at RefreshUI(list), so the manager
        /// reports changed service metadata back to this window.
        /// </summary>
        private WORKCOMPLETEDUI m_callbackUI;

        /// <summary>
        /// Read once in the constructor. refreshUI uses it to clear the cached customer and owner
        /// details when the signed-in user differs.
        /// </summary>
        private bool isDifferentUser;

        /// <summary>
        /// Bitmaps for icons with web addresses, keyed by the exact icon string, so paging or
        /// refreshing does not start a new download for an icon already requested.
        /// </summary>
        private Dictionary<string, BitmapImage> IconLookupList = new Dictionary<string, BitmapImage>();

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public HomeBaseView()
        {
            // DataContext is set before InitializeComponent, so bindings in the XAML resolve
            // against the company info object as soon as they are created.
            _homeBaseModel = HBUI.ViewModel.HomeBaseViewModel.Instance;
            this.DataContext = _homeBaseModel._cmpInfo;

            this.isDifferentUser = _homeBaseModel._stateCommandWrapper.IsDifferentUser();

            _homeBaseModel._stateCommandWrapper.refreshSignedInUserName();
            // Login state changes arrive through this delegate and run refreshUI(), the
            // parameterless method, which is separate from RefreshUI(list) below.
            _homeBaseModel.m_StateChange = new HBUI.ViewModel.HomeBaseViewModel.NofityStateChange(refreshUI);

            currPtr = 0;
            currRecPtr = 0;

            m_ProxyQB = new HBUI.Utils.ProxyToQB();

            InitializeComponent();

            // Makes the main application window the owner of this window, so it stays above that
            // window and is minimized with it.
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            wndHelper.Owner = GetQBMainWindow();

            // PreviewKeyDown is a tunnelling event, so HandleEsc sees Esc, F1 and F2 before the
            // focused control handles them.
            PreviewKeyDown += HandleEsc;
            m_callbackUI = new WORKCOMPLETEDUI(RefreshUI);
            // Created last, after the callback delegate exists, because the manager is given that
            // delegate when it is built.
            srvMgr = new QBServiceManager(m_callbackUI);
    }

        #endregion

        /// <summary>
        /// Full reload of company data and both entitlement panels, done while holding QBlock.
        /// </summary>
        public void RefreshAll()
        {
            lock (QBlock)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Merges a batch of changed service metadata into the two lists. The work is queued on the
        /// dispatcher at ApplicationIdle priority, so this method returns at once and the trace
        /// message at the end is logged before the merge runs.
        /// </summary>
        public void RefreshUI(List<srvMetaData> metadata)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("RefreshUI (for Subscribed and Recommended Apps) Begins ...");  
            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Threading.ThreadStart(delegate
            {
                lock (QBlock)
                {
                    try
                    {
                        List<srvMetaData> newSubscriptionList = new List<srvMetaData>();
                        List<srvMetaData> newRecommendedApps = new List<srvMetaData>();
                        bool isPresent = false;

                        // Remove from the Subscription List ( Entitlements ) all those apps which are no more subscribed.
                        foreach (srvMetaData subscribedApp in _homeBaseModel._cmpInfo.HBEntitlements)
                        {
                            foreach (var serviceMetaData in metadata)
                            {
                                if (subscribedApp.serviceID == serviceMetaData.serviceID)
                                {
                                    isPresent = true;
                                    break;
                                }
                            }

                            if (!isPresent)
                            {
                                newSubscriptionList.Add(subscribedApp);
                            }

                            // Reset for each outer entry so a match on one app does not carry over
                            // to the next.
                            isPresent = false;
                        }

                        // Removed from the Recommended List ( Non Subscribed Apps ), all those apps which are made non recommeneded
                        isPresent = false;
                        foreach (srvMetaData nonSubscribedApp in _homeBaseModel._cmpInfo.HBRecommendedEntitlements)
                        {
                            foreach (var serviceMetaData in metadata)
                            {
                                if (nonSubscribedApp.serviceID == serviceMetaData.serviceID)
                                {
                                    isPresent = true;
                                    break;
                                }
                            }

                            if (!isPresent)
                            {
                                newRecommendedApps.Add(nonSubscribedApp);
                            }

                            isPresent = false;
                        }

                        // Refresh the Subscribed & Re-Subscribed List
                        _homeBaseModel._cmpInfo.HBEntitlements.Clear();
                        _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Clear();

                        _homeBaseModel._cmpInfo.HBEntitlements.AddRange(newSubscriptionList);
                        _homeBaseModel._cmpInfo.HBRecommendedEntitlements.AddRange(newRecommendedApps);

                        // Fetch the details of newly Subscribed Apps & newly Expired Apps
                        foreach (var data in metadata)
                        {
                            if (data.isSubscribed)
                            {
                                _homeBaseModel._cmpInfo.HBEntitlements.Add(data);
                            }
                            else
                            {
                                _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Add(data);
                            }
                        }

                        // Both panels are redrawn while the lock is still held. The page offsets
                        // are not reset, so each panel shows the same offset into the merged
                        // lists.
                        UpdateRecommendedSubscriptions();
                        UpdateSubscriptions();
                    }
                    catch (Exception ex)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("Refresh UI " + ex.Message);
                    }
                }
            }));
            
            ManagedCommon.Utils.Tracing.TraceMessage.Info("RefreshUI (for Subscribed and Recommended Apps) Ends ...");
        }

        /// <summary>
        /// Rebuilds both entitlement lists from the service manager, copies the company, tax and
        /// product fields into their text blocks, and redraws both panels. Any exception is logged
        /// and the rest of the update is skipped, and the finally block always clears the wait
        /// cursor.
        /// </summary>
        public void UpdateControls()
        {
            try
            {
                //STA-30887: HB:Cursor is busy until companyinfo & recommended app loads after launching HB
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // New list objects are assigned here instead of clearing the old ones, so the
                // lists are rebuilt from scratch on every full refresh.
                _homeBaseModel._cmpInfo.HBEntitlements = new List<srvMetaData>();
                _homeBaseModel._cmpInfo.HBRecommendedEntitlements = new List<srvMetaData>();

                // Each metadata entry goes to the subscribed or the recommended list by its
                // isSubscribed flag.
                List<srvMetaData> list = srvMgr.GetServiceMetaData();
                foreach (var metaData in list)
                {
                    if (metaData.isSubscribed)
                    {
                        _homeBaseModel._cmpInfo.HBEntitlements.Add(metaData);
                    }
                    else
                    {
                        _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Add(metaData);
                    }
                }
                compInfoWebsite.Text = _homeBaseModel._cmpInfo.CompWebsite;
                compName.Text = _homeBaseModel._cmpInfo.CompName;

                comInfoName.Text = _homeBaseModel._cmpInfo.CompName;
                compInfoAddr.Text = _homeBaseModel._cmpInfo.CompAddr;
                compInfoEmail.Text = _homeBaseModel._cmpInfo.CompEmail;
                comInfoPhone.Text = _homeBaseModel._cmpInfo.CompPhoneNum;
                compInfoFax.Text = _homeBaseModel._cmpInfo.CompFaxNum;

                legalName.Text = _homeBaseModel._cmpInfo.LegalName;
                legalAddr.Text = _homeBaseModel._cmpInfo.LegalAddr;

                taxId.Text = _homeBaseModel._cmpInfo.TaxId;
                ssnId.Text = _homeBaseModel._cmpInfo.SSNId;
                incomeTaxForm.Text = _homeBaseModel._cmpInfo.IncomeTaxFormNum;
                payrollContact.Text = _homeBaseModel._cmpInfo.PayrollContact;

                qbVersion.Text = _homeBaseModel._cmpInfo.QBVersion;
                qbLicNum.Text = _homeBaseModel._cmpInfo.QBLicenseNum;
                qbProdNum.Text = _homeBaseModel._cmpInfo.QBProductNum;
                qbReg.Text = _homeBaseModel._cmpInfo.QBRegistration;
                qbEntitledTo.Text = _homeBaseModel._cmpInfo.QBEntitledTo;

                UpdateSubscriptions();
                UpdateRecommendedSubscriptions();
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Update controls :" + ex.Message);
            }
            finally
            {
                // Setting OverrideCursor to null gives cursor control back to the individual
                // elements.
                System.Windows.Input.Mouse.OverrideCursor = null;  
            }
        }

        #region Native methods
        /// <summary>
        /// Entry points in a native bridge library, loaded by P/Invoke on the first call.
        /// </summary>
        [DllImport("FeaturesBridge.dll")]
        static public extern IntPtr GetQBMainWindow();

        [DllImport("FeaturesBridge.dll")]
        public static extern void NotifyWPFWindow(IntPtr wnd, int id, bool m);

        [DllImport("FeaturesBridge.dll")]
        public static extern void AboutDoTechSupportBox(Int32 Type);

        #endregion

        #region Private methods


        /// <summary>
        /// Runs the application command whose id is looked up under the name HAP_COMPANY_ACCT_INFO.
        /// F1 in HandleEsc does the same thing.
        /// </summary>
        private void Manage_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Manage_Click Begins ...");

            m_ProxyQB.ExecQBCommand(SetUp.Utils.ESIUtility.GetQBHAPId("HAP_COMPANY_ACCT_INFO"));
   
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Manage_Click Ends ...");
        }


        /// <summary>
        /// Keyboard shortcuts for the whole window: Esc closes it, F2 opens the native dialog with
        /// type 1, and F1 runs the same command as Manage_Click. Other keys pass through, because
        /// e.Handled is never set.
        /// </summary>
        void HandleEsc(object sender, KeyEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("HandleEsc Begins ...");

            try
            {
                if (e.Key == Key.Escape)
                {
                    this.Close();
                }
                else if (e.Key == Key.F2)
                {
                    AboutDoTechSupportBox(1);
                }
                else if (e.Key == Key.F1)
                {
                    m_ProxyQB.ExecQBCommand(SetUp.Utils.ESIUtility.GetQBHAPId("HAP_COMPANY_ACCT_INFO"));
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("HandleEsc " + ex.Message);
            } 

            ManagedCommon.Utils.Tracing.TraceMessage.Info("HandleEsc Ends ...");
        }

        /// <summary>
        /// Moves the subscribed panel one entry forward. Example: with 7 subscribed apps and entMax
        /// 4, currPtr can step from 0 up to 3, and each step redraws the panel.
        /// </summary>
        private void forward_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("forward_Click Begins ...");

            if (currPtr < _homeBaseModel._cmpInfo.HBEntitlements.Count() - entMax)
            {
                currPtr = currPtr + 1;
                UpdateSubscriptions();
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("forward_Click Ends ...");
        }

        /// <summary>
        /// Moves the subscribed panel one entry back. It stops at zero, so currPtr never becomes
        /// negative.
        /// </summary>
        private void backward_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("backward_Click Begins ...");

            if (currPtr > 0)
            {
                currPtr = currPtr - 1;
                UpdateSubscriptions();
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("backward_Click Ends ...");
        }

        /// <summary>
        /// Moves the recommended panel one entry forward. Example: with 5 recommended apps and
        /// recEntMax 2, currRecPtr can reach 3.
        /// </summary>
        private void forwardUnSub_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("forwardUnSub_Click Begins ...");

            if (currRecPtr < _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Count() - recEntMax)
            {
                currRecPtr = currRecPtr + 1;
                UpdateRecommendedSubscriptions();
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("forwardUnSub_Click Ends ...");
        }

        /// <summary>
        /// Moves the recommended panel one entry back. It stops at zero.
        /// </summary>
        private void backwardUnSub_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("backwardUnSub_Click Begins ...");

            if (currRecPtr > 0)
            {
                currRecPtr = currRecPtr - 1;
                UpdateRecommendedSubscriptions();
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("backwardUnSub_Click Ends ...");
        }

        /// <summary>
        /// Called when the login state changes. The work is queued on the dispatcher at Normal
        /// priority, so the caller's thread never touches controls. In order, it syncs the view
        /// model's state object with the state manager, switches between the sign-in button and the
        /// user profile control, updates the registration section, and then reloads everything
        /// through RefreshAll.
        /// </summary>
        public void refreshUI()
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("refreshUI (Login) Begins ...");  
            
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    IAMLoginState currentState = LoginStateFactory.GetStateManager().GetCurrentState();
                    // A new state object is built only when the manager reports a state different
                    // from the cached one, so an unchanged state keeps its existing instance.
                    if (currentState != _homeBaseModel.State.CurrentState)
                    {
                        _homeBaseModel.State = LoginStateFactory.GetInstance(_homeBaseModel, currentState);
                    }

                    // Keeps the command wrapper pointing at the same state object as the view
                    // model, because the profile control is bound to that wrapper.
                    if (_homeBaseModel._stateCommandWrapper._stateVal != _homeBaseModel.State)
                    {
                        _homeBaseModel._stateCommandWrapper._stateVal = _homeBaseModel.State;
                    }

                    // Each signed-out state clears the cached customer and owner details, so owner
                    // data from the previous session is not shown.
                    if (currentState == IAMLoginState.LoggedOut
                   || currentState == IAMLoginState.DirectToCatchAll
                   || currentState == IAMLoginState.DirectToOfflineDialog)
                    {
                        signInBtn.Visibility = Visibility.Visible;
                        this.UserProfileSignIn.HidePopup();
                        this.UserProfileSignIn.Visibility = Visibility.Collapsed;

                        _homeBaseModel.Customer = null;
                        _homeBaseModel._cmpInfo.OwnerInfoDetails = null;
                        qbOwnerName.Text = "";
                    }
                    else if (currentState == IAMLoginState.LoggedIn
                        || currentState == IAMLoginState.CallSignInAPI)
                    {
                        // On a fresh sign-in call, or when a different user was detected at
                        // construction, the old owner data is cleared before the profile control
                        // is shown.
                        if (currentState == IAMLoginState.CallSignInAPI
                            || isDifferentUser)
                        {
                            _homeBaseModel.Customer = null;
                            _homeBaseModel._cmpInfo.OwnerInfoDetails = null;
                            qbOwnerName.Text = "";
                        }

                        this.UserProfileSignIn.DataContext = _homeBaseModel._stateCommandWrapper;
                        _homeBaseModel._stateCommandWrapper.refreshSignedInUserName();
                        this.UserProfileSignIn.Visibility = Visibility.Visible;
                        signInBtn.Visibility = Visibility.Collapsed;
                    }

                    // The registration section runs first, so the owner name it sets is current
                    // before the full reload redraws the panels.
                    refreshRegUI();
                    RefreshAll();
                }
                catch (Exception ex)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("Error in refreshing homebase UI : " + ex.ToString());
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
            
            ManagedCommon.Utils.Tracing.TraceMessage.Info("refreshUI (Login) Ends ...");
        }

        /// <summary>
        /// Collapses every registration and owner element first, and then shows only those the
        /// current case needs, so elements shown on an earlier call do not stay visible. The
        /// comparison with "UNREGISTERED" is exact and case-sensitive, and any other value counts
        /// as registered.
        /// </summary>
        private void refreshRegUI()
        {
            qbOwnerLbl.Visibility = Visibility.Collapsed;
            seeOwnerBtn.Visibility = Visibility.Collapsed;
            qbOwnerName.Visibility = Visibility.Collapsed;
            qbReg.Text = _homeBaseModel._cmpInfo.QBRegistration;
            regStack.Visibility = Visibility.Collapsed;
            alertImage.Visibility = Visibility.Collapsed;
            qbRegisterLbl1.Visibility = Visibility.Collapsed;
            qbRegisterLbl2.Visibility = Visibility.Collapsed;
            registerNowBtn.Visibility = Visibility.Collapsed;

            if (_homeBaseModel._cmpInfo.QBRegistration == "UNREGISTERED")
            {
                qbReg.Foreground = new SolidColorBrush(Colors.Red);
                regStack.Visibility = Visibility.Visible;
                alertImage.Visibility = Visibility.Visible;
                qbRegisterLbl1.Visibility = Visibility.Visible;
                qbRegisterLbl2.Visibility = Visibility.Visible;
                registerNowBtn.Visibility = Visibility.Visible;
            }
            else
            {
                qbReg.Foreground = new SolidColorBrush(Colors.Black);

                // Owner details are shown only to a signed-in user. If GetOwnerName returns an
                // empty string, the see-owner button appears in place of the name so the user can
                // load it.
                if (_homeBaseModel.State.CurrentState == IAMLoginState.CallSignInAPI || _homeBaseModel.State.CurrentState == IAMLoginState.LoggedIn)
                {
                    qbOwnerLbl.Visibility = Visibility.Visible;
                    qbOwnerName.Text = _homeBaseModel.GetOwnerName();

                    if (qbOwnerName.Text == string.Empty)
                    {
                        seeOwnerBtn.Visibility = Visibility.Visible;
                        qbOwnerName.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        seeOwnerBtn.Visibility = Visibility.Collapsed;
                        qbOwnerName.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the initial state of the panel arrows, sign-in area and company info panel.
        /// UpdateSubscriptions and UpdateRecommendedSubscriptions at the end recompute the arrow
        /// visibility from the offsets, overriding the first two checks.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (_homeBaseModel._cmpInfo.HBEntitlements.Count() > entMax)
            {
                backBtn.Visibility = Visibility.Visible;
                forwardBtn.Visibility = Visibility.Visible;

            }
            if (_homeBaseModel._cmpInfo.HBRecommendedEntitlements != null)
            {
                backWardUnSubBtn.Visibility = Visibility.Visible;
                forwardUnSubBtn.Visibility = Visibility.Visible;
            }


            // The sign-in canvas is hidden for the sample company file and shown otherwise.
            if (m_ProxyQB.IsSampleCoFile())
            {
                canvasSUSI.Visibility = Visibility.Collapsed;
            }
            else
            {
                canvasSUSI.Visibility = Visibility.Visible;
            }

            // refreshUI only queues its work, so the login sync and the full reload run after this
            // handler returns.
            refreshUI();

            bool isAdminAccess = m_ProxyQB.IsUserHasPermissionForEdit();

            // Users without edit permission get the read-only company info panel and a non-admin
            // tracking event. Editors get the editable panel and an admin tracking event.
            if (isAdminAccess == false)
            {
                canvasCompanyInfo.Visibility = Visibility.Collapsed;
                CompanyInfoBorder.Visibility = Visibility.Collapsed;

                CompanyInfoNonAdminBorder.Visibility = Visibility.Visible;
                canvasCompanyInfoNonAdmin.Visibility = Visibility.Visible;
                HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_NonAdminView);
            }
            else
            {
                canvasCompanyInfo.Visibility = Visibility.Visible;
                CompanyInfoBorder.Visibility = Visibility.Visible;

                CompanyInfoNonAdminBorder.Visibility = Visibility.Collapsed;
                canvasCompanyInfoNonAdmin.Visibility = Visibility.Collapsed;
                HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_AdminView);
            }

            UpdateSubscriptions();
            UpdateRecommendedSubscriptions();
        }

        /// <summary>
        /// Draws up to six subscribed apps, starting at index currPtr, into the six buttons and
        /// their caption blocks. Each button's Tag holds its srvMetaData for btn1_Click. The back
        /// arrow shows when currPtr &gt; 0, and the forward arrow shows when more entries exist
        /// past the six drawn.
        /// </summary>
        private void UpdateSubscriptions()
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateSubscriptions Begins ...");  
            Button[] subscriptions = { btnMyApp1, btnMyApp2, btnMyApp3, btnMyApp4, btnMyApp5, btnMyApp6 };
            TextBlock[] subscriptionsDescriptions = { entitlementLbl1, entitlementLbl2, entitlementLbl3, entitlementLbl4,
                entitlementLbl5, entitlementLbl6 };

            // Every slot is reset before drawing: hidden, not clickable, out of tab order and
            // unhooked. Slots past the end of the list stay that way.
            foreach (Button btn in subscriptions)
            {
                btn.Visibility = Visibility.Collapsed;
                btn.IsEnabled = true;
                btn.IsHitTestVisible = false;
                btn.IsTabStop = false;
                // A link border drawn on an earlier page or refresh is cleared.
                btn.BorderThickness = new Thickness(0);
                // Removing the handler before it is added again below keeps each redraw from
                // stacking another copy of btn1_Click on the same button.
                btn.Click -= this.btn1_Click;
            }
            foreach (TextBlock tb in subscriptionsDescriptions)
            {
                tb.Visibility = Visibility.Collapsed;
            }

            BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
            int j = 0;
            // Set while the entries being drawn form a chain linked with LinkToPrevious. The
            // chain's last button gets its border when the next, unlinked entry is drawn.
            bool linkedToPrevious = false;
            for (int i = currPtr;
                i < _homeBaseModel._cmpInfo.HBEntitlements.Count() && j < subscriptions.Count();
                i++)
            {
                try
                {
                    // An exception anywhere in this entry is caught below before j++, so the next
                    // entry reuses the same slot and no gap is left.
                    var ent = _homeBaseModel._cmpInfo.HBEntitlements[i];
                    subscriptions[j].Content = "QB Integration subscription";

                    #region Image and text addition
                    StackPanel cp = new StackPanel();
                    cp.Orientation = Orientation.Horizontal;
                    cp.Margin = new Thickness(2, 2, 2, 2);

                    Image img = new Image();
                    img.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    img.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    img.Height = 38;
                    img.Width = 38;
                    img.Margin = new System.Windows.Thickness(-3, 4, 0, 0);

                    try
                    {
                        // If the icon cannot be set, the image is not added and the button shows
                        // only the text.
                        GetIconForApp(ent, ref img);
                        cp.Children.Add(img);
                    }
                    catch (Exception e1)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("Subscriptions loading image failed:" + e1.ToString());
                    }

                    TextBlock tb = new TextBlock();
                    tb.Margin = new Thickness(8, 5, 0, 0);
                    tb.VerticalAlignment = VerticalAlignment.Top;
                    tb.FontWeight = FontWeights.Normal;
                    tb.Text = ent.srvText4Image;
                    tb.Height = 38;
                    tb.Width = 72;
                    tb.TextAlignment = TextAlignment.Left;
                    tb.TextWrapping = TextWrapping.Wrap;

                    cp.Children.Add(tb);
                    subscriptions[j].Content = cp;

                    subscriptions[j].Tag = ent;

                    if (((tb.Text.Length) == 0) && ((cp.Children.Count) == 0))
                    {
                        { tb.Text = ent.serviceID; }    // STA-31191
                    }

                    #endregion
                    // A disabled entry stays visible but ignores clicks and is kept out of the tab
                    // order.
                    subscriptionsDescriptions[j].IsHitTestVisible = !ent.isBtnDisabled;
                    subscriptionsDescriptions[j].Text = ent.srvTextunderImage;
                    tb.TextWrapping = TextWrapping.Wrap;


                    subscriptions[j].IsHitTestVisible = !ent.isBtnDisabled;
                    if (!ent.isBtnDisabled)
                        subscriptions[j].IsTabStop = true;
                    subscriptions[j].Click += new RoutedEventHandler(btn1_Click); //For the action to be performed on button click
                    
                    subscriptionsDescriptions[j].Visibility = Visibility.Visible;
                    subscriptions[j].Visibility = Visibility.Visible;

                    // Draws a grey 4-pixel border on linked buttons. Example: A, B
                    // (LinkToPrevious) and C in slots 0 to 2. At B, slot 0 gets a border and the
                    // flag is set. At C, slot 1 gets a border and the flag is cleared, so A and B
                    // are both marked. The j > 0 test skips a link at the first slot of a page.
                    if (linkedToPrevious && ent.EntitlementLinkId != "LinkToPrevious" && j > 0)
                    {
                        subscriptions[j - 1].BorderThickness = new System.Windows.Thickness(4);
                        subscriptions[j - 1].BorderBrush = (System.Windows.Media.Brush)brushConverter.ConvertFrom("#FFCCCCCC");
                        linkedToPrevious = false;
                    }
                    else if (ent.EntitlementLinkId == "LinkToPrevious" && j > 0)
                    {
                        subscriptions[j - 1].BorderThickness = new System.Windows.Thickness(4);
                        subscriptions[j - 1].BorderBrush = (System.Windows.Media.Brush)brushConverter.ConvertFrom("#FFCCCCCC");
                        linkedToPrevious = true;
                    }
                    
                    j++;

                }
                catch (Exception ex)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("Subscriptions within loop:" + ex.ToString());
                }
            }
            brushConverter = null;
            if (currPtr > 0)
            {
                backBtn.IsEnabled = true;
                backBtn.Visibility = Visibility.Visible;
            }
            else
            {
                backBtn.IsEnabled = false;
                backBtn.Visibility = Visibility.Collapsed;
            }

            // Example: with 8 subscribed apps and currPtr 1, 1 + 6 < 8 so forward shows. At
            // currPtr 2, 8 < 8 fails and forward hides.
            if ((currPtr + subscriptions.Count()) < _homeBaseModel._cmpInfo.HBEntitlements.Count())
            {
                forwardBtn.IsEnabled = true;
                forwardBtn.Visibility = Visibility.Visible;
            }
            else
            {
                forwardBtn.IsEnabled = false;
                forwardBtn.Visibility = Visibility.Collapsed;
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateSubscriptions Ends ...");
        }

        /// <summary>
        /// Starts the service whose srvMetaData was stored in the clicked button's Tag by
        /// UpdateSubscriptions. The window closes only on SELECT_SERVICE_SUCESS, so any other
        /// status leaves it open. An exception is logged and the user is shown a generic failure
        /// message, and the finally block always restores the arrow cursor.
        /// </summary>
        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("btn1_Click Begins ...");  
            try
            {

                this.Cursor = Cursors.Wait;

                Button senderBtn = sender as Button;
                srvMetaData selectedService = (srvMetaData)senderBtn.Tag;

                ManagedCommon.Utils.Tracing.TraceMessage.Info("ServiceId : " + selectedService.serviceID + 
                    "SubTypeId : " + selectedService.subTypeID);
                
                SERVICE_STATUS status = srvMgr.SelectService(selectedService.serviceID, selectedService.subTypeID);

                // STA-31439: HomeBase - In Execute path FTU forcefully closes 
                if(status == SERVICE_STATUS.SELECT_SERVICE_SUCESS)
                    this.Close();
            }
            catch (Exception EX)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error(" Error in button click : " + EX.Message);
                MessageBox.Show("Failed to process this request. Please view logs for more details.");
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
            ManagedCommon.Utils.Tracing.TraceMessage.Info("btn1_Click Ends ...");
        }

        /// <summary>
        /// Draws up to six recommended apps, starting at currRecPtr, in the same way as
        /// UpdateSubscriptions. A disabled entry is shown but disabled through IsEnabled. No click
        /// handler is attached here, and no link borders are drawn. The whole method runs in an
        /// outer try, so a failure outside the loop skips the arrow updates.
        /// </summary>
        private void UpdateRecommendedSubscriptions()
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateRecommendedSubscriptions Begins ...");  

            Button[] recSubscriptions = { btnAdd1, btnAdd2, btnAdd3, btnAdd4, btnAdd5, btnAdd6 };
            TextBlock[] recSubscriptionsDescriptions = { recentitlementLbl1, recentitlementLbl2, recentitlementLbl3, recentitlementLbl4,
                recentitlementLbl5, recentitlementLbl6 };

            try
            {

                // All slots are made visible-capable and enabled again before drawing, so a slot
                // disabled on an earlier page does not stay disabled.
                foreach (Button btn in recSubscriptions)
                {
                    btn.Visibility = Visibility.Collapsed;
                    btn.IsEnabled = true;
                }
                foreach (TextBlock tb in recSubscriptionsDescriptions)
                {
                    tb.Visibility = Visibility.Collapsed;
                }

                BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                int j = 0;
                for (int i = currRecPtr;
                    i < _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Count() && j < recSubscriptions.Count();
                    i++)
                {
                    try
                    {
                        // As in the subscribed panel, a failing entry does not advance j, so the
                        // next entry takes its slot.
                        var ent = _homeBaseModel._cmpInfo.HBRecommendedEntitlements[i];
                        recSubscriptions[j].Content = "QB Integration Recommended";
                        #region Image and text addition
                        StackPanel cp = new StackPanel();
                        cp.Orientation = Orientation.Horizontal;
                        cp.Margin = new Thickness(2, 2, 2, 2);

                        Image img = new Image();
                        img.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        img.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        img.Height = 38;
                        img.Width = 38;
                        img.Margin = new System.Windows.Thickness(-3, 4, 0, 0);

                        try
                        {
                            GetIconForApp(ent, ref img);
                            cp.Children.Add(img);

                        }
                        catch (Exception e1)
                        {
                            ManagedCommon.Utils.Tracing.TraceMessage.Error("Image failed " + e1.ToString());

                        }

                        TextBlock tb = new TextBlock();
                        tb.Margin = new Thickness(8, 5, 0, 0);
                        tb.VerticalAlignment = VerticalAlignment.Top;
                        tb.FontWeight = FontWeights.Normal;
                        tb.Text = ent.srvText4Image;
                        tb.Height = 38;
                        tb.Width = 72;
                        tb.TextAlignment = TextAlignment.Left;
                        tb.TextWrapping = TextWrapping.Wrap;

                        cp.Children.Add(tb);
                        recSubscriptions[j].Content = cp;

                        recSubscriptions[j].Tag = ent;

                        if (((tb.Text.Length) == 0) && ((cp.Children.Count) == 0))
                        {
                            { tb.Text = ent.serviceID; }    // STA-31191
                        }

                        #endregion
                        recSubscriptionsDescriptions[j].IsEnabled = !ent.isBtnDisabled;
                        recSubscriptionsDescriptions[j].Text = ent.srvTextunderImage;

                        // The button copies its caption's enabled state, so both follow the
                        // entry's isBtnDisabled flag together.
                        recSubscriptions[j].IsEnabled = recSubscriptionsDescriptions[j].IsEnabled;

                        recSubscriptionsDescriptions[j].Visibility = Visibility.Visible;
                        recSubscriptions[j].Visibility = Visibility.Visible;

                        j++;

                    }
                    catch (Exception ex)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error("Recommended apps loading metadata: " + ex.ToString());
                    }
                }


                if (currRecPtr > 0)
                {
                    backWardUnSubBtn.IsEnabled = true;
                    backWardUnSubBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    backWardUnSubBtn.IsEnabled = false;
                    backWardUnSubBtn.Visibility = Visibility.Collapsed;
                }

                // Same rule as the subscribed panel: the forward arrow shows only while entries
                // remain past the six drawn from currRecPtr.
                if ((currRecPtr + recSubscriptions.Count()) < _homeBaseModel._cmpInfo.HBRecommendedEntitlements.Count())
                {
                    forwardUnSubBtn.IsEnabled = true;
                    forwardUnSubBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    forwardUnSubBtn.IsEnabled = false;
                    forwardUnSubBtn.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Recommended Apps " + ex.Message);
            }
            ManagedCommon.Utils.Tracing.TraceMessage.Info("UpdateRecommendedSubscriptions Ends ...");
        }

        /// <summary>
        /// Created this function for STA-31549
        /// </summary>
        /// <param name="ent"></param>
        /// <param name="img"></param>
        void GetIconForApp(srvMetaData ent, ref Image img)
        {
            if (String.IsNullOrEmpty(ent.srvIcon))
                return;

            try
            {
                // STA-35589
                if (ent.srvIcon.StartsWith("http:") || ent.srvIcon.StartsWith("https:") || ent.srvIcon.StartsWith("www."))
                {
                    BitmapImage bitmap = null;
                    // A missing or null cache entry is rebuilt, so the cache never hands out a
                    // null bitmap.
                    if (!IconLookupList.TryGetValue(ent.srvIcon, out bitmap) || (bitmap == null))
                    {
                        bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriCachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Default);
                        // With OnLoad the whole image is read into memory when loading finishes,
                        // so later uses of the cached bitmap do not go back to the source.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.UriSource = new Uri(ent.srvIcon, UriKind.RelativeOrAbsolute);
                        bitmap.EndInit();
                        // Stored before the download completes. Later requests for the same
                        // address reuse this bitmap instead of starting another download.
                        IconLookupList[ent.srvIcon] = bitmap;
                    }

                    // Get icons from website    // STA-32365
                    img.Source = bitmap;
                }
                else   // STA-32365
                {
                    img.Source = new BitmapImage(new Uri(ent.srvIcon, UriKind.RelativeOrAbsolute));
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in GetIconForApp while fetching icon from server/ lookUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the sign-in action that matches the current login state. The cast assumes the view
        /// model's state object is the class for that state, and a mismatch throws and is logged.
        /// The state is read again afterwards, so the sign-in event is tracked only if the user is
        /// actually logged in.
        /// </summary>
        private void signInBtnOne_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("signInBtnOne_Click Begins ...");
            try
            {
                IAMLoginState currentState = LoginStateFactory.GetStateManager().GetCurrentState();
                if (currentState == IAMLoginState.LoggedOut)
                {
                    SignOutState signOutState = (SignOutState)_homeBaseModel.State;
                    signOutState.OnSignInCommandExecuted("From HomeBase");
                }
                else if (currentState == IAMLoginState.DirectToCatchAll)
                {
                    CatchAllState catchAllState = (CatchAllState)_homeBaseModel.State;
                    catchAllState.OnCatchAllCommandExecuted("From HomeBase");
                }
                else if (currentState == IAMLoginState.DirectToOfflineDialog)
                {
                    OfflineState offlineState = (OfflineState)_homeBaseModel.State;
                    offlineState.OnOfflineDialogCommandExecuted("From HomeBase");
                }

                IAMLoginState loginCurrentState = LoginStateFactory.GetStateManager().GetCurrentState();

                if (loginCurrentState == IAMLoginState.LoggedIn)
                {
                    HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_SignIn);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error in sign In Button click in HomeBase " + ex.Message);
            }
            ManagedCommon.Utils.Tracing.TraceMessage.Info("signInBtnOne_Click Ends ...");
        }

        /// <summary>
        /// Runs the registration flow in the host application. If the product then reports as
        /// activated, the cached registration text becomes "REGISTERED" and the registration
        /// section is redrawn, which hides the register prompt.
        /// </summary>
        private void registerNowBtn_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("registerNowBtn_Click Begins ...");
            HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_RegisterNow);

            m_ProxyQB.ExecQBCommand("qbw:handshakeProcessQBCmd?flow=Registration&isReminder=y");

            if (m_ProxyQB.IsProductActivated())
            {
                _homeBaseModel._cmpInfo.QBRegistration = "REGISTERED";
                refreshRegUI();
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("registerNowBtn_Click Ends ...");
        }

        /// <summary>
        /// Opens the host application's company info editor and records the edit-window tracking
        /// event.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("Company info Edit Begins ...");
            HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_EditWindow);

            m_ProxyQB.ExecQBCommand("qbw:company_info");

            ManagedCommon.Utils.Tracing.TraceMessage.Info("Company info Edit Ends ...");
        }

        /// <summary>
        /// Called once the native window handle exists. SourceInitialized is the first point where
        /// WindowInteropHelper.Handle is valid, so the native side can be notified about this
        /// window.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            IntPtr wpfhwnd = wndHelper.Handle;
            NotifyWPFWindow(wpfhwnd, 0x01F4, true);
        }

        /// <summary>
        /// Returns a screen-space rectangle for the given id, in device pixels from PointToScreen.
        /// Any other id returns an empty Rect at 0,0.
        /// </summary>
        public Rect GetFtuRect(int ftuId)
        {
            Rect rect = new Rect();
            // Spans from the top-left of the product info border to the bottom-right of the
            // my-apps border. Example: top-left at screen (100,200) and bottom-right at (700,650)
            // give X 100, Y 200, width 600 and height 450.
            if (ftuId == 1036)
            {
                Point point = new Point(0, 0);
                point = ProductInfoBorder.PointToScreen(point);
                rect.X = point.X;
                rect.Y = point.Y;

                point.X = MyAppBorder.ActualWidth;
                point.Y = MyAppBorder.ActualHeight;
                point = MyAppBorder.PointToScreen(point);
                rect.Width = point.X - rect.X;
                rect.Height = point.Y - rect.Y;
            }
            else if (ftuId == 1037)
            {
                Point point = new Point(0, 0);
                point = RecommendedAppBorder.PointToScreen(point);
                rect.X = point.X;
                rect.Y = point.Y;

                point.X = RecommendedAppBorder.ActualWidth;
                point.Y = RecommendedAppBorder.ActualHeight;
                point = RecommendedAppBorder.PointToScreen(point);
                rect.Width = point.X - rect.X;
                rect.Height = point.Y - rect.Y;
            }

            return rect;
        }

        /// <summary>
        /// Loads and shows the product owner's name on request. It goes ahead only when the
        /// connection check passes, or when the offline dialog returns true, and only when the
        /// service check passes, or when the server-down dialog returns true. Because of
        /// short-circuit evaluation, each dialog appears only when its check fails. A failed
        /// sign-in skips the owner load, and the finally block always clears the wait cursor.
        /// </summary>
        private void seeOwnerBtn_Click(object sender, RoutedEventArgs e)
        {
            ManagedCommon.Utils.Tracing.TraceMessage.Info("seeOwnerBtn_Click ( for product owner) Begins ...");

            try
            {
                HBUI.Utils.ProxyToQB.TrackQBHomeBaseEvents(HBUI.Utils.HomeBaseTrackingCode.QB_HB_ClickViewOwner);

                //STA-30887: HB:Cursor is busy until companyinfo & recommended app loads after launching HB
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                if (QIMWrapper.IsInternetConnectionAvailable() || _homeBaseModel.State.ShowOfflineDialog())
                {
                    if (QIMWrapper.IsIPPUp() || _homeBaseModel.State.ShowServerDownDialog())
                    {
                        bool isDoneWithSignIn = true;
                        // In the state that still needs a sign-in call, the sign-in is made here
                        // first. Credentials are loaded and the state machine advances only if the
                        // call succeeds.
                        if (_homeBaseModel.State.CurrentState == IAMLoginState.CallSignInAPI)
                        {
                            if (QIMWrapper.CallSignIn())
                            {
                                QIMWrapper.LoadIPPCredentials();
                                _homeBaseModel.State.HandleState();
                            }
                            else
                            {
                                isDoneWithSignIn = false;
                            }
                        }

                        // The owner data is fetched and the registration section is redrawn, which
                        // shows the name or keeps the button if the name is still empty.
                        if (isDoneWithSignIn)
                        {
                            _homeBaseModel.initializeOwnerInfo();
                            refreshRegUI();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error in view Owner Button click in HomeBase " + ex.Message);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;  
            }

            ManagedCommon.Utils.Tracing.TraceMessage.Info("seeOwnerBtn_Click ( for product owner) Ends ...");
        }

        #endregion
 
    }
}
