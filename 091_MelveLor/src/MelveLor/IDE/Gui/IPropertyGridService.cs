using System.ComponentModel.Design;

namespace MelveLor.IDE.Gui
{
    /// <summary>
    /// This interface provides methods for showing an object's properties.
    /// </summary>
    public interface IPropertyGridService
    {
        /// <summary>
        /// Shows the public properties of obj in the property grid.
        /// </summary>
        void ShowProperties(object obj);
        void SetDesignerHost(IDesignerHost host);
    }
}
