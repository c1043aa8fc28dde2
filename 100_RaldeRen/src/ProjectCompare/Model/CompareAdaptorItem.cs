using System.Collections.Generic;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model;

/// <summary>
/// Implements special class for adaptor item compare to copy items with no configuration.
/// </summary>
public class CompareAdaptorItem : CompareContainer
{
    /// <summary>
    /// States are skipped in the property comparison of adaptor items.
    /// </summary>
    private static readonly string[] ignoringPropSet = ["States"];

    /// <summary>
    /// Static sets collect names over all instances and are never cleared, so names from earlier
    /// comparisons stay in them.
    /// </summary>
    private static readonly ISet<string> adaptorItemNamesLeft = new SortedSet<string>();
    private static readonly ISet<string> adaptorItemNamesRight = new SortedSet<string>();

    public CompareAdaptorItem(ISystem systemLeft, ISystem systemRight, object? objectLeft, object? objectRight, string name, CompareBase parent)
    : base(systemLeft, systemRight, objectLeft, objectRight, name, parent, CompareObjectType.VariableAdaptorItem, new SortedSet<string>(ignoringPropSet))
    {
        if (this.ObjectLeft != null)
        {
            // An item present on a side records its name for that side.
            adaptorItemNamesLeft.Add(name);
        }
        if (this.ObjectRight != null)
        {
            adaptorItemNamesRight.Add(name);
        }
    }

    /// <summary>
    /// Executes the copying of the comprasion object to server and client project side (not the client application).
    /// </summary>
    /// <param name="target">Target project side (Client/Server)</param>
    /// <returns>Compare objects that should have been copied. This item or his children</returns>
    protected override IEnumerable<CompareBase> ExecuteCopyToSide(Side target)
    {
        // Adaptors have configurable items (getting new adaptor item state) and pure items (just creating new adaptor item)
        // Source item has configuration => only configure target item
        var litem = target == Side.Left ? adaptorItemNamesLeft : adaptorItemNamesRight;
        // True when the item exists only on the source side, that is, it is new for the target.
        bool addedAdaptorItem = this.State == (target == Side.Left ? CompareState.RightOnly : CompareState.LeftOnly);
        // The target already has an item of this name and the states are not just different, so
        // nothing new is created and the item itself is returned.
        if (this.State != CompareState.Different && !addedAdaptorItem && litem.Contains(this.Name))
        {
            return [this];
        }
        return base.ExecuteCopyToSide(target);
    }
}
