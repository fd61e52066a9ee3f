// Stand-in for Add-in Express (assembly AddinExpress.MSO.2005, namespace AddinExpress.MSO): the add-in module
// base class, Word's application events, keyboard shortcuts and the delegates and arguments they use.
// Nothing here talks to Office: the host program (stubs/WordHost) plays Word, calling Startup and Shutdown,
// GetComponents to find the module's ribbon, shortcuts and task pane managers, and the controls' Perform*
// methods when the user acts; the module's and controls' events fire then.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXRibbonLoaded_EventHandler(object sender, IRibbonUI ribbon);
    public delegate void ADXOfficeColorSchemeChanged_EventHandler(object sender, OfficeColorScheme theme);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
    public delegate void ADXAction_EventHandler(object sender);

    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaExcel = 1,
        ohaWord = 2,
        ohaPowerPoint = 4,
        ohaVisio = 8
    }

    /// <summary>Office's colour themes.</summary>
    public enum OfficeColorScheme
    {
        Colorful,
        DarkGray,
        Black,
        White
    }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            ADXError = error;
        }

        public Exception ADXError { get; }
        public bool Handled { get; set; }
    }

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject)
        {
            HostObject = hostObject;
        }

        public object HostObject { get; }
        public bool Cancel { get; set; }
    }

    /// <summary>The ribbon as the add-in sees it once it is loaded.</summary>
    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
    }

    public class ADXAddinModule : Component
    {
        private IContainer _container;

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's Application object, handed over by Startup.</summary>
        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        public string Namespace { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        /// <summary>While false, the host passes no key press to the keyboard shortcuts.</summary>
        public bool HandleShortcuts { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXOfficeColorSchemeChanged_EventHandler OfficeColorSchemeChanged;
        public event ADXRibbonLoaded_EventHandler OnRibbonLoaded;
        /// <summary>Raised for an exception that escapes one of the add-in's event handlers.</summary>
        public event ADXError_EventHandler OnError;
        /// <summary>For the host: the add-in invalidated a ribbon control (its id) or the whole ribbon (null);
        /// the host asks the controls again (ADXRibbonButton.GetPressed).</summary>
        public event Action<string> RibbonInvalidated;

        public virtual IContainer GetContainer()
        {
            return _container ?? (_container = new Container());
        }

        /// <summary>The module's components of a kind (ribbon tabs, shortcuts, task pane managers...).</summary>
        public IList<T> GetComponents<T>()
        {
            var container = GetContainer();
            return container == null ? new List<T>() : container.Components.OfType<T>().ToList();
        }

        /// <summary>COM registration hook: there is no registry of add-ins to write to here.</summary>
        public static void ADXRegister(Type t)
        {
        }

        /// <summary>COM unregistration hook: there is no registry of add-ins to write to here.</summary>
        public static void ADXUnregister(Type t)
        {
        }

        /// <summary>Removes the add-in's command bar controls from the host; the host here keeps none.</summary>
        public virtual void UninstallControls()
        {
        }

        /// <summary>For the host: connects the add-in as Office does when it loads it.</summary>
        public void Startup(object hostApplication)
        {
            HostApplication = hostApplication;
            Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
            Guard(() => OnRibbonLoaded?.Invoke(this, new RibbonUI(this)));
            Guard(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>For the host: disconnects the add-in as Office does when it closes, and disposes it.</summary>
        public void Shutdown()
        {
            Guard(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));
            Dispose();
        }

        /// <summary>For the host: the Office theme changed.</summary>
        public void ChangeOfficeColorScheme(OfficeColorScheme scheme)
        {
            Guard(() => OfficeColorSchemeChanged?.Invoke(this, scheme));
        }

        /// <summary>For the host: a key press, written as the shortcuts' ShortcutText. Runs the enabled
        /// shortcut with that text and returns true, or returns false when no shortcut takes it.</summary>
        public bool PressShortcut(string shortcutText)
        {
            if (!HandleShortcuts)
            {
                return false;
            }
            var shortcut = GetComponents<ADXKeyboardShortcut>().FirstOrDefault(s =>
                s.Enabled && string.Equals(s.ShortcutText, shortcutText, StringComparison.OrdinalIgnoreCase));
            shortcut?.PerformAction();
            return shortcut != null;
        }

        /// <summary>Runs an event of the add-in; an exception it lets out goes to OnError, and on if no
        /// handler marks it handled.</summary>
        internal static void Guard(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception ex)
            {
                var module = CurrentInstance;
                var e = new ADXErrorEventArgs(ex);
                module?.OnError?.Invoke(e);
                if (!e.Handled)
                {
                    throw;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _container?.Dispose();
                if (CurrentInstance == this)
                {
                    CurrentInstance = null;
                }
            }
            base.Dispose(disposing);
        }

        private sealed class RibbonUI : IRibbonUI
        {
            private readonly ADXAddinModule _module;

            internal RibbonUI(ADXAddinModule module)
            {
                _module = module;
            }

            public void Invalidate() => _module.RibbonInvalidated?.Invoke(null);

            public void InvalidateControl(string ControlID) => _module.RibbonInvalidated?.Invoke(ControlID);
        }
    }

    /// <summary>Word's application events, as the host raises them.</summary>
    public class ADXWordAppEvents : Component
    {
        public ADXWordAppEvents()
        {
        }

        public ADXWordAppEvents(IContainer container)
        {
            container.Add(this);
        }

        public event ADXHostBeforeAction_EventHandler DocumentBeforeClose;
        public event EventHandler DocumentChange;

        /// <summary>For the host: a document is about to close; returns true if the add-in cancels it.</summary>
        public bool RaiseDocumentBeforeClose(object document)
        {
            var e = new ADXHostBeforeActionEventArgs(document);
            ADXAddinModule.Guard(() => DocumentBeforeClose?.Invoke(this, e));
            return e.Cancel;
        }

        /// <summary>For the host: another document became the active one, or one was opened or closed.</summary>
        public void RaiseDocumentChange()
        {
            ADXAddinModule.Guard(() => DocumentChange?.Invoke(this, EventArgs.Empty));
        }
    }

    /// <summary>A keyboard shortcut the add-in takes from the host while it is enabled (see
    /// ADXAddinModule.PressShortcut).</summary>
    public class ADXKeyboardShortcut : Component
    {
        public ADXKeyboardShortcut()
        {
        }

        public ADXKeyboardShortcut(IContainer container)
        {
            container.Add(this);
        }

        public string ShortcutText { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public bool Enabled { get; set; }

        public event ADXAction_EventHandler Action;

        public void PerformAction()
        {
            ADXAddinModule.Guard(() => Action?.Invoke(this));
        }
    }
}
