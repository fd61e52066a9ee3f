using System.Threading;
using System.Windows.Forms;

namespace JaldeNia.Threading
{
    internal static class ThreadingHelpers
    {
        /// <summary>
        /// The current synchronization context, after making sure the UI thread has a WinForms
        /// one (an add-in's thread may have none until a form is shown).
        /// </summary>
        public static SynchronizationContext SaveWinformsUiSynchronizationContext()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            return SynchronizationContext.Current;
        }

        /// <summary>
        /// Puts the saved context back on the current thread when something (a COM call, an await)
        /// replaced it; null leaves the thread as it is.
        /// </summary>
        public static void RestoreWinformsUiSynchronizationContext(SynchronizationContext context)
        {
            if (context != null && SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }
    }
}
