/*
 * Backs the alerts and notifications pane, holding the due-transaction and to-do state nodes,
 * shortcut lists, error text and conflict-tool details that views bind to through property change
 * notifications. Initialize appends the two state nodes. LoadData runs once until Cleanup: it
 * pulls today's date, due transactions and all to-dos into the shared ChangeNotificationHandler,
 * then subscribes to to-do change events. Add, Update and Delete push later transaction changes
 * into that same handler. Cleanup clears the state, unsubscribes and resets conflict data, while
 * status text is pulled on demand and date, badge and conflict changes are pushed to listeners
 * through events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ToDoCenter.Model;
using ToDoCenter.ViewModel;
using LeftNavigationPane.AlertsAndNotifications.DataAccess;
using LeftNavigationPane.QBShortCuts.Model;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Commands;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.AlertsAndNotifications.Model
{
	/// <summary>
	/// Implements IAlertAndNotificationOperations on top of BusinessBase, whose
	/// NotifyPropertyChanged the public setters below use to refresh bound views.
	/// </summary>
	internal class AlertsAndNotificationsPaneModel : BusinessBase, IAlertAndNotificationOperations
	{
        /// <summary>
        /// Mirrors the integer returned by FEATURESBRIDGE.GetBackupState, which is cast straight to
        /// this type, so each value depends on its position: BUS_Unknown is -1, BUS_IDP_OK is 0 and
        /// each later member counts up by one. Inserting or reordering members changes which status
        /// a number maps to.
        /// </summary>
        private enum BackupState
        {
            BUS_Unknown = -1,
            BUS_IDP_OK = 0,
            BUS_IDP_NoBackup,
            BUS_IDP_Failed,
            BUS_IDP_BackupOtherUser,
            BUS_IDP_FileNotInBackupList,
            BUS_IDP_BackupInProgress,
            BUS_IDP_BackupOld,
            BUS_IDP_EntitledNotActive,
            BUS_LocalBU_None,
            BUS_LocalBU_OK,
            BUS_LocalBU_Old,
            BUS_IDP_FailedQBW,
            BUS_IDP_PartialSuccess,
            BUS_IDP_Failed_Retrying,
            BUS_IDP_RetriesFailed,
            BUS_IDP_Cancelled_BackupNew,
            BUS_IDP_Cancelled_BackupOld,
            BUS_IDP_TokensExpired,
            BUS_IDP_SubExpired_30Days,
            BUS_IDP_SubExpired_TooLong,
            /// <summary>
            /// An alias with the same numeric value as BUS_LocalBU_Old, not a separate state.
            /// </summary>
            BUS_Default = BUS_LocalBU_Old,
        };

        public static string TODOS_TITLE = "To Do";
        public static string ALERTS_TITLE ="Alerts";
        public static string TRANSACTIONS_DUE_TITLE = "Transactions Due";
        /// <summary>
        /// Holds the to-do reported by a PreDelete event until the next Add event, which compares
        /// against it to decide whether the old entry must be removed first; Delete events leave it
        /// untouched.
        /// </summary>
        ToDoModel tempToDoDeletedInternally = null;

        private ChangeNotificationHandler _changeNotificationHandler;
        private IToDoActionEvents _toDoActionEvents;

        private IntPtr _parentHwnd = IntPtr.Zero;

        public IntPtr ParentWindowHandle 
        {
            // Falls back to LeftNavPaneBuilder.ParentHwnd whenever the cached handle is zero, so
            // assigning IntPtr.Zero makes the next read fetch the handle from the builder again.
            get
            {
                if (_parentHwnd == IntPtr.Zero)
                {
                    _parentHwnd = LeftPaneCommon.ViewModel.LeftNavPaneBuilder.ParentHwnd;
                }
                return _parentHwnd;
            }

            set
            {
                _parentHwnd = value;
            }
        }
       
        /// <summary>
        /// Empty means no date is known yet; SetDateToday treats that as the first call and stores
        /// the passed date without raising DateHasChanged.
        /// </summary>
        private string _dateToday = string.Empty;
        public bool _IsErrVisible = false;
        public string _errormessage = string.Empty;
        public string _olbuErrorMessage = string.Empty;

        private string _isMaintenanceAlertAvailable = string.Empty;
        /// <summary>
        /// Written by SetMaintenanceAlertErrorBadge and by the IsAnyMaintenanceAlertAvailable
        /// setter, neither of which raises a property change, so views learn of new values through
        /// MaintenanceAlertEventHandler.
        /// </summary>
        private bool _bIsAnyMaintenanceAlertAvailable = false;
        private bool _isUrgentAlertAvailable = false;

        #region Private properties

        private string _conflictMessage = "";
        private string _conflictToolUrl = "";
        private string _conflictToolText = ""; 

        #endregion

        /// <summary>
        /// Builds the fixed shortcut lists and an empty TxnStates collection; the state nodes
        /// themselves are only added later by Initialize.
        /// </summary>
        public AlertsAndNotificationsPaneModel()
        {
            TraceMessage.Info("Construtor AlertsAndNotificationsPaneModel begins.");
            _changeNotificationHandler = new ChangeNotificationHandler();
            // ExecuteQBCommand has no setter, so this command must exist before any view reads it;
            // it routes every shortcut click to OnExecuteQbCommand.
            _executeQBCommand = new DelegateCommand<object>(OnExecuteQbCommand);
            this.proxyToQb = new ProxyToQb();

            #region Initialize the default shortcuts
            _qbShortcutsList = new ObservableCollectionEx<ShortcutItem>()
               {
                   new ShortcutItem()
                   {
                           Title = "Reminders",
                           Image =  @"/LeftNavigationPane;component/AlertsAndNotifications/Resources/Images/reminder.jpg",
                           QbCommand = "qbw:reminders"
                   },
                   new ShortcutItem()
                   {
                           Title = "Alerts Manager",
                     Image = @"/LeftNavigationPane;component/AlertsAndNotifications/Resources/Images/alertImage.png",
                     QbCommand = "qbw:open_message_manager"
                   }
               };

            _qbShortcutsList1 = new ObservableCollectionEx<ShortcutItem>()
               {
                   new ShortcutItem() {Title = "Last sync failed", QbCommand="qbw:syncmgr_shortcut?CmdType=SyncStatus"}
               };

            // GetOnlineBackupError rewrites the command of item 0 in this list, so the list must
            // keep at least one item.
            _qbShortcutsList2 = new ObservableCollectionEx<ShortcutItem>()
               {
                   new ShortcutItem() {Title = "Last online backup failed", QbCommand="qbw:olbu_openolbu"}
               };

            // ConflictToolText is still empty at construction, so this item starts with an empty
            // title until SetConflictResolutionToolInfo gives it one.
            _conflictResolutionToolList = new ObservableCollectionEx<ShortcutItem>()
               {
                   new ShortcutItem(){Title = ConflictToolText}
               };

            _maintenanceAlertShortcutList = new ObservableCollectionEx<ShortcutItem>()
               {
                   new ShortcutItem()
                   {
                      Title = "Maintanence Alerts",
                      Image = @"/LeftNavigationPane;component/AlertsAndNotifications/Resources/Images/maintenanceAlerts.png",
                      QbCommand = "qbw:alerts_dashboard"
                   }
                };
            #endregion

            TxnStates = new ObservableCollectionEx<TransactionStateModel>();
            TraceMessage.Info("Construtor AlertsAndNotificationsPaneModel ends.");
        }

        #region Interface AlertsAndNotificationsPaneModel functions implementation

        /// <summary>
        /// Only clears the current state; unlike Cleanup it keeps the to-do event subscription and
        /// the conflict data.
        /// </summary>
        public void RemoveAll()
        {
            ClearCurrentState();
        }

        /// <summary>
        /// Empties the state nodes in place, drops the to-do request and resets the date, so the
        /// next SetDateToday simply stores its argument instead of reporting a change.
        /// </summary>
        private void ClearCurrentState()
        {
            TraceMessage.Info("ClearCurrentState of Model begins.");
            if (_txnStates != null)
            {
                TxnStates.Clear();
            }

            ToDoRequest = null;
            _dateToday = string.Empty;
            TraceMessage.Info("ClearCurrentState of Model ends.");
        }

        #endregion

        /// <summary>
        /// Raises a change for TxnStates without replacing the collection, so bindings reread it
        /// after its nodes changed internally.
        /// </summary>
        public void RefreshTheView()
        {
            NotifyPropertyChanged("TxnStates");
        }

        /// <summary>
        /// Guards LoadData so loading and the event subscription happen once; Cleanup resets it to
        /// false so a later LoadData reloads and subscribes again.
        /// </summary>
        internal bool IsDoTodayDataLoaded = false;
        internal void LoadData()
        {
            if (!IsDoTodayDataLoaded)
            {
                TraceMessage.Info("LoadData begins...");
                FEATURESBRIDGE.LoadTodayDate();
                FEATURESBRIDGE.LoadDueTxnData(-1L);
                ToDoRequest = ToDoCenterFactory.GetToDoRequest();
                LoadToDoData();
                _toDoActionEvents = ToDoCenterFactory.GetToDoActionEvents();
                _toDoActionEvents.ToDoChanged += toDoActionEvents_ToDoChanged;
                IsDoTodayDataLoaded = true;
                TraceMessage.Info("LoadData ends...");
            }
        }

        /// <summary>
        /// Appends the due-transactions and to-do nodes without clearing first, so TxnStates must
        /// have been emptied by RemoveAll or Cleanup beforehand or a second pair is appended.
        /// </summary>
        public void Initialize()
        {
            TraceMessage.Info("AlertsAndNotificationsPaneModel Initialize Begins ...");
            // DateTime ticks are 100 ns each, so a difference of 25,000 ticks is logged as 2.5
            // milliseconds; the value is only logged.
            long start = DateTime.Now.Ticks;

            AddStateNodesInTxnStates();
            FEATURESBRIDGE.LoadTodayDate();//so that error msgs show correct date as we re not loading due txn data here
            
            long end = DateTime.Now.Ticks;
            double time = new TimeSpan(end - start).TotalMilliseconds;
            TraceMessage.Info("AlertsAndNotificationsPaneModel Initialize Ends ... time taken " + time);
        }

        /// <summary>
        /// Unsubscribes only when LoadData ran and stored the event source, so calling Cleanup
        /// twice or before LoadData never detaches a handler that was not attached.
        /// </summary>
        public void Cleanup()
        {
            TraceMessage.Info("AlertsAndNotificationsPaneModel Cleanup Begins ...");
            long start = DateTime.Now.Ticks;

            RemoveAll();
            if (IsDoTodayDataLoaded && _toDoActionEvents != null)
            {
                _toDoActionEvents.ToDoChanged -= toDoActionEvents_ToDoChanged;
            }
            IsDoTodayDataLoaded = false;

            long end = DateTime.Now.Ticks;
            double time = new TimeSpan(end - start).TotalMilliseconds;
            CleanupConflictResolutionData();
            TraceMessage.Info("AlertsAndNotificationsPaneModel Cleanup Ends ... time taken " + time);
        }

        /// <summary>
        /// Resets each field through its property so every one raises a change notification; the
        /// item already in ConflictResolutionToolList is left as it was.
        /// </summary>
        public void CleanupConflictResolutionData()
        {
            ConflictMessage = string.Empty;
            ConflictToolText = string.Empty;
            ConflictToolUrl = string.Empty;
            ShowTabIcon = 0;
        }

        #region Interface ChangeHandlder functions implementation

        /// <summary>
        /// Returns false without touching the handler when the transaction fails
        /// IsTxnGoodDueCandidate, otherwise the handler's own result; Update and Delete follow the
        /// same pattern.
        /// </summary>
        public bool Add(QBTransaction txn)
        {
            TraceMessage.Info("Add QBTransaction Notification begins.");
            bool status=false;
            if (IsTxnGoodDueCandidate(txn))
            {
                status = _changeNotificationHandler.HandleTransactionAdd(txn);
            }
            TraceMessage.Info("Add QBTransaction Notification ends.");
            return status;
        }

        public bool Update(QBTransaction txn)
        {
            TraceMessage.Info("Update QBTransaction Notification begins.");
            bool status=false;
            if (IsTxnGoodDueCandidate(txn))
            {
                status = _changeNotificationHandler.HandleTransactionUpdate(txn);
            }
            TraceMessage.Info("Update QBTransaction Notification ends.");
            return status;
        }

        /// <summary>
        /// Queries the sync manager service only when the company file is already set up for sync,
        /// and the using block disposes the client afterwards. A file not in sync, no file record
        /// or any exception, which is logged, all give an empty string.
        /// </summary>
        public string GetSyncError()
        {
            try
            {
                if (SetUp.IPPAPIs.IPPOperationMgr.IsAlreadyInSync(FEATURESBRIDGE.GetCompanyFileName()))
                {
                    using (var syncManager = new Intuit.IntuitSyncManager.SyncManagerServiceConsumer.SyncManagerServiceClient())
                    {
                        var fileInfo = syncManager.GetFileInfo(FEATURESBRIDGE.GetCompanyFileName());
                        if (fileInfo != null)
                            return fileInfo.ErrorMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in GetSyncError Method:" + ex);
            }
            return string.Empty;
        }

        public bool Delete(QBTransaction txn)
        {
            TraceMessage.Info("Delete QBTransaction Notification begins.");
            bool status=false;
            if (IsTxnGoodDueCandidate(txn))
            {
                status = _changeNotificationHandler.HandleTransactionDelete(txn);
            }
            TraceMessage.Info("Delete QBTransaction Notification ends");
            return status;
        }

        /// <summary>
        /// A transaction passes only when it is non-null, IsValid and IsValidDueTxn; the null test
        /// on the second check means a null transaction just yields false.
        /// </summary>
        private bool IsTxnGoodDueCandidate(QBTransaction txn)
        {
            bool returnValue = true;
            if (txn == null || !txn.IsValid)
            {
                returnValue = false;
            }

            if (txn != null && !txn.IsValidDueTxn)
            {
                returnValue = false;
            }
            return returnValue;
        }

        public int GetAvailableMaintenanceAlertsCount()
        {
            return FEATURESBRIDGE.GetAvailableMaintenanceAlertsCount();
        }

        /// <summary>
        /// Maps the backup state to pane text and, as a side effect, sets the command of the single
        /// QBShortcutsList2 item so a click opens the matching screen. The branch runs when
        /// IsIDPEnabled is true, and also for the two subscription-expired states when it is not.
        /// An empty string means there is no message.
        /// </summary>
        public string GetOnlineBackupError()
        {
            string oLBUError = string.Empty;
            BackupState eBackupState = (BackupState)FEATURESBRIDGE.GetBackupState();
            bool idpEnabled = FEATURESBRIDGE.IsIDPEnabled();
            if (idpEnabled || (eBackupState == BackupState.BUS_IDP_SubExpired_30Days) || (eBackupState == BackupState.BUS_IDP_SubExpired_TooLong))//in case subscription is expired
            {
                // Reset to the default on every call so a login or setup command chosen by an
                // earlier call does not linger after the state changes.
                QBShortcutsList2[0].QbCommand = "qbw:olbu_openolbu";
                switch (eBackupState)
                {
                    // These states, and any without a case such as BUS_IDP_BackupOtherUser,
                    // produce no message.
                    case BackupState.BUS_Unknown:
                    case BackupState.BUS_IDP_OK:
                    case BackupState.BUS_IDP_NoBackup:
                    case BackupState.BUS_IDP_SubExpired_TooLong:
                        break;
                    case BackupState.BUS_IDP_Failed:
                    case BackupState.BUS_IDP_FailedQBW:
                    case BackupState.BUS_IDP_RetriesFailed:
                        oLBUError = "Last online backup failed";
                        break;
                    case BackupState.BUS_IDP_Failed_Retrying:
                        oLBUError = "Backup failed, retrying";
                        break;
                    case BackupState.BUS_IDP_PartialSuccess:
                        oLBUError = "Online backup had errors";
                        break;
                    case BackupState.BUS_IDP_BackupOld:
                    case BackupState.BUS_IDP_Cancelled_BackupOld:
                        // The cancelled-old state asks only for the last successful time; the
                        // plain old state may fall back to the last attempted time.
                        DateTime lastBackup = ReadOLBUBackupTimeRegSetting(eBackupState == BackupState.BUS_IDP_Cancelled_BackupOld);
                        if (lastBackup != DateTime.MinValue)
                        {
                            // Whole days between today's date and the backup's date: a backup on
                            // the 3rd read on the 5th gives 2 and the text "Last backup 2 days
                            // old", while a gap of 1 uses the singular wording.
                            TimeSpan differenceInDays = DateTime.Today.Date - lastBackup.Date;
                            int differenceInDaysInInt = differenceInDays.Days;
                            if (differenceInDays.Hours > 12)
                            {
                                differenceInDaysInInt++;
                            }
                            if (differenceInDaysInInt == 1)
                            {
                                oLBUError = "Last backup a day old";
                            }
                            else
                            {
                                oLBUError = string.Format("Last backup {0} days old", differenceInDaysInInt);
                            }
                        }
                        else
                        {
                            // MinValue means the stored time was missing or unreadable, so a
                            // generic message is shown.
                            oLBUError = "Last online backup too old";
                        }
                        break;
                    case BackupState.BUS_IDP_TokensExpired:
                        oLBUError = "Backup re-login required";
                        // Token expiry points the shortcut at the login command instead of the
                        // default one.
                        QBShortcutsList2[0].QbCommand = "qbw:olbu_login";
                        break;
                    case BackupState.BUS_IDP_SubExpired_30Days:
                        oLBUError = "Online backup expired";
                        QBShortcutsList2[0].QbCommand = "qbw:olbu_setup";
                        break;
                    default:
                        break;
                }
                return oLBUError;
            }
            return oLBUError;
        }

        /// <summary>
        /// Gets a dateTime structure about the last time OLBU took place
        /// </summary>
        /// <param name="successfulTimeOnly">When true, it only returns successful OLBU times, else returns last OLBU time</param>
        /// <returns></returns>
        private DateTime ReadOLBUBackupTimeRegSetting(bool successfulTimeOnly)
        {
            // Reads string values under a current-user registry key and parses them with
            // DateTime.Parse under the current culture; any failure while opening, reading,
            // casting or parsing is logged and leaves DateTime.MinValue.
            DateTime returnTime = DateTime.MinValue;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Intuit\IntuitDataProtect");
                string lastBackupTime = (string) key.GetValue("LastSuccessfulBackupTime");
                // The fallback to LastBackupTime applies only when successful-only is false and no
                // successful time is stored.
                if (!successfulTimeOnly && string.IsNullOrEmpty(lastBackupTime))
                {
                    lastBackupTime = (string) key.GetValue("LastBackupTime");
                }
                if (!string.IsNullOrEmpty(lastBackupTime))
                {
                    returnTime = DateTime.Parse(lastBackupTime);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in ReadOLBUBackupTimeRegSetting Method:" + ex);
            }
            // Closed after the try block so the key is released whether or not reading succeeded.
            if (key != null)
            {
                key.Close();
            } 
            return returnTime;
        }
        #endregion

        #region Implementation of others of Class AlertsAndNotificationsPaneModel
        
        /// <summary>
        /// Each of these events is raised with null event args, and every raiser checks for
        /// subscribers before invoking.
        /// </summary>
        public event EventHandler<EventArgs> DateHasChanged;
        public event EventHandler<EventArgs> ConflictResolutionToolEventHandler;
        public event EventHandler<EventArgs> MaintenanceAlertEventHandler;
        public event EventHandler<EventArgs> LaunchConflictResolutionToolFromOutsideEventHandler;


        private ObservableCollectionEx<ShortcutItem> _qbShortcutsList = null;

        public ObservableCollectionEx<ShortcutItem> QBShortcutsList
        {
            get
            {
                return _qbShortcutsList;
            }
            set
            {
                // Notifies only when a different collection instance is assigned; edits inside a
                // collection rely on its own collection notifications, and the other list
                // properties follow this pattern.
                if (_qbShortcutsList != value)
                {
                    _qbShortcutsList = value;
                    NotifyPropertyChanged("QBShortcutsList");
                }
            }
        }

        private ObservableCollection<ShortcutItem> _qbShortcutsList1 = null;

        public ObservableCollection<ShortcutItem> QBShortcutsList1
        {
            get
            {
                return _qbShortcutsList1;
            }
            set
            {
                if (_qbShortcutsList1 != value)
                {
                    _qbShortcutsList1 = value;
                    NotifyPropertyChanged("QBShortcutsList1");
                }
            }
        }

        private ObservableCollection<ShortcutItem> _qbShortcutsList2 = null;

        public ObservableCollection<ShortcutItem> QBShortcutsList2
        {
            get
            {
                return _qbShortcutsList2;
            }
            set
            {
                if (_qbShortcutsList2 != value)
                {
                    _qbShortcutsList2 = value;
                    NotifyPropertyChanged("QBShortcutsList2");
                }
            }
        }

        private ObservableCollectionEx<ShortcutItem> _maintenanceAlertShortcutList = null;

        public ObservableCollectionEx<ShortcutItem> MaintenanceAlertShortcutList
        {
            get
            {
                return _maintenanceAlertShortcutList;
            }
            set
            {
                if (_maintenanceAlertShortcutList != value)
                {
                    _maintenanceAlertShortcutList = value;
                    NotifyPropertyChanged("MaintenanceAlertShortcutList");
                }
            }
        }

        public string IsMaintenanceAlertAvailable
        {
            get
            {
                return _isMaintenanceAlertAvailable;
            }
            set
            {
                _isMaintenanceAlertAvailable = value;
                NotifyPropertyChanged("IsMaintenanceAlertAvailable");
            }
        }

        public bool IsAnyMaintenanceAlertAvailable
        {
            get
            {
                return _bIsAnyMaintenanceAlertAvailable;
            }
            set
            {
                _bIsAnyMaintenanceAlertAvailable = value;
            }
        }

        public bool IsUrgentAlertAvailable
        {
            get
            {
                return _isUrgentAlertAvailable;
            }
            set
            {
                _isUrgentAlertAvailable = value;
                NotifyPropertyChanged("IsUrgentAlertAvailable");
            }
        }

        public bool IsErrVisible
        {
            get { return _IsErrVisible; }
            set
            {
                _IsErrVisible = value;
                NotifyPropertyChanged("IsErrVisible");
            }
        }

        #region Mutliple layered binding things

        #region Private properties

        private IToDoRequest _toDoRequest;

        #endregion

        #endregion

        #region Public properties

        public IToDoRequest ToDoRequest
        {
            get
            {
                return _toDoRequest;
            }
            set
            {
                _toDoRequest = value;
            }
        }

        #endregion

        #region ToDoChangedHandler
        void toDoActionEvents_ToDoChanged(object sender, ToDoCenter.Model.ToDoInformationArgs e)
        {
            TraceMessage.Info("toDoActionEvents_ToDoChanged begins.");
            switch (e.ToDoOperationsEnum)
            {
                case ToDoOperationsEnum.Add:
                    if(tempToDoDeletedInternally != null)
                    {
                        // The remembered entry is removed first when the ids match but the type or
                        // status changed, or when the final due date differs whatever the id. For
                        // example, a to-do re-added with the same id and type but a later due date
                        // removes the old entry before adding the new one; if all four match, only
                        // the add runs.
                        if ((tempToDoDeletedInternally.Id.Value == e.ToDoModel.Id.Value
                            && (tempToDoDeletedInternally.Type.ID != e.ToDoModel.Type.ID
                                || e.ToDoModel.Status.ToDoStatusName != tempToDoDeletedInternally.Status.ToDoStatusName))
                            || e.ToDoModel.DateTime.ToDoFinalDueDate != tempToDoDeletedInternally.DateTime.ToDoFinalDueDate)
                        {
                            _changeNotificationHandler.HandleTransactionDelete(new ToDoModelWrapper(tempToDoDeletedInternally));
                        }
                        // Cleared after any Add so a remembered to-do is compared only once.
                        tempToDoDeletedInternally = null;
                    }

                    _changeNotificationHandler.HandleTransactionAdd(new ToDoModelWrapper(e.ToDoModel));
                    break;
                case ToDoOperationsEnum.Update:
                    _changeNotificationHandler.HandleTransactionUpdate(new ToDoModelWrapper(e.ToDoModel));
                    break;
                case ToDoOperationsEnum.PreDelete:
                    //Note: Because ToDo Centre is handling the delete operations in 2 steps, h to handle the delete operation
                    tempToDoDeletedInternally = e.ToDoModel;
                    break;
                // A real Delete removes the entry directly and does not clear the PreDelete
                // memory, which stays until the next Add.
                case ToDoOperationsEnum.Delete:
                    _changeNotificationHandler.HandleTransactionDelete(new ToDoModelWrapper(e.ToDoModel));
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            TraceMessage.Debug("toDoActionEvents_ToDoChanged ends.");
        }
        #endregion

        #region Load Operation for Do This Today Data
        /// <summary>
        /// Feeds every existing to-do into the handler as an add; with no to-dos the handler is
        /// left untouched.
        /// </summary>
        private void LoadToDoData()
        {
            TraceMessage.Info("LoadToDoData Begins...");
            var todos = ToDoRequest.GetAllToDo();
            foreach (var todo in todos)
            {
                _changeNotificationHandler.HandleTransactionAdd(new ToDoModelWrapper(todo));
            }
            TraceMessage.Info("LoadToDoData Ends...");
        }
        #endregion
        #endregion
        public string Errormessage
        {
            get
            {
                return _errormessage;
            }
            set
            {
                _errormessage = value;
                NotifyPropertyChanged("Errormessage");

            }
        }

        public string OLBUErrorMessage
        {
            get
            {
                return _olbuErrorMessage;
            }
            set
            {
                _olbuErrorMessage = value;
                NotifyPropertyChanged("OLBUErrorMessage");

            }
        }

        public string DateToday
        {
            get
            {
                return _dateToday;
            }
            // Also raises a change for ItemName so anything bound to that name refreshes together
            // with the date.
            set
            {   
                _dateToday = value;
                NotifyPropertyChanged("DateToday");
                NotifyPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// Returns false only for null. The first date after a reset is stored; a later, different
        /// date is not stored but raises DateHasChanged so a listener can reinitialize the model.
        /// For example, with "Mon" stored, passing "Tue" raises the event and DateToday stays
        /// "Mon", while passing "Mon" again does nothing.
        /// </summary>
        public bool SetDateToday(string todayDateStr)
        {
            TraceMessage.Info("Today date as per model is : '" + DateToday + "' and passed value is '" + todayDateStr + "'.");
            
            bool status = false;
            if (todayDateStr != null)
            {
                if (_dateToday.Equals(string.Empty))
                {
                    DateToday = todayDateStr;
                }
                else if (!todayDateStr.Equals(DateToday))
                {
                    //Communicate to outside so that it can reinitialize the model
                    if (DateHasChanged != null)
                    {
                        TraceMessage.Info("Communicate to Alerts and notifications View model to reinitialize the model.");
                        DateHasChanged(this, null);
                    }
                }
                status = true;
            }
            return status;
        }

        private ObservableCollectionEx<TransactionStateModel> _txnStates = null;

        public ObservableCollectionEx<TransactionStateModel> TxnStates
        {
            get
            {
                return _txnStates;
            }
            // Notifies even when the same collection is assigned again; ClearCurrentState empties
            // the collection in place rather than replacing it.
            set
            {
                _txnStates = value;
                NotifyPropertyChanged("TxnStates");
            }
        }

        /// <summary>
        /// Does nothing when TxnStates is null. The order of the two adds fixes the node order: due
        /// transactions at index 0 and to-dos at index 1.
        /// </summary>
        private void AddStateNodesInTxnStates()
        {
            if (_txnStates != null)
            {
                var DueTransactionsData = new TransactionStateModel();
                TransactionStateModel.InitializeDueTransactions(DueTransactionsData);
                _txnStates.Add(DueTransactionsData);    

                var ToDosData = new TransactionStateModel();
                TransactionStateModel.InitializeTodos(ToDosData);
                _txnStates.Add(ToDosData);    
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no property changes fire; listeners learn of the
        /// new values only through MaintenanceAlertEventHandler.
        /// </summary>
        public void SetMaintenanceAlertErrorBadge(bool isMaintenanceAlertAvailable, bool isUrgentAlertAvailable)
        {
            _bIsAnyMaintenanceAlertAvailable = isMaintenanceAlertAvailable;
            _isUrgentAlertAvailable = isUrgentAlertAvailable;

            if (MaintenanceAlertEventHandler != null)
            {
                MaintenanceAlertEventHandler(this, null);
            }
        }

        /// <summary>
        /// Only raises LaunchConflictResolutionToolFromOutsideEventHandler; with no subscriber the
        /// call has no effect.
        /// </summary>
        public void LaunchConflictResolutionToolFromOutside()
        {
            if (LaunchConflictResolutionToolFromOutsideEventHandler != null)
            {
                LaunchConflictResolutionToolFromOutsideEventHandler(this, null);
            }
        }

        /// <summary>
        /// Each value goes through its property so bound views are notified, then item 0 of
        /// ConflictResolutionToolList is replaced, which raises a collection Replace notification.
        /// The list must hold at least one item, which the constructor provides.
        /// </summary>
        public void SetConflictResolutionToolInfo(string conflictMessage, string conflictToolUrl, string conflictToolText, int linkAction, int showTabIcon)
        {
            ConflictMessage = conflictMessage;
            ConflictToolUrl = conflictToolUrl;
            ConflictToolText = conflictToolText;
            LinkAction = linkAction;
            ShowTabIcon = showTabIcon;
            ConflictResolutionToolList[0] = new ShortcutItem() { Title = ConflictToolText, QbCommand = ConflictToolUrl };
            if (ConflictResolutionToolEventHandler != null)
            {
                ConflictResolutionToolEventHandler(this, null);
            }
        }

        /// <summary>
        /// Creates the worker wrapper on first use and starts work only when it is idle; a request
        /// arriving while it is busy is dropped, not queued, and errors are logged rather than
        /// thrown.
        /// </summary>
        public void FetchTxListReminderCount(string xmlReminderPref)
        {
            try
            { 
                if (_backgroundWorkerWrapper == null)
                {
                    _backgroundWorkerWrapper = new BackgroundWorkerWrapper();
                }

                if (!_backgroundWorkerWrapper.IsWorkerThreadBusy())
                {
                    _backgroundWorkerWrapper.InitializeInterface(xmlReminderPref);
                    _backgroundWorkerWrapper.StartWork();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in FetchTxListReminderCount " + ex.ToString());
            }
        }

        /// <summary>
        /// Stops the worker and discards it so the next FetchTxListReminderCount builds a fresh
        /// one; with no worker the call does nothing.
        /// </summary>
        public void DataAboutToCloseSystem()
        {
            try
            {
                if (_backgroundWorkerWrapper != null)
                {
                    _backgroundWorkerWrapper.StopWork();
                    _backgroundWorkerWrapper = null;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in DataAboutToCloseSystem " + ex.ToString());
            }
        }
        #region Private Properties

        private BackgroundWorkerWrapper _backgroundWorkerWrapper;
        private ProxyToQb proxyToQb;

        private ICommand _executeQBCommand;
        private ObservableCollection<ShortcutItem> _conflictResolutionToolList = null;

        public ObservableCollection<ShortcutItem> ConflictResolutionToolList
        {
            get
            {
                return _conflictResolutionToolList;
            }
            set
            {
                if (_conflictResolutionToolList != value)
                {
                    _conflictResolutionToolList = value;
                    NotifyPropertyChanged("ConflictResolutionToolList");
                }
            }
        }

        public string ConflictMessage
        {
            get
            {
                return _conflictMessage;
            }
            set
            {
                _conflictMessage = value;
                NotifyPropertyChanged("ConflictMessage");
            }
        }

        public string ConflictToolUrl
        {
            get
            {
                return _conflictToolUrl;
            }
            set
            {
                _conflictToolUrl = value;
                NotifyPropertyChanged("ConflictToolUrl");
            }
        }

        public string ConflictToolText
        {
            get
            {
                return _conflictToolText;
            }
            set
            {
                _conflictToolText = value;
                NotifyPropertyChanged("ConflictToolText");
            }
        }

        /// <summary>
        /// Starts at 1 until SetConflictResolutionToolInfo supplies a value;
        /// CleanupConflictResolutionData does not reset it.
        /// </summary>
        private int _linkAction = 1;

        public int LinkAction
        {
            get
            {
                return _linkAction;
            }
            set
            {
                _linkAction = value;
                NotifyPropertyChanged("LinkAction");
            }
        }

        private int _showTabIcon = 0;

        public int ShowTabIcon
        {
            get
            {
                return _showTabIcon;
            }
            set
            {
                _showTabIcon = value;
                NotifyPropertyChanged("ShowTabIcon");
            }
        }

        #endregion

        #region tOOL tIP FuncTION

        /// <summary>
        /// Uppercases only the first character and leaves the rest as they are; null or empty input
        /// gives an empty string.
        /// </summary>
        private static string UppercaseFirst(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            var chars = s.ToCharArray();
            chars[0] = char.ToUpper(chars[0]);
            return new string(chars);
        }

        /// <summary>
        /// Lowercases the whole string, splits it on single spaces, capitalizes each piece and
        /// rejoins the pieces with spaces before trimming both ends, so "hello WORLD" becomes
        /// "Hello World". Runs of spaces produce empty pieces, so "a  b" keeps both inner spaces as
        /// "A  B".
        /// </summary>
        public static string CapitializeString(string aString)
        {
            aString = aString.ToLower();
            string completeUcasePhrase = "";
            foreach (var s in aString.Split(' '))
            {
                completeUcasePhrase = completeUcasePhrase + UppercaseFirst(s) + ' ';
            }
            return completeUcasePhrase.Trim();
        }

        #endregion
        #region On Execute

        private string _qbCommand = "";
        /// <summary>
        /// Holds the last command requested through OnExecuteQbCommand, including the empty one set
        /// when the parameter is not a shortcut.
        /// </summary>
        public string QbCommand
        {
            get { return _qbCommand; }
            set
            {
                if (_qbCommand != value)
                {
                    _qbCommand = value;
                    NotifyPropertyChanged("QbCommand");
                }
            }
        }

        /// <summary>
        /// The shortcut lists' command; its parameter is the clicked ShortcutItem.
        /// </summary>
        public ICommand ExecuteQBCommand
        {
            get { return _executeQBCommand; }
        }

        /// <summary>
        /// A parameter that is not a ShortcutItem, or one without a command, leaves QbCommand empty
        /// and nothing runs. Only commands that contain "qbw:" anywhere are sent to ProxyToQb, so a
        /// conflict-tool item whose command lacks it is recorded but not executed.
        /// </summary>
        public void OnExecuteQbCommand(object data)
        {
            ShortcutItem item = data as ShortcutItem;
            QbCommand = item != null && item.QbCommand != null ? item.QbCommand : string.Empty;
            if (QbCommand.Contains("qbw:"))
                proxyToQb.ExecQBCommand(QbCommand);
        }

        #endregion
	}
}
