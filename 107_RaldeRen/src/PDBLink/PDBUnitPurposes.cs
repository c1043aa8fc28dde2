/*
 * Unit purposes; Switch is zero and therefore the default value.
 */
namespace RaldeRen.PDBLink
{
    public enum PDBUnitPurposes
    {
        Switch,
        LCID,

    }
}
