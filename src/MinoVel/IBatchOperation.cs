namespace MinoVel
{
    /// <summary>
    /// One kind of step of the batch tool: the tool it belongs to (licence and host application), its
    /// id, title and description, how many times a batch may hold it, and the manager that shows its
    /// settings and makes its document processor.
    /// </summary>
    internal interface IBatchOperation
    {
        LicensedToolBase Tool { get; }

        string OperationId { get; }

        string Title { get; }

        string Description { get; }

        int MaximumInstances { get; }

        IBatchOperationManager GetManager();
    }
}
