using System.IO;
using Lanrovel.Model.Licenses;

namespace Lanrovel.Services.Licenses
{
    /// <summary>
    /// Handle the signature of products for signature (v2).
    /// </summary>
    [Lanrovel.Engineering.Service]
    public interface IProductSignatureV2
    {
        /// <summary>
        /// Create new signature data with general signature information.
        /// </summary>
        ISignatureV2 CreateSignature(string privateSignaturKey, string publicSignaturKey);

        /// <summary>
        /// Create new signature data and add product information.
        /// </summary>
        ISignatureV2 CreateSignature(string name, int buildNumber, ProductState productState, string privateSignaturKey, string publicSignaturKey);

        /// <summary>
        /// Add a new product to existing signature data.
        /// </summary>
        void Add(ISignatureV2 signature, string name, int buildNumber, ProductState productState);

        /// <summary>
        /// Creates the signature file at the given file location.
        /// </summary>
        void SaveSignature(ISignatureV2 signature, FileInfo signatureFile);

        /// <summary>
        /// Try to load the signature file to check signature data.
        /// </summary>
        ISignatureV2 LoadSignature(FileInfo signatureFile);

        /// <summary>
        /// Get product state for the given product from the signature.
        /// </summary>
        ProductState GetProductState(ISignatureV2 signature, string name, int buildNumber);

        /// <summary>
        /// Indicate whether the signature has product with given name.
        /// </summary>
        bool HasProduct(ISignatureV2 signature, string name);

        /// <summary>
        /// Get build number of the product from the signature.
        /// </summary>
        int GetBuildNumber(ISignatureV2 signature, string name);

        /// <summary>
        /// Get product state for the given product from the signature.
        /// </summary>
        ProductState GetProductState(ISignatureV2 signature, string name);
    }
}
