using RaldeRen.Driver;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime.VariableServer
{
    public static class RemVariableValueErrorCodeExtensions
    {
        /// <summary>
        /// Good and uncertain qualities count as success; everything else, including all bad codes
        /// and unlisted good or uncertain substatuses, counts as failed.
        /// </summary>
        public static DiagnosticValueSuccess ToDiagnosticValueSuccess(this OPCQuality quality)
        {
            switch ((int)quality.Data)
            {
                case 0x40: // uncertain
                case 0x44: // uncertain, last usable value
                case 0x50: // uncertain, sensor not accurate
                case 0x54: // uncertain, engineering units exceeded
                case 0x58: // uncertain, sub-normal
                case 0xC0: // good
                case 0xD8: // good, local override
                    return DiagnosticValueSuccess.Succeeded;
                default:
                    return DiagnosticValueSuccess.Failed;
            }
        }

        public static RemVariableValueErrorCode ToRemVariableValueErrorCode(this OPCQuality quality)
        {
            // Must stay in step with ToDiagnosticValueSuccess: the same set of codes maps to None,
            // everything else to DatasourceTypeConversionFailed.
            switch ((int)quality.Data)
            {
                case 0x40: // uncertain
                case 0x44: // uncertain, last usable value
                case 0x50: // uncertain, sensor not accurate
                case 0x54: // uncertain, engineering units exceeded
                case 0x58: // uncertain, sub-normal
                case 0xC0: // good
                case 0xD8: // good, local override
                    return RemVariableValueErrorCode.Succeeded;
                default:
                    return RemVariableValueErrorCode.TypeMismatch;
            }
        }
    }
}
