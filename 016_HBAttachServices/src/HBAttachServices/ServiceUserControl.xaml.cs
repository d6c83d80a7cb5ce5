/*
 * Code-behind for a WPF user control that loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace HBAttachServices
{
   
  
    public partial class ServiceUserControl : UserControl
    {
        public ServiceUserControl()
        {
            InitializeComponent();
        }
    }
}
