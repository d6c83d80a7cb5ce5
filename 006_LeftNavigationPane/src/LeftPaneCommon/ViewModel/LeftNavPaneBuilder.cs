using System;

namespace LeftNavigationPane.LeftPaneCommon.ViewModel
{
    /// <summary>
    /// Builds the left navigation pane into the product's window, whose handle the host sets here.
    /// </summary>
    public static class LeftNavPaneBuilder
    {
        public static IntPtr ParentHwnd { get; set; }
    }
}
