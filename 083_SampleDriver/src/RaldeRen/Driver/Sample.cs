
namespace RaldeRen.Driver
{
    /// <summary>
    /// Implementation of a driver for a sample remote asset like devices and PLCs.
    /// </summary>
    public class Sample : Driver 
    {
        
    }
}
