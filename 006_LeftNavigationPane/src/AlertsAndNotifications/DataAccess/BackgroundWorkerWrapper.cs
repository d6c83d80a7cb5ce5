/*
 * Computes one reminder count on a background thread and hands the result to a native callback.
 * The caller passes the reminder preference XML to InitializeInterface, which also creates the
 * DBInterface, and then calls StartWork. DoWork connects and counts; RunWorkerCompleted passes the
 * count to DelayUpdateReminder and then disposes the wrapper, which releases both the worker and
 * the database connection. After a run, InitializeInterface must be called again before StartWork
 * can count again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.AlertsAndNotifications.DataAccess
{
    class BackgroundWorkerWrapper : IDisposable
    {
        private BackgroundWorker _entityDataWorker;
        private DBInterface _dBInterface;
        private String _reminderXmlString;

        /// <summary>
        /// Native export that receives the finished reminder count.
        /// </summary>
        [DllImport("FeaturesBridge.DLL")]
        public static extern void DelayUpdateReminder(int count);

        public BackgroundWorkerWrapper()
        {
            InitializeBackGroundWorkerThread();
        }
      
        public void InitializeBackGroundWorkerThread()
        {
            this._entityDataWorker = new BackgroundWorker();
            this._entityDataWorker.WorkerSupportsCancellation = true;
            this._entityDataWorker.DoWork += new DoWorkEventHandler(_entityDataWorker_DoWork);
            this._entityDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_entityDataWorker_RunWorkerCompleted);
        }
      
        /// <summary>
        /// The XML is replaced on every call, but an existing DBInterface is kept.
        /// </summary>
        public void InitializeInterface(String xmlReminderPref)
        {
            _reminderXmlString = xmlReminderPref;
            if (this._dBInterface == null)
            {
                this._dBInterface = new DBInterface();
            }
        }
              
        public Boolean IsWorkerThreadBusy()
        {
            return (this._entityDataWorker != null && this._entityDataWorker.IsBusy);
        }

        public void StartWork()
        {
            if (this._entityDataWorker == null)
            {
                InitializeBackGroundWorkerThread();
            }

            // A call made while a run is in progress is ignored, because RunWorkerAsync throws on
            // a busy worker.
            if (!this._entityDataWorker.IsBusy)
            {
                this._entityDataWorker.RunWorkerAsync();
            }
        }

        public void StopWork()
        {
            if (this._entityDataWorker != null && this._entityDataWorker.IsBusy)
            {
                this._entityDataWorker.CancelAsync();
            }
        }
        
        private void _entityDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a thread-pool thread and relies on InitializeInterface having created
            // _dBInterface first.
            Boolean isConnected = this._dBInterface.InitializeDBInterface();

            if (isConnected)
            {
                int currentCount = _dBInterface.CountReminderTxList(_reminderXmlString);
                // The count reaches RunWorkerCompleted as a string and is parsed back there.
                e.Result = currentCount.ToString();
            }
            else
            {
                throw new DataException("Failed to InitializeDBInterface. Connection couldn't be created");
            }
        }
      
        private void _entityDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // If DoWork threw, reading e.Result rethrows that error wrapped in a
                // TargetInvocationException. The catch below logs it, and DelayUpdateReminder is
                // skipped.
                if (!(e.Result is SystemException))
                {
                    string count = e.Result as String;
                    DelayUpdateReminder(Convert.ToInt32(count));
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error in RunWorkerCompleted " + ex.ToString());
            }
            finally
            {
                // Disposal sits in finally, so the connection is released whether the callback ran
                // or failed.
                this.Dispose();
            }
        }

        public void Dispose()
        {
            if (this._entityDataWorker != null)
            {
                this._entityDataWorker.Dispose();
                this._entityDataWorker = null;
            }

            if (this._dBInterface != null)
            {
                this._dBInterface.ReleaseDBInterface();
                this._dBInterface = null;
            }
        }
    }
}
