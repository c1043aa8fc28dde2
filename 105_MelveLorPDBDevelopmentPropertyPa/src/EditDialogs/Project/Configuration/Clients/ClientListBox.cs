/*
 * A user control that edits an integer bitmask as a checked list. FillListBoxEnums loads one item
 * per enumeration value and checks each item whose bits are all set in the given mask. ClientValue
 * ORs the values of the checked items back into a mask. Checks made in code set m_SettingChecks so
 * the list's ItemCheck handler stays quiet; a user's check raises SelectionChanged later through
 * BeginInvoke, and the select-all and deselect-all buttons raise it once per batch. Event handlers
 * are attached after InitializeComponent and detached again when the control is disposed.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Collections;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{

    /// <summary>
    /// Listbox for showing client types.
    /// </summary>
    public class ClientListBox : PropertyDialogBase
    {
        #region Instance members

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the mask last passed to FillListBoxEnums, and only SetBitValues reads it;
        /// ClientValue is computed from the current check states, not from this field.
        /// </summary>
        private int m_ClientValue;

        private Button btnDeselectAll;
        private Button btnSelectAll;
        private CheckedListBox lstBitItems;
        private Label lblCaption;

        /// <summary>
        /// Set while check states are changed in code, so the list's handler stays quiet.
        /// </summary>
        private bool m_SettingChecks;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ClientListBox()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the handlers are attached to controls
            // created there.
            this.CreateEvents();
        }

        #endregion

        #region Destructors

        /// <summary>
        /// free objects
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // Removes the handlers that CreateEvents attached. Removing a new delegate works
                // because delegates for the same method and target compare equal.
                this.DeleteEvents();
            }
        }
        #endregion

        #region Instance management

        /// <summary>
        /// Create Events
        /// </summary>
        private void CreateEvents()
        {
            this.btnDeselectAll.Click += new EventHandler(btnDeselectAll_Click);
            this.btnSelectAll.Click += new EventHandler(btnSelectAll_Click);
            this.lstBitItems.ItemCheck += new ItemCheckEventHandler(lstBitItems_ItemCheck);
            this.Resize += new EventHandler(ClientListBox_Resize);
        }

        /// <summary>
        /// Pairs a display text with an integer flag value; ToString returns the text, so that is
        /// what the CheckedListBox shows.
        /// </summary>
        internal class ListBoxItem
        {
            #region Instance members

            private string m_DisplayText = "";
            private Int32 m_DisplayValue;
            #endregion

            #region Constructors

            internal ListBoxItem(string displaytext, Int32 displayvalue)
            {
                m_DisplayText = displaytext;
                m_DisplayValue = displayvalue;
            }
            #endregion

            #region ToString Override

            public override string ToString()
            {
                return this.m_DisplayText;
            }
            #endregion

            #region Public properties

            public string DisplayText
            {
                get
                {
                    return m_DisplayText;
                }
            }

            public Int32 DisplayValue
            {
                get
                {
                    return m_DisplayValue;
                }
            }
            #endregion
        }

        private void lstBitItems_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // BeginInvoke throws if the control has no window handle yet, so notifications are
            // skipped until the handle exists.
            if (!m_SettingChecks && this.IsHandleCreated)
            {
                // The new check state is applied after this event, so the notification is deferred.
                this.BeginInvoke(new MethodInvoker(this.ValueHasChanged));
            }
        }

        /// <summary>
        /// delete events
        /// </summary>
        private void DeleteEvents()
        {
            this.btnDeselectAll.Click -= new EventHandler(btnDeselectAll_Click);
            this.btnSelectAll.Click -= new EventHandler(btnSelectAll_Click);
            this.lstBitItems.ItemCheck -= new ItemCheckEventHandler(lstBitItems_ItemCheck);
            this.Resize -= new EventHandler(ClientListBox_Resize);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Text and Caption both read and write the same label.
        /// </summary>
        public override string Text
        {
            get
            {
                return lblCaption.Text;
            }
            set
            {
                lblCaption.Text = value;
            }
        }

        /// <summary>
        /// Gets/sets the Caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return lblCaption.Text;
            }
            set
            {
                lblCaption.Text = value;
            }
        }

        /// <summary>
        /// Gets the ClientValue.
        /// </summary>
        public Int32 ClientValue
        {
            get
            {
                // Recomputed from the check states on every read, so it reflects user changes made
                // since FillListBoxEnums.
                return this.GetBitValue();
            }
        }
        #endregion

        #region Public events
        /// <summary>
        /// Fires wenn die Bitmaske geändert wird.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion
        
        #region Public methods

        /// <summary>
        /// Füllt die Bitmaske mit Werten.
        /// </summary>
        /// <param name="values">List of EnumerationValue objects</param>
        /// <param name="clientvalue">Bitmask value</param>
        public void FillListBoxEnums(EnumerationValue[] values, Int32 clientvalue)
        {
            lstBitItems.SuspendLayout();

            // Stored before the items are added, because SetBitValues reads it once the list is
            // complete.
            m_ClientValue = clientvalue;
            lstBitItems.Items.Clear();
            foreach (EnumerationValue value in values)
            {
                ListBoxItem item = new ListBoxItem((string)value.DisplayValue, (Int32)value.Value);
                if (item != null)
                {
                    lstBitItems.Items.Add(item);
                }
            }

            // Checks are applied only after all items are added, and under m_SettingChecks, so
            // filling the list raises no SelectionChanged.
            this.SetBitValues();
            lstBitItems.ResumeLayout(true);
        }
        #endregion
        
        #region Bit clients

        /// <summary>
        /// Setzt die entsprechenden Ereignisse aufgrund des ClientValue.
        /// </summary>
        private void SetBitValues()
        {
            // Stops the ItemCheck events caused by SetItemCheckState from queuing notifications;
            // it is cleared after the loop.
            m_SettingChecks = true;
            for (int i = 0; i < lstBitItems.Items.Count; i++)
            {
                ListBoxItem item = lstBitItems.Items[i] as ListBoxItem;
                if (item != null)
                {
                    // An item is checked only if the mask contains all of its bits. For example, an
                    // item with value 6 and a mask of 2 is not checked. An item with value 0 is never checked.
                    if (item.DisplayValue != 0 && (item.DisplayValue & m_ClientValue) == item.DisplayValue)
                    {
                        lstBitItems.SetItemCheckState(i,CheckState.Checked);
                    }
                    else
                    {
                        lstBitItems.SetItemCheckState(i,CheckState.Unchecked);
                    }
                }
                
            }
            m_SettingChecks = false;
        }

        /// <summary>
        /// Gibt einen ClientValue aufgrund der ausgewählten Ereignisse zurück.
        /// </summary>
        /// <returns>ClientValue</returns>
        private Int32 GetBitValue()
        {
            // ORs the values of the checked items; an empty or fully unchecked list gives 0.
            // Example: items 1, 2 and 4 with 1 and 4 checked give 5. Mask bits that no item covers
            // are lost in a round trip: a mask of 9 over items 1, 2 and 4 checks only item 1 and
            // reads back 1.
            Int32 returnvalue = 0;
            for (int i = 0; i < lstBitItems.Items.Count; i++)
            {
                ListBoxItem item = lstBitItems.Items[i] as ListBoxItem;
                if (item != null && lstBitItems.GetItemCheckState(i) == CheckState.Checked)
                {
                    returnvalue = returnvalue | item.DisplayValue;
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Selektiert oder Deseltiert alle Ids.
        /// </summary>
        /// <param name="checkstate"></param>
        private void TryToSelect(CheckState checkstate)
        {
            // One SelectionChanged is raised for the whole batch, and only if at least one item
            // actually changed state. The flag keeps the list's handler from firing for each
            // item here.
            bool fire = false;
            m_SettingChecks = true;

            for (int i = 0; i < lstBitItems.Items.Count; i++)
            {
                // Only ListBoxItem entries whose state differs from the target are touched, so
                // fire stays false when nothing changes.
                if (lstBitItems.Items[i] is ListBoxItem && lstBitItems.GetItemCheckState(i) != checkstate)
                {
                    lstBitItems.SetItemCheckState(i, checkstate);
                    fire = true;
                }
            }

            m_SettingChecks = false;

            if (fire)
            {
                // Called directly rather than through BeginInvoke, because SetItemCheckState has
                // already applied every state synchronously.
                this.ValueHasChanged();
            }
        }
        #endregion

        #region Event handling

        private void ClientListBox_Resize(object sender, EventArgs e)
        {
            try
            {
                // Gap in pixels, used twice between the list and the button row.
                Int32 distance = 2;    // Abstand der Steuerelemente

                lblCaption.Left = 0;
                lblCaption.Top = 0;
                lblCaption.Width = this.ClientSize.Width;

                lstBitItems.Left = 0;
                lstBitItems.Top = lblCaption.Height;
                // The list takes the height left over after the caption, one button and two gaps.
                // With the designer size of 192 and a caption of 16 and a button of 25, the list
                // is 192 - (16 + 25 + 4) = 147 high.
                lstBitItems.Height = this.ClientSize.Height - (lblCaption.Height + btnDeselectAll.Height + 2*distance);
                lstBitItems.Width = this.ClientSize.Width;

                // Buttons are placed below the list and right-aligned. At width 288 this gives 16
                // + 147 + 4 = 167 for Top, 288 - 91 = 197 for the deselect button's Left, and 197
                // - (91 + 4) = 102 for the select button's Left.
                btnDeselectAll.Top = lblCaption.Height + lstBitItems.Height + 2 * distance;
                btnDeselectAll.Left = this.ClientSize.Width - btnDeselectAll.Width;
                btnSelectAll.Top = lblCaption.Height + lstBitItems.Height + 2 * distance;
                btnSelectAll.Left = btnDeselectAll.Left - (btnSelectAll.Width + 2 * distance);
                
            }
            catch (Exception) { }
        }


        private void ValueHasChanged()
        {
            // With no subscribers, nothing is raised.
            if (this.SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region GUI event handling

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.TryToSelect(CheckState.Checked);
        }

        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            this.TryToSelect(CheckState.Unchecked);
        }
        #endregion




        #region IDisposable Members
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Handlers are detached after the designer components are disposed and before the base
            // control is disposed.
            this.DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDeselectAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.lstBitItems = new System.Windows.Forms.CheckedListBox();
            this.lblCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDeselectAll
            // 
            this.btnDeselectAll.Location = new System.Drawing.Point(197, 165);
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.Size = new System.Drawing.Size(91, 25);
            this.btnDeselectAll.TabIndex = 14;
            this.btnDeselectAll.Text = "_alle abwählen";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(104, 165);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(91, 25);
            this.btnSelectAll.TabIndex = 13;
            this.btnSelectAll.Text = "_alle auswählen";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            // 
            // lstBitItems
            // 
            this.lstBitItems.CheckOnClick = true;
            this.lstBitItems.FormattingEnabled = true;
            this.lstBitItems.IntegralHeight = false;
            this.lstBitItems.Location = new System.Drawing.Point(0, 16);
            this.lstBitItems.Name = "lstBitItems";
            this.lstBitItems.Size = new System.Drawing.Size(288, 145);
            this.lstBitItems.TabIndex = 12;
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(288, 16);
            this.lblCaption.TabIndex = 11;
            this.lblCaption.Text = "_Ereignisse";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ClientListBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDeselectAll);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.lstBitItems);
            this.Controls.Add(this.lblCaption);
            this.Name = "ClientListBox";
            this.Size = new System.Drawing.Size(288, 192);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
