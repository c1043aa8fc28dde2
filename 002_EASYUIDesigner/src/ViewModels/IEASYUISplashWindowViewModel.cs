namespace EASY.UI.Designer.ViewModels
{
    using System;

    /// <summary>
    /// The splash window's view model: the start-up sequence the program runs once the splash shows.
    /// </summary>
    public interface IEASYUISplashWindowViewModel
    {
        void WorkflowSequence();

        bool CheckLicense();

        event EventHandler TopMostChanged;
    }
}
