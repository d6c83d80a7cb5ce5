using System.Collections.Generic;
using ManagedCommon.Utils;

namespace LeftNavigationPane.Reports.Model
{
    /// <summary>
    /// The favourite reports, which the core hands in after LoadFavoriteReports. The list shown
    /// changes only when the core confirms its edits.
    /// </summary>
    public class ReportsPaneModel : IReportsPaneOperations
    {
        private readonly List<ReportItem> _staged = new List<ReportItem>();

        public ReportsPaneModel()
        {
            Reports = new ObservableCollectionEx<ReportItem>();
        }

        public ObservableCollectionEx<ReportItem> Reports { get; private set; }

        public void RemoveAll()
        {
            _staged.Clear();
        }

        public void Add(ReportItem item)
        {
            _staged.Add(item);
        }

        public void ChangeConfirmed()
        {
            Reports.Clear();
            _staged.ForEach(Reports.Add);
        }

        public void ChangeCancelled()
        {
            _staged.Clear();
            _staged.AddRange(Reports);
        }
    }
}
