/*
 * Converts between T and one text line, with a settable separator character.
 */
namespace JaldeNia.IO
{
    internal interface ITabulatedLineReaderWriter<T>
    {
        T ReadLine(string line);
        string WriteLine(T obj);

        char Separator { get; set; }
    }
}
