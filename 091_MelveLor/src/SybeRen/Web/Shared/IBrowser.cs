/*
 * A browser that opens URLs and closes. It exposes its names and image and says whether it may be
 * the default.
 */
using System.Windows.Media;

namespace SybeRen.Web.Shared
{
    public interface IBrowser
    {
        void Browse(string url);

        bool CanBeDefault { get; }
        void Close();

        string DisplayName { get; }

        ImageSource Image { get; }

        string Name { get; }
    }
}
