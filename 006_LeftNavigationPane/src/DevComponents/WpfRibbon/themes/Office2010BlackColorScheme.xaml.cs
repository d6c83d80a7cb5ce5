namespace DevComponents.WpfRibbon.themes
{
    using System.Windows;

    public partial class Office2010BlackColorScheme : ResourceDictionary
    {
    }
}
