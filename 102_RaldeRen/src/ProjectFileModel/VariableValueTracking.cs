/*
 * Records which variable has its value changes tracked and with which filter. A new entry uses
 * VariableValueTrackingFilters.All, and the variable's full name serves as the item name.
 */
using RaldeRen.ProjectFileModel.Internals;


//
// Variablenwechselspeicher
//
namespace RaldeRen.ProjectFileModel
{
  public class VariableValueTracking : ItemDefinitionBase<VariableSystem>
  {
    private volatile VariableValueTrackingFilters trackFilter;

    public VariableValueTracking()
    {
      this.TrackFilter = VariableValueTrackingFilters.All;
    }

    public string VariableFullName
    {
      get;
      set;
    }

    public VariableValueTrackingFilters TrackFilter
    {
      get { return this.trackFilter; }
      set { this.trackFilter = value; }
    }

    public override string GetName()
    {
      return this.VariableFullName;
    }
  }
}
