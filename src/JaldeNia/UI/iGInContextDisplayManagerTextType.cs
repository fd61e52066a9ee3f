/*
 * Which text part a grid cell shows: match, left context or right context.
 */
namespace JaldeNia.UI
{
    internal enum iGInContextDisplayManagerTextType
    {
        MatchText = 1,
        LeftContext = 2,
        RightContext = 3
    }
}
