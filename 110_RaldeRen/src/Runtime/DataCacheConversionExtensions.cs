/*
 * Collects extension helpers for the runtime: lazy name lookups in log event and log category
 * caches, replacing an address that belongs to this machine with the machine name, null-tolerant
 * property and array access, mapping a remote user definition to user info, and classifying server
 * start results. The two start-result switches are kept in step. IsSucceeded returns true for
 * exactly the three results that ToStatus maps to Running. Any value that neither switch lists
 * falls to its default, which gives false and Stopped.
 */
using static RaldeRen.Server.Communicator;
using System;
using System.Collections.Generic;
using System.Net;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public static class DataCacheConversionExtensions
    {
        /// <summary>
        /// Yields the cached event for each name in the order of names and skips names the cache
        /// does not hold; a name listed twice yields its event twice. The lookup runs lazily during
        /// enumeration, so it sees the cache as it is at that moment, not as it was when Where was
        /// called.
        /// </summary>
        internal static IEnumerable<LogEvent> Where(this DataCache<LogEvent, int> events,
           IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                if (events.TryGetValue(name, out var evt))
                {
                    yield return evt;
                }
            }
        }
        /// <summary>
        /// Works like the event overload: lazy, in the order of names, with unknown names skipped.
        /// </summary>
        internal static IEnumerable<LogCategory> Where(this DataCache<LogCategory, int> categories,
           IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                if (categories.TryGetValue(name, out var category))
                {
                    yield return category;
                }
            }
        }
        internal static string TryConvertToLocalMachine(this string address)
        {
            if (IsLocalIpAddress(address))
            {
                // SonarQube: Hier ist der Name des Computers und nicht die IP-Adresse 
#pragma warning disable S2325 // Methods and properties that don't access instance data should be static
                return Environment.MachineName;
#pragma warning restore S2325 // Methods and properties that don't access instance data should be static
            }
            else
            {
                return address;
            }
        }

        /// <summary>
        /// Resolves both the given host and this host's name, then checks each resolved address for
        /// loopback or for equality with a local address. Any exception, such as a name that cannot
        /// be resolved, is swallowed and reported as not local.
        /// </summary>
        private static bool IsLocalIpAddress(string host)
        {
            try
            {
                // get host IP addresses
                var hostIPs = Dns.GetHostAddresses(host);

                // get local IP addresses
                var localIPs = Dns.GetHostAddresses(Dns.GetHostName());

                // test if any host IP equals to any local IP or to localhost
                foreach (var hostIP in hostIPs)
                {
                    // is localhost
                    if (IPAddress.IsLoopback(hostIP))
                    {
                        return true;
                    }

                    // is local address
                    foreach (var localIP in localIPs)
                    {
                        if (hostIP.Equals(localIP))
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Calls getProp only when inst is not null; a null instance gives default(T), for example
        /// 0 for int or null for a string.
        /// </summary>
        internal static T SafeGetProp<TInst, T>(this TInst inst, Func<TInst, T> getProp)
            where TInst : class
        {
            if (inst == null)
            {
                return default(T);
            }

            return getProp(inst);
        }

        /// <summary>
        /// Only a null array yields default(T); an index outside a non-null array still throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static T GetElementOrDefault<T>(this T[] array, int idx)
            => array == null ? default(T) : array[idx];

        /// <summary>
        /// Copies the definition field by field; a missing DeactivationTime becomes
        /// DateTime.MinValue and a missing State becomes Active.
        /// </summary>
        internal static RemUserInfo ToUserInfo(this RemUserDefinition userDefinition)
            => new RemUserInfo()
            {
                Name = userDefinition.Name,
                FullName = userDefinition.FullName,
                DeactivationTime = userDefinition.DeactivationTime ?? DateTime.MinValue,
                State = userDefinition.State ?? RemUserStates.Active,
                Code = userDefinition.Code,
                Comment = userDefinition.Comment,
                Group = userDefinition.Group
            };


        public static bool IsSucceeded(this RemStartServerSuccess success)
        {
            switch (success)
            {
                case RemStartServerSuccess.FailedToStartProject:
                case RemStartServerSuccess.MdbVersionIncompatible:
                case RemStartServerSuccess.InvalidXmlFormat:
                case RemStartServerSuccess.ProjectFileNotExist:
                case RemStartServerSuccess.ProjectIsBlocked:
                case RemStartServerSuccess.ServerDidNotStartInTime:
                case RemStartServerSuccess.ServerIsAlreadyRunning:
                case RemStartServerSuccess.ServerStartNotPossible:
                case RemStartServerSuccess.ServerWasNotTerminatedInTime:
                case RemStartServerSuccess.VariablesException:
                case RemStartServerSuccess.InsufficientMemory:
                case RemStartServerSuccess.OperatingSystemNotSupported:
                case RemStartServerSuccess.FailedToStartInnerProcess:
                case RemStartServerSuccess.RaldeRenManagerFoundRunning:
                default:
                    return false;
                case RemStartServerSuccess.ServerAlreadyConnectedWithYou:
                case RemStartServerSuccess.ServerWillBeTerminatedSuccessfully:
                case RemStartServerSuccess.Success:
                    return true;
            }
        }

        /// <summary>
        /// ServerDidNotStartInTime and FailedToStartInnerProcess map to StartedWithoutResult; every
        /// other failure, listed or not, maps to Stopped.
        /// </summary>
        internal static RemServerRuntimeStatus ToStatus(this RemStartServerSuccess success)
        {
            switch (success)
            {
                case RemStartServerSuccess.ServerAlreadyConnectedWithYou:
                    return RemServerRuntimeStatus.Running;
                case RemStartServerSuccess.ServerWillBeTerminatedSuccessfully:
                    return RemServerRuntimeStatus.Running;
                case RemStartServerSuccess.Success:
                    return RemServerRuntimeStatus.Running;
                case RemStartServerSuccess.FailedToStartProject:
                case RemStartServerSuccess.MdbVersionIncompatible:
                case RemStartServerSuccess.InvalidXmlFormat:
                case RemStartServerSuccess.ProjectFileNotExist:
                case RemStartServerSuccess.ProjectIsBlocked:
                case RemStartServerSuccess.ServerIsAlreadyRunning:
                case RemStartServerSuccess.ServerStartNotPossible:
                case RemStartServerSuccess.ServerWasNotTerminatedInTime:
                case RemStartServerSuccess.VariablesException:
                case RemStartServerSuccess.InsufficientMemory:
                case RemStartServerSuccess.OperatingSystemNotSupported:
                default:
                    return RemServerRuntimeStatus.Stopped;
                case RemStartServerSuccess.ServerDidNotStartInTime:
                    return RemServerRuntimeStatus.StartedWithoutResult;
                case RemStartServerSuccess.FailedToStartInnerProcess:
                    return RemServerRuntimeStatus.StartedWithoutResult;
                case RemStartServerSuccess.RaldeRenManagerFoundRunning:
                    return RemServerRuntimeStatus.Stopped;
            }
        }
    }
}
