using System;
using System.ComponentModel;
using System.Data;
using iAnywhere.Data.SQLAnywhere;
using ManagedCommon.Utils.Tracing;
using QBMoneyBar.Model;
using QBMoneyBar.Utils;

namespace QBMoneyBar.DataAccess
{
    /// <summary>
    /// Works out the five block totals off the UI thread, each from its SqlQueries query over the
    /// company database.
    /// </summary>
    public class BackgroundWorkerWrapper
    {
        private BackgroundWorker _blockTotalsWorker;

        public void InitializeInterface()
        {
            if (_blockTotalsWorker == null)
            {
                _blockTotalsWorker = new BackgroundWorker();
                _blockTotalsWorker.WorkerSupportsCancellation = true;
                _blockTotalsWorker.DoWork += BlockTotalsWorker_DoWork;
            }
        }

        /// <summary>
        /// A start while the totals are being worked out is ignored.
        /// </summary>
        public void StartWork()
        {
            if (!_blockTotalsWorker.IsBusy)
            {
                _blockTotalsWorker.RunWorkerAsync();
            }
        }

        public void StopWork()
        {
            if (_blockTotalsWorker != null && _blockTotalsWorker.IsBusy)
            {
                _blockTotalsWorker.CancelAsync();
            }
        }

        private void BlockTotalsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Action[] blocks =
            {
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberEstimates,
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberSalesOrders,
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberInvoices,
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberOverdueinvoices,
                QBMoneyBarDataRepository.Instance.calculateAmountandNumberPaidBlock,
            };
            foreach (Action block in blocks)
            {
                if (_blockTotalsWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                block();
            }
        }
    }

    /// <summary>
    /// Runs one block query over the company database whose connection string the core gives.
    /// </summary>
    internal static class BlockTotalQuery
    {
        /// <summary>
        /// The count and amount of the query's one row; false, with both 0, when the database
        /// cannot be read. A NULL amount (no matching line) reads as 0.
        /// </summary>
        public static bool Run(string query, out int count, out decimal amount)
        {
            count = 0;
            amount = 0;
            try
            {
                using (SAConnection connection = new SAConnection(FEATURESBRIDGE.GetDBConnectionString() + ";Pooling=false"))
                {
                    connection.Open();
                    using (SACommand command = connection.CreateCommand())
                    {
                        command.CommandText = query;
                        using (IDataReader result = command.ExecuteReader(CommandBehavior.SingleResult))
                        {
                            if (result.Read())
                            {
                                count = result.IsDBNull(0) ? 0 : Convert.ToInt32(result[0]);
                                amount = result.IsDBNull(1) ? 0 : Convert.ToDecimal(result[1]);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBMoneyBar could not read a block total: " + ex.Message);
                return false;
            }
        }
    }
}
