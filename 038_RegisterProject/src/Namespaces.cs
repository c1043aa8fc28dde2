// Program.cs imports RaldeRen.ErrorHandling for WithCancellation, which 060 holds in the
// RaldeRen namespace (TaskCancellationExtensions); the project imports that namespace.
namespace RaldeRen.ErrorHandling { }
