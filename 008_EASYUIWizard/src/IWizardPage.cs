namespace EASY.UI.Wizard
{
    /// <summary>
    /// The assistant that shows the wizard pages.
    /// </summary>
    public interface IWizard
    {
    }

    /// <summary>
    /// The model of one assistant page; it knows its assistant.
    /// </summary>
    public interface IWizardPage
    {
        IWizard Wizard { get; }
    }
}
