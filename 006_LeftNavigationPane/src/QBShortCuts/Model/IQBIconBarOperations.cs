using ManagedCommon.Utils.Tracing;

namespace LeftNavigationPane.QBShortCuts.Model
{
    /// <summary>
    /// Declares icon bar operations: clearing, adding shortcut items, confirming or cancelling
    /// changes, and updating icons.
    /// </summary>
    public interface IQBIconBarOperations
    {
        void RemoveAll();
        void Add(ShortcutItem item);
        void ChangeConfirmed();
        void ChangeCancelled();
        void UpdateIconImage(long iconId, string iconPath);
    }
}
