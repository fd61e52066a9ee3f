/*
 * Static helpers for an Office add-in's user interface. They put localized captions and tips on
 * command bar and ribbon buttons, and show, hide or query a Word task pane. To show a pane that
 * has no instance yet, the code creates it through the collection item and marks the add-in module
 * as initializing while it does so. A pane that already exists is only made visible or hidden.
 * Both paths can widen the pane to a minimum width, and the two query methods share one chain of
 * guards.
 */
using System.Windows.Forms;

using AddinExpress.WD;
using AddinExpress.MSO;

namespace MinoVel
{
    internal static class AdxHelpers
    {
        public static void LocalizeCommandBarButton(ADXCommandBarButton button, string text, string tooltip)
        {
            // An empty text makes the method return at once, so a tooltip passed alongside it is
            // ignored as well.
            if (string.IsNullOrEmpty(text)) return;

            button.Caption = text;
            
            if (!string.IsNullOrEmpty(tooltip))
            {
                button.TooltipText = tooltip;
            }
        }

        /// <summary>
        /// Localizes text and/or tooltip for ADXRibbonButton control
        /// </summary>
        /// <param name="button">Button to localize</param>
        /// <param name="text">Text to assign. If null or empty - will remain</param>
        /// <param name="tooltip">Tooltip to assign. If null or empty - tooltip will remain.</param>
        public static void LocalizeRibbonButton(ADXRibbonButton button, string text, string tooltip)
        {
            // Returning here also skips the tooltip branch, so an empty text leaves both the
            // caption and the tips unchanged.
            if (string.IsNullOrEmpty(text)) return;

            button.Caption = text;

            if (!string.IsNullOrEmpty(tooltip))
            {
                button.ScreenTip = text;
                button.SuperTip = tooltip;
            }
        }

        public static void ShowHideWordTaskPane(ADXWordTaskPanesCollectionItem taskPaneItem, AddinModule addinModule, bool show, int minPanelWidth = 0)
        {
            if (taskPaneItem == null) return;
            if (addinModule == null) return;

            var tpInst = taskPaneItem.CurrentTaskPaneInstance;

            // An unset position is replaced with the right side before the pane is shown or made
            // visible, so later code never sees Unknown.
            if (taskPaneItem.Position == ADXWordTaskPanePosition.Unknown)
            {
                taskPaneItem.Position = ADXWordTaskPanePosition.Right;
            }

            if (show)
            {
                // The thread DPI awareness context is set only on the show path, before any pane
                // is created or made visible.
                JaldeNia.UI.DpiAwareness.SetCorrectThreadDpiAwarenessContext();
            }

            // This is the creation path, taken when the item is disabled or has no instance yet;
            // hiding in this state returns without enabling or creating anything.
            if (!taskPaneItem.Enabled || taskPaneItem.CurrentTaskPaneInstance == null)
            {
                if (!show)
                {
                    return;
                }

                if (!taskPaneItem.Enabled)
                {
                    taskPaneItem.Enabled = true;
                }

                try
                {
                    // The flag is raised just around ShowTaskPane and cleared in finally, so it is
                    // reset even if showing throws.
                    addinModule.PanelInitializing = true;
                    taskPaneItem.ShowTaskPane();

                    var tp = taskPaneItem.CurrentTaskPaneInstance;

                    // ShowTaskPane may still leave no instance, and then activation and sizing are
                    // skipped.
                    if (tp != null)
                    {
                        tp.Activate();

                        // Width is only ever increased: with minPanelWidth 300, a 250-wide pane
                        // becomes 300 and a 400-wide pane stays 400, while 0 turns the check off.
                        if (minPanelWidth > 0 && tp.Width < minPanelWidth)
                        {
                            tp.Width = minPanelWidth;
                        }
                    }
                }
                finally
                {
                    addinModule.PanelInitializing = false;
                }
            }
            else
            {
                // task pane is enabled and shown already
                // just make it visible or invisible

                var tp = taskPaneItem.CurrentTaskPaneInstance;

                if (!show)
                {
                    tp.Visible = false;
                }
                else
                {
                    tp.Visible = true;
                    tp.Activate();

                    if (minPanelWidth > 0 && tp.Width < minPanelWidth)
                    {
                        tp.Width = minPanelWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the item is enabled and has an instance that is visible and
        /// reports itself active; any failed guard gives false.
        /// </summary>
        public static bool IsTaskPaneActive(ADXWordTaskPanesCollectionItem taskPaneItem, AddinModule addinModule)
        {
            if (taskPaneItem == null) return false;
            if (addinModule == null) return false;
            if (!taskPaneItem.Enabled) return false;

            var tp = taskPaneItem.CurrentTaskPaneInstance;

            if (tp == null) return false;
            if (!tp.Visible) return false;

            return tp.Active;
        }

        /// <summary>
        /// Same guards as IsTaskPaneActive, but the result is the pane's ContainsFocus rather than
        /// Active.
        /// </summary>
        public static bool IsTaskPaneFocused(ADXWordTaskPanesCollectionItem taskPaneItem, AddinModule addinModule)
        {
            if (taskPaneItem == null) return false;
            if (addinModule == null) return false;
            if (!taskPaneItem.Enabled) return false;

            var tp = taskPaneItem.CurrentTaskPaneInstance;

            if (tp == null) return false;
            if (!tp.Visible) return false;

            return tp.ContainsFocus;
        }
    }
}
