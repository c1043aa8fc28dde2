namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Signature data of products (v2).
    /// </summary>
    public interface ISignatureV2
    {
        /// <summary>
        /// Machine and user recorded when the signature was created.
        /// </summary>
        string MachineName { get; }

        string UserName { get; }
    }
}
