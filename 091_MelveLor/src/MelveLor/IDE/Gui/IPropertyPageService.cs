/*
 * Shows property pages for an object, commits their edits or clears them.
 */
namespace MelveLor.IDE.Gui
{
    public interface IPropertyPageService
    {
        void ShowPropertyPages(object obj);

        void ApplyChanges();

        void ClearPropertyPages();
    }
}
