using System.Runtime.CompilerServices;

// The web gateway's command layer (117) starts clients and keeps them by web client id.
[assembly: InternalsVisibleTo("SybeRen.WebGateway")]
[assembly: InternalsVisibleTo("Net.Tests")]
