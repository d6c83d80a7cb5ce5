namespace LeftNavigationPane.Reports.Model
{
    /// <summary>
    /// Declares reports pane clearing, ReportItem adding, and change confirmation or cancellation.
    /// </summary>
    public interface IReportsPaneOperations
    {
        void RemoveAll();
        void Add(ReportItem item);
        void ChangeConfirmed();
        void ChangeCancelled();
    }
}
