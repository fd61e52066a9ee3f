/*
 * Pairs a countable revision type with an internal object type. Both are plain settable properties
 * with no checks.
 */
namespace MinoVel
{
    internal class WordRevisionInternalObjectInfo
    {
        public CountableWordRevisionType RevisionType { get; set; }

        public WordRevisionInternalObjectType ObjectType { get; set; }
    }
}
