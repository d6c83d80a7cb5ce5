/*
 * Holds two ulong-backed enums of left navigation pane event codes with fixed explicit values: the
 * first runs 137 through 147, the second 1 and 2.
 */
using System.IO.Packaging;
using System.Net.Mime;

namespace LeftNavigationPane.Utils
{
    public static class Constants
    {
        /// <summary>
        /// Each member has an explicit value, so reordering or inserting members does not change
        /// existing codes.
        /// </summary>
        public enum TrackingCode : ulong
        {
            LeftNav_ShortCutsPaneLoaded = 137,
            LeftNav_OpenWindowsPaneLoaded = 138,
            LeftNav_MyApplicationsPaneLoaded = 139,
            LeftNav_DoTodayPaneLoaded = 140,
            LeftNav_CustomizeShortcutsLinkClicked = 141,
            LeftNav_SearchLaunched = 142,
            LeftNav_CollapseButtonClicked = 143,
            LeftNav_ExpandButtonClicked = 144,
            LeftNav_SearchHelpSelected = 145,
            LeftNav_SearchCompanySelected = 146,
            LeftNav_ItemInShortCutsPaneClicked = 147,
        }

        /// <summary>
        /// Numbered separately from TrackingCode, starting again at 1.
        /// </summary>
        public enum CustomizeViewBalancesTrackingCode : ulong
        {
            LeftNav_ViewAccountBalancesPaneSelected = 1,
            LeftNav_CustomizeAccountBalancesLinkClicked = 2,
        }

    }
}
