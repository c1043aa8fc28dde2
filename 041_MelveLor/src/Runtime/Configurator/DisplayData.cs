/*
 * Hosts the configuration tree on the left and a single value editor on the right. Init builds a
 * DisplayNode for every category and element it is given, and selecting a node shows the editor
 * that fits the element's DataEditableType. Each change in that editor is written straight back to
 * the selected element by ApplyValue, with no separate commit step. Selection also raises
 * DataActionTypeChanged with the node's action flags so the host can offer matching commands.
 * AddNewCategory, AddNewElement and DeleteElement update both the model lists and the tree,
 * marking items Added or Deleted rather than saving anything themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.Runtime.Configurator
{
    partial class DisplayData : UserControl
    {
        /// <summary>
        /// Raised on each selection of a category or element node and carries that item's
        /// DataActionTypes flags; Control raises it only when a handler is attached.
        /// </summary>
        internal event DataActionTypeChangedHandler DataActionTypeChanged;

        public DisplayData()
        {
            InitializeComponent();
            // Handlers are wired only after InitializeComponent has created the controls, because
            // the fields are null before that.
            AttachEvents();
        }

        #region Dispose

        /// <summary>
        /// Called from Dispose in the designer part, so the handlers are removed whether or not
        /// disposing is true.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            DetachEvents();
        }
        #endregion

        #region Event Handlers

        private void AttachEvents()
        {
            this.tvw.AfterSelect += new TreeViewEventHandler(OnTreeNodeAfterSelect);
            this.EditCombo.SelectedIndexChanged += new EventHandler(EditCombo_SelectedIndexChanged);
            this.EditNumeric.ValueChanged += new ValueChangedEventHandler(EditNumeric_ValueChanged);
            this.EditNumeric.VerifyEditValue += new VerifyEditValueEventHandler(EditNumeric_VerifyEditValue);
            this.EditText.ValueChanged += new ValueChangedEventHandler(EditText_ValueChanged);
            this.EditText.VerifyEditValue += new VerifyEditValueEventHandler(EditText_VerifyEditValue);
        }
        private void DetachEvents()
        {
            // Removing with fresh delegate instances works because delegates compare equal when
            // they wrap the same method on the same target.
            this.tvw.AfterSelect -= new TreeViewEventHandler(OnTreeNodeAfterSelect);
            this.EditCombo.SelectedIndexChanged -= new EventHandler(EditCombo_SelectedIndexChanged);
            this.EditNumeric.ValueChanged -= new ValueChangedEventHandler(EditNumeric_ValueChanged);
            this.EditNumeric.VerifyEditValue -= new VerifyEditValueEventHandler(EditNumeric_VerifyEditValue);
            this.EditText.ValueChanged -= new ValueChangedEventHandler(EditText_ValueChanged);
            this.EditText.VerifyEditValue -= new VerifyEditValueEventHandler(EditText_VerifyEditValue);
        }


        protected void OnTreeNodeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection change rebuilds the editor pane, including the selection Init makes
            // in code.
            Control(e.Node);
        }
        private void EditCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyValue();
        }
        private void EditText_VerifyEditValue(object sender, VerifyEditValueEventArgs e)
        {
        }
        private void EditText_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            ApplyValue();
        }
        private void EditNumeric_VerifyEditValue(object sender, VerifyEditValueEventArgs e)
        {
        }
        private void EditNumeric_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            ApplyValue();
        }
        #endregion

        #region methods
        internal void ExpandAll()
        {
            this.tvw.ExpandAll();
        }

        internal void CollapseAll()
        {
            this.tvw.CollapseAll();
        }

        /// <summary>
        /// Only a category node can receive a subcategory; with an element node selected, no
        /// selection, a cancelled dialog or an empty name, nothing changes.
        /// </summary>
        internal void AddNewCategory()
        {
            DisplayNode displayNode = this.tvw.SelectedNode as DisplayNode;
            if (displayNode != null)
            {
                if (displayNode.Category != null)
                {
                    FCategory fCategory = new FCategory(displayNode.Category);
                    if (fCategory.ShowDialog() == DialogResult.OK)
                    {
                        if (!String.IsNullOrEmpty(fCategory.CategoryName))
                        {
                            // The entered name also serves as display text. NewElement lets a
                            // later selection report that elements may be added under it, and
                            // Added marks it as new.
                            Category category = new Category(displayNode.Category, fCategory.CategoryName, fCategory.CategoryName, DataActionTypes.NewElement, DataChangeStates.Added);

                            displayNode.Category.Categories.Add(category);

                            DisplayNode dispCategory = new DisplayNode(category);
                            // Appended after the node's existing children without re-sorting, and
                            // it is not selected.
                            displayNode.Nodes.Add(dispCategory);
                        }
                    }
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed here whether the dialog was confirmed or not.
                    fCategory.Dispose();
                    fCategory = null;
                }
            }
        }

        internal void AddNewElement()
        {
            DisplayNode displayNode = this.tvw.SelectedNode as DisplayNode;
            if (displayNode != null)
            {
                if (displayNode.Category != null)
                {
                    FElement fElement = new FElement(displayNode.Category);
                    if (fElement.ShowDialog() == DialogResult.OK)
                    {
                        if (!String.IsNullOrEmpty(fElement.ElementName))
                        {
                            // Editable type None makes Control edit the new element in the text
                            // box, and action None means no further actions are reported when it
                            // is selected.
                            Element element = new Element(displayNode.Category, fElement.ElementName, fElement.ElementName, DataEditableTypes.None, fElement.ElementValue, DataActionTypes.None, DataChangeStates.Added);

                            displayNode.Category.Elements.Add(element);

                            DisplayNode dispElement = new DisplayNode(element);
                            displayNode.Nodes.Add(dispElement);
                        }
                    }
                    fElement.Dispose();
                    fElement = null;
                }
            }
        }
        internal void DeleteElement()
        {
            DisplayNode displayNode = this.tvw.SelectedNode as DisplayNode;
            if (displayNode != null)
            {
                // Only element nodes pass this check, so categories cannot be deleted here.
                if (displayNode.Element  != null)
                {
                    if (MessageBox.Show("Do you want to delete the selected Element?", "RaldeRen 7.Runtime.Configurator", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // The element stays in its parent's Elements list flagged Deleted, so the
                        // model still holds it; only its tree node is removed.
                        displayNode.Element.SetDeleted();
                        displayNode.Remove();
                    }
                }
            }
        }
        /// <summary>
        /// Builds one root node per category, recursively, then expands and selects the first root.
        /// Setting SelectedNode raises AfterSelect, so the first node's editor state is shown at
        /// once. With an empty list, nothing is selected.
        /// </summary>
        internal void Init(List<Category> categories)
        {
            foreach (Category category in categories)
            {
                Init(category, null);
            }
            if (this.tvw.Nodes.Count > 0)
            {
                this.tvw.Nodes[0].Expand();
                this.tvw.SelectedNode = this.tvw.Nodes[0];
                this.tvw.Focus();
            }
        }
        void Init(Category category, DisplayNode parentDisplayNode)
        {
            DisplayNode dispCategory = new DisplayNode(category);
            if (parentDisplayNode == null)
            {
                this.tvw.Nodes.Add(dispCategory);
            }
            else
            {
                parentDisplayNode.Nodes.Add(dispCategory);
            }

            // Sorts the model list itself in place, by DisplayText through Element.CompareTo.
            // Elements are placed before subcategories, which keep their list order.
            category.Elements.Sort();
            foreach (Element element in category.Elements)
            {
                Init(element, dispCategory);
            }
            foreach (Category subCategory in category.Categories)
            {
                Init(subCategory, dispCategory);
            }
        }
        void Init(Element element, DisplayNode parentDisplayNode)
        {
            // In the shown calls a parent node is always passed; a null parent would put the
            // element at the tree root.
            DisplayNode dispElement = new DisplayNode(element);
            if (parentDisplayNode == null)
            {
                this.tvw.Nodes.Add(dispElement);
            }
            else
            {
                parentDisplayNode.Nodes.Add(dispElement);
            }
        }

        private void Control(TreeNode treeNode)
        {
            // Everything is hidden first, so a category node, or an element type not handled
            // below, leaves only the "Input is not possible" label visible.
            this.InVisibleControls();

            DisplayNode displayNode = treeNode as DisplayNode;
            if (displayNode != null)
            {
                // The event goes out before any editor is shown, and each node reports either its
                // category's or its element's flags.
                if (this.DataActionTypeChanged != null)
                {
                    if (displayNode.Category != null)
                    {
                        this.DataActionTypeChanged(this, displayNode.Category.DataActionType);
                    }
                    else if (displayNode.Element != null)
                    {
                        this.DataActionTypeChanged(this, displayNode.Element.DataActionType);
                    }
                   
                }
                if (displayNode.Element != null)
                {
                    switch (displayNode.Element.DataEditableType)
                    {
                        case DataEditableTypes.None:
                        case DataEditableTypes.Text:
                            this.LabelNoSelected.Visible = false;
                            this.EditLabel.Visible = true;
                            this.EditText.Visible = true;
                            this.EditText.Value = displayNode.Element.Value;
                            break;
                        case DataEditableTypes.Bool:
                        case DataEditableTypes.Combo:
                            this.LabelNoSelected.Visible = false;
                            this.EditCombo.Visible = true;
                            this.EditLabel.Visible = true;
                            // The list is rebuilt from ComboData on every selection, with the key
                            // shown and the value stored. For example, a Value of "1" selects the
                            // item whose DisplayValue is "1"; no match gives index -1 and an empty
                            // selection.
                            ComboBoxItemString.FillComboBoxEnums(this.EditCombo, displayNode.Element.ComboData);
                            // If this changes the index, SelectedIndexChanged runs ApplyValue,
                            // which writes the matched DisplayValue back; because it equals Value,
                            // the element's change state is left alone.
                            this.EditCombo.SelectedIndex = ComboBoxItemString.GetComboBoxValue(this.EditCombo, displayNode.Element.Value);
                            break;
                        case DataEditableTypes.Numeric:
                            this.LabelNoSelected.Visible = false;
                            this.EditNumeric.Visible = true;
                            this.EditLabel.Visible = true;
                            // Numeric elements are edited in EditNumeric, which the designer sets
                            // to DataType Int32.
                            this.EditNumeric.Value = displayNode.Element.Value;
                            break;
                    }
                }
            }
        }

        void InVisibleControls()
        {
            this.LabelNoSelected.Visible = true;
            this.EditCombo.Visible = false;
            this.EditLabel.Visible = false;
            this.EditNumeric.Visible = false;
            this.EditText.Visible = false;
        }


        /// <summary>
        /// Uses the same type-to-editor mapping as Control, so it always reads the editor that is
        /// currently shown for the selected element.
        /// </summary>
        private void ApplyValue()
        {
            DisplayNode displayNode = this.tvw.SelectedNode as DisplayNode;
            if (displayNode != null)
            {
                if (displayNode.Element != null)
                {
                    switch (displayNode.Element.DataEditableType)
                    {
                        case DataEditableTypes.None:
                        case DataEditableTypes.Text:
                            displayNode.Element.Value = Convert.ToString(this.EditText.Value);
                            break;
                        case DataEditableTypes.Bool:
                        case DataEditableTypes.Combo:
                            // A combo with no selection writes an empty string.
                            displayNode.Element.Value = ComboBoxItemString.GetComboBoxValue(this.EditCombo);
                            break;
                        case DataEditableTypes.Numeric:
                            displayNode.Element.Value = Convert.ToString(this.EditNumeric.Value);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
