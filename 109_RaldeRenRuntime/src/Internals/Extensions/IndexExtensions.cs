/*
 * Converts between zero-based indexes and one-based ids by adding or subtracting one, so index 0
 * becomes id 1 and back.
 */
namespace RaldeRen.Runtime.Internals.Extensions;

public static class IndexExtensions
{
    public static uint IndexToId(this int index)
    {
        return (uint)++index;
    }
    public static int IdToIndex(this int id)
    {
        return --id;
    }

    public static int IdToIndex(this uint id)
    {
        return (int)--id;
    }
}
