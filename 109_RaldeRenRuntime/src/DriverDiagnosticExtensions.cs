/*
 * Converts runtime-side diagnostic records into the types of the RaldeRen.Driver.Diagnostic
 * namespace through extension methods. Each record conversion builds a new driver object and
 * copies its fields one to one, with no checks or defaults. The change-source conversion instead
 * maps enum members by name. The methods share no state, so they can be called in any order.
 */
namespace RaldeRen.Runtime
{
    using RaldeRen.Driver.Diagnostic;
    using RaldeRen.RuntimeManagement.Diagnostics;
    using DiagnosticGroupInfo = RaldeRen.Driver.Diagnostic.DiagnosticGroupInfo;

    public static class DriverDiagnosticExtensions
    {
        /// <summary>
        /// Copies the address information, the position in the hierarchy and the server handle into
        /// a new driver object.
        /// </summary>
        public static DriverHierarchicalItemInfo ToDriverHierarchicalItemInfo(this HierarchicalItemInfo hierarchicalItemInfo)
        {
            return new DriverHierarchicalItemInfo()
            {
                AddressInfo = hierarchicalItemInfo.AddressInfo,
                HierarchicalIndex = hierarchicalItemInfo.HierarchicalIndex,
                ServerHandle = hierarchicalItemInfo.ServerHandle,
            };
        }

        public static DriverReadDataItemInfo ToDriverReadDataItemInfo(this ReadDataItemInfo readDataItemInfo)
        {
            return new DriverReadDataItemInfo()
            {
                VarNameFullStruct = readDataItemInfo.VarNameFullStruct,
                ServerHandle = readDataItemInfo.ServerHandle,
            };
        }

        public static DriverDiagnosticGroupInfo ToDriverDiagnosticGroupInfo(this DiagnosticGroupInfo diagnosticGroupInfo)
        {
            return new DriverDiagnosticGroupInfo()
            {
                Active = diagnosticGroupInfo.Active,
                UpdateRate = diagnosticGroupInfo.UpdateRate,
            };
        }

        /// <summary>
        /// Carries the per-item access statistics across: read and write counts, positive and
        /// negative counters, last and total durations, tracking flags and the last values read and
        /// written. A field added to either type must be added here too, or it stays as the driver
        /// type's constructor leaves it.
        /// </summary>
        public static DriverDiagnosticAccessInfo ToDriverDiagnosticAccessInfo(this DiagnosticAccessInfo diagnosticAccessInfo)
        {
            return new DriverDiagnosticAccessInfo()
            {
                CountRead = diagnosticAccessInfo.CountRead,
                CountWrite = diagnosticAccessInfo.CountWrite,
                ElementType = diagnosticAccessInfo.ElementType,
                IsActiveItem = diagnosticAccessInfo.IsActiveItem,
                IsBlockProtocol = diagnosticAccessInfo.IsBlockProtocol,
                IsTrackRead = diagnosticAccessInfo.IsTrackRead,
                IsTrackWrite = diagnosticAccessInfo.IsTrackWrite,
                LastDuration = diagnosticAccessInfo.LastDuration,
                LastValueRead = diagnosticAccessInfo.LastValueRead,
                LastValueWritten = diagnosticAccessInfo.LastValueWritten,
                ReadNegative = diagnosticAccessInfo.ReadNegative,
                ReadPositive = diagnosticAccessInfo.ReadPositive,
                TotalDuration = diagnosticAccessInfo.TotalDuration,
                WriteNegative = diagnosticAccessInfo.WriteNegative,
                WritePositive = diagnosticAccessInfo.WritePositive,
            };
        }

        /// <summary>
        /// Maps members by name. Any value without a case here, such as an undefined number cast to
        /// the enum, throws ArgumentOutOfRangeException naming the parameter instead of being
        /// passed through.
        /// </summary>
        public static DriverItemStateChangeSource ToDriverItemStateChangeSource(this ItemStateChangeSource changeSource)
        {
            switch (changeSource)
            {
                case ItemStateChangeSource.ActivationChange:
                    return DriverItemStateChangeSource.ActivationChange;
                case ItemStateChangeSource.BadItem:
                    return DriverItemStateChangeSource.BadItem;
                case ItemStateChangeSource.GoodItem:
                    return DriverItemStateChangeSource.GoodItem;
                case ItemStateChangeSource.WarningItem:
                    return DriverItemStateChangeSource.GoodItem;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(changeSource));
            }
        }

        /// <summary>
        /// Copies the result-update value and the result list size into the driver form.
        /// </summary>
        public static DriverGetResultsInfoChanged ToDriverGetResultsInfoChanged(this GetResultsInfoChanged getResultsInfoChanged)
        {
            return new DriverGetResultsInfoChanged()
            {
                GetResultUpdate = getResultsInfoChanged.GetResultUpdate,
                ResultListSize = getResultsInfoChanged.ResultListSize,
            };
        }
    }
}
