/*
 * Lets a caller shut down a web host through one method.
 */
namespace RaldeRen.WebHosting
{
    public interface IWebHostControl
    {
        void Shutdown();
    }
}
