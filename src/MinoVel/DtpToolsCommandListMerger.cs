using System;
using System.Collections.Generic;
using System.Linq;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// How commands join a DTP selection command list (the pane's, or one in the command manager):
    /// no command twice, no hot key twice.
    /// </summary>
    internal static class DtpToolsCommandListMerger
    {
        /// <summary>
        /// Appends to a command list the commands whose signature it does not hold yet; one whose hot
        /// key a command in the list (or one appended before it) has loses its hot key. Returns those
        /// appended.
        /// </summary>
        public static List<DtpToolsSelectionCommandBase> Merge(List<DtpToolsSelectionCommandBase> target,
            IEnumerable<DtpToolsSelectionCommandBase> commands)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (commands == null) throw new ArgumentNullException("commands");
            var signatures = new HashSet<string>(target.Select(c => c.GetSignature()), StringComparer.Ordinal);
            var hotKeys = new HashSet<HotKey>(target.Where(c => !c.HotKey.IsEmpty).Select(c => c.HotKey));
            var added = new List<DtpToolsSelectionCommandBase>();
            foreach (var command in commands)
            {
                if (command == null || !signatures.Add(command.GetSignature()))
                {
                    continue;
                }
                if (!command.HotKey.IsEmpty && !hotKeys.Add(command.HotKey))
                {
                    command.ResetHotKey();
                }
                added.Add(command);
            }
            target.AddRange(added);
            return added;
        }
    }
}
