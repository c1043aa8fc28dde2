/*
 * Compares the array indexes of two variable addresses position by position. They are equal only
 * when both have the same length and every entry matches, so [1,2] against [1,2] is true and [1]
 * against [1,0] is false.
 */
using System.Linq;
using System.Linq.Expressions;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.VariableServer
{
    internal static class VariableAddressInfoExteions
    {
        internal static bool ArrayIndexIsEqual(this VariableAddressInfo current, VariableAddressInfo toCompare)
        {
            if (current.ArrayIndex.Length != toCompare.ArrayIndex.Length)
            {
                return false;
            }

            if (current.ArrayIndex.Where((t, i) => t != toCompare.ArrayIndex[i]).Any())
            {
                return false;
            }

            return true;
        }
    }
}
