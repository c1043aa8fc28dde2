/*
 * Defines the two alarm type modes, Numrical and BitBlock, with explicit values 0x01 and 0x02.
 */
namespace MelveLor.PDB.Access.Systems.Alarm.Helper.Types
{
    internal enum AlarmTypeMode
    {
        Numrical = 0x01,
        BitBlock = 0x02
    }
}
