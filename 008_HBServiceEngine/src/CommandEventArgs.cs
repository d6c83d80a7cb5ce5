/*
 * Shared types: an empty command event args class and its handler delegate; a priority enum in
 * which APP_HIGH=0, APP_MEDIUM=1, APP_LOW=2, ADDITIONAL_SERVICES=3, with HIGH and LOW as aliases
 * of 0 and 2; and srvMetaData, the per-service record that services report.
 */
using System.Windows;

namespace HBServiceEngine
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs args);

    public class CommandEventArgs : System.EventArgs
    {
    }

    public enum APP_PRIORITY
    {
        APP_HIGH,
        APP_MEDIUM,
        APP_LOW,
        ADDITIONAL_SERVICES,
        HIGH = APP_HIGH,
        LOW = APP_LOW
    }

    public struct srvMetaData
    {
        public string serviceID;
        public string subTypeID;
        public string srvIcon;
        public string srvText4Image;
        public string srvTextunderImage;
        public bool isSubscribed;
        public bool isBtnDisabled;
        public APP_PRIORITY priority;
        public string EntitlementLinkId;
    }
}
