/*
 * Tree node of the application view: each component holds an array of child components.
 */
namespace FAST.UI.Interfaces
{
    public interface ILMHApplicationViewComponent
    {
        LMH.LMHApplicationViewComponent[] Component { get; set; }
        string InstanceID { get; set; }
        string Name { get; set; }
    }
}
