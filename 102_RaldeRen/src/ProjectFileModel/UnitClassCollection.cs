/*
 * Keeps unit classes under a VariableSystem parent, stamping each UnitClass with its list position
 * whenever it is inserted or replaced.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
  public class UnitClassCollection : HierarchicalCollection<VariableSystem, UnitClass>
  {
    internal UnitClassCollection(VariableSystem parent) : base(parent, "UnitClasses")
    { }

    protected override void InsertItem(int index, UnitClass item)
    {
      item.Index = index;
      base.InsertItem(index, item);
    }

    protected override void SetItem(int index, UnitClass item)
    {
      item.Index = index;
      base.SetItem(index, item);
    }
  }
}
