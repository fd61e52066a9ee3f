using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// Saves, disables and restores the Enabled state of a container's direct child controls, for
    /// the time of a long operation. The states are keyed by control name.
    /// </summary>
    internal static class ControlEnabledStates
    {
        public static Dictionary<string, bool> SaveContainerControlEnabledStates(Control container)
        {
            var states = new Dictionary<string, bool>();
            foreach (Control control in container.Controls)
            {
                if (!string.IsNullOrEmpty(control.Name))
                {
                    states[control.Name] = control.Enabled;
                }
            }
            return states;
        }

        /// <summary>
        /// Disables every direct child control except those named in exceptControlNames.
        /// </summary>
        public static void DisableContainerControls(Control container, IEnumerable<string> exceptControlNames)
        {
            var except = new HashSet<string>(exceptControlNames ?? Enumerable.Empty<string>());
            foreach (Control control in container.Controls)
            {
                if (!except.Contains(control.Name))
                {
                    control.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Gives each named child control back its saved state; controls not in the saved states
        /// are left as they are.
        /// </summary>
        public static void RestoreContainerControlEnabledStates(Control container, Dictionary<string, bool> states)
        {
            if (states == null) return;

            foreach (Control control in container.Controls)
            {
                bool enabled;
                if (!string.IsNullOrEmpty(control.Name) && states.TryGetValue(control.Name, out enabled))
                {
                    control.Enabled = enabled;
                }
            }
        }
    }
}
