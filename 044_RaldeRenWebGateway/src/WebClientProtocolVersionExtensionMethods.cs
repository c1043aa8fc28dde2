/*
 * Feature checks on the client's protocol version number, each a plain lower bound. For example,
 * version 5 passes the change-items check and the new get/set return values check, but it fails
 * the localized-texts check (7) and the change-alarms check (999).
 */
namespace RaldeRen.WebGateway
{
    public static class WebClientProtocolVersionExtensionMethods
    {
        public static bool SupportsChangeAlarmsCommand(this int webClientProtocolVersion)
        {
            return webClientProtocolVersion >= 999;
        }

        public static bool SupportsChangeItemsCommand(this int webClientProtocolVersion)
        {
            return webClientProtocolVersion >= 4;
        }

        public static bool SupportsNewGetSetValuesReturnValues(this int webClientProtocolVersion)
        {
            return webClientProtocolVersion >= 5;
        }

        public static bool SupportsLocalizedTextsChangeCommand(this int webClientProtocolVersion)
        {
            return webClientProtocolVersion >= 7;
        }
    }
}
