// Written from the designer's (002) calls: the wizard page view model's state that the designer
// reads after the wizard has closed (EASY.UI.Wizard.ViewModels).
namespace EASY.UI.Wizard.ViewModels
{
    public class WizardViewModel
    {
        /// <summary> True once the wizard has created a project. </summary>
        public static bool IsProjectCreated { get; set; }

        /// <summary> True when the user chose to create a project (rather than open one). </summary>
        public static bool IsCreateProject { get; set; }
    }
}
