/*
 * Enumerates session security policies; System is imported for the Obsolete attribute, so any use
 * of Basic128Rsa15 or Basic256 raises an obsolete warning at build time.
 */
using System;

namespace RaldeRen.Runtime.OpcUa.Configuration
{
    public enum SessionSecurityPolicy
    {
        None,

        [Obsolete]
        Basic128Rsa15,
        [Obsolete]
        Basic256,
        Basic256Sha256,

        Aes128_Sha256_RsaOaep,

        Aes256_Sha256_RsaPss,

        PubSub_Aes128_CTR,
        PubSub_Aes256_CTR
    }
}
