/*
 * Contract for a task pane that takes an Add-in Express OfficeColorScheme to update with.
 */
using AddinExpress.MSO;

namespace JaldeNia.Common
{
    internal interface ITaskPaneColorUpdate
    {
        void Update(OfficeColorScheme theme);
    }
}
