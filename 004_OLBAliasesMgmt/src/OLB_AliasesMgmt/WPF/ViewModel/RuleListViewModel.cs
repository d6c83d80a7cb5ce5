/*
 * View model behind a rule list and its two modal dialogs: one edits a single rule and the other
 * offers proposed rules to accept or decline. The list view wraps the rule collection of the
 * shared NewRuleRepository singleton and hides or shows rules by the account option chosen in the
 * filter. Add and edit prepare CurrentRuleModel, either as a fresh model or as a clone of the
 * selected item, and open the details dialog, whose plus and minus commands grow or shrink that
 * model's conditions and actions. Save validates the model, checks names and action types, sends
 * the rule's XML through a new ProxyQBOLB and then refreshes the list. Flags keep each dialog from
 * opening twice, and CanBeClosed and AutoCreateCanBeClosed are set false when a dialog opens and
 * true when its work ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ManagedCommon.ViewModel;
using OLB_AliasesMgmt.WPF.Model;
using OLB_AliasesMgmt.WPF.View;
using System.Windows.Data;
using ManagedCommon.Commands;
using System.Windows;
using OLB_Alias;
using OLB_AliasesMgmt.WPF.Resources;
using ManagedCommon.Utils.Tracing;
using System.Windows.Input;
using System.Windows.Controls;
using ManagedCommon.Model;

namespace OLB_AliasesMgmt.WPF.ViewModel
{
    /// <summary>
    /// NotifyPropertyChanged, called throughout for the bound properties, comes from
    /// QBBaseViewModel.
    /// </summary>
    public class RuleListViewModel : QBBaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Backing field of CurrentRuleModel. Some handlers read _ruleModel directly, and it is the
        /// same object as CurrentRuleModel.
        /// </summary>
        private RuleModel _ruleModel;
        /// <summary>
        /// True while the auto-create dialog is up. The window's Closed handler resets it, and so
        /// does the catch block when the launch fails.
        /// </summary>
        private bool _isAutoRulesWindowOpened = false;
        /// <summary>
        /// Kept after launch so the auto-create and do-not-create handlers can close the same
        /// window.
        /// </summary>
        AutoRuleCreationWindow _ruleCreationWnd;
        bool _canBeClosed;
        bool _autoCreateCanBeClosed;
        private bool _isRulesDetailsWindowOpened = false;
        /// <summary>
        /// Rule name captured when an edit starts. Save compares it with the current name to decide
        /// whether the duplicate-name check runs.
        /// </summary>
        private string ruleNameBeforeEdit;
        /// <summary>
        /// Native owner window for both dialogs. IntPtr.Zero means the owner comes from
        /// NewRuleRepository.Instance.QBParent instead.
        /// </summary>
        private IntPtr _qbParent = IntPtr.Zero;
        /// <summary>
        /// Starts true. The constructor, delete and save recompute it from the visible rule count.
        /// </summary>
        private bool _isAnyRuleSelected = true;
        private bool _doNotAskCheckBox = false;
        #endregion

        #region Proxy
        /// <summary>
        /// Replaced by a new ProxyQBOLB on each delete, save and auto-create call. CloseRulesWindow
        /// creates one only when none exists yet.
        /// </summary>
        internal ProxyQBOLB ProxyToQb { get; set; }
        #endregion
                
        #region Shared Repository

        /// <summary>
        /// Every instance reads the same singleton, so the rule lists behind both views are shared
        /// with anything else that uses the repository.
        /// </summary>
        public NewRuleRepository RuleRepositoryInstance
        {
            get
            {
                return NewRuleRepository.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Opens the auto-create dialog modally, at most once at a time. Returns only after the
        /// dialog closes, because ShowDialog blocks.
        /// </summary>
        public void LaunchAutoCreateRuleWindow()
        {
            try
            {
                if (!_isAutoRulesWindowOpened)
                {
                    _isAutoRulesWindowOpened = true;
                    // Cleared before showing, so the dialog is flagged as not closable until the
                    // create or do-not-create handler sets it true.
                    this.AutoCreateCanBeClosed = false;
                    _ruleCreationWnd = new AutoRuleCreationWindow(this);
                    // WindowInteropHelper.Owner accepts a native handle, which ties this WPF
                    // dialog to a non-WPF parent window for modality and z-order.
                    if (this._qbParent != IntPtr.Zero)
                    {
                      System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(_ruleCreationWnd);
                      wih.Owner = _qbParent;
                   }
                    else
                    {
                      System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(_ruleCreationWnd);
                      wih.Owner = OLB_AliasesMgmt.WPF.Model.NewRuleRepository.Instance.QBParent;
                    }

                    // Subscribed before ShowDialog, because ShowDialog does not return until the
                    // window is closed. This handler is what re-arms the guard.
                    _ruleCreationWnd.Closed += (s, e) => _isAutoRulesWindowOpened = false;
                    _ruleCreationWnd.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception ocurred while launching auto rule create window:" + ex);
                // Reset so a later call can try again after a failed launch.
                _isAutoRulesWindowOpened = false;
            }
           
        }

        /// <summary>
        /// Order matters here. RulesListView must exist before SelectedFIAccountFilter is assigned,
        /// because that setter calls RulesListView.Refresh. The filter options must be populated
        /// before index 0 is read.
        /// </summary>
        public RuleListViewModel(IntPtr qbParent)
        {
            _qbParent = qbParent;

            RulesListView = new ListCollectionView(RuleRepositoryInstance.RulesList);

            // When the repository has no auto-create list, AutoCreateRulesListView stays null.
            if (RuleRepositoryInstance.AutoCreateRulesList != null)
            {
                AutoCreateRulesListView = new ListCollectionView(RuleRepositoryInstance.AutoCreateRulesList);
            }

            PopulateFilterOptions(RuleRepositoryInstance.FIAccountList);
            // Index 0 is the "all accounts" entry that PopulateFilterOptions adds first, so every
            // rule is visible at start.
            SelectedFIAccountFilter = this.FIAccountOptions[0];

            // From here on, each refresh of the view runs RuleListFilter on every item.
            this.RulesListView.Filter = this.RuleListFilter;

            // Add, edit, delete and save get CanExecute handlers. The remaining five commands are
            // built without one.
            this.ILaunchAddRuleCommand = new DelegateCommand<object>(OnLaunchAddRuleCommandExecuted, OnLaunchAddRuleCommandCanExecute);
            this.ILaunchEditRuleCommand = new DelegateCommand<object>(OnLaunchEditRuleCommandExecuted, OnLaunchEditRuleCommandCanExecute);
            this.ILaunchDeleteRuleCommand = new DelegateCommand<object>(OnLaunchDeleteRuleCommandExecuted, OnLaunchDeleteRuleCommandCanExecute);
            this.ILaunchSaveRuleCommand = new DelegateCommand<object>(OnLaunchSaveRuleCommandExecuted, OnLaunchSaveRuleCommandCanExecute);
            this.ILaunchCancelRuleCommand = new DelegateCommand<object>(OnLaunchCancelRuleCommandExecuted);
            this.ILaunchAddConditionCommand = new DelegateCommand<object>(OnLaunchPlusButtonCommandExecuted);
            this.ILaunchRemoveConditionCommand = new DelegateCommand<object>(OnLaunchMinusButtonCommandExecuted);
            this.ILaunchAutoCreateRuleCommand = new DelegateCommand<object>(OnLaunchAutoCreateRuleCommandExecuted);
            this.ILaunchDoNotCreateRuleCommand = new DelegateCommand<object>(OnLaunchDoNotAutoCreateRuleCommandExecuted);

            // Selecting the first item gives edit and delete a current item to act on. An empty
            // list leaves IsAnyRuleSelected false.
            RulesListView.MoveCurrentToFirst();

            if (this.RulesListView.Count > 0)
            {
                this.IsAnyRuleSelected = true;
            }
            else
            {
                this.IsAnyRuleSelected = false;
            }
        }

        #region Interfaces for Commands
        #region Add Rule Button
        /// <summary>
        /// These commands are public fields. The matching Launch... properties in the Interfaces
        /// region expose them, because WPF data binding resolves properties, not fields.
        /// </summary>
        public ICommand ILaunchAddRuleCommand; 
        #endregion

        #region Edit Rule Button
        public ICommand ILaunchEditRuleCommand;
        #endregion

        #region Delete Rule Button
        public ICommand ILaunchDeleteRuleCommand;
        #endregion

        #region Save Rule Button
        public ICommand ILaunchSaveRuleCommand;
        #endregion

        #region Cancel Rule Button
        public ICommand ILaunchCancelRuleCommand;
        #endregion

        #region Add Condition
        public ICommand ILaunchAddConditionCommand;
        #endregion

        #region Remove Condition
        public ICommand ILaunchRemoveConditionCommand;
        #endregion

        #region Create Rule
        public ICommand ILaunchAutoCreateRuleCommand;
        #endregion

        #region DonotCreate Rule
        public ICommand ILaunchDoNotCreateRuleCommand;
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Set false when the details dialog opens. Set true by a successful save or by cancel,
        /// with a change notice each time.
        /// </summary>
        public bool CanBeClosed
        {
            get
            {
                return _canBeClosed;
            }
            set
            {
                _canBeClosed = value;
                this.NotifyPropertyChanged("CanBeClosed");
            }
        }

        /// <summary>
        /// Same pattern as CanBeClosed, for the auto-create dialog.
        /// </summary>
        public bool AutoCreateCanBeClosed
        {
            get
            {
                return _autoCreateCanBeClosed;
            }
            set
            {
                _autoCreateCanBeClosed = value;
                this.NotifyPropertyChanged("AutoCreateCanBeClosed");
            }
        }
        #endregion

        /// <summary>
        /// Opens the details dialog modally for whatever CurrentRuleModel and CurrentRuleOperation
        /// hold at the time of the call. A second call while it is open does nothing.
        /// </summary>
        public void LaunchRulesDetailsWindow()
        {
            try
            {
                if (!_isRulesDetailsWindowOpened)
                {
                    _isRulesDetailsWindowOpened = true;
                    this.CanBeClosed = false;
                    // The window receives this view model, so its commands act on the same
                    // CurrentRuleModel.
                    RulesDetailsWindow rWin = new RulesDetailsWindow(this);
                    if (this._qbParent != IntPtr.Zero)
                    {
                      System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(rWin);
                      wih.Owner = _qbParent;
                    }
                    else
                    {
                      System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(rWin);
                      wih.Owner = OLB_AliasesMgmt.WPF.Model.NewRuleRepository.Instance.QBParent;
                    }

                    // Resets the guard when the window closes. ShowDialog returns only after that.
                    rWin.Closed += (s, e) => _isRulesDetailsWindowOpened = false;
                    rWin.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception ocurred while launching Rules details window:" + ex);
                _isRulesDetailsWindowOpened = false;
            }
        }

        #region Properties
        /// <summary>
        /// Set by the add and edit handlers. Title reads it, and save uses it to choose between
        /// SaveAliases and EditSaveAlias.
        /// </summary>
        public RuleOperation CurrentRuleOperation { get; set; }
        /// <summary>
        /// Formats the enum name before the title resource. For example, RuleOperation.Edit gives
        /// "Edit " followed by the resource text.
        /// </summary>
        public string Title
        {
            get
            {
                return String.Format("{0} {1}", CurrentRuleOperation, DisplayStringResources.RuleWindowTitle);
            }
        }

        /// <summary>
        /// The three label properties return their resource strings in upper case, using the
        /// current culture.
        /// </summary>
        public string LabelTextRULENAME
        {
            get
            {
                return DisplayStringResources.AddRule_LabelRuleName.ToUpper();
            }
        }
        public string LabelTextWHEN
        {
            get
            {
                return DisplayStringResources.AddRule_LabelWhen.ToUpper();
            }
        }

        public string LabelTextDOTHIS
        {
            get
            {
                return DisplayStringResources.AddRule_LabelDoThis.ToUpper();
            }
        }
        #endregion

        #region Handlers for Commands
        private bool OnLaunchAddRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        private bool OnLaunchEditRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Does nothing while the details dialog is open. Otherwise it starts a blank rule, with
        /// each list initialized from null, and opens the dialog in Add mode.
        /// </summary>
        private void OnLaunchAddRuleCommandExecuted(object parameter)
        {
            if (!_isRulesDetailsWindowOpened)
            {
                this.CurrentRuleOperation = RuleOperation.Add;

                CurrentRuleModel = new RuleModel();
                CurrentRuleModel.InitializeDescriptionConditions(null);
                CurrentRuleModel.InitializeAmountConditions(null);
                CurrentRuleModel.InitializeActions(null);

                LaunchRulesDetailsWindow();
            }
        }

        /// <summary>
        /// Adds one condition or action row, chosen by the OperationType passed as the command
        /// parameter. Any other parameter type is ignored.
        /// </summary>
        private void OnLaunchPlusButtonCommandExecuted(object parameter)
        {
            if (null == this.CurrentRuleModel)
            {
                return;
            }

            OperationType oprType = parameter as OperationType;
            if (null != oprType)
            {
                OperationsEnum oprEnum;
                    RulePartEnum ruleOprType = oprType.EnumRulePartType;
                switch(ruleOprType)
                {
                    case RulePartEnum.Condition:
                        // Raised before the cap check as well, so the binding re-reads
                        // DisablePlusButton even when the cap makes the handler return early.
                        this.NotifyPropertyChanged("DisablePlusButton");
                        // The limit of 10 description conditions matches DisablePlusButton. With
                        // 10 rows the click does nothing.
                        if(CurrentRuleModel.DescriptionConditionList.Count >= 10)
                        {
                            return;
                        }

                        oprEnum = oprType.EnumRulePartSubType;
                        switch (oprEnum)
                        {
                            case OperationsEnum.Cond_Description:
                                // IndexInCurrentList is the position of the row whose button was
                                // clicked. A false return from the model shows an error box.
                                if (!CurrentRuleModel.AddNewDescriptionCondition(oprType.IndexInCurrentList))
                                {
                                    MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                break;

                            // Payment and deposit sub-types reach here but add nothing.
                            case OperationsEnum.Cond_Payment:
                                break;

                            case OperationsEnum.Cond_Deposits:
                                break;
                        }
                        this.NotifyPropertyChanged("DisablePlusButton");
                        break;

                    case RulePartEnum.Action:
                        // The limit of two actions matches DisableActionPlusButton. The early
                        // return skips the notification below.
                        if (_ruleModel.ActionList.Count >= 2)
                        {
                            return;
                        }

                        oprEnum = oprType.EnumRulePartSubType;
                        switch (oprEnum)
                        {
                            // Rename and categorize take the same path: the whole OperationType
                            // goes to AddNewAction, which decides the action kind.
                            case OperationsEnum.Act_Rename:
                                if (!CurrentRuleModel.AddNewAction(oprType))
                                {
                                    MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                break;

                            case OperationsEnum.Act_Categorize:
                                if (!CurrentRuleModel.AddNewAction(oprType))
                                {
                                    MessageBox.Show("Failed to add a new condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                break;
                        }
                        this.NotifyPropertyChanged("DisableActionPlusButton");
                        break;
                        
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Mirror of the plus handler. It removes the condition or action row that the passed
        /// OperationType points at.
        /// </summary>
        private void OnLaunchMinusButtonCommandExecuted(object parameter)
        {
            if (null == this.CurrentRuleModel)
            {
                return;
            }

            OperationType oprType = parameter as OperationType;
            if (null != oprType)
            {
                OperationsEnum oprEnum;
                RulePartEnum ruleOprType = oprType.EnumRulePartType;
                switch (ruleOprType)
                {
                    case RulePartEnum.Condition:
                        this.NotifyPropertyChanged("DisablePlusButton");
                        oprEnum = oprType.EnumRulePartSubType;
                        switch (oprEnum)
                        {
                            case OperationsEnum.Cond_Description:
                                // At least one description condition always remains. With a single
                                // row, the minus click does nothing.
                                if (CurrentRuleModel.DescriptionConditionList.Count > 1)
                                {
                                    if (!CurrentRuleModel.RemoveDescriptionCondition(oprType.IndexInCurrentList))
                                    {
                                        MessageBox.Show("Failed to remove current condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                    }
                                    else
                                    {
                                        // After a removal, row 0 may be a former later row that
                                        // shows the OR label. The first row's label is cleared.
                                        CurrentRuleModel.DescriptionConditionList[0].ShowORLabel = false;
                                    }
                                }
                                break;

                            case OperationsEnum.Cond_Payment:
                                break;

                            case OperationsEnum.Cond_Deposits:
                                break;
                        }
                        this.NotifyPropertyChanged("DisablePlusButton");
                        break;

                    case RulePartEnum.Action:
                        // Actions have no minimum here. Any action can be removed, down to none.
                        if (!CurrentRuleModel.RemoveCurrentAction(oprType.IndexInCurrentList))
                        {
                            MessageBox.Show("Failed to remove current condition", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        this.NotifyPropertyChanged("DisableActionPlusButton");
                        break;

                    default:
                        break;
                }
            }
        }
        
        /// <summary>
        /// Public entry to edit. Any exception from the edit handler is caught and discarded
        /// without a log entry.
        /// </summary>
        public void LaunchEditRuleWindow()
        {
            try
            {
                OnLaunchEditRuleCommandExecuted(null);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Opens the details dialog in Edit mode on a clone of the list's current item. The listed
        /// item itself stays referenced in _previousRuleModel. Without a current item nothing
        /// happens.
        /// </summary>
        private void OnLaunchEditRuleCommandExecuted(object parameter)
        {
            if (!_isRulesDetailsWindowOpened)
            {
                this.CurrentRuleOperation = RuleOperation.Edit;
                this._previousRuleModel = this.RulesListView.CurrentItem as RuleModel;
                if (null != _previousRuleModel)
                {
                    this.CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;
                    // Only categorize actions get a minus button when an edit starts.
                    for(int i=0; i<CurrentRuleModel.ActionList.Count; i++)
                    {
                       if(CurrentRuleModel.ActionList[i].CategorizeActionSelected)
                        {
                            CurrentRuleModel.ActionList[i].ShowMinusButton = true;
                        }
                    }
                    // Every condition row gets a minus button, rows after the first get the OR
                    // label, and each row's index is renumbered 0..n-1 so that plus and minus
                    // target the right row.
                    for (int i = 0; i < CurrentRuleModel.DescriptionConditionList.Count; i++)
                    {
                        CurrentRuleModel.DescriptionConditionList[i].ShowMinusButton = true;
                        if(i >0)
                        {
                            CurrentRuleModel.DescriptionConditionList[i].ShowORLabel = true;
                        }
                        CurrentRuleModel.DescriptionConditionList[i].CurrentOperationType.IndexInCurrentList = i;
                    }
                    // Saved before the dialog opens, so save can tell whether the name was
                    // changed.
                    this.ruleNameBeforeEdit = CurrentRuleModel.RuleName;
                    LaunchRulesDetailsWindow();
                }
            }
        }

        private bool OnLaunchDeleteRuleCommandCanExecute(object parameter)
        {
            return true;
        }

        
        /// <summary>
        /// Asks for confirmation, then deletes the list's current rule through the proxy. On
        /// success it removes the rule from the view and reselects the first item.
        /// </summary>
        private void OnLaunchDeleteRuleCommandExecuted(object parameter)
        {
            MessageBoxResult result = CustomMessageBox.Show("Do you want to delete this rule?", "Confirm Delete", MessageBoxButton.YesNo);
            // A "No" answer leaves everything untouched.
            if (result == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                // Without a current item the method returns before any proxy call.
                _previousRuleModel = this.RulesListView.CurrentItem as RuleModel;
                if (null != _previousRuleModel)
                {
                    this.CurrentRuleModel = _previousRuleModel.Clone() as RuleModel;
                }
                else
                {
                    return;
                }

                // Passes true, as the edit path does. The add path passes false.
                string xmlModified = CurrentRuleModel.GetUpdatedXmlObject(true);

                ProxyToQb = new ProxyQBOLB();
                bool retValue = ProxyToQb.DeleteAlias(xmlModified);
                // When the proxy reports failure, an error box is shown and the list is left
                // unchanged.
                if (!retValue)
                {
                    CustomMessageBox.Show("Tell QuickBooks how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                    return;
                }
                if (retValue)
                {
                    // After the removal, QBONLI32.QBOLB_RunAliasMgmtUI is called, then the view is
                    // refreshed and the first remaining rule becomes current, which sets
                    // IsAnyRuleSelected.
                    RulesListView.Remove(CurrentRuleModel);
                    QBONLI32.QBOLB_RunAliasMgmtUI();
                    RulesListView.Refresh();
                    RulesListView.MoveCurrentToFirst();

                    if (RulesListView.Count > 0)
                    {
                        this.IsAnyRuleSelected = true;
                    }
                    else
                    {
                        this.IsAnyRuleSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception deleting rule: " + ex);
                // The message box text adds the exception message to the usual error text. The
                // full exception goes to the trace log.
                CustomMessageBox.Show("Tell QuickBooks how to handle this rule: select something that renames the transaction." + ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Save is enabled only for a valid rule. UpdateIsValidByNameAndDescription is consulted
        /// only when the first check fails, so it can still turn IsValid true.
        /// </summary>
        private bool OnLaunchSaveRuleCommandCanExecute(object parameter)
        {
            if (null != CurrentRuleModel)
            {
                CurrentRuleModel.UpdateIsValid();
                if(!CurrentRuleModel.IsValid)
                {
                    CurrentRuleModel.UpdateIsValidByNameAndDescription();
                }

                return CurrentRuleModel.IsValid;
            }

            // No rule is loaded, for example after save or cancel set CurrentRuleModel to null, so
            // Save stays disabled.
            return false;
        }

        /// <summary>
        /// Backs the "do not ask again" check box of the auto-create dialog. A notice is raised
        /// only when the value actually changes.
        /// </summary>
        public bool DoNotAskCheck
        {
            get
            {
                return _doNotAskCheckBox;
            }
            set
            {
                if(_doNotAskCheckBox != value)
                {
                    _doNotAskCheckBox = value;
                    this.NotifyPropertyChanged("DoNotAskCheck");
                }
            }
        }

        /// <summary>
        /// Saves each checked proposed rule, optionally turns off the ask-before-creating
        /// preference, closes the dialog and disposes the auto-create data.
        /// </summary>
        private void OnLaunchAutoCreateRuleCommandExecuted(object parameter)
        {
            // Only rows whose RuleSelectCheckBox is set are sent. Each one gets its own proxy and
            // its own SaveAliasesAndApplyDelta call.
            foreach (RuleModel r in AutoCreateRulesListView)
            {
                if (r.RuleSelectCheckBox)
                {
                    // Passes false, as the add path does.
                    string xmlModified = r.GetUpdatedXmlObject(false);
                    ProxyToQb = new ProxyQBOLB();
                    ProxyToQb.SaveAliasesAndApplyDelta(xmlModified);
                }
            }

            if (this.DoNotAskCheck)
            {
                // Do not ask me again checkbox has been checked
                ProxyToQb = new ProxyQBOLB();
                ProxyToQb.SetAskBeforeCreatingPref(0);
            }
            
            // Set before Close, so the flag is already true when the window closes.
            this.AutoCreateCanBeClosed = true;
            if(null !=_ruleCreationWnd)
            {
                _ruleCreationWnd.Close();
            }
            //Dispose the repository so that objects can't be accessed further
            RuleRepositoryInstance.DisposeAutoCreateRepository();
        }

        /// <summary>
        /// Declines every proposal: nothing is saved, the dialog is closed and the auto-create data
        /// is disposed.
        /// </summary>
        private void OnLaunchDoNotAutoCreateRuleCommandExecuted(object parameter)
        {
            this.AutoCreateCanBeClosed = true;
            _ruleCreationWnd.Close();

            //Dispose the repository so that objects can't be accessed further
            RuleRepositoryInstance.DisposeAutoCreateRepository();
        }

        /// <summary>
        /// Validates the rule, then saves it through the proxy as an add or an edit. Only a
        /// successful proxy call clears CurrentRuleModel and sets CanBeClosed. Every failure path
        /// returns with the dialog's state intact.
        /// </summary>
        private void OnLaunchSaveRuleCommandExecuted(object parameter)
        {
            // Both checks run here unconditionally, unlike the CanExecute handler, which runs the
            // second one only when the first leaves IsValid false. IsValid as the second call
            // leaves it decides.
            CurrentRuleModel.UpdateIsValid();
            CurrentRuleModel.UpdateIsValidByNameAndDescription();
            if (!CurrentRuleModel.IsValid)
            {
                MessageBox.Show("Current Rule is not valid. Can't save it.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // finalValidations shows its own message, so a false result only needs to return.
            bool IsCorrect = finalValidations();
            if (IsCorrect == false) { return; }

            try
            {
                ProxyToQb = new ProxyQBOLB();
                string xmlModified;
                bool retValue = false;
                if (CurrentRuleOperation == RuleOperation.Add)
                {
                    // The new name is compared with every existing rule, ignoring case. For
                    // example, "Coffee" is rejected when "coffee" already exists.
                    ObservableCollection<RuleModel> rules = this.RuleRepositoryInstance.RulesList;
                    foreach (RuleModel r in rules)
                    {
                        if (string.Compare(this.CurrentRuleModel.RuleName, r.RuleName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. RuleName cannot be duplicated", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }
                    // With two actions, save is refused if both have the same Rename flag or the
                    // same Categorize flag. [Rename, Categorize] gives true/false and false/true
                    // and passes; [Rename, Rename] gives true/true and fails.
                    if (this._ruleModel.ActionList.Count > 1)
                    {
                        if (this._ruleModel.ActionList[0].RenameActionSelected == this._ruleModel.ActionList[1].RenameActionSelected || this._ruleModel.ActionList[0].CategorizeActionSelected == this._ruleModel.ActionList[1].CategorizeActionSelected)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. Rule cannot have both actions of same type", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }
                    
                    xmlModified = CurrentRuleModel.GetUpdatedXmlObject(false);
                    // An add serializes with false and goes to SaveAliases.
                    retValue = ProxyToQb.SaveAliases(xmlModified);
                }
                else if (CurrentRuleOperation == RuleOperation.Edit)
                {
                    // A renamed rule is compared against every other rule, so a change of letter
                    // case alone is accepted; an unchanged name is not checked.
                    if (ruleNameBeforeEdit != CurrentRuleModel.RuleName)
                    {
                        ObservableCollection<RuleModel> rules = this.RuleRepositoryInstance.RulesList;
                        foreach (RuleModel r in rules)
                        {
                            // ReferenceEquals skips the listed rule the edit started from, because
                            // its name would otherwise always match the cloned copy.
                            if (!ReferenceEquals(r, _previousRuleModel) && string.Compare(this.CurrentRuleModel.RuleName, r.RuleName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                CustomMessageBox.Show("Couldn't save Rule. RuleName cannot be duplicated", "Error", MessageBoxButton.OK);
                                return;
                            }
                        }
                    }
                    if (this._ruleModel.ActionList.Count > 1)
                    {
                        if (this._ruleModel.ActionList[0].RenameActionSelected == this._ruleModel.ActionList[1].RenameActionSelected || this._ruleModel.ActionList[0].CategorizeActionSelected == this._ruleModel.ActionList[1].CategorizeActionSelected)
                        {
                            CustomMessageBox.Show("Couldn't save Rule. Rule cannot have both actions of same type", "Error", MessageBoxButton.OK);
                            return;
                        }
                    }

                    // An edit serializes with true and goes to EditSaveAlias.
                    xmlModified = CurrentRuleModel.GetUpdatedXmlObject(true);
                    retValue = ProxyToQb.EditSaveAlias(xmlModified);
                }

                // retValue also stays false when CurrentRuleOperation is neither Add nor Edit, so
                // that case ends here with the error box.
                if (!retValue)
                {
                    CustomMessageBox.Show("Tell QuickBooks how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
                    return;
                }
                
                if (retValue)
                {
                    // On success QBONLI32.QBOLB_RunAliasMgmtUI is called first, then the view is
                    // refreshed and the first rule is selected.
                    QBONLI32.QBOLB_RunAliasMgmtUI();
                    RulesListView.Refresh();
                    RulesListView.MoveCurrentToFirst();

                    if (RulesListView.Count > 0)
                    {
                        this.IsAnyRuleSelected = true;
                    }
                    else
                    {
                        this.IsAnyRuleSelected = false;
                    }
                }

                // Reached only after a successful save. Clearing the model also disables Save
                // through its CanExecute handler.
                CurrentRuleModel = null;
                CanBeClosed = true;

                if (RulesListView.Count > 0)
                {
                    this.IsAnyRuleSelected = true;
                }
                else
                {
                    this.IsAnyRuleSelected = false;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception saving rule: " + ex);
                CustomMessageBox.Show("Tell QuickBooks how to handle this rule: select something that renames the transaction." + ex.Message, "Error", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// Returns true only when at least one action has RenameActionSelected. A null or empty
        /// action list gives false. On false it shows the error box itself.
        /// </summary>
        public bool finalValidations()
        {
            ObservableCollection<ActionBase> lsActionList = CurrentRuleModel.ActionList;
            bool isValid = false;
            try
            {
                if (lsActionList != null && lsActionList.Any())
                {
                    for (int i = 0; i < lsActionList.Count(); i++)
                    {
                        if (lsActionList[i].RenameActionSelected)
                        {
                            isValid = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            if (!isValid)
            {
                CustomMessageBox.Show("Tell QuickBooks how to handle this rule: select something that renames the transaction.", "Error", MessageBoxButton.OK);
            }
            return isValid;
        }
        /// <summary>
        /// Drops the rule under edit and marks the dialog closable. The listed rules are not
        /// touched here.
        /// </summary>
        private void OnLaunchCancelRuleCommandExecuted(object parameter)
        {
            CanBeClosed = true;
            CurrentRuleModel = null;
        }

        #endregion

        #region Filter Methods

        /// <summary>
        /// The "all accounts" option shows every rule and "none" shows none. A rule names no
        /// account, so it applies to each account and a chosen account shows it too. Errors hide
        /// the item.
        /// </summary>
        private bool RuleListFilter(object data)
        {
            // Items that are not RuleModel, or any exception while comparing, leave this false and
            // hide the item.
            bool isValid = false;
            try
            {
                RuleModel model = data as RuleModel;
                if (null != model)
                {
                    // The selection is matched by its display text against the resource strings.
                    // String.CompareTo compares using the current culture.
                    if (SelectedFIAccountFilter.AccountNameDisplay.CompareTo(DisplayStringResources.RuleList_FIAccountFilterAllAccounts) == 0)
                    {
                        //All accounts are selected
                        isValid = true;
                    }
                    else if (SelectedFIAccountFilter.AccountNameDisplay.CompareTo(DisplayStringResources.RuleList_FIAccountFilterNone) == 0)
                    {
                        //No Account is selected
                        isValid = false;
                    }
                    else
                    {
                        isValid = true;
                    }
                }
            }
            catch (Exception ex)
            {
                
            }

            return isValid;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// A plain property with no change notification. The add and edit handlers assign it before
        /// the details window is created.
        /// </summary>
        public RuleModel CurrentRuleModel
        {
            get
            {
                return _ruleModel;
            }
            set
            {
                _ruleModel = value;
            }
        }

        /// <summary>
        /// Wraps RuleRepositoryInstance.RulesList, filtered by RuleListFilter. Its current item is
        /// the target of edit and delete.
        /// </summary>
        public ListCollectionView RulesListView { get; set; }
        /// <summary>
        /// Null when the repository had no auto-create list at construction.
        /// </summary>
        public ListCollectionView AutoCreateRulesListView { get; set; }

        #region Filter Criteria Options
        /// <summary>
        /// A changed selection raises notices and refreshes RulesListView, which reruns
        /// RuleListFilter on every rule.
        /// </summary>
        public FIAccount SelectedFIAccountFilter
        {
            get
            {
                return _selectedFIAccountFilter;
            }
            set
            {
                if (value != _selectedFIAccountFilter)
                {
                    _selectedFIAccountFilter = value;
                    this.NotifyPropertyChanged("SelectedFIAccountFilter");
                    this.NotifyPropertyChanged("RulesListView");
                    this.RulesListView.Refresh();
                }
            }
        }
        #endregion
        #endregion

        #region Interfaces
        /// <summary>
        /// Returns true while fewer than 10 description conditions exist: 9 gives true, 10 gives
        /// false. It reads CurrentRuleModel without a null check.
        /// </summary>
        public bool DisablePlusButton
        {
            get
            {
                if(CurrentRuleModel.DescriptionConditionList.Count >= 10)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Returns true while fewer than two actions exist: 1 gives true, 2 gives false.
        /// </summary>
        public bool DisableActionPlusButton
        {
            get
            {
                if (CurrentRuleModel.ActionList.Count >= 2)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This property and the ones below return the command fields built in the constructor, for
        /// XAML binding.
        /// </summary>
        public ICommand LaunchAddConditionCommand
        {
            get
            {
                return this.ILaunchAddConditionCommand;
            }
        }

        public ICommand LaunchAutoCreateRuleCommand
        {
            get
            {
                return this.ILaunchAutoCreateRuleCommand;
            }
        }

        public ICommand LaunchDoNotCreateRuleCommand
        {
            get
            {
                return this.ILaunchDoNotCreateRuleCommand;
            }
        }

        public ICommand LaunchRemoveConditionCommand
        {
            get
            {
                return this.ILaunchRemoveConditionCommand;
            }
        }
        
        public ICommand LaunchAddRuleCommand
        {
            get
            {
                return this.ILaunchAddRuleCommand;
            }
        }

        public ICommand LaunchEditRuleCommand
        {
            get
            {
                return this.ILaunchEditRuleCommand;
            }
        }

        public ICommand LaunchDeleteRuleCommand
        {
            get
            {
                return this.ILaunchDeleteRuleCommand;
            }
        }

        public ICommand LaunchSaveRuleCommand
        {
            get
            {
                return this.ILaunchSaveRuleCommand;
            }
        }

        public ICommand LaunchCancelRuleCommand
        {
            get
            {
                return this.ILaunchCancelRuleCommand;
            }
        }

        ObservableCollection<FIAccount> _fiAccountsOptions;
        /// <summary>
        /// The setter raises a notice only when a different collection is assigned.
        /// PopulateFilterOptions writes the field directly and raises none.
        /// </summary>
        public ObservableCollection<FIAccount> FIAccountOptions
        {
            get
            {
                return _fiAccountsOptions;
            }
            set
            {
                if (_fiAccountsOptions != value)
                {
                    _fiAccountsOptions = value;
                    this.NotifyPropertyChanged("FIAccountOptions");
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Rebuilds the options as "all accounts", then "none", then each account in input order.
        /// The constructor relies on "all accounts" being at index 0. fiAccountList must not be
        /// null, since foreach over null throws.
        /// </summary>
        public void PopulateFilterOptions(IEnumerable<FIAccount> fiAccountList)
        {
            _fiAccountsOptions = new ObservableCollection<FIAccount>();
            // The two fixed entries get an empty second argument. RuleListFilter tells them apart
            // by display text only.
            _fiAccountsOptions.Add(new FIAccount(DisplayStringResources.RuleList_FIAccountFilterAllAccounts, ""));
            _fiAccountsOptions.Add(new FIAccount(DisplayStringResources.RuleList_FIAccountFilterNone, ""));
            foreach (FIAccount account in fiAccountList)
            {
                _fiAccountsOptions.Add(account);
            }
        }
        #endregion

        #region Public labels

        public string RuleListRulesForLabel
        {
            get
            {
                return DisplayStringResources.RuleList_RuleForAccountLabel;
            }
        }

        public string RuleListSplitButtonCaption
        {
            get
            {
                return DisplayStringResources.RuleList_SplitButtonCaption;
            }
        }
        #endregion

        /// <summary>
        /// The listed rule that the current edit or delete started from. The edit-save duplicate
        /// check excludes it by reference.
        /// </summary>
        RuleModel _previousRuleModel;
        FIAccount _selectedFIAccountFilter;

        #region Methods
        /// <summary>
        /// Calls DoCloseQBForm on the existing proxy, creating one first if none exists. Errors are
        /// logged and not rethrown.
        /// </summary>
        public void CloseRulesWindow()
        {
            try
            {
                if (null == ProxyToQb)
                {
                    ProxyToQb = new ProxyQBOLB();
                }

                ProxyToQb.DoCloseQBForm();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception ocurred while closing rules window:" + ex);
            }
        }
        #endregion

        #region public Properties
        /// <summary>
        /// Recomputed from RulesListView.Count after construction, delete and save. A notice is
        /// raised only when the value changes.
        /// </summary>
        public bool IsAnyRuleSelected
        {
            get
            {
                return _isAnyRuleSelected;
            }
            set
            {
                if(_isAnyRuleSelected != value)
                {
                    _isAnyRuleSelected = value;
                    this.NotifyPropertyChanged("IsAnyRuleSelected");
                }
            }
        }
        #endregion
    }
}
