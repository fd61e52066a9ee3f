using System;
using System.Drawing;
using System.Linq;
using AddinExpress.MSO;
using AddinExpress.WD;
using JaldeNia.Common;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// What the add-in's eight Word task panes share: the tool the pane belongs to, the ribbon
    /// toggle button that shows it, its visibility as the ribbon asks for it and the Office colour
    /// scheme. Each pane holds its tool's control, which recolours with it (the Office theme of the
    /// same name as a PanelColorScheme).
    /// </summary>
    internal partial class ToolTaskPane : ADXWordTaskPane, ITaskPaneColorUpdate
    {
        protected ToolTaskPane(AppTool tool, string ribbonButtonId, string title)
        {
            Tool = tool;
            RibbonButtonId = ribbonButtonId;
            Text = title;
            Name = GetType().Name;
        }

        public AppTool Tool { get; }

        /// <summary>Id of the ribbon toggle button whose pressed state follows the pane.</summary>
        public string RibbonButtonId { get; }

        /// <summary>Whether the pane is shown, as the ribbon's toggle button displays it.</summary>
        public bool IsPaneVisible
        {
            get { return !IsDisposed && Visible; }
        }

        public OfficeColorScheme ColorScheme { get; private set; }

        public virtual void Update(OfficeColorScheme theme)
        {
            ColorScheme = theme;
            switch (theme)
            {
                case OfficeColorScheme.Black:
                    BackColor = Color.FromArgb(38, 38, 38);
                    ForeColor = Color.White;
                    break;
                case OfficeColorScheme.DarkGray:
                    BackColor = Color.FromArgb(212, 212, 212);
                    ForeColor = Color.Black;
                    break;
                case OfficeColorScheme.White:
                    BackColor = Color.White;
                    ForeColor = Color.Black;
                    break;
                default:
                    BackColor = Color.FromArgb(243, 243, 243);
                    ForeColor = Color.Black;
                    break;
            }

            var panelColorScheme = (PanelColorScheme)Enum.Parse(typeof(PanelColorScheme), theme.ToString());
            foreach (var control in Controls.OfType<ITaskPaneControlColorUpdate>())
            {
                control.Update(panelColorScheme);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            OnPaneVisibleChanged();
        }

        /// <summary>
        /// Tells AddinModule that the pane was shown or hidden (its ribbon button and the tool's
        /// keyboard shortcuts follow); in AddinModuleLinks.cs, which joins the build with AddinModule.
        /// </summary>
        partial void OnPaneVisibleChanged();
    }
}
