/*
 * Opens a view by its type, with optional parameters, either directly or as a dialog that returns
 * a bool?, and exposes view integration events.
 */
using System;

namespace RaldeRen.ProjectCompare.Services
{
	internal interface INavigationService : IService
	{
		event EventHandler<IntegrateViewEventArgs> IntegrateView;
		event EventHandler<IntegrateDialogViewEventArgs> IntegrateDialogView;

		void ShowView(Type viewType, IParameters parameters = null);
		bool? ShowDialogView(Type viewType, IParameters parameters = null);
	}

}
