/*
 * Builds views by reflection, each wired to a new view model and, when the view model names one, a
 * new model. ShowView keeps one view per type in a cache and raises IntegrateView so a subscriber
 * can display it. ShowDialogView builds fresh instances on every call and shows them modally over
 * the main window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RaldeRen;
using RaldeRen.ProjectCompare.View;
using RaldeRen.ProjectCompare.ViewModel;
using RaldeRen.ProjectCompare;
using RaldeRen.ProjectCompare.Model;

namespace RaldeRen.ProjectCompare.Services
{
    /// <summary>
    /// Passes the view to be displayed to IntegrateView subscribers.
    /// </summary>
    internal class IntegrateViewEventArgs : EventArgs
    {
        public IntegrateViewEventArgs(IView view)
        {
            View = view;
        }

        public IView View { get; set; }
    }

    internal class IntegrateDialogViewEventArgs : IntegrateViewEventArgs
    {
        public IntegrateDialogViewEventArgs(IView view) : base(view)
        {
        }

        public bool? DialogResult { get; set; }
    }

    internal class NavigationService : INavigationService, IService
    {
        /// <summary>
        /// Holds one view instance per view type. Entries are only added, so every later ShowView
        /// call for a type gets the first instance back.
        /// </summary>
        private Dictionary<Type, IView> views = new Dictionary<Type, IView>();
        private Dictionary<Type, object> destinations = new Dictionary<Type, object>();

        public event EventHandler<IntegrateViewEventArgs> IntegrateView;
        public event EventHandler<IntegrateDialogViewEventArgs> IntegrateDialogView;

        /// <summary>
        /// Anlegen einer View vom angegebenen Typ in Abhängigkeit des Parameters
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="parameters"></param>
        public void ShowView(Type viewType, IParameters parameters = null)
        {
            // GetInterface matches the interface by its simple name. Types without it are ignored
            // silently.
            if (viewType.GetInterface("IView") == null) return; // dieses ist keine View

            IView view;
            if (!views.TryGetValue(viewType, out view))  // View existiert noch nicht => anlegen
            {
                view = Activator.CreateInstance(viewType) as IView;
                views.Add(viewType, view);

                // The chain is View, then ViewModel, then an optional Model. Each part is created
                // through its parameterless constructor, as Activator.CreateInstance requires.
                IViewModel viewModel = Activator.CreateInstance(view.ViewModelType) as IViewModel;
                Type modelType = viewModel.ModelType;
                if (modelType != null)
                {
                    IModel model = Activator.CreateInstance(modelType) as IModel;
                    viewModel.Model = model;
                }
                // Parameter für Initialisierung über SetParameters an VoewModel weitergeben 
                viewModel.SetParameters(parameters);

                view.ViewModel = viewModel;
            }
            // else - View bereits vorhanden und noch offen => vorhandene anzeigen

            // OK, View ausgeben
            IntegrateView?.Invoke(this, new IntegrateViewEventArgs(view));
        }

        // Dialog muss immer neu angezeigt werden!
        public bool? ShowDialogView(Type viewType, IParameters parameters = null)
        {
            // Null here means no dialog was shown.
            if (viewType.GetInterface("IView") == null) return null; // dieses ist keine View

            // Nothing is cached, so no state from an earlier dialog carries over.
            IView view = Activator.CreateInstance(viewType) as IView;
            IViewModel viewModel = Activator.CreateInstance(view.ViewModelType) as IViewModel;
            Type modelType = viewModel.ModelType;
            if (modelType != null)
            {
                IModel model = Activator.CreateInstance(modelType) as IModel;
                viewModel.Model = model;
            }
            // Parameter für Initialisierung über SetParameters an VoewModel weitergeben 
            viewModel.SetParameters(parameters);

            view.ViewModel = viewModel;

                // Only views derived from Window can be shown modally. Other IView types are built
                // but return null.
                Window window = view as Window;
                if (window == null) return null;

                // ShowDialog blocks until the window closes and returns its DialogResult.
                window.Owner = Application.Current.MainWindow;
                return window.ShowDialog();
        }
    }
}
