/*
 * Tree view over packages built from view nodes: content nodes, a label for the packages node, the
 * node path to a manifest, a node per content type, and cultures.
 */
using System.Collections.Generic;
using System.Globalization;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IPackageDictionaryView
    {
        Lanrovel.Engineering.IReadOnlyCollection<IViewNode> ContentNodes { get; }
        string PackagesNodeText { get; }
        Lanrovel.Engineering.IReadOnlyCollection<IViewNode> GetViewNodesPath(IPackageManifest packageManifest);
        IViewNode GetContentViewNode(string contentType);
        IEnumerable<CultureInfo> Cultures { get; }
    }
}
