/*
 * Release stage that a signature reports, from InternalTest (0) to Demo (4).
 */
namespace Lanrovel.Model.Licenses
{
    public enum ProductState
    {
        InternalTest = 0,
        Alpha = 1,
        Beta = 2,
        Product = 3,
        Demo = 4
    }
}
