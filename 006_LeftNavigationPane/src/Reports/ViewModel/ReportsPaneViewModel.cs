/*
 * Backs the favourite-reports pane of the left navigation. It supplies the pane's name, icon,
 * captions and one command, and passes every action to a ProxyToQb instance that it creates
 * itself. The constructor picks the pane name by country, and Initialize asks the proxy to load
 * the favourite reports. The command either opens the report navigator or starts the
 * add-favourites flow, depending on its parameter. The caption properties query the proxy's locale
 * on every read and fall back to a default spelling if that call throws.
 */
using System;
using System.Windows.Input;
using LeftNavigationPane.Reports.Model;
using LeftNavigationPane.LeftPaneCommon.ViewModel;
using System.Windows;
using ManagedCommon.Commands;
using LeftNavigationPane.LeftPaneCommon.View;
using ManagedCommon.Utils;
using System.ComponentModel;
using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.Reports.ViewModel
{
    public class ReportsPaneViewModel : PaneItemViewModel
    {
        private ProxyToQb proxyToQb;
        private ReportsPaneModel _model;
        private ICommand _launchCustomizeReportsPane;

        public ReportsPaneViewModel(ReportsPaneModel model)
            : base()
        {
            // The command is created before the proxy exists, but its handler touches proxyToQb
            // only when it is executed.
            _launchCustomizeReportsPane = new DelegateCommand<object>(OnExecuteQbCommand);
            Model = model;
            ItemImage = "/LeftNavigationPane;component/LeftPaneCommon/Resources/Images/leftnav_reports_16.png";
            proxyToQb = new ProxyToQb();
            // When IsCountryCAUK returns true, the name uses the "Favourite" spelling; otherwise
            // it uses "Favorite".
            if (proxyToQb.IsCountryCAUK())
            {
                ItemName = "Run Favourite Reports";
            }
            else
            {
                ItemName = "Run Favorite Reports";
            }
        }

        public ReportsPaneModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        public override void Initialize()
        {
            proxyToQb.LoadFavoriteReports();
        }

        public string LinkText
        {
            get
            {
                try
                {
                    // Only a locale of 2 gives "Customise". Any other value, or an exception from
                    // GetLocale, gives "Customize".
                    if (proxyToQb.GetLocale() == 2)
                        return "Customise Reports";
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("GetLocale Error: " + ex.StackTrace);
                }
                
                return "Customize Reports";
            }
        }

        public string BindImage
        {
            get
            {
                // The result is the pack URI
                // "/LeftNavigationPane;component/QBShortCuts/Resources/Images/icbdomain_reports.png",
                // so the image is taken from the shortcuts resources.
                string strAbsoluteImagePath = "/LeftNavigationPane;component/QBShortCuts/Resources/Images/";
                return string.Format("{0}{1}", strAbsoluteImagePath, "icbdomain_reports.png");
            }
        }

        public string ReportCentreText
        {
            get
            {
                try
                {
                    // Only a locale of 0 gives "Report Center". Any other value, or an exception,
                    // gives "Report Centre".
                    if (proxyToQb.GetLocale() == 0)
                        return "Report Center";
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("GetLocale Error: " + ex.StackTrace);
                }
                return "Report Centre";
            }
        }

        public ICommand LaunchCustomizeReportsPane
        {
            get
            {
                return _launchCustomizeReportsPane;
            }
        }

        private void OnExecuteQbCommand(object data)
        {
            // A null parameter becomes the empty string, so the Equals call below cannot throw.
            string strReportCommand = string.Empty;
            if (data != null)
            {
                strReportCommand = data.ToString();
            }

            // The match is exact and case-sensitive. Any other parameter, null included, starts
            // the add-favourites flow instead.
            if (strReportCommand.Equals("ReportCenter"))
            {
               proxyToQb.ExecQBCommand("qbw:ReportNavigator");
            }
            else
            {
                proxyToQb.LaunchAddFavoriteReports();
            }
        }

        public override void Cleanup()
        {
        }

        void LoadReports_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception raised while tracing is swallowed.
            try
            {
                TraceMessage.Info("LoadReports_DoWork Initialize Begins ...");
            }
            catch (Exception)
            {
            }
        }

        void LoadReports_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

            }
            finally
            {
                // Placed in finally so that both handlers are handed to the base class's
                // ReleaseAsync even if the try body throws.
                ReleaseAsync(LoadReports_DoWork, LoadReports_RunWorkerCompleted);
            }
        }
    }
}
