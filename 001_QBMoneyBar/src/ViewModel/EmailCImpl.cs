using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using QBMoneyBar.Commands;
using QBMoneyBar.Items;
using QBMoneyBar.Model;
using WpfQBMailEdit;

namespace QBMoneyBar.ViewModel
{
    /// <summary>
    /// Makes the batch e-mail groups, one per call, from the core's e-mail details in turn and the
    /// customer's selected transactions.
    /// </summary>
    internal class EmailCGroupInfoAddImpl
    {
        private int _next;

        /// <summary>
        /// The group's number is the customer's record number. Its transactions take their
        /// attachment names in order from the details' attachment list (separated by ";").
        /// </summary>
        public void AddEmailItem()
        {
            QBMoneyBarEmailCViewModel viewModel = QBMoneyBarEmailCViewModel.Instance;
            List<EmailCInfo> items = EmailItemsImpl.GetEmailItems();
            if (_next >= items.Count)
            {
                return;
            }
            EmailCInfo info = items[_next++];
            QBAllCustomerNameEntity customer = QBMoneyBarDataRepository.Instance.QBAllCustomerNameEntityList
                .FirstOrDefault(entity => entity.CustomerFullName == info.Name);
            EmailCGroupInfo group = new EmailCGroupInfo(info, customer == null ? 0 : customer.RecNum);

            List<QBAllIncomeTransactionEntity> transactions;
            if (info.Name != null && viewModel.CustomerTransactionIdsMap.TryGetValue(info.Name, out transactions))
            {
                string[] attachments = (info.AttachmentList ?? string.Empty).Split(';');
                for (int index = 0; index < transactions.Count; index++)
                {
                    QBAllIncomeTransactionEntity transaction = transactions[index];
                    group.AddTransactionItem(group, transaction.TransId.ToString(), transaction.Name, transaction.Type,
                        transaction.Num, transaction.Date, transaction.AmountDue, transaction.Aging,
                        index < attachments.Length ? attachments[index] : string.Empty);
                    group.UpdateMinMaxTotal(transaction.Date, transaction.AmountDue, transaction.Aging, transaction.Num);
                }
            }

            viewModel.RegisterForEmailGroupInfoNotifications(group);
            viewModel.AddEmailCGroupInfoToCollection(group);
            viewModel.UpdateCounter(group);
            if (_next == items.Count)
            {
                viewModel.FinishedDataLoading();
            }
        }
    }

    internal static class EmailItemsImpl
    {
        public static List<EmailCInfo> GetEmailItems()
        {
            return QBMoneyBarEmailCModelXML.Instance.EmailItems;
        }
    }

    /// <summary>
    /// Makes a group the one shown in the mail editor: the editor's text goes back to the group it
    /// showed, and the new group's to the editor.
    /// </summary>
    internal static class ActiveItemChangeImpl
    {
        public static void HandleActiveItemChange(ref EmailCGroupInfo current, EmailCGroupInfo newItem)
        {
            if (current != null)
            {
                QBMoneyBarEmailCViewModel.Instance.GetEmailSettingsFromEditor(QBMailEdit.msg);
                current.EmailGroupSelected = false;
            }
            current = newItem;
            if (current != null)
            {
                current.EmailGroupSelected = true;
                QBMoneyBarEmailCViewModel.Instance.SetEmailSettingsIntoEditor(QBMailEdit.msg);
            }
        }
    }

    /// <summary>
    /// Once the groups are in, the first one is shown.
    /// </summary>
    internal static class DataLoadFinishedImpl
    {
        public static void DataLoadFinished()
        {
            QBMoneyBarEmailCViewModel viewModel = QBMoneyBarEmailCViewModel.Instance;
            viewModel.EmailGroupItemSelected = viewModel.EmailCGroupInfoCollectionView.Cast<EmailCGroupInfo>().FirstOrDefault();
        }
    }

    /// <summary>
    /// Orders the groups by customer name, lowest number, earliest date or total amount.
    /// </summary>
    internal static class SortEmailCGroupInfoImpl
    {
        public static void Sort(CollectionView cv, string criteria, bool ascending)
        {
            ((ListCollectionView)cv).CustomSort = new GroupComparer(criteria, ascending);
        }

        private class GroupComparer : IComparer
        {
            private readonly string _criteria;
            private readonly int _direction;

            public GroupComparer(string criteria, bool ascending)
            {
                _criteria = criteria;
                _direction = ascending ? 1 : -1;
            }

            public int Compare(object x, object y)
            {
                EmailCGroupInfo first = (EmailCGroupInfo)x;
                EmailCGroupInfo second = (EmailCGroupInfo)y;
                switch (_criteria)
                {
                    case "Name": return _direction * string.Compare(first.Name, second.Name);
                    case "Num": return _direction * first.MinNumAsInt.CompareTo(second.MinNumAsInt);
                    case "Date": return _direction * first.MinCreateDateAsDate.CompareTo(second.MinCreateDateAsDate);
                    default: return _direction * first.TotalAmountAsDecimal.CompareTo(second.TotalAmountAsDecimal);
                }
            }
        }
    }

    /// <summary>
    /// Orders each group's transactions by amount, or by date.
    /// </summary>
    internal static class SortEmailCGroupInfoTransactionsImpl
    {
        public static void Sort(CollectionView cv, string criteria, bool ascending)
        {
            foreach (EmailCGroupInfo group in cv)
            {
                if (criteria == "Date")
                {
                    group.SortTransactionItemCollectionOnCreateDate(ascending);
                }
                else
                {
                    group.SortTransactionItemCollectionOnBalance(ascending);
                }
            }
        }
    }

    /// <summary>
    /// A change to a group's chosen transactions changes the counts.
    /// </summary>
    internal static class EmailCGroupInfoPropertyChangeImpl
    {
        public static void EmailCGroupInfoPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GroupTransactionsChanged")
            {
                QBMoneyBarEmailCViewModel.Instance.UpdateCounters();
            }
        }
    }

    /// <summary>
    /// Hands each group with transactions to send to the host, which sends it (its
    /// DelimitedStringForEmail), through QBMoneyBarEmailCCommandExecuted; the editor's text goes
    /// back to its group first.
    /// </summary>
    internal static class EmailCSendingImpl
    {
        public static void Send()
        {
            QBMoneyBarEmailCViewModel viewModel = QBMoneyBarEmailCViewModel.Instance;
            if (viewModel.EmailGroupItemSelected != null)
            {
                viewModel.GetEmailSettingsFromEditor(QBMailEdit.msg);
            }
            foreach (EmailCGroupInfo group in viewModel.EmailCGroupInfoCollection.Where(group => group.TransactionsToSend > 0).ToList())
            {
                viewModel.RaiseCommandExecuted(group, CommandKind.ExecuteQBCommand);
            }
        }
    }
}
