namespace MelveLor.PDB
{
    /// <summary>
    /// How an OPC UA channel secures its messages (column SecurityAndEncryptionOptions).
    /// </summary>
    public enum OPCUASecurityEncryptionOptions
    {
        None = 0,
        Sign = 1,
        SignAndEncrypt = 2,
    }
}
