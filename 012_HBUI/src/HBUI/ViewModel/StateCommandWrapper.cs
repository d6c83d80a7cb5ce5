/*
 * Exposes sign-out, account settings and sync-now commands, plus display values for the signed-in
 * user, for binding. Each command forwards to the state object given at construction, but only
 * when its CurrentState is SignIn or StrongHint. It casts the object to the matching state class
 * before forwarding. Display values are read from QIMWrapper at construction and again in
 * refreshSignedInUserName. Each setter raises PropertyChanged only when the value changes.
 */
using System;
using System.Windows.Input;
using ManagedCommon.Commands;
using ManagedCommon.Utils.Tracing;
using LeftNavigationPane.MyApplications.ViewModel;
using HBUI.Utils;
using LeftNavigationPane.MyApplications.Model;
using ManagedCommon.BusienssObjects;

namespace HBUI.ViewModel
{
    public class StateCommandWrapper : BusinessBase
    {
        /// <summary>
        /// Fixed at construction; each command reads its CurrentState at execution time, not when
        /// the command was built.
        /// </summary>
        public LoginState _stateVal;
        
        //HomeBase Commands
        protected ICommand _signOutCommand;
        protected ICommand _accountSettingsCommand;
        protected ICommand _syncNowCommand;

        private string _lastSyncTime;
        private string _signedInName;
        /// <summary>
        /// Starts true until the constructor reads the real value.
        /// </summary>
        private bool _isAdminUser = true;
        private string _userName = string.Empty; 

        public StateCommandWrapper(LoginState state)
        {
            _stateVal = state;
            _signOutCommand = new DelegateCommand<object>(OnHBSignOutCommandExecuted);
            _accountSettingsCommand = new DelegateCommand<object>(OnHBAccountSettingsCommandExecuted);
            _syncNowCommand = new DelegateCommand<object>(OnHBSyncNowCommandExecuted);

            HBSignedInName = QIMWrapper.GetSignedInUserName();
            LastSyncTime = QIMWrapper.GetLastSyncTime();
            IsAdminUser = QIMWrapper.IsAdminUser();
            UserName = GetUserName();
        }

        /// <summary>
        /// Re-reads all four values from QIMWrapper. Only those that differ from the current ones
        /// raise a notification.
        /// </summary>
        public void refreshSignedInUserName()
        {
            HBSignedInName = QIMWrapper.GetSignedInUserName();
            IsAdminUser = QIMWrapper.IsAdminUser();
            UserName = GetUserName();
            LastSyncTime = QIMWrapper.GetLastSyncTime();
        }

        /// <summary>
        /// Returns empty when both names are empty, otherwise "Welcome, First Last!". With only a
        /// first name "A", the result is "Welcome, A !".
        /// </summary>
        private String GetUserName()
        {
            String strName = string.Empty;
            String strFName = QIMWrapper.GetUserFirstName();
            String strLName = QIMWrapper.GetUserLastName();
            if (!string.IsNullOrEmpty(strFName) || !string.IsNullOrEmpty(strLName))
            {
                // Calls QIMWrapper again for both names instead of using the values read above.
                strName = "Welcome, " + QIMWrapper.GetUserFirstName() + " " + QIMWrapper.GetUserLastName() + "!";
            }
            return strName;
        }

        /// <summary>
        /// Compares the cached name with the current one by ordinal, case-sensitive string
        /// equality, so any spelling or case change counts as a different user.
        /// </summary>
        public bool IsDifferentUser()
        {
            if (HBSignedInName  != QIMWrapper.GetSignedInUserName())
            {
                return true;
            }
            return false;
        }
        
