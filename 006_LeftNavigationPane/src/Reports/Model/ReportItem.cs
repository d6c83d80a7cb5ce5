namespace LeftNavigationPane.Reports.Model
{
    /// <summary>
    /// A favourite report as the core hands it in: its title and the core command that runs it.
    /// </summary>
    public class ReportItem
    {
        public string Title { get; set; }

        public string QbCommand { get; set; }
    }
}
