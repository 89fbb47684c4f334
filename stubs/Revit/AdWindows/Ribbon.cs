// Stand-in for AdWindows.dll (Autodesk.Windows), not the real thing: the ribbon model that the Revit UI stand-in fills and 005 reads.
using System.Collections.ObjectModel;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>
        /// Here Ribbon is an empty control made once, holding only the tabs that code adds, unlike
        /// AdWindows, where it is the host application's live ribbon.
        /// </summary>
        public static RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
    }

    public class RibbonTabCollection : Collection<RibbonTab> { }
    public class RibbonPanelCollection : Collection<RibbonPanel> { }
    public class RibbonItemCollection : Collection<RibbonItem> { }

    public class RibbonTab
    {
        public string Id { get; set; }
        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();
    }

    public class RibbonPanelSource
    {
        public string Name { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
    }

    public enum RibbonItemSize { Standard = 0, Large = 1 }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public RibbonItemSize Size { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; set; } = true;
    }

    public class RibbonButton : RibbonItem { }

    public class RibbonListButton : RibbonButton
    {
        public enum RibbonListButtonSynchronizeOption { Automatic = 0 }
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
        public RibbonListButtonSynchronizeOption SynchronizeOption { get; set; }
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();
    }

    public class RibbonSplitButton : RibbonListButton
    {
        public bool IsSplit { get; set; }
    }
}
