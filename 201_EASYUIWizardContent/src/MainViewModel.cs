// Written from the designer's (002) calls: the project wizard's main view model
// (EASY.UI.Wizard.Content.ViewModels; the wizard itself is not in the tree): the state the wizard
// leaves for the designer (AppState), the licence flag the designer sets, and the header the
// designer writes in demo mode.
using System.ComponentModel;
using FAST.UI.LMH.Enums;

namespace EASY.UI.Wizard.Content.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private string headerText = "EASY UI DESIGNER - ";
        private bool isDemoModeDeactivator;

        /// <summary>
        /// What the user chose last in the wizard (language, project, desktop, download, close).
        /// </summary>
        public static ApplicationStateEnum AppState { get; set; } = ApplicationStateEnum.Close;

        /// <summary>
        /// Set by the designer when its licence check found a licence.
        /// </summary>
        public static bool IsLicensed { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public string HeaderText
        {
            get => this.headerText;
            set { this.headerText = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.HeaderText))); }
        }

        public bool IsDemoModeDeactivator
        {
            get => this.isDemoModeDeactivator;
            set { this.isDemoModeDeactivator = value; this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsDemoModeDeactivator))); }
        }
    }
}
