/*
 * Holds string constants for OPC UA channel options in a nested Columns class, each valued as its
 * identifier. The group mixes behaviour flags, a run of Encryption-prefixed names,
 * Security-prefixed names and a few keys that also appear in ChannelConsts.Columns.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    internal class OPCUAChannelConsts
    {
        internal class Columns
        {
            // From OPC Base Protocol
            internal const string StructureAccess = "StructureAccess";
            internal const string SampleInactiveItems = "SampleInactiveItems";
            // OPC UA
            internal const string ValueChangeByTimeStamp = "ValueChangeByTimeStamp";
            internal const string UseHalfScanTime = "UseHalfScanTime";
            internal const string OnCreateMonitorItemsDoNotUseRegisterNodes = "OnCreateMonitorItemsDoNotUseRegisterNodes";
            internal const string OnReadingWritingVariablesUseNodeId = "OnReadingWritingVariablesUseNodeId";
            internal const string SingleAccessFieldElementsWithIndexRange = "SingleAccessFieldElementsWithIndexRange";
            internal const string AutodetectSingleAccessToStructureElements = "AutodetectSingleAccessToStructureElements";
            internal const string DetermineEncodingInfoOfStructuresOnSystemStart = "DetermineEncodingInfoOfStructuresOnSystemStart";
            internal const string InsertComputerNameInApplicationURI = "InsertComputerNameInApplicationURI";
            /// <summary>
            /// Each of the ten Encryption constants from here on adds a suffix to the common
            /// prefix. None therefore equals ChannelConsts.Columns.Encryption, whose value is the
            /// bare word.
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
            /// The value keeps the spelling SecurityIdentifire, as the next constant does, so any
            /// key compared against it must use that exact text.
            /// </summary>
            internal const string SecurityIdentifire = "SecurityIdentifire";
            internal const string SecurityIdentifireAndCrypt = "SecurityIdentifireAndCrypt";
            internal const string SecurityTrustAll = "SecurityTrustAll";
            /// <summary>
            /// This constant and the next two repeat ServerCertificate,
            /// SecurityAndEncryptionOptions and DefaultAccesspath from ChannelConsts.Columns with
            /// identical text. They are separate declarations, so changing one leaves the other as
            /// it is.
            /// </summary>
            internal const string ServerCertificate = "ServerCertificate";
            internal const string SecurityAndEncryptionOptions = "SecurityAndEncryptionOptions";
            internal const string DefaultAccesspath = "DefaultAccesspath";
            /// <summary>
            /// MessageFilter is the last entry and has no counterpart in the other channel constant
            /// classes.
            /// </summary>
            internal const string MessageFilter = "MessageFilter";

        }
    }
}
