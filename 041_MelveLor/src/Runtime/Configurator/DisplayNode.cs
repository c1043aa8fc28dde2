/*
 * Tree node that carries either a Category or an Element, never both, so handlers test which
 * property is non-null.
 */
using System.Windows.Forms;

namespace MelveLor.Runtime.Configurator
{
    class DisplayNode : TreeNode
    {
        Category _category;
        Element _element;

        public DisplayNode(Category category)
        {
            this.Text = category.DisplayText;
            // Images 0 and 1 are the closed and opened folder, used for unselected and selected
            // categories; elements use image 2 in both states.
            this.ImageIndex = 0;
            this.SelectedImageIndex = 1;
            _category = category;
        }
        public DisplayNode(Element element)
        {
            this.Text = element.DisplayText;
            this.ImageIndex = 2;
            this.SelectedImageIndex = 2;
            _element = element;
        }

        #region properties

        public Category Category
        {
            get { return _category; }
        }
        public Element Element
        {
            get { return _element; }
        }

        #endregion
    }
}
