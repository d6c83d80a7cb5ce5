using System.Windows.Controls;

namespace QBMoneyBar.UserControls
{
    /// <summary>
    /// The batch e-mail's customer groups and transactions; its DataContext is the window's.
    /// </summary>
    public partial class SendMassEmail : UserControl
    {
        public SendMassEmail()
        {
            InitializeComponent();
        }
    }
}
