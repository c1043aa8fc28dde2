using System;
using System.Windows.Forms;

namespace MelveLor.Runtime.Configurator
{
    /// <summary>
    /// Dialog that asks for the name of a new category beneath a parent category. Where the parent
    /// names the categories allowed beneath it, only those not yet present can be chosen.
    /// </summary>
    partial class FCategory : Form
    {
        public FCategory(Category parent)
        {
            InitializeComponent();
            this.Text = "New Category - " + parent.DisplayText;
            if (parent.AllowedCategories != null && parent.AllowedCategories.Count > 0)
            {
                this.cboName.DropDownStyle = ComboBoxStyle.DropDownList;
                foreach (string name in parent.AllowedCategories)
                {
                    if (!parent.Categories.Exists(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        this.cboName.Items.Add(name);
                    }
                }
            }
            else
            {
                this.cboName.DropDownStyle = ComboBoxStyle.DropDown;
            }
            this.cboName.TextChanged += new EventHandler(OnNameChanged);
            this.cboName.SelectedIndexChanged += new EventHandler(OnNameChanged);
            OnNameChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The name entered or chosen.
        /// </summary>
        public string CategoryName
        {
            get { return this.cboName.Text.Trim(); }
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.CategoryName.Length > 0;
        }
    }
}
