using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.ViewModel
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the views' bindings.
    /// </summary>
    internal abstract class ViewModelBase : NotifyPropertyChanged
    {
    }
}
