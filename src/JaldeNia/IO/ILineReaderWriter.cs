namespace JaldeNia.IO
{
    /// <summary>
    /// Interface for simple tabulated file parsing and generation.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal interface ILineReaderWriter<T>
    {
        /// <summary>
        /// Creates a new <see cref="T"/> object from the given string
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        T ReadLine(string line);

        /// <summary>
        /// Creates a new string from the given <see cref="T"/> object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        string WriteLine(T obj);

        /// <summary>
        /// Separator character
        /// </summary>
        char Separator { get; set; }
    }
}
