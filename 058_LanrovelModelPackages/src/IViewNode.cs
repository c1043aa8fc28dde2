/*
 * Comparable node of the package tree view with a name, per-culture text, a content type, child
 * nodes and the manifests it holds; ContainsPackages tells whether it holds any.
 */
using System;
using System.Globalization;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IViewNode : IComparable
    {
        string Name { get; set; }
        string GetText(CultureInfo culture);
        void SetText(CultureInfo culture, string text);
        string ContentType { get; set; }
        bool ContainsPackages { get; }
        IReadOnlyCollection<IPackageManifest> PackageManifests { get; }
        IReadOnlyCollection<IViewNode> Nodes { get; }
    }
}
