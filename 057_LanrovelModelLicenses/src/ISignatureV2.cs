namespace Lanrovel.Model.Licenses
{
    /// <summary>
    /// Describes the signature of a license.
    /// </summary>
    public interface ISignatureV2
    {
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
