/*
 * Describes the Word multiple find-and-replace "replace all" batch operation through a fixed id,
 * resource-based title and description, a tool, an instance cap, and a lazily created manager that
 * builds the UI control and the document processor.
 */
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Batch Operation: Word multiple find and replace (replace all)
    /// </summary>
    class BatchOperationWordReplaceAll : IBatchOperation
    {
        public BatchOperationWordReplaceAll()
        {
        }

        #region IBatchOperation Members

        public LicensedToolBase Tool
        {
            // Each read of this property creates a new tool instance.
            get { return new MultipleReplaceWord(); }
        }

        public string OperationId
        {
            get { return "wordmultiplereplace"; }
        }

        private BatchOperationWordReplaceAllManager _manager = null;
        public IBatchOperationManager GetManager()
        {
            // The manager is created once and cached, so every call shares its control and
            // settings.
            if (this._manager == null)
            {
                this._manager = new BatchOperationWordReplaceAllManager(this);
            }

            return this._manager;
        }

        public string Title
        {
            get { return Properties.Resources.Tool_WordMultipleFindReplace_ReplaceAll_Title; }
        }

        public string Description
        {
            get { return Properties.Resources.Tool_WordMultipleFindReplace_ReplaceAll_Details; }
        }

        public int MaximumInstances
        {
            get { return 10; }
        }
        #endregion
    }
}
