using System.Reflection;

// The Server Manager picks the runtime host of a project by this version (major.minor = the project's runtime
// version, VVersionInfo.RuntimeVersion).
[assembly: AssemblyVersion("7.3.0.0")]
[assembly: AssemblyFileVersion("7.3.0.0")]
