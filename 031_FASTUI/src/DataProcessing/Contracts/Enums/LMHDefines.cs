/*
 * Holds fixed values for registering this runtime with LMH: the component name, version 1 for each
 * registration record, and byte-sized length limits of 255 and 80.
 */
namespace FAST.UI.DataProcessing.Contracts.Enums
{
    public class LMHDefines
    {
        public const byte PRAGMA = 0;
        public const string LMH_COMPONENT_NAME = "FASTUIRuntime";
        public const uint LMH_VERSION_COMPONENT_REGISTRATION_DATA = 1;
        public const uint LMH_VERSION_SERVICE_REGISTRATION_DATA = 1;
        public const uint LMH_VERSION_REGISTRATION_INFO = 1;
        public const byte LMH_MAX_INSTANCE_PATH_LENGTH = 255;
        public const byte LMH_MAX_COMMUNICATION_PATH_LENGTH = 255;
        public const byte LMH_MAX_NAME_LENGTH = 80;
    }
}
