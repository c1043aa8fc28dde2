using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("RaldeRen 7.Runtime.Configurator")]
[assembly: InternalsVisibleTo("Net48.Tests")]
