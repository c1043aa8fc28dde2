/*
 * Forms a tree of named instances in which each node holds its child nodes in Component.
 */
using System;
using System.Collections.Generic;

namespace FAST.UI.Service.Provider.Contracts
{
    public interface ILAMAssetTree
    {
        String Name { get; set; }
        String InstanceID { get; set; }

        List<ILAMAssetTree> Component { get; set; }
    }
}
