/*
 * Manages tool item lists: loads them from configuration, deletes or renames one with a bool
 * result, and exposes ListPath.
 */
using System.Collections.Generic;

namespace JaldeNia.IO
{
    internal interface IToolItemListManager
    {
        bool DeleteList(ToolItemList list);
        bool RenameList(ToolItemList list, string newName);

        List<ToolItemList> LoadConfigurationLists();

        string ListPath { get; }
    }
}
