/*
 * Shows and edits three settings of a DataAccessItemRowObject on a Windows Forms page: its access
 * path, its write-through flag and its OPC UA access rights. Setting DataSource first detaches the
 * change handlers. It then fills the access-rights list if that list is still empty, copies the
 * item's values into the controls, enables controls by node type and attaches the handlers again.
 * From then on, each control edit is written straight into the item. Leaving the page calls
 * SaveData, which commits the item through ApplyChanges.
 */
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.PDB.ProtokollObject;
using MelveLor.Development;
using MelveLor.PDB.Development.EditDialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    /// <summary>
    /// Zusammenfassung für Extended.
    /// </summary>
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// Item currently being edited. It becomes null when DataSource receives anything that is
        /// not a DataAccessItemRowObject; in that case the controls keep the previous item's values
        /// and stay without handlers.
        /// </summary>
        private DataAccessItemRowObject _item;

        public Extended()
        {
            //
            // Erforderlich für die Unterstützung des Windows Forms-Designers
            //
            InitializeComponent();

            InitTagProperties();
            CreateEvents();
            // The label caption comes from the shared helper, so the designer text set in
            // InitializeComponent is replaced at run time.
            this.lblOPCUAAccessRights.Text = MelveLor.Development.Helper.OPCUAAccessRightsHelper.TextOPCUAAccessRights;
        }
     
        #region Events
        void CreateEvents()
        {
        }

        void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }
        #endregion

        #region Properties
        public string Caption
        {
            get
            {
                return GetMyText("grpExtended");
            }
        }

		public object DataSource
        { 
            set 
			{
                // Detaching first keeps the loading steps below from firing handlers that would
                // write the shown values back into the item. It also keeps subscriptions from
                // piling up, since CreateGridRefreshEvents adds one more handler per call.
                DeleteGridRefreshEvents();
                this._item = value as DataAccessItemRowObject;
                if (this._item != null)
                {
                    // Must run before SelectedIndex is set, because the combo box is only filled
                    // there.
                    InitMe();

                    txtAccessPath.Value = this._item.AccessPath;

                    chkWriteSingle.Checked = this._item.WriteThru;

                    // The stored rights value is turned into a position in the filled list, which
                    // is then selected.
                    cboOPCUAAccessRights.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboOPCUAAccessRights, this._item.OPCUAAccessRights);

                    ///// Deklarationspattern
                    ///// - Je Nach Konfiguration auf sinnvolle Felder disablen/enablen
                    TryToSetAllowedControls();

                    // Handlers are attached only after every control holds the item's value, so
                    // only later user edits reach the item.
                    CreateGridRefreshEvents();
                }
			}
        }
        #endregion

        #region Methods
        public void SaveData()
        {
            if (this._item != null)
            {
                ((MelveLor.Development.PropertyObjectBase)this._item).ApplyChanges();
            }
        }

        /// <summary>
        /// Only the names "WriteSingle" and "AccessPath" have an effect; other names are ignored.
        /// For hardware, container and symbolic tags, a later DataSource assignment re-enables
        /// these controls through TryToSetAllowedControls.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string disableControl in disableControls)
			{
				switch(disableControl)
				{
					case "WriteSingle":
						this.chkWriteSingle.Enabled = false;
						break;
					case "AccessPath":
						this.txtAccessPath.Enabled = false;
						break;
					//-undefiniert
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Same names as SetControlsDisabled. Nothing in this class makes a hidden control visible
		/// again.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string InvisibleControl in InvisibleControls)
			{
				switch(InvisibleControl)
				{
					case "WriteSingle":
						this.chkWriteSingle.Visible = false;
						break;
					case "AccessPath":
						this.txtAccessPath.Visible = false;
						break;
					//-undefiniert
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Hardware tags, tag containers and symbolic tags get all three editors enabled. Variable
		/// tags lock the access path and the write-through box, and allow access rights only for
		/// items that are not client-internal. Any other node type leaves the current enabled
		/// states as they are.
		/// </summary>
		void TryToSetAllowedControls()
        {
			if (this._item != null)
            {
                switch (((MelveLor.Development.PropertyObjectBase)this._item).NodeType)
                {
                    case NodeTypes.HARDWARE_TAG:
                    case NodeTypes.HARDWARE_TAG_CONTAINER:
                    case NodeTypes.SYMBOLIC_TAG:
                        {
                            #region AlbaraTag
                            if (this.txtAccessPath.Enabled == false)
                            {
                                this.txtAccessPath.Enabled = true;
                            }

                            if (this.chkWriteSingle.Enabled == false)
                            {
                                this.chkWriteSingle.Enabled = true;
                            }

                            if (this.cboOPCUAAccessRights.Enabled == false)
                            {
                                this.cboOPCUAAccessRights.Enabled = true;
                            }

                            #endregion
                        }
                        break;
					case NodeTypes.VARIABLE_TAG:
                        {
                            #region AblaraBeyondTag

                            if (this.txtAccessPath.Enabled == true)
                            {
                                this.txtAccessPath.Enabled = false;
                            }

                            if (this.chkWriteSingle.Enabled == true)
                            {
                                this.chkWriteSingle.Enabled = false;
                            }

                            // For example, a variable tag with ClientIntern true gets a disabled
                            // access-rights combo box.
                            this.cboOPCUAAccessRights.Enabled = !this._item.ClientIntern;

                            #endregion
                        }
                        break;
                }
            }
        }

        string GetMyText(string name)
        {
            return	GetText(name);
        }


        void InitTagProperties()
        {
        }

        /// <summary>
        /// Masken-Init anhand der Informationen der Items
        /// </summary>
        void InitMe()
        {
            FillAccessRights();
        }

        /// <summary>
        /// Filling happens only while the list is empty, so repeated DataSource assignments do not
        /// add duplicate entries. The entries therefore come from the configuration of the first
        /// item shown and are reused for later items.
        /// </summary>
        void FillAccessRights()
        {
            if (this.cboOPCUAAccessRights.Items.Count == 0)
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboOPCUAAccessRights, this._item.Configuration["OPCUAAccessRights"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Commits the item whenever focus leaves the page, in addition to the writes already done
        /// by the change handlers.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region GridRefresh-Events
        void CreateGridRefreshEvents()
        {
            chkWriteSingle.CheckedChanged += new EventHandler(CheckBoxChanged);
            txtAccessPath.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            cboOPCUAAccessRights.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// Removing a delegate that is not subscribed does nothing, so this is safe to call before
        /// the first CreateGridRefreshEvents.
        /// </summary>
        void DeleteGridRefreshEvents()
        {
            chkWriteSingle.CheckedChanged -= new EventHandler(CheckBoxChanged);
            txtAccessPath.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            cboOPCUAAccessRights.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
        }

        void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            var txtBox = sender as MelveLor.Development.EditControl.EditControl;
            if (txtBox != null)
            {
                if (txtBox == this.txtAccessPath)
                {
                    // The editor value is cast to string, so the editor must hold a string or null
                    // here.
                    this._item.AccessPath = (string)txtBox.Value;
                }
            }
        }

        void CheckBoxChanged(object sender, EventArgs e)
        {
            var chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                if (chkBox == this.chkWriteSingle)
                {
                    this._item.WriteThru = chkBox.Checked;
                }
            }
        }

        void ComboBoxChanged(object sender, EventArgs e)
        {
            var cboBox = sender as System.Windows.Forms.ComboBox;
            if (cboBox != null)
            {
                if (cboBox == this.cboOPCUAAccessRights)
                {
                    // The single-argument call reads the value of the selected entry, the reverse
                    // of the index lookup done when loading.
                    this._item.OPCUAAccessRights = ComboBoxItemInt32.GetComboBoxValue(cboBox);
                }
            }
        }
        #endregion

        #region Designer-Code
        private System.ComponentModel.IContainer components;
        private MelveLor.Development.EditControl.EditControl txtAccessPath;
        private System.Windows.Forms.CheckBox chkWriteSingle;
        private System.Windows.Forms.Label lblAccessPath;
        private System.Windows.Forms.ComboBox cboOPCUAAccessRights;
        private System.Windows.Forms.Label lblOPCUAAccessRights;

        #region FormDispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.  
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkWriteSingle = new System.Windows.Forms.CheckBox();
			this.txtAccessPath = new MelveLor.Development.EditControl.EditControl();
			this.lblAccessPath = new System.Windows.Forms.Label();
            this.cboOPCUAAccessRights = new System.Windows.Forms.ComboBox();
            this.lblOPCUAAccessRights = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkWriteSingle
            // 
            this.chkWriteSingle.AutoSize = true;
            this.chkWriteSingle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkWriteSingle.Location = new System.Drawing.Point(127, 29);
            this.chkWriteSingle.Name = "chkWriteSingle";
            this.chkWriteSingle.Size = new System.Drawing.Size(130, 17);
            this.chkWriteSingle.TabIndex = 2;
            this.chkWriteSingle.Text = "_Einzeln beschreibbar";
            this.chkWriteSingle.UseVisualStyleBackColor = true;
            // 
            // txtAccessPath
            // 
            this.txtAccessPath.LimitMax = 255D;
            this.txtAccessPath.Location = new System.Drawing.Point(127, 3);
            this.txtAccessPath.Name = "txtAccessPath";
            this.txtAccessPath.Size = new System.Drawing.Size(480, 20);
            this.txtAccessPath.TabIndex = 1;
            this.txtAccessPath.Text = "txtAccessPath";
            // 
            // lblAccessPath
            // 
            this.lblAccessPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccessPath.Location = new System.Drawing.Point(5, 4);
            this.lblAccessPath.Name = "lblAccessPath";
            this.lblAccessPath.Size = new System.Drawing.Size(121, 16);
            this.lblAccessPath.TabIndex = 0;
            this.lblAccessPath.Text = "_Zugriffspfad";
            this.lblAccessPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboOPCUAAccessRights
            // 
            this.cboOPCUAAccessRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOPCUAAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboOPCUAAccessRights.FormattingEnabled = true;
            this.cboOPCUAAccessRights.Location = new System.Drawing.Point(127, 52);
            this.cboOPCUAAccessRights.Name = "cboOPCUAAccessRights";
            this.cboOPCUAAccessRights.Size = new System.Drawing.Size(131, 21);
            this.cboOPCUAAccessRights.TabIndex = 7;
            // 
            // lblOPCUAAccessRights
            // 
            this.lblOPCUAAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOPCUAAccessRights.Location = new System.Drawing.Point(3, 53);
            this.lblOPCUAAccessRights.Name = "lblOPCUAAccessRights";
            this.lblOPCUAAccessRights.Size = new System.Drawing.Size(121, 16);
            this.lblOPCUAAccessRights.TabIndex = 6;
            this.lblOPCUAAccessRights.Text = "_OPC UA Access rights";
            this.lblOPCUAAccessRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboOPCUAAccessRights);
            this.Controls.Add(this.lblOPCUAAccessRights);
            this.Controls.Add(this.chkWriteSingle);
            this.Controls.Add(this.txtAccessPath);
            this.Controls.Add(this.lblAccessPath);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(610, 205);
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
