/*
 * Holds constants for LEM registration and error messages: a text reference id, a component-info
 * value of 0 that stands for no extra info, and record version numbers.
 */
namespace FAST.UI.DataProcessing.Contracts.Enums
{
    public class LEMDefines
    {
        public const byte PRAGMA = 0;
        /// <summary>
        /// LEM_TextRefId_t
        /// </summary>
	    public const ushort LANROVEL_FAST_UI_RUNTIME_LEM_TEXT_REF_ID = 10754;
        /// <summary>
        /// LEM_CmpInfo_t
        /// </summary>
        public const uint LEM_CMP_INFO_NO_ADD_INFO = 0;
        public const uint LEM_VERSION_NOTIFY_ERROR_DATA = 1;
        public const uint LEM_VERSION_CLEAR_ERROR_DATA = 1;
    }
}
