/*
 * Release stages, from InternalTest (zero, the default) up to Product.
 */
namespace Lanrovel.Model.Licenses
{
    public enum ProductState
    {
        InternalTest,
        Alpha,
        Beta,
        Product
    }
}
