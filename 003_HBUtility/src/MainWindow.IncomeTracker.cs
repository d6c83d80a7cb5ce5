using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Linq;
using iAnywhere.Data.SQLAnywhere;
using QBMoneyBar;
using QBMoneyBar.Commands;
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using QBMoneyBar.ViewModel;
using Data = QBMoneyBar.DataAccess.QBMoneyBarEstimateEntityData;

namespace HBUtility
{
    /// <summary>
    /// The "Income Tracker" item: the host's part for 001 QBMoneyBar. It builds the sample company
    /// database that the core stand-in's settings name, shows the panel, and answers its load
    /// requests with the sample transactions and customers beside the exe. A customer's new e-mail
    /// address reaches that customer's transactions, as the core gives it to them.
    /// </summary>
    public partial class MainWindow
    {
        private const string IncomeTrackerDatabase = "IncomeTrackerCompany.db";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void CustomerEmailIdHandler(int customerId, string emailId);

        // The core stand-in's own export: SetEmailIdForCustomer hands each new address to this handler.
        [DllImport("FeaturesBridge.DLL")]
        private static extern void SetEmailIdForCustomerHandler(CustomerEmailIdHandler handler);

        private static readonly CustomerEmailIdHandler SetCustomerEmailId = IncomeTracker_SetCustomerEmailId;

        /// <summary>
        /// The ids of the transactions handed to the panel since it last cleared its list.
        /// </summary>
        private readonly HashSet<string> _incomeTrackerLoaded = new HashSet<string>();

        private void IncomeTracker_Click(object sender, RoutedEventArgs e)
        {
            BuildIncomeTrackerDatabase();
            Data.Instance.AllTransactionLoadCommand -= IncomeTracker_LoadTransactions;
            Data.Instance.AllTransactionLoadCommand += IncomeTracker_LoadTransactions;
            Data.Instance.AllCustomerLoadCommand -= IncomeTracker_LoadCustomers;
            Data.Instance.AllCustomerLoadCommand += IncomeTracker_LoadCustomers;
            Data.Instance.MoneyBarCloseCommand -= IncomeTracker_Closed;
            Data.Instance.MoneyBarCloseCommand += IncomeTracker_Closed;
            QBMoneyBarEmailCViewModel.Instance.QBMoneyBarEmailCCommandExecuted -= IncomeTracker_SendEmail;
            QBMoneyBarEmailCViewModel.Instance.QBMoneyBarEmailCCommandExecuted += IncomeTracker_SendEmail;
            SetEmailIdForCustomerHandler(SetCustomerEmailId);
            contentArea.Navigate(new QBMoneyBarView());
        }

        /// <summary>
        /// The company database in the working folder, made afresh from the schema and the sample
        /// rows, so that their dates stay relative to today.
        /// </summary>
        private static void BuildIncomeTrackerDatabase()
        {
            File.Delete(IncomeTrackerDatabase);
            using (SAConnection connection = new SAConnection("DBF=" + IncomeTrackerDatabase))
            using (SACommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(BesideExe("CompanySchema.sql")) + File.ReadAllText(BesideExe("IncomeTrackerCompany.sql"));
                command.ExecuteNonQuery();
            }
        }

        private static string BesideExe(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// Hands over, at once, the sample transactions of the asked type (all types when none is
        /// asked) that the panel does not hold yet.
        /// </summary>
        private void IncomeTracker_LoadTransactions(object sender, QBMoneyBarAllTransactionLoadCmdArgs args)
        {
            XElement transactions = XElement.Load(BesideExe("IncomeTrackerTransactions.xml"));
            XElement toLoad = new XElement("AllTxnList", transactions.Elements("QBAllTxnData").Where(transaction =>
                (string.IsNullOrEmpty(args._entityType) || (string)transaction.Element("QBTransactionView") == args._entityType) &&
                _incomeTrackerLoaded.Add((string)transaction.Element("TransactionId"))));
            QBMoneyBarViewModal.Instance.MoneyBarXML = toLoad.ToString();
            args.moreToLoad = false;
        }

        /// <summary>
        /// The panel empties its transactions before it asks for the customers.
        /// </summary>
        private void IncomeTracker_LoadCustomers(object sender, EventArgs e)
        {
            _incomeTrackerLoaded.Clear();
            QBMoneyBarViewModal.Instance.AllCustomerNameXML = File.ReadAllText(BesideExe("IncomeTrackerCustomers.xml"));
        }

        /// <summary>
        /// The customer (by its RecNum in the customers the panel holds) gets the address on the
        /// transactions that the panel holds, and each goes back to the panel as a changed transaction.
        /// </summary>
        private static void IncomeTracker_SetCustomerEmailId(int customerId, string emailId)
        {
            string customer = QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList
                .Where(c => c.RecNum == customerId).Select(c => c.CustomerFullName).FirstOrDefault();
            foreach (QBAllIncomeTransactionEntity transaction in QBMoneyBarDataRepository.Instance.QBAllIncomeTransactionEntityList.Where(t => t.Name == customer).ToList())
            {
                transaction.Email = emailId;
                Data.Instance.UpdateTxnEntity(transaction);
            }
        }

        private void IncomeTracker_Closed(object sender, EventArgs e)
        {
            _incomeTrackerLoaded.Clear();
        }

        /// <summary>
        /// Sending the batch e-mail is the core's work: this stand-in shows each e-mail it is given.
        /// </summary>
        private void IncomeTracker_SendEmail(object sender, EmailCCommandsEventArgs e)
        {
            EmailCGroupInfo group = (EmailCGroupInfo)sender;
            MessageBox.Show(this, QBMoneyBarEmailCViewModel.Instance.XMLForTransactionsToBeEmailed(group.EmailGroupNumber), "E-mail to " + group.Name);
        }
    }
}
