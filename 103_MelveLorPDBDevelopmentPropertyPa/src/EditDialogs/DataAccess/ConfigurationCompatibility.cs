/*
 * Property page with one checkbox that switches the EnableStringArrays flag of a
 * RuntimeConfigurationNode, plus labels that explain the setting. Assigning DataSource copies the
 * node's flag into the checkbox while its change handler is detached, then attaches the handler,
 * so only user clicks write back to the node. Edits stay on the node until SaveData calls
 * ApplyChanges, which OnLeave does when focus leaves the page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

using MelveLor.Development.EditControl;
using Dev = MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess
{
	public class ConfigurationCompatibility : Dev.PropertyDialogBase, Dev.IPropertyDialog
	{
		private Label lblLimitEventsCaption;
		private Label lblEnableStringArrays;
		private Label lblEnableStringArraysAttention;
		private Label lblEnableStringArraysReloadSolution;

        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode _config;

		private CheckBox chkEnableStringArrays;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ConfigurationCompatibility()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			CreateEvents();
		}

		private void  DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}


		private void CreateEvents()
		{
		}

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}


		// die aufgeführten Controls deaktivieren
		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		// die aufgeführten Controls unsichtbar schalten
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}




		public string Caption
		{
			get
			{
				string res = GetText("grpCompatibility");
				return res;
			}
		}
		
		public object DataSource
		{
			set
			{
				// A value that is not a RuntimeConfigurationNode becomes null here, and the
				// checkbox then keeps whatever it showed before.
				_config = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode;

                if (_config != null)
                {
                    DeleteGridRefreshEvents(); // workaround because InitGrid() triggers a save of data

                    // set controls
                    chkEnableStringArrays.Checked = _config.EnableStringArrays;

                    // Reattached only after the checkbox holds the node's value; if it were
                    // attached earlier, setting Checked in code would be written to the node as if
                    // the user had clicked.
                    CreateGridRefreshEvents();
                }
        }
		}

		public void SaveData()
		{
            if (_config != null) _config.ApplyChanges();
        }

		protected override void OnLeave(EventArgs e)
		{
			// Committing before base.OnLeave means pending edits reach the node as soon as focus
			// moves out of the page, with no separate save step.
			SaveData();
			base.OnLeave (e);
		}



		private void CreateGridRefreshEvents()
		{
			chkEnableStringArrays.CheckedChanged += new EventHandler(CheckBoxChanged);
		}

		private void DeleteGridRefreshEvents()
		{
			// Removing a handler that is not attached does nothing, so this can run before the
			// first subscription; the new delegate matches the attached one by target and method.
			chkEnableStringArrays.CheckedChanged -= new EventHandler(CheckBoxChanged);
		}


		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox chk = sender as CheckBox;
			if (chk != null)
			{
				// Writes only while a node is bound; the flag stays on the node until ApplyChanges
				// runs.
				if (chk == chkEnableStringArrays && _config != null)
				{
					_config.EnableStringArrays = chk.Checked;
				}
			}
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationCompatibility));
			this.lblLimitEventsCaption = new System.Windows.Forms.Label();
			this.chkEnableStringArrays = new System.Windows.Forms.CheckBox();
			this.lblEnableStringArrays = new System.Windows.Forms.Label();
			this.lblEnableStringArraysAttention = new System.Windows.Forms.Label();
			this.lblEnableStringArraysReloadSolution = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblLimitEventsCaption
			// 
			this.lblLimitEventsCaption.ForeColor = System.Drawing.Color.Red;
			this.lblLimitEventsCaption.Location = new System.Drawing.Point(21, 0);
			this.lblLimitEventsCaption.Name = "lblLimitEventsCaption";
			this.lblLimitEventsCaption.Size = new System.Drawing.Size(579, 15);
			this.lblLimitEventsCaption.TabIndex = 0;
			this.lblLimitEventsCaption.Text = "_Hinweis: Durh diese Einstellungen wird das Laufzeitverhalten der Applikation inkompatibel" +
	" zur bisherigen Version.";
			// 
			// chkEnableStringArrays
			// 
			this.chkEnableStringArrays.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkEnableStringArrays.Location = new System.Drawing.Point(3, 24);
			this.chkEnableStringArrays.Name = "chkEnableStringArrays";
			this.chkEnableStringArrays.Size = new System.Drawing.Size(597, 19);
			this.chkEnableStringArrays.TabIndex = 1;
			this.chkEnableStringArrays.Text = "_Unterstützung von VT_BSTR-Feldern";
			this.chkEnableStringArrays.UseVisualStyleBackColor = true;
			// 
			// lblEnableStringArrays
			// 
			this.lblEnableStringArrays.Location = new System.Drawing.Point(30, 46);
			this.lblEnableStringArrays.Name = "lblEnableStringArrays";
			this.lblEnableStringArrays.Size = new System.Drawing.Size(570, 49);
			this.lblEnableStringArrays.TabIndex = 2;
			this.lblEnableStringArrays.Text = resources.GetString("lblEnableStringArrays.Text");
			// 
			// lblEnableStringArraysAttention
			// 
			this.lblEnableStringArraysAttention.Location = new System.Drawing.Point(30, 99);
			this.lblEnableStringArraysAttention.Name = "lblEnableStringArraysAttention";
			this.lblEnableStringArraysAttention.Size = new System.Drawing.Size(570, 29);
			this.lblEnableStringArraysAttention.TabIndex = 3;
			this.lblEnableStringArraysAttention.Text = "Achtung: Befinden sich im Projekt schon VT_BSTRs mit angegebener Textlänge (\"Feldg" +
	"röße\") werden daraus nach Aktivieren der Option automatisch VT_BSTR-Felder.";
			// 
			// lblEnableStringArraysReloadSolution
			// 
			this.lblEnableStringArraysReloadSolution.Location = new System.Drawing.Point(30, 140);
			this.lblEnableStringArraysReloadSolution.Name = "lblEnableStringArraysReloadSolution";
			this.lblEnableStringArraysReloadSolution.Size = new System.Drawing.Size(570, 29);
			this.lblEnableStringArraysReloadSolution.TabIndex = 4;
			this.lblEnableStringArraysReloadSolution.Text = "Nach dem Ändern dieser Option muss die Projektgruppe einmal neu geöffnet werden, da" +
	"mit die Variablen im Variablenauswahldialog richtig dargestellt werden.";
			// 
			// ConfigurationCompatibility
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblEnableStringArraysReloadSolution);
			this.Controls.Add(this.lblEnableStringArraysAttention);
			this.Controls.Add(this.lblEnableStringArrays);
			this.Controls.Add(this.chkEnableStringArrays);
			this.Controls.Add(this.lblLimitEventsCaption);
			this.Name = "ConfigurationCompatibility";
			this.Size = new System.Drawing.Size(600, 175);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
