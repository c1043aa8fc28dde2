using System;
using System.Windows.Forms;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Dialog that asks for the name and value of a new entry in a category.
    /// </summary>
    partial class FElement : Form
    {
        public FElement(Category parent)
        {
            InitializeComponent();
            this.Text = "New Element - " + parent.DisplayText;
            this.txtName.TextChanged += new EventHandler(OnNameChanged);
            OnNameChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The name entered for the entry.
        /// </summary>
        public string ElementName
        {
            get { return this.txtName.Text.Trim(); }
        }

        /// <summary>
        /// The value entered for the entry.
        /// </summary>
        public string ElementValue
        {
            get { return this.txtValue.Text; }
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.ElementName.Length > 0;
        }
    }
}
