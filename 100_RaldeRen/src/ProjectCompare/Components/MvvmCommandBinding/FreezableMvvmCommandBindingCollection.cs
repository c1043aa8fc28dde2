/*
 * Defines a freezable collection type that holds MvvmCommandBinding items.
 */
using System.Windows;

namespace RaldeRen.ProjectCompare.Components.MvvmCommandBinding
{
    public class FreezableMvvmCommandBindingCollection : FreezableCollection<MvvmCommandBinding>
    {
    }
}
