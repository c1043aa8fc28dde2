/*
 * Base view-model contract that reports property changes, names its model type, accepts a model
 * that can only be set, and takes parameters asynchronously.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare.ViewModel
{
	public interface IViewModel : INotifyPropertyChanged
	{
		Type ModelType { get; }

        IModel Model { set; }

        Task SetParameters(IParameters parameters);
    }
}
