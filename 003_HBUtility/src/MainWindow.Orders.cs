using System;
using System.Linq;
using System.Windows;
using HBServiceEngine;
using IUSIntegrator;
using ManagedCommon.QBEnvironment;

namespace HBUtility
{
    /// <summary>
    /// The host's part for the order dialogs: the checks store's app card with the HomeBase service
    /// manager as its handler, the billing details of a loaded HomeBase service, and the order
    /// dialog with the company's address. The company profile comes from the sample files beside
    /// the exe unless PROFILEINFO_FOLDER names another folder.
    /// </summary>
    public partial class MainWindow
    {
        private QBServiceManager _homeBaseServices;

        // The HomeBase services, loaded once from HomeBase\<Name>\<Name>.dll.
        private QBServiceManager HomeBaseServices
        {
            get
            {
                UseSampleProfile();
                return _homeBaseServices ?? (_homeBaseServices = new QBServiceManager(metaData => { }));
            }
        }

        private static void UseSampleProfile()
        {
            if (Environment.GetEnvironmentVariable("PROFILEINFO_FOLDER") == null)
                Environment.SetEnvironmentVariable("PROFILEINFO_FOLDER", AppDomain.CurrentDomain.BaseDirectory);
        }

        // The store's app card, at the store that the OrderChecks setting names, as 010 opens it.
        private void AppCard_Click(object sender, RoutedEventArgs e)
        {
            string url = "https://checks-store.example/home20";
            QBEnvironment environment = QBEnvironment.CreateQBEnvironment();
            if (environment != null && !string.IsNullOrEmpty(environment.ReadBaseURLForKey("OrderChecks")))
                url = environment.ReadBaseURLForKey("OrderChecks") + "/redirect/redirect.asp?src=home20";
            HBUtil.ShowAppCard(url, HomeBaseServices);
        }

        // The billing details of the first card that the loaded services list.
        private void BillingDetails_Click(object sender, RoutedEventArgs e)
        {
            srvMetaData card = HomeBaseServices.GetServiceMetaData().FirstOrDefault();
            if (card.serviceID == null)
            {
                MessageBox.Show(this, "No HomeBase service is loaded.", Title);
                return;
            }
            HBUtil.ShowBillingDetails(HomeBaseServices.GetServiceRef(card.serviceID, card.subTypeID), card.subTypeID);
        }

        private void OrderDialog_Click(object sender, RoutedEventArgs e)
        {
            UseSampleProfile();
            IRealm company = IUSIntegratorClass.CreateIUSIntegrator(false).ReadCompanyInfo(false);
            IRLegalAddress legal = company.LegalAddress;
            string address = company.companyDisplayName + Environment.NewLine + legal.address1 + Environment.NewLine +
                             legal.city + ", " + legal.state + " " + legal.Zip;
            new OrderDialog(address, "Order Checks") { Owner = this }.ShowDialog();
        }
    }
}
