namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Describes the signature of a license.
    /// </summary>
    public interface ISignature
    {
        /// <summary>
        /// Gets the name of the test product or the official product name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the build number of the test product.
        /// </summary>
        int BuildNumber { get; }

        /// <summary>
        /// Gets the state of the product.
        /// </summary>
        ProductState State { get; }

        /// <summary>
        /// Gets the name of the installation machine.
        /// </summary>
        string MachineName { get; }

        /// <summary>
        /// Gets the user name of the installation machine.
        /// </summary>
        string UserName { get; }
    }
}
