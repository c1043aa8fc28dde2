/*
 * Generic Catel view-model base for wizard pages, which stores a required page model in a
 * registered property marked as the model and reaches the page's wizard through it. A registered
 * initialization flag is also kept for pages that must load content before processing starts.
 */
using Catel.Data;
using Catel.MVVM;

namespace EASY.UI.Wizard
{
    public class WizardPageViewModelBase<TWizardPage>  : ViewModelBase 
        where TWizardPage: class ,IWizardPage
    {
        public static readonly PropertyData IsViewModelInitializedProperty = RegisterProperty(nameof(IsViewModelInitialized), typeof(bool), null);

        public static readonly PropertyData WizardPageModelProperty = RegisterProperty(nameof(WizardPageModel), typeof(TWizardPage), null);

        public WizardPageViewModelBase(TWizardPage wizardPageModel)
        {
            // Rejects a null page model, so WizardPageModel holds a value from construction
            // onward.
            Catel.Argument.IsNotNull(() => wizardPageModel);
            WizardPageModel = wizardPageModel;
        }
        /// <summary>
        /// Перед началом обработки нужна инициализация, на случай если она требует загрузки контента
        /// </summary>
        public bool IsViewModelInitialized
        {
            get => GetValue<bool>(IsViewModelInitializedProperty);
            set => SetValue(IsViewModelInitializedProperty, value);
        }
        [Model]
        public TWizardPage WizardPageModel
        {
            get { return GetValue<TWizardPage>(WizardPageModelProperty); }
            // Private setter: only this class can replace the model.
            private set { SetValue(WizardPageModelProperty, value); }
        }
        public IWizard Wizard => WizardPageModel?.Wizard;
    }
}
