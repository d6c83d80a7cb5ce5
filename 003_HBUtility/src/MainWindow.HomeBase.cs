using System.IO;
using System.Windows;
using HBUI.View;
using HBUI.ViewModel;
using LeftNavigationPane.Utils;
using Microsoft.VisualBasic;

namespace HBUtility
{
    /// <summary>
    /// The core's part for HomeBase and the IPP app commands.
    /// </summary>
    public partial class MainWindow
    {
        private const string IPPAppAccessLink = "qbw:ippappaccess?";

        /// <summary>
        /// Hands HomeBase the company information (CompanyInfo.xml beside the exe), then shows it.
        /// </summary>
        private void HomeBase_Click(object sender, RoutedEventArgs e)
        {
            HandHomeBaseTheCompanyInfo();
            HomeBaseView homeBase = new HomeBaseView();
            homeBase.Owner = this;
            homeBase.Show();
        }

        /// <summary>
        /// Hands HomeBase the company information as the Home Base item does, then shows the company
        /// information form in the content area.
        /// </summary>
        private void CompanyInformation_Click(object sender, RoutedEventArgs e)
        {
            HandHomeBaseTheCompanyInfo();
            contentArea.Navigate(new CompanyInfoEditUC());
        }

        private static void HandHomeBaseTheCompanyInfo()
        {
            HomeBaseViewModel.Instance.SetCompanyInfo(File.ReadAllText(BesideExe("CompanyInfo.xml")));
        }

        /// <summary>
        /// Runs a qbw:ippappaccess link's parameters that the user types, as the core does for the link.
        /// </summary>
        private void IPPAppCommand_Click(object sender, RoutedEventArgs e)
        {
            string command = Interaction.InputBox("The parameters of a qbw:ippappaccess link:", "IPP app command",
                                                  "context=AppCenter&urllaunchtype=INTERNAL_BROWSER&forceauth=true");
            if (command.StartsWith(IPPAppAccessLink))
                command = command.Substring(IPPAppAccessLink.Length);
            if (command.Length == 0)
                return;
            // The login context that the command's states run in, which the product makes at its start.
            HomeBaseViewModel loginContext = HomeBaseViewModel.Instance;
            IPPCommandHelper.InvokeIPPAppCommandHandler(command);
        }
    }
}
