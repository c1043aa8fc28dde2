/*
 * Supplies the browser implementations as an enumerable.
 */
using System.Collections.Generic;

namespace SybeRen.Web.BrowserService
{
    public interface IBrowserProvider
    {
        IEnumerable<IBrowserImpl> Browsers { get; } 
    }
}
