/*
 * Extends the shared OPC setting names with those for OPC UA channels: encryption and security
 * choices, the server certificate, sampling and value-change options, login data and certificate
 * lifetime.
 */
namespace RaldeRen.PDB.TORTABEX.Systems.DataAccess.Helper.Channel
{
    #region OPCUAChannelConsts
    internal class OPCUAChannelConsts : OPCBaseChannelConsts
    {
        #region OPCUAChannelConsts
        internal const string SampleInactiveItems = "SampleInactiveItems";
        /// <summary>
        /// Each encryption variant and each security level has its own key, rather than one key
        /// holding a choice. SecurityAndEncryptionOptions is a separate key alongside them.
        /// </summary>
        internal const string EncryptionNone = "EncryptionNone";
        internal const string EncryptionBasic128 = "EncryptionBasic128";
        internal const string EncryptionBasic128Rsa15 = "EncryptionBasic128Rsa15";
        internal const string EncryptionBasic192 = "EncryptionBasic192";
        internal const string EncryptionBasic192Rsa15 = "EncryptionBasic192Rsa15";
        internal const string EncryptionBasic256 = "EncryptionBasic256";
        internal const string EncryptionBasic256Rsa15 = "EncryptionBasic256Rsa15";
        internal const string EncryptionBasic256Sha256 = "EncryptionBasic256Sha256";
        internal const string EncryptionAes128Sha256RsaOaep = "EncryptionAes128Sha256RsaOaep";
        internal const string EncryptionAes256Sha256RsaPss = "EncryptionAes256Sha256RsaPss";
        internal const string SecurityUnsafe = "SecurityUnsafe";
        /// <summary>
        /// The spelling Identifire is part of the stored key string, so changing it would change
        /// the key that is looked up.
        /// </summary>
        internal const string SecurityIdentifire = "SecurityIdentifire";
        internal const string SecurityIdentifireAndCrypt = "SecurityIdentifireAndCrypt";
        internal const string SecurityTrustAll = "SecurityTrustAll";
        internal const string ServerCertificate = "ServerCertificate";
        internal const string SecurityAndEncryptionOptions = "SecurityAndEncryptionOptions";
        internal const string ValueChangeByTimeStamp = "ValueChangeByTimeStamp";
        internal const string UseHalfScanTime = "UseHalfScanTime";
        /// <summary>
        /// This has the same value as OPCChannelConsts.StructureAccess and is declared again,
        /// because this class does not derive from that one.
        /// </summary>
        internal const string StructureAccess = "StructureAccess";
        internal const string UserName = "UserName";
        internal const string Password = "Password";
        /// <summary>
        /// Password and PasswordCrypt are separate keys.
        /// </summary>
        internal const string PasswordCrypt = "PasswordCrypt";
        internal const string SingleAccessFieldElementsWithIndexRange = "SingleAccessFieldElementsWithIndexRange";
        internal const string CertificateLifetimeInMonths = "CertificateLifetimeInMonths";
        #endregion // OPCUAChannelConsts
    }
    #endregion // OPCUAChannelConsts
}
