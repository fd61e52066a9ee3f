/*
 * Revision display; BalloonView aliases RevisionsAsClouds, both 0, and RevisionsInline is 1.
 */
namespace JaldeNia.Office.Word
{
    internal enum RevisionDisplayMode
    {
        RevisionsAsClouds,
        BalloonView = RevisionsAsClouds,
        RevisionsInline
    }
}
