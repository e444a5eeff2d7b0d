/*
 * The four facings; a character keeps one horizontal and one vertical facing.
 */
namespace BriroVia
{
    public enum WorldDirection
    {
        NORTH,
        EAST,
        SOUTH,
        WEST
    }
}
