/*
 * A browser entry with a display name, a name and an image, which can open a URL and close.
 */
using System.Windows.Media;

namespace SybeRen.Web.BrowserService
{
    public interface IBrowserImpl
    {
        string DisplayName { get; }

        ImageSource Image { get; }

        string Name { get; }

        void Browse(string url);
        void Close();
    }
}
