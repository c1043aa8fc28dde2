using System.Runtime.CompilerServices;

// The runtime kernel's part of the bridge is not in this tree; the tests call the bridge in its place.
[assembly: InternalsVisibleTo("Net48.Tests")]
