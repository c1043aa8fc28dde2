/*
 * Links a view to its view-model type and its current view-model.
 */
using System;
using RaldeRen.ProjectCompare.ViewModel;

namespace RaldeRen.ProjectCompare.View
{
    public interface IView
    {
        Type ViewModelType { get; }
        IViewModel ViewModel { get; set; }
    }
}
