/*
 * Base class that tells listeners, such as data bindings, which property changed; derived classes
 * call NotifyPropertyChanged with the property's name.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows;
using System.Windows.Resources;


namespace QBMoneyBar.Items
{
	public class EmailBaseItem : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void NotifyPropertyChanged(string propName)
		{
			// With no handler attached, the null check makes the call do nothing.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}
	}
}
