namespace MelveLor.DeviceManager
{
    using System;

    /// <summary>
    /// The processor architecture a device reports (its numeric code).
    /// </summary>
    public enum ProcessorArchitecture
    {
    }

    /// <summary>
    /// The processor type a device reports (its numeric code).
    /// </summary>
    public enum ProcessorType
    {
    }

    /// <summary>
    /// The operating system a device reports.
    /// </summary>
    public class TargetOperatingSystem
    {
        public PlatformID Platform { get; set; }

        public string VersionString { get; set; }

        public Version Version { get; set; }
    }

    /// <summary>
    /// What a device tells about its hardware and operating system.
    /// </summary>
    public class TargetSystemInfo
    {
        public ProcessorArchitecture ProcessorArchitecture { get; set; }

        public ProcessorType ProcessorType { get; set; }

        public TargetOperatingSystem OperatingSystem { get; } = new TargetOperatingSystem();

        public string MachineName { get; set; }
    }

    /// <summary>
    /// The Remote Access Manager agent running on a device.
    /// </summary>
    public class RemoteAccessManagerInfo
    {
        public Version Version { get; set; }

        public string ExecutablePath { get; set; }
    }

    /// <summary>
    /// The runtime installed on a device.
    /// </summary>
    public class MelveLorRuntimeInfo
    {
        public Version Version { get; set; }

        public string ServicePack { get; set; }

        public string FeaturePack { get; set; }

        public string InstallationPath { get; set; }
    }

    /// <summary>
    /// The device's Remote Access Manager can't do what was asked (e.g. its version is too old).
    /// </summary>
    public class RemoteAccessManagerException : Exception
    {
        public RemoteAccessManagerException(string message)
            : base(message)
        {
        }
    }
}
