/*
 * Translates values between RaldeRen library types, most of them prefixed Rem or fully qualified
 * with a RaldeRen namespace, and the same-named or renamed types used in this namespace. Every
 * conversion is an extension method on one internal static class. Enum conversions are switch
 * expressions that throw ArgumentOutOfRangeException on any value without an arm, while several
 * enums nested in objects are converted by plain casts that keep the numeric value and never
 * throw. Object conversions build a new target with an initializer and call the smaller converters
 * for nested members, so a device-settings, entry-description or diagnostic-variable conversion
 * walks down a chain of these helpers. The class has no fields, so the methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication.TransportChannels;
using RaldeRen.Diagnostics.Communication;
using RaldeRen.ProjectDeployment;
using RaldeRen.ProjectFileModel;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Runtime.Shared;
using RaldeRen.WebGateway;
using RaldeRen.WebGateway.Services;

namespace RaldeRen.ServerManager.Controlling
{
    /// <summary>
    /// No method keeps anything between calls; each reads its argument and returns a freshly
    /// constructed object or an enum member, so callers own every result.
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Five transport causes fold into three disconnect causes. TransportFailure,
        /// MaxInitialConnectsExceeded and MaxReconnectsExceeded all become
        /// DisconnectedCause.TransportFailure, so a handler of the result cannot tell an exhausted
        /// retry count from a plain failure. DisconnectByUser and ClosedByHost map to their
        /// namesakes. Any other value throws ArgumentOutOfRangeException carrying the offending
        /// cause.
        /// </summary>
        public static DisconnectedCause ToDisconnectedCause(this TransportConnectionStateChangedCause cause)
        {
            return cause switch
            {
                TransportConnectionStateChangedCause.TransportFailure => DisconnectedCause.TransportFailure,
                TransportConnectionStateChangedCause.DisconnectByUser => DisconnectedCause.DisconnectByUser,
                TransportConnectionStateChangedCause.MaxInitialConnectsExceeded => DisconnectedCause.TransportFailure,
                TransportConnectionStateChangedCause.MaxReconnectsExceeded => DisconnectedCause.TransportFailure,
                TransportConnectionStateChangedCause.ClosedByHost => DisconnectedCause.ClosedByHost,
                _ => throw new ArgumentOutOfRangeException(nameof(cause), cause, null),
            };
        }

        /// <summary>
        /// Only RuntimeHost and DebugProject have arms; any other RemLoadServerRuntime value,
        /// including a number cast into the enum, throws ArgumentOutOfRangeException rather than
        /// being matched to the nearest member.
        /// </summary>
        public static LoadServerRuntime ToLoadServerRuntime(this RemLoadServerRuntime rem)
        {
            return rem switch
            {
                RemLoadServerRuntime.RuntimeHost => LoadServerRuntime.RuntimeHost,
                RemLoadServerRuntime.DebugProject => LoadServerRuntime.DebugProject,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null),
            };
        }

        /// <summary>
        /// Copies fourteen registration properties straight across with no casts, so each property
        /// has a directly assignable type on both sides. UserInterfaceType is not assigned and
        /// keeps whatever value a new RemProjectRegistration starts with. C# picks this overload
        /// when the receiver is a RemRegisteredProjectConfiguration, and the overload further down
        /// when it is a MutableProjectRegistration.
        /// </summary>
        public static RemProjectRegistration ToRemProjectRegistration(this RemRegisteredProjectConfiguration rem)
        {
            return new RemProjectRegistration()
            {
                AutostartEnabled = rem.AutostartEnabled,
                LoadAs = rem.LoadAs,
                LocationName = rem.LocationName,
                ProjectDirectory = rem.ProjectDirectory,
                ProjectName = rem.ProjectName,
                ProjectType = rem.ProjectType,
                RuntimeVersion = rem.RuntimeVersion,
                ShutdownMode = rem.ShutdownMode,
                HttpPort = rem.HttpPort,
                HttpCertificateThumbprint = rem.HttpCertificateThumbprint,
                RunSingleAsClientServer = rem.RunSingleAsClientServer,
                HostHandling = rem.HostHandling,
                ExecutablePath = rem.ExecutablePath,
                IsSingleServerProject = rem.IsSingleServerProject
            };
        }

        /// <summary>
        /// ProjectDirectory is passed to the MutableProjectRegistration constructor rather than set
        /// in the initializer, so the constructor runs with it before the other eleven properties
        /// are assigned. HostHandling goes through an enum cast, which keeps the numeric value, so
        /// the two ProjectHostHandling enums have to agree member by member on their numbers; an
        /// unmatched number passes through without an exception.
        /// </summary>
        public static MutableProjectRegistration ToMutableProjectRegistration(this RemRegisteredProjectConfiguration rem)
        {
            return new MutableProjectRegistration(rem.ProjectDirectory)
            {
                AutostartEnabled = rem.AutostartEnabled,
                LoadAs = rem.LoadAs,
                ProjectName = rem.ProjectName,
                ProjectType = rem.ProjectType,
                RuntimeVersion = rem.RuntimeVersion,
                ShutdownMode = rem.ShutdownMode,
                HttpPort = rem.HttpPort,
                HttpCertificateThumbprint = rem.HttpCertificateThumbprint,
                RunSingleAsClientServer = rem.RunSingleAsClientServer,
                HostHandling = (ProjectHostHandling)rem.HostHandling,
                ExecutablePath = rem.ExecutablePath,
            };
        }

        /// <summary>
        /// Rebuilds a RemProjectRegistration from an edited mutable copy. ProjectDirectory is set
        /// to null explicitly, while the other twelve properties, UserInterfaceType among them, are
        /// copied. HostHandling is cast back to the RaldeRen.RuntimeManagement enum by numeric
        /// value, the inverse of the cast in ToMutableProjectRegistration, so a HostHandling value
        /// survives a trip through both methods unchanged.
        /// </summary>
        public static RemProjectRegistration ToRemProjectRegistration(this MutableProjectRegistration mutableRegistration)
        {
            return new RemProjectRegistration
            {
                ProjectDirectory = null,
                
                AutostartEnabled = mutableRegistration.AutostartEnabled,
                ExecutablePath = mutableRegistration.ExecutablePath,
                ProjectName = mutableRegistration.ProjectName,
                RuntimeVersion = mutableRegistration.RuntimeVersion,
                ShutdownMode = mutableRegistration.ShutdownMode,
                HostHandling = (RaldeRen.RuntimeManagement.ProjectHostHandling)mutableRegistration.HostHandling,
                HttpPort = mutableRegistration.HttpPort,
                HttpCertificateThumbprint = mutableRegistration.HttpCertificateThumbprint,
                LoadAs = mutableRegistration.LoadAs,
                ProjectType = mutableRegistration.ProjectType,
                RunSingleAsClientServer = mutableRegistration.RunSingleAsClientServer,
                UserInterfaceType = mutableRegistration.UserInterfaceType,
            };
        }

        /// <summary>
        /// Eight of the eleven listed results map to the member of the same name, and the other
        /// three are folded. Overwritten becomes RegistrationChanged,
        /// Unchanged_PreferdValuesNotChanged becomes AlreadyRegistered, and Unregistered becomes
        /// ProjectDoesNotExist. Combined with IsSucceeded, an Overwritten or
        /// Unchanged_PreferdValuesNotChanged result therefore counts as success, while Unregistered
        /// counts as failure. Unlisted values throw ArgumentOutOfRangeException.
        /// </summary>
        public static RegisterProjectSuccess ToRegisterProjectSuccess(this RaldeRen.RuntimeManagement.RegisterProjectSuccess rem)
        {
            return rem switch
            {
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.Succeeded => RegisterProjectSuccess.Succeeded,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.RegistrationChanged => RegisterProjectSuccess.RegistrationChanged,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.AlreadyRegistered => RegisterProjectSuccess.AlreadyRegistered,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.IsLoadedError => RegisterProjectSuccess.IsLoadedError,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.ProjectDoesNotExist => RegisterProjectSuccess.ProjectDoesNotExist,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.NeedVersionToRegister => RegisterProjectSuccess.NeedVersionToRegister,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.Failed => RegisterProjectSuccess.Failed,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.ProjectRestartRequired => RegisterProjectSuccess.ProjectRestartRequired,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.Overwritten => RegisterProjectSuccess.RegistrationChanged,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.Unchanged_PreferdValuesNotChanged => RegisterProjectSuccess.AlreadyRegistered,
                RaldeRen.RuntimeManagement.RegisterProjectSuccess.Unregistered => RegisterProjectSuccess.ProjectDoesNotExist,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null),
            };
        }

        /// <summary>
        /// Works on the local RegisterProjectSuccess, so a RuntimeManagement result is first
        /// converted with ToRegisterProjectSuccess. Four members count as success: Succeeded,
        /// RegistrationChanged, AlreadyRegistered and ProjectRestartRequired. Any other value, such
        /// as IsLoadedError, NeedVersionToRegister, ProjectDoesNotExist or Failed, yields false. A
        /// registration that needs a restart is still reported as succeeded, so a caller that must
        /// act on the restart checks for ProjectRestartRequired apart from this test.
        /// </summary>
        public static bool IsSucceeded(this RegisterProjectSuccess rem)
        {
            return rem is RegisterProjectSuccess.Succeeded
                                or RegisterProjectSuccess.RegistrationChanged
                                or RegisterProjectSuccess.AlreadyRegistered
                                or RegisterProjectSuccess.ProjectRestartRequired;
        }

        /// <summary>
        /// The runtime states map one to one, the Server Manager's host states to the nearest
        /// runtime state; a status added on the remote side without a case here throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static RuntimeStatus ToRuntimeStatus(this RemServerRuntimeStatus rem)
        {
            // The lower block is many-to-one. Timeout and ShutdownTimeout both come out as
            // NotResponding, and ProjectHasExit, ShutdownSucessful and Offline all come out as
            // Stopped, so the exact cause cannot be read back from the RuntimeStatus. InProgress
            // is reported as Starting and SafeStateEntered as ErrorPowerDown. The or-patterns
            // group several names per arm, so a new name joins an existing arm; listing a name in
            // a second arm is rejected by the compiler as already handled.
            return rem switch
            {
                RemServerRuntimeStatus.Unloaded => RuntimeStatus.Unloaded,
                RemServerRuntimeStatus.Loaded => RuntimeStatus.Loaded,
                RemServerRuntimeStatus.Starting => RuntimeStatus.Starting,
                RemServerRuntimeStatus.Running => RuntimeStatus.Running,
                RemServerRuntimeStatus.Stopped => RuntimeStatus.Stopped,
                RemServerRuntimeStatus.OnExit => RuntimeStatus.OnExit,
                RemServerRuntimeStatus.ErrorOnLoading => RuntimeStatus.ErrorOnLoading,
                RemServerRuntimeStatus.RunningWithTimeout => RuntimeStatus.RunningWithTimeout,
                RemServerRuntimeStatus.RunningWithError => RuntimeStatus.RunningWithError,
                RemServerRuntimeStatus.ErrorOnStarting => RuntimeStatus.ErrorOnStarting,
                RemServerRuntimeStatus.ErrorWatchDog => RuntimeStatus.ErrorWatchDog,
                RemServerRuntimeStatus.ErrorUnhandledException => RuntimeStatus.ErrorUnhandledException,
                RemServerRuntimeStatus.ErrorFatal => RuntimeStatus.ErrorFatal,
                RemServerRuntimeStatus.ErrorDoesNotExist => RuntimeStatus.ErrorDoesNotExist,
                RemServerRuntimeStatus.ErrorNoConfiguration => RuntimeStatus.ErrorNoConfiguration,
                RemServerRuntimeStatus.ErrorHostConnectionLost => RuntimeStatus.ErrorHostConnectionLost,
                RemServerRuntimeStatus.ErrorNoLicense => RuntimeStatus.ErrorNoLicense,
                RemServerRuntimeStatus.ErrorNoRuntime => RuntimeStatus.ErrorNoRuntime,
                RemServerRuntimeStatus.ErrorPowerDown => RuntimeStatus.ErrorPowerDown,
                // The states the Server Manager's project hosts and the runtime host report.
                RemServerRuntimeStatus.Unknown => RuntimeStatus.Unknown,
                RemServerRuntimeStatus.InProgress => RuntimeStatus.Starting,
                RemServerRuntimeStatus.Stopping or RemServerRuntimeStatus.ShutdownInitialized => RuntimeStatus.Stopping,
                RemServerRuntimeStatus.ProjectHasExit or RemServerRuntimeStatus.ShutdownSucessful or RemServerRuntimeStatus.Offline => RuntimeStatus.Stopped,
                RemServerRuntimeStatus.Timeout or RemServerRuntimeStatus.ShutdownTimeout => RuntimeStatus.NotResponding,
                RemServerRuntimeStatus.ProjectFileMissing or RemServerRuntimeStatus.ProjectNotAvailable => RuntimeStatus.ErrorDoesNotExist,
                RemServerRuntimeStatus.ProjectServerFileFormatUnexpected => RuntimeStatus.ErrorOnLoading,
                RemServerRuntimeStatus.ProjectServerMaxConnectionsReached => RuntimeStatus.ErrorOnStarting,
                RemServerRuntimeStatus.ProjexctVersionNotSupported => RuntimeStatus.ErrorNoRuntime,
                RemServerRuntimeStatus.ErrorRunCountExceeded => RuntimeStatus.ErrorNoLicense,
                RemServerRuntimeStatus.SafeStateEntered => RuntimeStatus.ErrorPowerDown,
                RemServerRuntimeStatus.ServerManagerNotAvailable or RemServerRuntimeStatus.ErrorNoHostConnection => RuntimeStatus.ErrorHostConnectionLost,
                RemServerRuntimeStatus.InvalidProjectRegistration or RemServerRuntimeStatus.ErrorNoDatabase => RuntimeStatus.ErrorNoConfiguration,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null),
            };
        }

        /// <summary>
        /// Hands the whole Rem configuration to the ServerManagerConfiguration constructor; which
        /// values that object keeps is decided by the constructor, not by this method.
        /// </summary>
        public static ServerManagerConfiguration ToServerManagerConfiguration(this RemServerManagerConfiguration rem)
        {
            return new ServerManagerConfiguration(rem);
        }

        /// <summary>
        /// Copies six settings into a new MutableServerManagerConfiguration.
        /// ToRemServerManagerConfiguration copies the same six back, so those six survive an
        /// edit-and-send round trip unchanged.
        /// </summary>
        public static MutableServerManagerConfiguration ToWritableServerManagerConfiguration(this RemServerManagerConfiguration rem)
        {
            return new MutableServerManagerConfiguration()
            {
                IsWebGatewayEnabled = rem.IsWebGatewayEnabled,
                IsOpcUaServerEnabled = rem.IsOpcUaServerEnabled,
                RunInActiveUserSession = rem.RunInActiveUserSession,
                ProjectAutostartDelayTime = rem.ProjectAutostartDelayTime,
                ProjectAutostartEnabled = rem.ProjectAutostartEnabled
                ,
                SystemTrayEnabled = rem.SystemTrayEnabled
            };
        } 

        /// <summary>
        /// Inverse of ToWritableServerManagerConfiguration over the same six properties. A setting
        /// added to either configuration class travels in a given direction only once it is
        /// assigned in the corresponding method.
        /// </summary>
        public static RemServerManagerConfiguration ToRemServerManagerConfiguration(this MutableServerManagerConfiguration config)
        {
            return new RemServerManagerConfiguration()
            {
                IsWebGatewayEnabled = config.IsWebGatewayEnabled,
                IsOpcUaServerEnabled = config.IsOpcUaServerEnabled,
                RunInActiveUserSession = config.RunInActiveUserSession,
                ProjectAutostartDelayTime = config.ProjectAutostartDelayTime,
                ProjectAutostartEnabled = config.ProjectAutostartEnabled,
                SystemTrayEnabled = config.SystemTrayEnabled

            };
        }

        /// <summary>
        /// The three shutdown modes map by name, and any other value throws. The two enums differ
        /// only by namespace, so the fully qualified name marks the source side here and the target
        /// side in ToRemProjectShutdownMode.
        /// </summary>
        public static ProjectShutdownMode ToProjectShutdownMode(this RaldeRen.RuntimeManagement.ProjectShutdownMode rem)
        {
            return rem switch
            {
                RaldeRen.RuntimeManagement.ProjectShutdownMode.RunUntilClientsLeft => ProjectShutdownMode.RunUntilClientsLeft,
                RaldeRen.RuntimeManagement.ProjectShutdownMode.RunUntilStartedClientLeft => ProjectShutdownMode.RunUntilStartedClientLeft,
                RaldeRen.RuntimeManagement.ProjectShutdownMode.RunInfinite => ProjectShutdownMode.RunInfinite,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null),
            };
        }

        /// <summary>
        /// Inverse of ToProjectShutdownMode over the same three members. RunUntilClientsLeft,
        /// RunUntilStartedClientLeft and RunInfinite each round-trip unchanged, and any other value
        /// throws in either direction.
        /// </summary>
        public static RaldeRen.RuntimeManagement.ProjectShutdownMode ToRemProjectShutdownMode(this ProjectShutdownMode local)
        {
            return local switch
            {
                ProjectShutdownMode.RunUntilClientsLeft => RaldeRen.RuntimeManagement.ProjectShutdownMode.RunUntilClientsLeft,
                ProjectShutdownMode.RunUntilStartedClientLeft => RaldeRen.RuntimeManagement.ProjectShutdownMode.RunUntilStartedClientLeft,
                ProjectShutdownMode.RunInfinite => RaldeRen.RuntimeManagement.ProjectShutdownMode.RunInfinite,
                _ => throw new ArgumentOutOfRangeException(nameof(local), local, null),
            };
        }

        /// <summary>
        /// Both overloads are named ToProjectFileType, and C# picks one by the receiver's type. On
        /// a ProjectFileModel value it yields the local enum; on a local value it yields the
        /// ProjectFileModel enum. Each covers the same five members and throws on anything else.
        /// </summary>
        public static ProjectFileType ToProjectFileType(this RaldeRen.ProjectFileModel.ProjectFileType rem)
        {
            return rem switch
            {
                RaldeRen.ProjectFileModel.ProjectFileType.Unknown => ProjectFileType.Unknown,
                RaldeRen.ProjectFileModel.ProjectFileType.Default => ProjectFileType.Default,
                RaldeRen.ProjectFileModel.ProjectFileType.Tortabex => ProjectFileType.Tortabex,
                RaldeRen.ProjectFileModel.ProjectFileType.Mdb => ProjectFileType.Mdb,
                RaldeRen.ProjectFileModel.ProjectFileType.RaldeRenXml => ProjectFileType.RaldeRenXml,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null),
            };
        }

        /// <summary>
        /// Unlike the casts in ToProjectServerVersion and ToRemProjectServerVersion, which pass any
        /// number through, this switch rejects a value outside the five named members with
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static RaldeRen.ProjectFileModel.ProjectFileType ToProjectFileType(this ProjectFileType type)
        {
            return type switch
            {
                ProjectFileType.Unknown => RaldeRen.ProjectFileModel.ProjectFileType.Unknown,
                ProjectFileType.Default => RaldeRen.ProjectFileModel.ProjectFileType.Default,
                ProjectFileType.Tortabex => RaldeRen.ProjectFileModel.ProjectFileType.Tortabex,
                ProjectFileType.Mdb => RaldeRen.ProjectFileModel.ProjectFileType.Mdb,
                ProjectFileType.RaldeRenXml => RaldeRen.ProjectFileModel.ProjectFileType.RaldeRenXml,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null),
            };
        }

        /// <summary>
        /// Mode goes through the private ToWebGatewayMode switch, so a gateway mode other than None
        /// or WebSocket makes the whole conversion throw; Port is copied unchanged.
        /// </summary>
        public static WebGatewayConfiguration ToWebGatewayConfiguration(this RemWebGatewayConfiguration rem)
        {
            return new WebGatewayConfiguration()
            {
                Mode = ToWebGatewayMode(rem.Mode),
                Port = rem.Port
            };
        }

        /// <summary>
        /// Builds the writable variant from the same two properties as ToWebGatewayConfiguration.
        /// ToRemWebGatewayConfiguration turns it back, so Mode and Port survive an edit round trip.
        /// </summary>
        public static WritableWebGatewayConfiguration ToWritableWebGatewayConfiguration(this RemWebGatewayConfiguration rem)
        {
            return new WritableWebGatewayConfiguration()
            {
                Mode = ToWebGatewayMode(rem.Mode), 
                Port = rem.Port
            };
        }

        /// <summary>
        /// Mode is converted back through ToRemWebGatewayMode, which throws on any value other than
        /// None or WebSocket; Port passes through unchanged.
        /// </summary>
        public static RemWebGatewayConfiguration ToRemWebGatewayConfiguration(this WritableWebGatewayConfiguration writableConfig)
        {
            return new RemWebGatewayConfiguration()
            {
                Mode = ToRemWebGatewayMode(writableConfig.Mode), 
                Port = writableConfig.Port
            };
        }

        /// <summary>
        /// The four service states map by name; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static WebGatewayStatus ToWebGatewayStatus(this WebGatewayServiceStatus rem)
        {
            return rem switch
            {
                WebGatewayServiceStatus.NotRunning => WebGatewayStatus.NotRunning,
                WebGatewayServiceStatus.Starting => WebGatewayStatus.Starting,
                WebGatewayServiceStatus.Started => WebGatewayStatus.Started,
                WebGatewayServiceStatus.Error => WebGatewayStatus.Error,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null)
            };
        }

        /// <summary>
        /// Called only by the two web-gateway configuration converters in this class; the
        /// static-call form they use behaves the same as extension syntax.
        /// </summary>
        private static WebGatewayMode ToWebGatewayMode(this RaldeRen.WebGateway.WebGatewayMode rem)
        {
            return rem switch
            {
                RaldeRen.WebGateway.WebGatewayMode.None => WebGatewayMode.None,
                RaldeRen.WebGateway.WebGatewayMode.WebSocket => WebGatewayMode.WebSocket,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null)
            };
        }

        /// <summary>
        /// Inverse of ToWebGatewayMode for None and WebSocket, called only by
        /// ToRemWebGatewayConfiguration.
        /// </summary>
        private static RaldeRen.WebGateway.WebGatewayMode ToRemWebGatewayMode(this WebGatewayMode mode)
        {
            return mode switch
            {
                WebGatewayMode.None => RaldeRen.WebGateway.WebGatewayMode.None,
                WebGatewayMode.WebSocket => RaldeRen.WebGateway.WebGatewayMode.WebSocket,
                _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
            };
        }

        /// <summary>
        /// DeviceInformations is read once to convert every entry, then again for each well-known
        /// key, and each lookup takes the first entry with that key. With duplicate keys only the
        /// first fills the typed property, while every duplicate still appears in
        /// DeviceInformations. A missing key, or a value of another type, leaves the property null
        /// through the ?. and as operators. Version strings go through Version.Parse, which throws
        /// on a malformed string: a RuntimeVersions value of {"1.2", "3.4.5"} becomes the Versions
        /// 1.2 and 3.4.5. ClrVersion must already be a Version, since it is cast rather than
        /// parsed.
        /// </summary>
        public static DeviceSettings ToDeviceSettings(this RemDeviceSettings rem)
        {
            return new DeviceSettings()
            {
                DeviceInformations = rem.DeviceInformations.Select(ToDeviceInformationEntry).ToArray(),
                OSVersion = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.OSVersion)?.Value) as string,
                MachineName = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.MachineName)?.Value) as string,
                RuntimeVersions = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.RuntimeVersions)?.Value as string[])?.Select(Version.Parse).ToArray(),
                ServerAssemblyVersions = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.ServerAssemblyVersions)?.Value as string[])?.Select(Version.Parse).ToArray(),
                ManagerAssemblyVersion = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.ManagerAssemblyVersion)?.Value as string) is string str ? Version.Parse(str) : null,
                ClrVersion = (rem.DeviceInformations.FirstOrDefault(entry => entry.Key == RemDeviceInformationKey.ClrVersion)?.Value) as Version,

                DeviceProjectConfigurations = rem.DeviceProjectConfigurations.Select(ToProjectTypeConfiguration).ToArray()
            };
        }

        /// <summary>
        /// TargetPath is flattened into TargetRootPathName and TargetRootPath, and DriveInfo is
        /// converted through ToTargetDriveInfo. A null TargetPath throws NullReferenceException
        /// here. A null DriveInfo throws inside ToTargetDriveInfo, because that extension method
        /// reads its argument's members without a check. Comment, ProjectFileType, ProjectType and
        /// UserInterfaceType are copied as they are.
        /// </summary>
        private static ProjectTypeConfiguration ToProjectTypeConfiguration (this RemProjectTypeConfiguration rem)
        {
            return new ProjectTypeConfiguration
            {
                Comment = rem.Comment,
                ProjectFileType = rem.ProjectFileType,
                ProjectType = rem.ProjectType,
                UserInterfaceType = rem.UserInterfaceType,
                TargetRootPathName = rem.TargetPath.Name,
                TargetRootPath = rem.TargetPath.Path,
                TargetDriveInfo = rem.DriveInfo.ToTargetDriveInfo()
            };
        }

        /// <summary>
        /// DriveType is converted by an enum cast that keeps the numeric value, so the target
        /// DriveType has to number its members as the source does. Sizes, free-space counts,
        /// IsReady and Name are copied unchanged.
        /// </summary>
        private static TargetDriveInfo ToTargetDriveInfo(this RemDriveInfo rem)
        {
            return new TargetDriveInfo
            {
                DriveFormat = rem.DriveFormat,
                TotalFreeSpace = rem.TotalFreeSpace,
                TotalSize = rem.TotalSize,
                DriveType = (DriveType)rem.DriveType,
                AvailableFreeSpace = rem.AvailableFreeSpace,
                IsReady = rem.IsReady,
                Name = rem.Name
            };
        }

        /// <summary>
        /// An entry keyed Unknown becomes an OemDeviceInformationEntry, which gets no Key, so only
        /// KeyName and Value describe it. Every other key becomes a KnownDeviceInformationEntry
        /// whose key goes through ToDeviceInformationKey. The cast on the first branch gives the
        /// conditional expression the shared base type. Because Unknown is split off first, the
        /// Unknown arm of ToDeviceInformationKey is never reached from here.
        /// </summary>
        private static DeviceInformationEntry ToDeviceInformationEntry(this RemDeviceInformationEntry rem)
        {
            var result = rem.Key == RemDeviceInformationKey.Unknown
                ? (DeviceInformationEntry)new OemDeviceInformationEntry()
                : new KnownDeviceInformationEntry()
                {
                    Key = ToDeviceInformationKey(rem.Key),
                };

            // KeyName and Value are set after construction through the shared base type, so both
            // entry kinds receive them without repeating the assignments in each branch.
            result.KeyName = rem.KeyName;
            result.Value = rem.Value;

            return result;
        }

        /// <summary>
        /// Twenty-two keys map one to one by name. An unlisted key throws
        /// ArgumentOutOfRangeException, and because ToDeviceInformationEntry calls this for every
        /// known key, one such entry makes the whole ToDeviceSettings call fail.
        /// </summary>
        public static DeviceInformationKey ToDeviceInformationKey(this RemDeviceInformationKey rem)
        {
            return rem switch
            {
                RemDeviceInformationKey.Unknown => DeviceInformationKey.Unknown,
                RemDeviceInformationKey.OSVersion => DeviceInformationKey.OSVersion,
                RemDeviceInformationKey.MachineName => DeviceInformationKey.MachineName,
                RemDeviceInformationKey.RuntimeVersions => DeviceInformationKey.RuntimeVersions,
                RemDeviceInformationKey.ServerAssemblyVersions => DeviceInformationKey.ServerAssemblyVersions,
                RemDeviceInformationKey.ManagerAssemblyVersion => DeviceInformationKey.ManagerAssemblyVersion,
                RemDeviceInformationKey.ClrVersion => DeviceInformationKey.ClrVersion,
                RemDeviceInformationKey.MacAddress => DeviceInformationKey.MacAddress,
                RemDeviceInformationKey.StorageMemory => DeviceInformationKey.StorageMemory,
                RemDeviceInformationKey.ApplicationMemory => DeviceInformationKey.ApplicationMemory,
                RemDeviceInformationKey.ProcessMemory => DeviceInformationKey.ProcessMemory,
                RemDeviceInformationKey.DriverVersionsRegistry => DeviceInformationKey.DriverVersionsRegistry,
                RemDeviceInformationKey.DriverVersionsRuntimePath => DeviceInformationKey.DriverVersionsRuntimePath,
                RemDeviceInformationKey.ServerDbVersions => DeviceInformationKey.ServerDbVersions,
                RemDeviceInformationKey.WebGatewayHandlerAssemblyVersions => DeviceInformationKey.WebGatewayHandlerAssemblyVersions,
                RemDeviceInformationKey.ClientAssemblyVersions => DeviceInformationKey.ClientAssemblyVersions,
                RemDeviceInformationKey.RuntimeVersionsStandardServer => DeviceInformationKey.RuntimeVersionsStandardServer,
                RemDeviceInformationKey.ServerAssemblyVersionsStandardServer => DeviceInformationKey.ServerAssemblyVersionsStandardServer,
                RemDeviceInformationKey.ServerDbVersionsStandardServer => DeviceInformationKey.ServerDbVersionsStandardServer,
                RemDeviceInformationKey.RuntimeVersionsCps => DeviceInformationKey.RuntimeVersionsCps,
                RemDeviceInformationKey.ServerAssemblyVersionsCps => DeviceInformationKey.ServerAssemblyVersionsCps,
                RemDeviceInformationKey.ServerDbVersionsCps => DeviceInformationKey.ServerDbVersionsCps,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null)
            };
        }

        /// <summary>
        /// The RemoteSearchSubPath test runs first, so such a path keeps its
        /// ProjectsSearchDirectoryName and comes back as a RemSearchSubPath, which this method
        /// returns as a RemPath. Both branches replace a null SpecialFolderValues with an empty
        /// array, so the result never carries null there.
        /// </summary>
        public static RemPath ToRemPath(this RemotePath remotePath)
        {
            if (remotePath is RemoteSearchSubPath remoteSearchSubPath)
            {
                return new RemSearchSubPath()
                {
                    ProjectsSearchDirectoryName = remoteSearchSubPath.ProjectsSearchDirectoryName,
                    Path = remoteSearchSubPath.Path,
                    SpecialFolderValues = remoteSearchSubPath.SpecialFolderValues?.ToRemSpecialFolderValues() ?? Array.Empty<RemSpecialFolderValue>()
                };
            }
            // Any other RemotePath lands here and is rebuilt from its Path and its converted
            // special-folder values only.
            return new RemPath()
            {
                Path = remotePath.Path,
                SpecialFolderValues = remotePath.SpecialFolderValues?.ToRemSpecialFolderValues() ?? Array.Empty<RemSpecialFolderValue>()
            };
        }

        /// <summary>
        /// Each element's SpecialFolder goes through the private ToSpecialFolder overload, and its
        /// Value is kept unchanged. A null element throws NullReferenceException. The callers in
        /// ToRemPath test the array with ?. first, so they never pass a null array.
        /// </summary>
        private static RemSpecialFolderValue[] ToRemSpecialFolderValues(this SpecialFolderValue[] remoteSpecialFolderValues)
        {
            return remoteSpecialFolderValues
                .Select(sfv => new RemSpecialFolderValue()
                {
                    SpecialFolder = sfv.SpecialFolder.ToSpecialFolder(),
                    Value = sfv.Value
                })
                .ToArray();
        }

        /// <summary>
        /// Twenty named members are translated to
        /// RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder by name. Any other value throws
        /// ArgumentOutOfRangeException, which propagates out of the ToRemPath call that reached it.
        /// The public overload further down runs in the opposite direction and is chosen by the
        /// receiver's type.
        /// </summary>
        private static Runtime.Shared.DirectoryUtil.SpecialFolder ToSpecialFolder(this SpecialFolder specialFolder)
        {
            return specialFolder switch
            {
                SpecialFolder.ServerManagerDir => Runtime.Shared.DirectoryUtil.SpecialFolder.ServerManagerDir,
                SpecialFolder.ProjectName => Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectName,
                SpecialFolder.RuntimeVersion => Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeVersion,
                SpecialFolder.ProjectDir => Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectDir,
                SpecialFolder.RuntimeDataDir => Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeDataDir,
                SpecialFolder.FileArchiveName => Runtime.Shared.DirectoryUtil.SpecialFolder.FileArchiveName,
                SpecialFolder.SybeRenMainDir => Runtime.Shared.DirectoryUtil.SpecialFolder.SybeRenMainDir,
                SpecialFolder.ApplicationData => Runtime.Shared.DirectoryUtil.SpecialFolder.ApplicationData,
                SpecialFolder.Personal => Runtime.Shared.DirectoryUtil.SpecialFolder.Personal,
                SpecialFolder.Programs => Runtime.Shared.DirectoryUtil.SpecialFolder.Programs,
                SpecialFolder.CommonApplicationData => Runtime.Shared.DirectoryUtil.SpecialFolder.CommonApplicationData,
                SpecialFolder.Windows => Runtime.Shared.DirectoryUtil.SpecialFolder.Windows,
                SpecialFolder.ProgramFiles => Runtime.Shared.DirectoryUtil.SpecialFolder.ProgramFiles,
                SpecialFolder.CommonDocuments => Runtime.Shared.DirectoryUtil.SpecialFolder.CommonDocuments,
                SpecialFolder.LocalApplicationData => Runtime.Shared.DirectoryUtil.SpecialFolder.LocalApplicationData,
                SpecialFolder.UserDocuments => Runtime.Shared.DirectoryUtil.SpecialFolder.UserDocuments,
                SpecialFolder.CommonDataDirectory => Runtime.Shared.DirectoryUtil.SpecialFolder.CommonDataDirectory,
                SpecialFolder.CommonLoggingDirectory => Runtime.Shared.DirectoryUtil.SpecialFolder.CommonLoggingDirectory,
                SpecialFolder.CertificateStoreDirectory => Runtime.Shared.DirectoryUtil.SpecialFolder.CertificateStoreDirectory,
                SpecialFolder.RuntimeDebugDirectory => Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeDebugDirectory,
                _ => throw new ArgumentOutOfRangeException(nameof(specialFolder), specialFolder, null),
            };
        }

        /// <summary>
        /// Null in gives null out. A null ProjectsSearchDirectories list also stays null, unlike
        /// ToRemPath, which swaps a null list for an empty array. Each search path is rebuilt from
        /// its Name and Path.
        /// </summary>
        public static RemoteProjectsSearchDirectoryConfiguration? ToRemoteProjectsSearchDirectoryConfiguration(this RemProjectsSearchDirectoryConfiguration? rem)
        {
            if (rem is null)
            {
                return null;
            }

            return new RemoteProjectsSearchDirectoryConfiguration()
            {
                ProjectsSearchDirectories = rem.ProjectsSearchDirectories?.Select(x => new RemoteProjectSearchPath
                {
                    Name = x.Name,
                    Path = x.Path
                }).ToArray()
            };
        }

        /// <summary>
        /// The SpecialFolder property holds the RaldeRen.Runtime.Shared.DirectoryUtil enum, as the
        /// assignment in ToRemSpecialFolderValues shows, so the call resolves to the public
        /// ToSpecialFolder overload below. Value is copied as it is.
        /// </summary>
        public static SpecialFolderValue ToGetEnvironmentDirectories(this RemSpecialFolderValue value)
        {
            return new SpecialFolderValue()
            {
                SpecialFolder = value.SpecialFolder.ToSpecialFolder(),
                Value = value.Value,
            };
        }
        /// <summary>
        /// Covers twenty-one members by name and throws ArgumentOutOfRangeException on any other
        /// value, so one unlisted folder in a list makes the whole enclosing conversion fail.
        /// </summary>
        public static SpecialFolder ToSpecialFolder(this RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder specialFolder)
        {
            return specialFolder switch
            {
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.ServerManagerDir => SpecialFolder.ServerManagerDir,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectName => SpecialFolder.ProjectName,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeVersion => SpecialFolder.RuntimeVersion,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.ProjectDir => SpecialFolder.ProjectDir,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeDataDir => SpecialFolder.RuntimeDataDir,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.FileArchiveName => SpecialFolder.FileArchiveName,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.SybeRenMainDir => SpecialFolder.SybeRenMainDir,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.ApplicationData => SpecialFolder.ApplicationData,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.Personal => SpecialFolder.Personal,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.Programs => SpecialFolder.Programs,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.CommonApplicationData => SpecialFolder.CommonApplicationData,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.Windows => SpecialFolder.Windows,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.ProgramFiles => SpecialFolder.ProgramFiles,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.CommonDocuments => SpecialFolder.CommonDocuments,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.LocalApplicationData => SpecialFolder.LocalApplicationData,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.UserDocuments => SpecialFolder.UserDocuments,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.CommonDataDirectory => SpecialFolder.CommonDataDirectory,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.CommonLoggingDirectory => SpecialFolder.CommonLoggingDirectory,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.CertificateStoreDirectory => SpecialFolder.CertificateStoreDirectory,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.RuntimeDebugDirectory => SpecialFolder.RuntimeDebugDirectory,
                RaldeRen.Runtime.Shared.DirectoryUtil.SpecialFolder.LicenseDirectory => SpecialFolder.LicenseDirectory,

                _ => throw new ArgumentOutOfRangeException(nameof(specialFolder), specialFolder, null),
            };
        }

        /// <summary>
        /// The seven delete results map one to one by name; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static RemoteDeleteSuccess ToRemoteDeleteSuccess(this RemDeleteSuccess rem)
        {
            return rem switch
            {
                RemDeleteSuccess.Failed => RemoteDeleteSuccess.Failed,
                RemDeleteSuccess.Succeeded => RemoteDeleteSuccess.Succeeded,
                RemDeleteSuccess.DirectoryNotFound => RemoteDeleteSuccess.DirectoryNotFound,
                RemDeleteSuccess.UnauthorizedAccess => RemoteDeleteSuccess.UnauthorizedAccess,
                RemDeleteSuccess.PathTooLong => RemoteDeleteSuccess.PathTooLong,
                RemDeleteSuccess.InvalidCharsInPath => RemoteDeleteSuccess.InvalidCharsInPath,
                RemDeleteSuccess.TargetIsReadOnly => RemoteDeleteSuccess.TargetIsReadOnly,
                _ => throw new ArgumentOutOfRangeException(nameof(rem), rem, null)
            };
        }

        /// <summary>
        /// Version and Entries go through the helpers below. A null Entries array throws
        /// ArgumentNullException from Enumerable.Select inside ToConfigEntries.
        /// </summary>
        public static EntriesChangedEventArgs ToEntriesChangedEventArgs(this RemEntriesChangedEventArgs e) => new()
        {
            ProjectName = e.ProjectName,
            Version = e.Version.ToProjectServerVersion(),
            Entries = e.Entries.ToConfigEntries(),
        };

        /// <summary>
        /// ServerType is cast between the two ProjectFileType enums by numeric value, so unlike the
        /// ToProjectFileType switches it never throws; an undefined number arrives unchanged as an
        /// undefined local value.
        /// </summary>
        public static ProjectServerVersion ToProjectServerVersion(this RuntimeManagement.ProjectServerVersion rem) => new()
        {
            Version = rem.Version,
            ServerType = (ProjectFileType)rem.ServerType,
        };

        /// <summary>
        /// The inverse cast, so a version round-trips through both methods with Version and
        /// ServerType intact.
        /// </summary>
        public static RuntimeManagement.ProjectServerVersion ToRemProjectServerVersion(this ProjectServerVersion v) => new()
        {
            Version = v.Version,
            ServerType = (ProjectFileModel.ProjectFileType)v.ServerType,
        };

        /// <summary>
        /// The string and dword arms come before the discard, which matches every entry. An entry
        /// of any other type becomes a bare ConfigEntry with Key and Version but no value. The as
        /// ConfigEntry on the first arm gives the switch expression a common type for the arms to
        /// unify to. For example, a RemDwordConfigEntry with Key "A" and Value 5 becomes a
        /// DwordConfigEntry with Key "A" and Value 5.
        /// </summary>
        public static ConfigEntry[] ToConfigEntries(this RemConfigEntry[] rem) => rem.Select(r => r switch
        {
            RemStringConfigEntry e => new StringConfigEntry { Key = e.Key, Value = e.Value, Version = e.Version.ToProjectServerVersion() } as ConfigEntry,
            RemDwordConfigEntry e => new DwordConfigEntry { Key = e.Key, Value = e.Value, Version = e.Version.ToProjectServerVersion() },
            _ => new ConfigEntry { Key = r.Key, Version = r.Version.ToProjectServerVersion() }
        }).ToArray();

        /// <summary>
        /// Mirror of ToConfigEntries, using ToRemProjectServerVersion for each Version. String and
        /// dword entries therefore survive a round trip through both methods with their types,
        /// keys, values and versions; any other entry returns as a bare RemConfigEntry.
        /// </summary>
        public static RemConfigEntry[] ToRemConfigEntries(this ConfigEntry[] entries) => entries.Select(r => r switch
        {
            StringConfigEntry e => new RemStringConfigEntry { Key = e.Key, Value = e.Value, Version = e.Version.ToRemProjectServerVersion() } as RemConfigEntry,
            DwordConfigEntry e => new RemDwordConfigEntry { Key = e.Key, Value = e.Value, Version = e.Version.ToRemProjectServerVersion() },
            _ => new RemConfigEntry { Key = r.Key, Version = r.Version.ToRemProjectServerVersion() }
        }).ToArray();

        /// <summary>
        /// Five description kinds are converted. Each arm copies the shared Key,
        /// ProjectRegistration, ReadOnly, Versions and Descriptions, then its own extras: Minimum,
        /// Maximum and Unit for dword entries, and Members for enum and bit-field entries. A
        /// description of any other type becomes null, so the array keeps the input's length but
        /// may hold null elements that callers have to skip. SourceType is reached by a numeric
        /// enum cast.
        /// </summary>
        public static ProjectServerEntryDescription[] ToProjectServerEntryDescriptions(this RemProjectServerEntryDescription[] rem)
            => rem.Select(r => r switch
            {
                RemStringProjectServerEntryDescription e => new StringProjectServerEntryDescription()
                {
                    Key = e.Key,
                    ProjectRegistration = e.ProjectRegistration,
                    ReadOnly = e.ReadOnly,
                    Versions = e.Versions.Select(ToProjectServerVersion).ToArray(),
                    Descriptions = e.Descriptions.Select(ToLocalizedDescription).ToArray(),
                    Default = e.Default,
                    SourceType = (StringSourceType)e.SourceType
                } as ProjectServerEntryDescription,
                RemDwordProjectServerEntryDescription e => new DwordProjectServerEntryDescription()
                {
                    Key = e.Key,
                    ProjectRegistration = e.ProjectRegistration,
                    ReadOnly = e.ReadOnly,
                    Versions = e.Versions.Select(ToProjectServerVersion).ToArray(),
                    Descriptions = e.Descriptions.Select(ToLocalizedDescription).ToArray(),
                    Default = e.Default,
                    Maximum = e.Maximum,
                    Minimum = e.Minimum,
                    Unit = e.Unit
                } as ProjectServerEntryDescription,
                RemBooleanProjectServerEntryDescription e => new BooleanProjectServerEntryDescription()
                {
                    Key = e.Key,
                    ProjectRegistration = e.ProjectRegistration,
                    ReadOnly = e.ReadOnly,
                    Versions = e.Versions.Select(ToProjectServerVersion).ToArray(),
                    Descriptions = e.Descriptions.Select(ToLocalizedDescription).ToArray(),
                    Default = e.Default
                } as ProjectServerEntryDescription,
                RemEnumProjectServerEntryDescription e => new EnumProjectServerEntryDescription()
                {
                    Key = e.Key,
                    ProjectRegistration = e.ProjectRegistration,
                    ReadOnly = e.ReadOnly,
                    Versions = e.Versions.Select(ToProjectServerVersion).ToArray(),
                    Descriptions = e.Descriptions.Select(ToLocalizedDescription).ToArray(),
                    Default = e.Default,
                    FlagsEnum = e.FlagsEnum,
                    Members = e.Members.Select(ToEnumMember).ToArray()
                } as ProjectServerEntryDescription,
                RemBitFieldProjectServerEntryDescription e => new BitFieldProjectServerEntryDescription()
                {
                    Key = e.Key,
                    ProjectRegistration = e.ProjectRegistration,
                    ReadOnly = e.ReadOnly,
                    Versions = e.Versions.Select(ToProjectServerVersion).ToArray(),
                    Descriptions = e.Descriptions.Select(ToLocalizedDescription).ToArray(),
                    Members = e.Members.Select(ToBitFieldMember).ToArray()
                } as ProjectServerEntryDescription,
                _ => null
            }).ToArray();

        /// <summary>
        /// Name, CategoryName, Comment and Lcid are copied unchanged. The entry-description and
        /// member converters pass this method to Select as a method group.
        /// </summary>
        public static LocalizedDescription ToLocalizedDescription(this RuntimeManagement.LocalizedDescription rem) => new()
        {
            Name = rem.Name,
            CategoryName = rem.CategoryName,
            Comment = rem.Comment,
            Lcid = rem.Lcid,
        };

        /// <summary>
        /// Name and Value are copied unchanged, and each localized description goes through
        /// ToLocalizedDescription. A null Descriptions array throws ArgumentNullException from
        /// Select.
        /// </summary>
        public static EnumMember ToEnumMember(this RemEnumMember rem) => new()
        {
            Name = rem.Name,
            Value = rem.Value,
            Descriptions = rem.Descriptions.Select(ToLocalizedDescription).ToArray()
        };

        /// <summary>
        /// Built like ToEnumMember, but carries BitNo and Default instead of Value.
        /// </summary>
        public static BitFieldMember ToBitFieldMember(this RemBitFieldMember rem) => new()
        {
            Name = rem.Name,
            Descriptions = rem.Descriptions.Select(ToLocalizedDescription).ToArray(),
            Default = rem.Default,
            BitNo = rem.BitNo,
        };

        public static DiagnosticAlarm ToDiagnosticAlarm(this DiagnosticAlarms rem)
        {
            return new DiagnosticAlarm();
        }

        /// <summary>
        /// The source names ActiveAknowledged, CurrentActiveAknowledged and
        /// DeactivatedWithoutAknowledge pair with the target's Acknowledged names, so the five
        /// counters are matched by hand rather than by identical names.
        /// </summary>
        public static DiagnosticAlarmStatistics ToDiagnosticAlarmStatistics(this RuntimeManagement.Diagnostics.DiagnosticAlarmStatistics rem)
        {
            return new DiagnosticAlarmStatistics()
            {
                ActiveAcknowledged = rem.ActiveAknowledged,
                CurrentActiveAcknowledged = rem.CurrentActiveAknowledged,
                CurrentAlarms = rem.CurrentAlarms,
                DeactivatedWithoutAcknowledge = rem.DeactivatedWithoutAknowledge,
                OverallNewAlarms = rem.OverallNewAlarms
            };
        }

        /// <summary>
        /// The statistics go through ToDiagnosticAlarmStatistics. ChangeCause is an enum cast that
        /// keeps the numeric value and never throws.
        /// </summary>
        public static DiagnosticAlarmStatisticsChangedEventArgs ToDiagnosticAlarmStatisticsChangedEventArgs(this RuntimeManagement.Diagnostics.DiagnosticAlarmStatisticsChangedEventArgs rem)
        {
            return new DiagnosticAlarmStatisticsChangedEventArgs()
            {
                AlarmStatistics = rem.AlarmStatistics.ToDiagnosticAlarmStatistics(),
                ChangeCause = (DiagnosticAlarmStatisticsChangeCause)rem.ChangeCause
            };
        }

        /// <summary>
        /// Copies the five channel fields one to one.
        /// </summary>
        public static DiagnosticChannelDefinition ToDiagnosticChannelDefinition(this RuntimeManagement.Diagnostics.DiagnosticChannelDefinition rem)
        {
            return new DiagnosticChannelDefinition()
            {
                Enabled = rem.Enabled,
                Comment = rem.Comment,
                ComputerName = rem.ComputerName,
                DriverName = rem.DriverName,
                Name = rem.Name
            };
        }

        /// <summary>
        /// ArrayInfo goes through ToDiagnosticArrayInfo, which reads ArrayDimensions without a null
        /// check. Whatever IsArray says, a null ArrayInfo makes this conversion throw
        /// NullReferenceException. The other fields are copied unchanged.
        /// </summary>
        public static DiagnosticVariableDefinition ToDiagnosticVariableDefinition(this RuntimeManagement.Diagnostics.DiagnosticVariableDefinition rem)
        {
            return new DiagnosticVariableDefinition()
            {
                AccessRightInfo = rem.AccessRightInfo,
                Address = rem.Address,
                ArrayInfo = rem.ArrayInfo.ToDiagnosticArrayInfo(),
                CanonicalDataType = rem.CanonicalDataType,
                DataType = rem.DataType,
                DefaultValue = rem.DefaultValue,
                FullName = rem.FullName,
                GroupName = rem.GroupName,
                IsArray = rem.IsArray,
                IsStructure = rem.IsStructure,
                LocalizableText = rem.LocalizableText,
                MaximumValue = rem.MaximumValue,
                MinimumValue = rem.MinimumValue,
                ProcessUnitClassName = rem.ProcessUnitClassName,
                StructureName = rem.StructureName
            };
        }

        /// <summary>
        /// Copies the four group fields one to one; ToGroupInfo below builds the same result from
        /// the same input.
        /// </summary>
        public static DiagnosticGroupInfo ToDiagnosticGroupInfo(this RuntimeManagement.Diagnostics.DiagnosticGroupInfo rem)
        {
            return new DiagnosticGroupInfo()
            {
                Active = rem.Active,
                ActiveVariables = rem.ActiveVariables,
                Name = rem.Name,
                UpdateRate = rem.UpdateRate
            };
        }

        /// <summary>
        /// Members is assigned as it stands, with no per-element conversion like the one
        /// ToDiagnosticArrayInfo performs for dimensions.
        /// </summary>
        public static DiagnosticStructureDefinition ToDiagnosticStructureDefinition(this RuntimeManagement.Diagnostics.DiagnosticStructureDefinition rem)
        {
            return new DiagnosticStructureDefinition()
            {
                Name = rem.Name,
                Members = rem.Members
            };
        }

        /// <summary>
        /// Configuration is cast between the two TrackingConfigurations enums by numeric value, so
        /// any number, named or not, passes through without an exception.
        /// </summary>
        public static VariableTrackingConfiguration ToVariableTrackingConfiguration(this RuntimeManagement.Diagnostics.VariableTrackingConfiguration rem)
        {
            return new VariableTrackingConfiguration()
            {
                Configuration = (TrackingConfigurations)rem.Configuration,
                VariableFullName = rem.VariableFullName
            };
        }

        /// <summary>
        /// Inverse of ToVariableTrackingConfiguration, so a tracking setting round-trips with its
        /// Configuration number and VariableFullName intact.
        /// </summary>
        public static RuntimeManagement.Diagnostics.VariableTrackingConfiguration ToRemVariableTrackingConfiguration(this VariableTrackingConfiguration config)
        {
            return new RuntimeManagement.Diagnostics.VariableTrackingConfiguration()
            {
                Configuration = (RuntimeManagement.Diagnostics.TrackingConfigurations)config.Configuration,
                VariableFullName = config.VariableFullName
            };
        }

        /// <summary>
        /// Each dimension goes through ToDiagnosticArrayDimension in order, so the dimension order
        /// is kept. A null ArrayDimensions throws ArgumentNullException from Select.
        /// </summary>
        public static DiagnosticArrayInfo ToDiagnosticArrayInfo(this RuntimeManagement.Diagnostics.DiagnosticArrayInfo rem)
        {
            return new DiagnosticArrayInfo()
            {
                ArrayDimensions = rem.ArrayDimensions.Select(ToDiagnosticArrayDimension).ToArray()
            };
        }

        public static DiagnosticArrayDimension ToDiagnosticArrayDimension(this RuntimeManagement.Diagnostics.DiagnosticArrayDimension rem)
        {
            return new DiagnosticArrayDimension()
            {
                Length = rem.Length,
                Offset = rem.Offset
            };
        }

        /// <summary>
        /// Copies the driver's name, description and version together with its nine read, write and
        /// support settings.
        /// </summary>
        public static DiagnosticDriverInfo ToDiagnosticDriverInfo(this RuntimeManagement.Diagnostics.DiagnosticDriverInfo rem)
        {
            return new DiagnosticDriverInfo()
            {
                Description = rem.Description,
                Name = rem.Name,
                ReadArrayElements = rem.ReadArrayElements,
                ReadStructBranches = rem.ReadStructBranches,
                ReadStructElements = rem.ReadStructElements,
                SupportMultiThreading = rem.SupportMultiThreading,
                SupportStructures = rem.SupportStructures,
                Version = rem.Version,
                WriteArrayElements = rem.WriteArrayElements,
                WriteStructBranches = rem.WriteStructBranches,
                WriteStructElements = rem.WriteStructElements,
                WriteBits = rem.WriteBits
            };
        }

        public static DiagnosticReadableValue ToDiagnosticReadableValue(this RuntimeManagement.Diagnostics.DiagnosticReadableValue rem)
        {
            return new DiagnosticReadableValue()
            {
                Active = rem.Active,
                CurrentProcessUnit = rem.CurrentProcessUnit,
                QualityInfo = rem.QualityInfo,
                Timestamp = rem.Timestamp,
                Value = rem.Value,
                VariableName = rem.VariableName
            };
        }

        /// <summary>
        /// QualityChangeCause is cast to a nullable enum, so null stays null and a set value keeps
        /// its number.
        /// </summary>
        public static RuntimeManagement.Diagnostics.DiagnosticWritableValue ToRemDiagnosticWritableValue(this DiagnosticWritableValue val)
        {
            return new RuntimeManagement.Diagnostics.DiagnosticWritableValue()
            {
                Value = val.Value,
                Timestamp = val.Timestamp,
                VariableName = val.VariableName,
                QualityChangeCause = (RuntimeManagement.Diagnostics.DiagnosticValueChangeCauseQuality?)val.QualityChangeCause
            };
        }

        /// <summary>
        /// Each group info goes through ToGroupInfo, which gives the same result as
        /// ToDiagnosticGroupInfo.
        /// </summary>
        public static DiagnosticGroupInfoChangedEventArgs ToDiagnosticGroupInfoChangedEventArgs(this RuntimeManagement.Diagnostics.DiagnosticGroupInfoChangedEventArgs rem)
        {
            return new DiagnosticGroupInfoChangedEventArgs()
            {
                GroupInfos = rem.GroupInfos.Select(ToGroupInfo).ToArray()
            };
        }

        /// <summary>
        /// Value goes through ToDiagnosticReadableValue, and ChangeSourceInfo is assigned as it
        /// stands.
        /// </summary>
        public static DiagnosticValueChangedEventArgs ToDiagnosticValueChangedEventArgs(this RuntimeManagement.Diagnostics.DiagnosticValueChangedEventArgs rem)
        {
            return new DiagnosticValueChangedEventArgs()
            {
                Value = rem.Value.ToDiagnosticReadableValue(),
                ChangeSourceInfo = rem.ChangeSourceInfo
            };
        }

        /// <summary>
        /// Copies the same four fields as ToDiagnosticGroupInfo;
        /// ToDiagnosticGroupInfoChangedEventArgs is the caller in this class.
        /// </summary>
        public static DiagnosticGroupInfo ToGroupInfo(this RuntimeManagement.Diagnostics.DiagnosticGroupInfo rem)
        {
            return new DiagnosticGroupInfo()
            {
                Active = rem.Active,
                ActiveVariables = rem.ActiveVariables,
                Name = rem.Name,
                UpdateRate = rem.UpdateRate
            };
        }

        /// <summary>
        /// Only Active and UpdateRate are carried into the new group info.
        /// </summary>
        public static DriverDiagnosticGroupInfo ToDriverDiagnosticGroupInfo(this RuntimeManagement.Diagnostics.DriverDiagnosticGroupInfo rem)
        {
            return new DriverDiagnosticGroupInfo
            {
                Active = rem.Active,
                UpdateRate = rem.UpdateRate,                
            };
        }

        /// <summary>
        /// Copies the fifteen access counters, durations, last values and tracking settings one to
        /// one.
        /// </summary>
        public static DriverDiagnosticAccessInfo ToDriverDiagnosticAccessInfo(this RuntimeManagement.Diagnostics.DriverDiagnosticAccessInfo rem)
        {
            return new DriverDiagnosticAccessInfo
            {
                CountRead = rem.CountRead,
                CountWrite = rem.CountWrite,
                ElementType = rem.ElementType,
                IsActiveItem = rem.IsActiveItem,
                IsBlockProtocol = rem.IsBlockProtocol,
                IsTrackRead = rem.IsTrackRead,
                IsTrackWrite = rem.IsTrackWrite,
                LastDuration = rem.LastDuration,
                LastValueRead = rem.LastValueRead,
                LastValueWritten = rem.LastValueWritten,
                ReadNegative = rem.ReadNegative,
                ReadPositive = rem.ReadPositive,
                TotalDuration = rem.TotalDuration,
                WriteNegative = rem.WriteNegative,
                WritePositive = rem.WritePositive,
            };
        }

        public static DriverHierarchicalItemInfo ToDriverHierarchicalItemInfo(this RuntimeManagement.Diagnostics.DriverHierarchicalItemInfo rem)
        {
            return new DriverHierarchicalItemInfo
            {
                AddressInfo = rem.AddressInfo,
                HierarchicalIndex = rem.HierarchicalIndex,
                ServerHandle = rem.ServerHandle
            };
        }

        public static RuntimeManagement.Diagnostics.DriverGetResultsInfoChanged ToDriverGetResultsInfoChanged(this RuntimeManagement.Diagnostics.DriverGetResultsInfoChanged rem)
        {
            return new RuntimeManagement.Diagnostics.DriverGetResultsInfoChanged
            {
                GetResultUpdate = rem.GetResultUpdate,
                ResultListSize = rem.ResultListSize
            };
        }

        /// <summary>
        /// Copies the five trace fields one to one. Level is assigned directly, so both entry types
        /// share its type.
        /// </summary>
        public static TraceEntry ToTraceEntry(this RemTraceEntry remTraceEntry)
        {
            return new()
            {
                ApplicationId = remTraceEntry.ApplicationId,
                Level = remTraceEntry.Level,
                ModuleName = remTraceEntry.ModuleName,
                Text = remTraceEntry.Text,
                Timestamp = remTraceEntry.Timestamp
            };
        }

        /// <summary>
        /// Returns a deferred sequence. Headers are converted only when the sequence is enumerated,
        /// and each enumeration builds new TraceHeaderInformation objects, so enumerating twice
        /// yields distinct instances. A null array still throws ArgumentNullException at the call,
        /// because Select checks its source immediately.
        /// </summary>
        public static IEnumerable<TraceHeaderInformation> ToTraceHeaderInformation(this RemTraceHeaderInformation[] remTraceHeaderInformation)
        {
            return remTraceHeaderInformation.Select(hi => new TraceHeaderInformation()
            {
                Name = hi.Name,
                Value = hi.Value
            });
        }

        /// <summary>
        /// Null in gives null out, so a caller can pass an absent filter straight through.
        /// Otherwise the ApplicationId, the four Show settings and SearchString are copied.
        /// </summary>
        public static RemOptions? ToRemTraceOptions(this TraceOptions? traceOptions)
        {
            if (traceOptions is null)
            {
                return null;
            }

            return new RemOptions()
            {
                ApplicationId = traceOptions.ApplicationId,
                ShowDebug = traceOptions.ShowDebug,
                ShowInformational = traceOptions.ShowInformational,
                ShowError = traceOptions.ShowError,
                ShowException = traceOptions.ShowException,
                SearchString = traceOptions.SearchString
            };
        }
    }
}
