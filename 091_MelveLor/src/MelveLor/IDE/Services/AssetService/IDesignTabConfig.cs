/*
 * Design tab configuration, stored as a collection of ribbon tab groups.
 */
using System.Collections.ObjectModel; 

namespace MelveLor.IDE.Services.AssetService
{
    public interface IDesignTabConfig
    {
        Collection<IRibbonTabGroup> DesignTabGroups { get; set; }
    }
}
