/*
 * Result of a release: a success flag and an optional package, both fixed at construction, plus a
 * message that can be set afterwards.
 */
namespace Lanrovel.Model.Packages
{
    public class ReleaseResult
    {
        public ReleaseResult(bool success)
        {
            Success = success;
        }

        public ReleaseResult(bool success, IPackage package)
        {
            Success = success;
            Package = package;
        }

        public bool Success { get; private set; }
        public IPackage Package { get; private set; }
        public string Message { get; set; }
    }
}
