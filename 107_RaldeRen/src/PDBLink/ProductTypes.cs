/*
 * Product types; Professional is zero, so it is the default.
 */
namespace RaldeRen.PDBLink
{ 
    public enum ProductTypes
    {
        Professional,
        Smart,
        Web,
    }
}
