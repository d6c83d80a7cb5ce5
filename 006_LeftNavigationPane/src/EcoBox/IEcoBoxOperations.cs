/*
 * Declares how an EcoBox starts online or offline, runs commands and reports offline status.
 */
namespace LeftNavigationPane.EcoBox
{
    public interface IEcoBoxOperations
    {
        bool InitializeOnline(string url);
        void InitializeOffline(string htmlContent);
        void OnExecuteQbCommand(object data);
        bool GetOfflineStatus();
        void ShowDefaultEcobox();
    }
}
