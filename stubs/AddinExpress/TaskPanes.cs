// Stand-in for Add-in Express (assembly AddinExpress.MSO.2005, namespace AddinExpress.WD): Word task panes.
// A pane is a Form; its manager's items create a pane from its class name in the add-in's assembly when
// asked to show it. The host docks each pane as TaskPaneCreated hands it over (otherwise it opens as a
// window of its own) and follows it by the Form's VisibleChanged.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.WD
{
    public delegate void ADXErrorEventHandler(object sender, ADXErrorEventArgs e);

    public enum ADXWordTaskPanePosition
    {
        Unknown,
        wtpRight,
        Right = wtpRight
    }

    [Flags]
    public enum ADXWordAllowedDropPositions
    {
        toLeft = 1,
        toRight = 2
    }

    public enum ADXRegionState
    {
        rsNormal
    }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    /// <summary>A Word task pane: the add-in's pane classes derive from it.</summary>
    public class ADXWordTaskPane : Form
    {
        /// <summary>True while the pane belongs to the host's active document window (the host has one).</summary>
        public bool Active { get; set; }

        /// <summary>Gives the pane the focus (a docked pane is no window of its own to activate).</summary>
        public new void Activate()
        {
            if (TopLevel)
            {
                base.Activate();
            }
            else
            {
                Focus();
            }
        }
    }

    public class ADXWordTaskPanesManager : Component
    {
        public ADXWordTaskPanesManager()
        {
            Items = new ADXWordTaskPanesCollection(this);
        }

        public ADXWordTaskPanesManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public ADXWordTaskPanesCollection Items { get; }
        /// <summary>The add-in module whose assembly holds the pane classes.</summary>
        public ADXAddinModule Owner { get; private set; }

        public event ADXErrorEventHandler ADXError;
        /// <summary>For the host: a pane was created and is about to be shown; dock it now.</summary>
        public event Action<ADXWordTaskPane> TaskPaneCreated;

        public void SetOwner(ADXAddinModule owner)
        {
            Owner = owner;
        }

        internal void OnTaskPaneCreated(ADXWordTaskPane pane) => TaskPaneCreated?.Invoke(pane);

        /// <summary>Raises ADXError; returns whether a handler dealt with the exception.</summary>
        internal bool ReportError(Exception exception)
        {
            var e = new ADXErrorEventArgs(exception);
            ADXError?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class ADXWordTaskPanesCollection : Collection<ADXWordTaskPanesCollectionItem>
    {
        private readonly ADXWordTaskPanesManager _manager;

        internal ADXWordTaskPanesCollection(ADXWordTaskPanesManager manager)
        {
            _manager = manager;
        }

        protected override void InsertItem(int index, ADXWordTaskPanesCollectionItem item)
        {
            item.Manager = _manager;
            base.InsertItem(index, item);
        }
    }

    /// <summary>One kind of pane: the class to create (its full name) and where it docks.</summary>
    public class ADXWordTaskPanesCollectionItem : Component
    {
        public ADXWordTaskPanesCollectionItem()
        {
        }

        public ADXWordTaskPanesCollectionItem(IContainer container)
        {
            container.Add(this);
        }

        public ADXWordTaskPanesManager Manager { get; internal set; }
        public string TaskPaneClassName { get; set; }
        public ADXWordTaskPanePosition Position { get; set; }
        public bool Enabled { get; set; } = true;
        public ADXWordAllowedDropPositions AllowedDropPositions { get; set; }
        public bool AlwaysShowHeader { get; set; }
        public bool CloseButton { get; set; }
        public ADXRegionState DefaultRegionState { get; set; }
        public bool IsDragDropAllowed { get; set; }
        public ADXWordTaskPane CurrentTaskPaneInstance { get; private set; }

        /// <summary>Shows the pane, creating it first if there is none; does nothing while not Enabled. A
        /// failure goes to the manager's ADXError, and on if no handler deals with it.</summary>
        public void ShowTaskPane()
        {
            if (!Enabled)
            {
                return;
            }
            try
            {
                if (CurrentTaskPaneInstance == null || CurrentTaskPaneInstance.IsDisposed)
                {
                    var module = Manager?.Owner ?? throw new InvalidOperationException("The task pane manager has no owner module.");
                    var assembly = module.GetType().Assembly;
                    var type = assembly.GetType(TaskPaneClassName ?? "", false);
                    if (type == null || !typeof(ADXWordTaskPane).IsAssignableFrom(type))
                    {
                        throw new TypeLoadException($"No task pane class '{TaskPaneClassName}' in {assembly.GetName().Name}.");
                    }
                    CurrentTaskPaneInstance = (ADXWordTaskPane)Activator.CreateInstance(type, true);
                    CurrentTaskPaneInstance.Active = true;
                    Manager.OnTaskPaneCreated(CurrentTaskPaneInstance);
                }
                CurrentTaskPaneInstance.Visible = true;
            }
            catch (Exception ex) when (Manager != null && Manager.ReportError(ex))
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CurrentTaskPaneInstance?.Dispose();
                CurrentTaskPaneInstance = null;
            }
            base.Dispose(disposing);
        }
    }
}
