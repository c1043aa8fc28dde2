using System.Windows;

namespace RaldeRen.ProjectCompare.Components.MvvmCommandBinding
{
    /// <summary>
    /// One item of FreezableMvvmCommandBindingCollection: a freezable, so that it takes the owner's
    /// inheritance context.
    /// </summary>
    public class MvvmCommandBinding : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new MvvmCommandBinding();
        }
    }
}
