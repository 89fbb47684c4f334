// Stand-in for the Revit UI API (RevitAPIUI.dll, Autodesk.Revit.UI), not the real thing: application, documents, commands, dialogs and the ribbon.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; }
        /// <summary>Stand-in only: what the host hands to a command.</summary>
        public ExternalCommandData(UIApplication application) { Application = application; }
    }

    public enum PostableCommand { ModelLine = 32878 }

    public class RevitCommandId
    {
        RevitCommandId(PostableCommand c) { Name = c.ToString(); }
        public string Name { get; }
        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId(postableCommand);
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; }
        public ApplicationServices.Application Application { get; } = new ApplicationServices.Application();
        /// <summary>Posted commands run after the current command returns; here they are kept in PostedCommands.</summary>
        public void PostCommand(RevitCommandId commandId)
        {
            Console.WriteLine("[Revit] PostCommand " + commandId.Name);
            PostedCommands.Add(commandId);
        }

        #region Stand-in only: for a host program or a test
        public UIApplication(Document document) { ActiveUIDocument = new UIDocument(document); }
        public IList<RevitCommandId> PostedCommands { get; } = new List<RevitCommandId>();
        #endregion
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; Selection = new Selection.Selection(document); }
        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public View ActiveView { get => Document.ActiveView; set => Document.ActiveView = value; }
        public void RefreshActiveView() { }
    }

    public enum TaskDialogResult { Close = 8, CommandLink1 = 1001, CommandLink2 = 1002 }
    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002 }

    /// <summary>Writes the dialog to the console and answers as a user pressing the default button (the first
    /// command link, else Close), unless an answer was queued.</summary>
    public class TaskDialog : IDisposable
    {
        static readonly Queue<TaskDialogResult> s_answers = new Queue<TaskDialogResult>();
        readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> m_links = new List<KeyValuePair<TaskDialogCommandLinkId, string>>();
        public TaskDialog(string title) { Title = title; }
        public string Title { get; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) => m_links.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent));
        public TaskDialogResult Show()
        {
            Console.WriteLine("[TaskDialog] " + Title + ": " + string.Join(" ", new[] { MainInstruction, MainContent }.Where(s => s != null)));
            foreach (var l in m_links) Console.WriteLine("[TaskDialog]   " + (int)l.Key + " " + l.Value);
            var r = s_answers.Count > 0 ? s_answers.Dequeue() : m_links.Count > 0 ? (TaskDialogResult)(int)m_links[0].Key : TaskDialogResult.Close;
            Console.WriteLine("[TaskDialog]   -> " + r);
            return r;
        }
        public static TaskDialogResult Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
        public void Dispose() { }
        /// <summary>Stand-in only: the answer that the next dialog gets, as a user's click.</summary>
        public static void QueueAnswer(TaskDialogResult answer) => s_answers.Enqueue(answer);
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name, string text) { Name = name; Text = text; }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name, text) { }
        // an object field: the class must load where WPF (PresentationCore) is absent, as under Mono
        object m_large;
        public System.Windows.Media.ImageSource LargeImage { get => (System.Windows.Media.ImageSource)m_large; set => m_large = value; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text) { }
    }

    public class SplitButtonData : RibbonItemData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }

    public abstract class RibbonItem
    {
        readonly Autodesk.Windows.RibbonItem m_item;
        internal RibbonItem(Autodesk.Windows.RibbonItem item, RibbonItemData data) { m_item = item; Name = data.Name; item.Id = data.Name; item.Text = data.Text; ToolTip = data.ToolTip; }
        public string Name { get; }
        public string ToolTip { get; set; }
        public bool Visible { get => m_item.IsVisible; set => m_item.IsVisible = value; }
        public bool Enabled { get => m_item.IsEnabled; set => m_item.IsEnabled = value; }
        /// <summary>The AdWindows control behind this item (non-public in Revit too; reached by reflection).</summary>
        internal Autodesk.Windows.RibbonItem getRibbonItem() => m_item;
    }

    public class RibbonButton : RibbonItem
    {
        internal RibbonButton(Autodesk.Windows.RibbonItem item, RibbonItemData data) : base(item, data) { }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(Autodesk.Windows.RibbonItem item, RibbonItemData data) : base(item, data) { }
    }

    public class SplitButton : PushButton
    {
        readonly Autodesk.Windows.RibbonSplitButton m_split;
        internal SplitButton(Autodesk.Windows.RibbonSplitButton item, SplitButtonData data) : base(item, data) { m_split = item; }
        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var b = new Autodesk.Windows.RibbonButton();
            m_split.Items.Add(b);
            var pb = new PushButton(b, buttonData);
            Items.Add(pb);
            return pb;
        }
        public IList<PushButton> Items { get; } = new List<PushButton>();
    }

    public class RibbonPanel
    {
        readonly Autodesk.Windows.RibbonPanel m_panel;
        internal RibbonPanel(Autodesk.Windows.RibbonPanel panel) { m_panel = panel; }
        public string Name => m_panel.Source.Name;
        public bool Visible { get => m_panel.IsVisible; set => m_panel.IsVisible = value; }
        public bool Enabled { get => m_panel.IsEnabled; set => m_panel.IsEnabled = value; }
        public IList<RibbonItem> Items { get; } = new List<RibbonItem>();
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item;
            if (itemData is SplitButtonData sd) { var w = new Autodesk.Windows.RibbonSplitButton(); m_panel.Source.Items.Add(w); item = new SplitButton(w, sd); }
            else { var w = new Autodesk.Windows.RibbonButton(); m_panel.Source.Items.Add(w); item = new PushButton(w, (PushButtonData)itemData); }
            Items.Add(item);
            return item;
        }
    }

    /// <summary>The ribbon part of the application handed to OnStartup; what it creates shows in Autodesk.Windows.ComponentManager.Ribbon.</summary>
    public class UIControlledApplication
    {
        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;
        /// <summary>Stand-in only: the host activates a view (of a document it opened).</summary>
        public void ActivateView(UIApplication application) => ViewActivated?.Invoke(application, new Events.ViewActivatedEventArgs());
        public void CreateRibbonTab(string tabName)
        {
            if (Tab(tabName) != null) throw new Exceptions.ArgumentException("Tab " + tabName + " already exists.");
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Add(new Autodesk.Windows.RibbonTab { Id = tabName });
        }
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var tab = Tab(tabName) ?? throw new Exceptions.ArgumentException("Tab " + tabName + " does not exist.");
            if (tab.Panels.Any(p => p.Source.Name == panelName)) throw new Exceptions.ArgumentException("Panel " + panelName + " already exists.");
            var panel = new Autodesk.Windows.RibbonPanel { Source = new Autodesk.Windows.RibbonPanelSource { Name = panelName } };
            tab.Panels.Add(panel);
            return new RibbonPanel(panel);
        }
        static Autodesk.Windows.RibbonTab Tab(string name) => Autodesk.Windows.ComponentManager.Ribbon.Tabs.FirstOrDefault(t => t.Id == name);
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : Autodesk.Revit.DB.Events.RevitAPIEventArgs { }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element = 1, Edge = 3, Face = 4 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>Picks come from a queue filled in advance (a user's clicks). A pick of the wrong kind, or one the
    /// filter refuses, is skipped like a wrong click; when no pick is left the user has pressed Esc.</summary>
    public class Selection
    {
        readonly Document m_doc;
        readonly Queue<Func<Reference>> m_picks = new Queue<Func<Reference>>();
        internal Selection(Document doc) { m_doc = doc; }

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Console.WriteLine("[Pick] " + statusPrompt);
            while (m_picks.Count > 0)
            {
                Reference r = Accept(objectType, selectionFilter, m_picks.Dequeue()());
                if (r != null) return r;
            }
            throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
        }
        /// <summary>Takes picks up to a queued Finish (or the end of the queue); none at all is Esc.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Console.WriteLine("[Pick] " + statusPrompt);
            var list = new List<Reference>();
            bool finished = false;
            while (m_picks.Count > 0 && !finished)
            {
                Reference q = m_picks.Dequeue()();
                if (q == null) { finished = true; continue; }
                Reference r = Accept(objectType, selectionFilter, q);
                if (r != null) list.Add(r);
            }
            if (!finished && list.Count == 0) throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return list;
        }
        Reference Accept(ObjectType type, ISelectionFilter filter, Reference r)
        {
            Element e = r == null ? null : m_doc.GetElement(r);
            if (e == null) return null;
            GeometryObject g = e.GetGeometryObjectFromReference(r);
            if (type == ObjectType.Element) r = new Reference(e);
            else if (type == ObjectType.Edge && !(g is Edge) || type == ObjectType.Face && !(g is Face)) return null;
            if (filter != null && (!filter.AllowElement(e) || type != ObjectType.Element && !filter.AllowReference(r, e.RefPoint(r)))) return null;
            return r;
        }

        #region Stand-in only: a host program or a test plays the user
        /// <summary>Queues a click on an element (new Reference(element)) or on a face or edge of its geometry (face.Reference, edge.Reference).</summary>
        public void QueuePick(Reference reference) => m_picks.Enqueue(() => reference);
        /// <summary>Queues a click on what the command shows by then (as markers it creates for the pick), found when the pick comes.</summary>
        public void QueuePick(Func<Reference> reference) => m_picks.Enqueue(reference);
        /// <summary>Queues a press of Finish, which ends a PickObjects.</summary>
        public void QueueFinish() => m_picks.Enqueue(() => null);
        #endregion
    }
}
