namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Signature data of a product.
    /// </summary>
    public interface ISignature
    {
        /// <summary>
        /// Product name and build number identify the signed product.
        /// </summary>
        string Name { get; }

        int BuildNumber { get; }

        ProductState State { get; }

        /// <summary>
        /// Machine and user recorded when the signature was created.
        /// </summary>
        string MachineName { get; }

        string UserName { get; }
    }
}
