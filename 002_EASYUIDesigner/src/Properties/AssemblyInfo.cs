using System.Runtime.CompilerServices;

// The tests run the start-up steps with the settings the program ships (Properties.Settings).
[assembly: InternalsVisibleTo("Net48.Tests")]
