/*
 * Static helpers that open modal windows. One shows an AppCard for a URL and handler. The other
 * puts a service-supplied buy control in a BillingDetails dialog and returns its result.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using HBServiceEngine;
using System.Windows.Interop;
namespace HBUtility
{
    public class HBUtil
    {
        public static bool ShowAppCard(string sURL, IAppCardHandler appcardHandler)
        {
            AppCard ac = new AppCard(sURL, appcardHandler);
            ac.ShowDialog();
            // Always returns true, whatever the card dialog ends with.
            return true;
        }

        public static bool ShowBillingDetails(IQBService qbsrv, string subtypeId)
        {
            bool bRet = false;

            UserControl uc = qbsrv.GetBuyUserControl(subtypeId);
            BillingDetails b = new BillingDetails(uc, null);
            Nullable<bool> result = b.ShowDialog();

            // A result without a value counts as false, so only an explicit true is returned.
            if (result.HasValue)
                bRet = result.Value;

            return bRet;
        }
    }
}
