using System.Runtime.CompilerServices;

// The translation memory file is tested through the program's own classes.
[assembly: InternalsVisibleTo("Net48.Tests")]
