namespace LeftNavigationPane.QBShortCuts.Model
{
    /// <summary>
    /// A shortcut of the left pane: its title, its image (a pack URI) and the core command it runs.
    /// </summary>
    public class ShortcutItem
    {
        public string Title { get; set; }

        public string Image { get; set; }

        public string QbCommand { get; set; }
    }
}
