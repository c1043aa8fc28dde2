using System.Runtime.CompilerServices;

// The compare job is tested through the program's own view model and model classes.
[assembly: InternalsVisibleTo("Net48.Tests")]
