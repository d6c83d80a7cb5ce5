/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined layout through
 * InitializeComponent; the entitlement service hands out a new instance as its buy page.
 */
namespace HBAttachServices
{
    using Microsoft.Win32;
    using QBEntitlementService;
    using System.Windows;
    using System.Windows.Controls;
    using HBServiceEngine;
    using ManagedCommon.Utils.Tracing;

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is UI Layer and can have many references to other Modules such as AC, RE")]
    public partial class ServiceUserControl : UserControl
    {
        public ServiceUserControl()
        {
            InitializeComponent();
        }
    }
}