        public bool IsAdminUser
        {
            get
            {
                return _isAdminUser;
            }
            set
            {
                if (_isAdminUser != value)
                {
                    _isAdminUser = value;
                    NotifyPropertyChanged("IsAdminUser");
                }
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        public ICommand HBSignOutCommand
        {
            get
            {
                return _signOutCommand;
            }
            set
            {
                _signOutCommand = value;
            }
        }

        /// <summary>
        /// The cast assumes a SignIn or StrongHint state object is of the matching class. A failed
        /// cast is caught and logged.
        /// </summary>
        private void OnHBSignOutCommandExecuted(object parameter)
        {
            TraceMessage.Info("OnHBSignOutCommandExecuted Begins ...");
            try
            {
                if (_stateVal.CurrentState == IAMLoginState.SignIn)
                {
                    SignInState signState = (SignInState)_stateVal;
                    signState.OnSignOutCommandExecuted("From HomeBase");
                }
                else if (_stateVal.CurrentState == IAMLoginState.StrongHint)
                {
                    StrongHintState strongState = (StrongHintState)_stateVal;
                    strongState.OnSignOutCommandExecuted("From HomeBase");
                }
                // Recorded for any state, including when no sign-out was forwarded, but skipped if
                // an exception was thrown above.
                ProxyToQB.TrackQBHomeBaseEvents(HomeBaseTrackingCode.QB_HB_SignOut);
            }
            catch(Exception e)
            {
                TraceMessage.Error("Error in OnHBSignOutCommandExecuted " + e.Message);
            }
            TraceMessage.Info("OnHBSignOutCommandExecuted Ends ...");
        }

        public ICommand HBAccountSettingsCommand
        {
            get
            {
                return _accountSettingsCommand;
            }
            set
            {
                _accountSettingsCommand = value;
            }
        }

        /// <summary>
        /// Same dispatch as sign-out, without a tracking event.
        /// </summary>
        private void OnHBAccountSettingsCommandExecuted(object parameter)
        {
            TraceMessage.Info("OnHBAccountSettingsCommandExecuted Begins ...");
            try
            {
                if (_stateVal.CurrentState == IAMLoginState.SignIn)
                {
                    SignInState signState = (SignInState)_stateVal;
                    signState.OnAccountSettingsCommandExecuted("From HomeBase");
                }
                else if (_stateVal.CurrentState == IAMLoginState.StrongHint)
                {
                    StrongHintState strongState = (StrongHintState)_stateVal;
                    strongState.OnAccountSettingsCommandExecuted("From HomeBase");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in OnHBAccountSettingsCommandExecuted " + e.Message);
            }
            TraceMessage.Info("OnHBAccountSettingsCommandExecuted Ends ...");
        }

        public ICommand HBSyncNowCommand
        {
            get
            {
                return _syncNowCommand;
            }
            set
            {
                _syncNowCommand = value;
            }
        }

        /// <summary>
        /// Same dispatch as sign-out, without a tracking event. States other than SignIn and
        /// StrongHint make this a no-op apart from logging.
        /// </summary>
        private void OnHBSyncNowCommandExecuted(object parameter)
        {
            TraceMessage.Info("OnHBSyncNowCommandExecuted Begins ...");
            try
            {
                if (_stateVal.CurrentState == IAMLoginState.SignIn)
                {
                    SignInState signState = (SignInState)_stateVal;
                    signState.OnSyncNowCommandExecuted("From HomeBase");
                }
                else if (_stateVal.CurrentState == IAMLoginState.StrongHint)
                {
                    StrongHintState strongState = (StrongHintState)_stateVal;
                    strongState.OnSyncNowCommandExecuted("From HomeBase");
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("Error in OnHBSyncNowCommandExecuted " + e.Message);
            }
            TraceMessage.Info("OnHBSyncNowCommandExecuted Ends ...");
        }

        /// <summary>
        /// Kept as the string QIMWrapper returns, with no parsing or formatting.
        /// </summary>
        public string LastSyncTime
        {
            get
            {
                return _lastSyncTime;
            }
            set
            {
                if (_lastSyncTime != value)
                {
                    _lastSyncTime = value;
                    NotifyPropertyChanged("LastSyncTime");
                }
            }
        }

        /// <summary>
        /// The cached name that IsDifferentUser compares against; it changes only through the
        /// constructor or refreshSignedInUserName.
        /// </summary>
        public string HBSignedInName
        {
            get
            {
                return _signedInName;
            }
            set
            {
                if (_signedInName != value)
                {
                    _signedInName = value;
                    NotifyPropertyChanged("HBSignedInName");
                }
            }
        }
    }
}
