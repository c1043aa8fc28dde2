/*
 * Declares one operation that updates a host's executable path and returns a bool.
 */
namespace RaldeRen.RuntimeManagement
{
    public interface IApplicationProjectHost
    {
        bool UpdateExecutablePath();
    }
}
