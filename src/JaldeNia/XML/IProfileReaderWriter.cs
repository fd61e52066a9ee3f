namespace JaldeNia.XML
{
    /// <summary>
    /// Reads a tool's profile from FilePath and writes it there; Write reports success.
    /// </summary>
    internal interface IProfileReaderWriter
    {
        string FilePath { get; set; }

        object Read();

        bool Write(object profile);
    }
}
