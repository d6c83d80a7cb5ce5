using System.Windows;

namespace HBUtility
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	
	public partial class App : Application
	{
    }
}
