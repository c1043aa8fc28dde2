/*
 * Builds a tree of view nodes, each holding package manifests, include patterns, localized
 * captions and child nodes, and exposes only the branches that contain packages. AddViewNode links
 * a child to its parent. CompareTo then uses that parent to order siblings by their position among
 * the parent's visible children. Additional nodes are ordered after regular ones, and other cases
 * fall back to ordering by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Lanrovel.Engineering;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
	internal class ViewNode : IViewNode, IComparable
	{
		#region fields

		private readonly List<string> includePatterns = new List<string>();
		private readonly List<ViewNode> viewNodes = new List<ViewNode>();
		private readonly List<IPackageManifest> packageManifests = new List<IPackageManifest>();
		private readonly Dictionary<CultureInfo, string> culturedTexts = new Dictionary<CultureInfo, string>();

		#endregion

		#region properties

		public string Name { get; set; }

		/// <summary>
		/// Falls back from the exact culture to the invariant culture, then to Name. A specific
		/// culture such as de-DE does not fall back to its neutral de.
		/// </summary>
		public string GetText(CultureInfo culture)
		{
			if (culturedTexts.ContainsKey(culture))
				return culturedTexts[culture];
			if (culturedTexts.ContainsKey(CultureInfo.InvariantCulture))
				return culturedTexts[CultureInfo.InvariantCulture];
			return Name;
		}

	    public string ContentType { get; set; }

	    public bool ContainsPackages
		{
			get
			{
				// Recursive: true when this node or any descendant holds at least one manifest.
				if (packageManifests.Count > 0)
					return true;
				foreach (ViewNode viewNode in viewNodes)
					if (viewNode.ContainsPackages)
						return true;
				return false;
			}
		}

		public Lanrovel.Engineering.IReadOnlyCollection<IPackageManifest> PackageManifests
		{
		    get
		    {
                // Sorts the backing list in place on every read, so insertion order is lost after
                // the first access.
                packageManifests.Sort(ComparePackageManifests);
                return new ReadOnlyCollection<IPackageManifest>(packageManifests);
            }
		}

	    private static int ComparePackageManifests(IPackageManifest pm1, IPackageManifest pm2)
	    {
	        return string.Compare(pm1.Name, pm2.Name, StringComparison.Ordinal);
	    }


	    public Lanrovel.Engineering.IReadOnlyCollection<IViewNode> Nodes
		{
			get
			{
				// Children with no packages anywhere below them are hidden, and the rest keep
				// insertion order.
				List<IViewNode> viewNodes = new List<IViewNode>();
				foreach (ViewNode viewNode in this.viewNodes)
					if (viewNode.ContainsPackages)
						viewNodes.Add(viewNode);
				return new ReadOnlyCollection<IViewNode>(viewNodes);
			}
		}

		public ViewNode Parent { get; set; }

	    public bool AdditionalNode { get; set; }

	    public Lanrovel.Engineering.IReadOnlyCollection<string> InlcudePattern
		{
			get { return new ReadOnlyCollection<string>(includePatterns); }
		}

        #endregion
		
		#region IViewNode

		public void SetText(CultureInfo culture, string text)
		{
			culturedTexts[culture] = text;
		}

		#endregion

		public void AddIncludePattern(string includePattern)
		{
			if (string.IsNullOrEmpty(includePattern))
				return;
			if (!includePatterns.Contains(includePattern))
				includePatterns.Add(includePattern);
		}

		public void AddViewNode(ViewNode viewNode)
		{
			if (viewNode == null)
				return;
			// A node already in another parent's list is not removed there; only Parent is
			// reassigned.
			if (!viewNodes.Contains(viewNode))
			{
				viewNodes.Add(viewNode);
				viewNode.Parent = this;
			}
		}

		public void AddPackageManifest(IPackageManifest packageManifest)
		{
		    if (packageManifest == null)
		        return;
			if (!packageManifests.Contains(packageManifest))
				packageManifests.Add(packageManifest);
		}

	    public void ClearPackageManifests()
	    {
	        packageManifests.Clear();
	        foreach (ViewNode node in viewNodes)
	        {
	            node.ClearPackageManifests();
	        }
	    }

        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            try
            {
                ViewNode e2 = obj as ViewNode;
                if (e2 == null)
                {
                    throw new ArgumentException("Object is not a ViewNode");
                }

                // Sibling ordering applies only when this node has a parent and neither node is
                // additional. For children at positions 0 and 2 of Parent.Nodes this returns -1.
                if (Parent != null && !AdditionalNode && !e2.AdditionalNode)
                {

                    if (e2.Parent != null && !ReferenceEquals(Parent, e2.Parent))
                    {
                        throw new ArgumentException("Only ViewNodes at the same level (with the same parent) can be compared.");
                    }
                    int me = Parent.Nodes.IndexOf(this);
                    int him = Parent.Nodes.IndexOf(e2);
                    return me.CompareTo(him);
                }

                // Otherwise additional nodes sort after regular ones, and ties fall to an ordinal
                // comparison of Name.
                if (AdditionalNode && !e2.AdditionalNode)
                    return 1;
                if (!AdditionalNode && e2.AdditionalNode)
                    return -1;

                return string.Compare(this.Name, e2.Name, StringComparison.Ordinal);
            }
            catch
            {
                // Every exception ends here, including the ArgumentExceptions thrown above, so
                // callers get 1 instead of an error.
                return 1;
            }

        }
    }
}
