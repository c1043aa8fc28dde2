/*
 * Reports whether the given zero-based bit of an int is set.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    static class BitHelperExtensions
    {
        public static bool GetBit(this int value, byte bitNumber) => (value & (1 << bitNumber)) != 0;
    }
}
