using System.Runtime.CompilerServices;

// The licence values (LicenseClientCountValue, ...) are internal; the runtime tests run them as the
// client collection does.
[assembly: InternalsVisibleTo("Net.Tests")]
