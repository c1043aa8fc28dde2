/*
 * Lets a user edit a server project configuration node's network binding and the binding of its
 * redundancy server. Assigning DataSource stores the node, subscribes to its redundancy change
 * event, sets the enabled state of the backup-address controls from IsRedundanceEnabled and
 * re-registers the value-changed handlers of both edit fields. When redundancy is switched, the
 * handler clears or restores the backup address. Leaving the control calls SaveData, which applies
 * the node's changes. The browse buttons open a computer-name selection dialog and copy a
 * non-blank result into the matching field.
 */
using MelveLor.Development;
using System.Windows.Forms;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	public class NetWork : PropertyDialogBase, IPropertyDialog
	{
	#region Felder
		/// <summary>
		/// Set through DataSource; while it is null, SaveData and DeleteEvents skip the node.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode	_serverProject;
	#endregion

	#region Windows Form-Designer-generierter Code
		private System.Windows.Forms.Label lblBindToNIC;
		private MelveLor.Development.EditControl.EditControl txtBindToNIC;
		private System.Windows.Forms.Label lblIPAdress;
		private MelveLor.Development.Seperator sepServer;
		private System.ComponentModel.IContainer components =null;
		private MelveLor.Development.Seperator sepServerRedundance;
		private MelveLor.Development.EditControl.EditControl txtBindToNICSlave;
		private System.Windows.Forms.Label lblIPAdressSlave;
		private System.Windows.Forms.Button btnBindToNICSlave;
		private System.Windows.Forms.Button btnBindToNIC;

		public NetWork()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			CreateEvents();
		}

		/// <summary>
		/// Löscht die Events.
		/// </summary>
		/// <param name="disposing">True, um verwaltete und nicht verwaltete Ressourcen zu verwerfen, Andernfalls False.</param>
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
		}

		/// <summary>
		/// Löscht alle Objektintern benutzte Events
		/// </summary>
		private void DeleteEvents()
		{
			if (_serverProject != null)
			{
				// Only the node held now is reached here.
				_serverProject.RedundanceServerChanged -= _serverProject_RedundanceServerChanged;
			}

			DeleteGridRefreshEvents();
		}

		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
	#region IPropertyDialog-Member
		/// <summary>
		/// Diese Eigenschaft liefert den anzuzeigenden Gruppierungsboxentext.
		/// </summary>
		public string Caption
		{
			get { return GetText("grpNetWork"); }
		}

		/// <summary>
		/// Diese Eigenschaft setzt das Datenquellen-Objekt.
		/// </summary>
		public object DataSource
		{
			set
			{
				// The as cast yields null for any other type, so the rest of the setter is skipped
				// and SaveData later has no node to apply.
				_serverProject = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.ServerProjectConfigurationNode;

				if (_serverProject != null)
				{

					// The handler is removed before it is added, so a repeated assignment of the
					// same object subscribes it only once. DeleteEvents removes it only from the
					// object currently held.
					_serverProject.RedundanceServerChanged -= _serverProject_RedundanceServerChanged;
					_serverProject.RedundanceServerChanged += _serverProject_RedundanceServerChanged;

					// Removing both field handlers before adding them keeps each one registered
					// once when DataSource is assigned more than once.
					DeleteGridRefreshEvents();

					// The backup-address field and its button take the node's redundancy flag when
					// the node is loaded; the change handler keeps them in step afterwards.
					txtBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;
					btnBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;

					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Speichern der Daten im PropertyObject
		/// </summary>
		public void SaveData()
		{
			if (_serverProject != null)
			{
				_serverProject.ApplyChanges();
			}
		}

		/// <summary>
		/// Leaving the page commits pending edits before the base class handles the Leave event.
		/// </summary>
		protected override void OnLeave(System.EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}
 
    #endregion

		private void CreateGridRefreshEvents()
		{
			// Das ist ein TXTBOX
			txtBindToNIC.ValueChanged += TextBox_TextChanged;

			// Das ist ein TXTBOX
			txtBindToNICSlave.ValueChanged += TextBox_TextChanged;
		}

		private void DeleteGridRefreshEvents()
		{
			// Das ist ein TXTBOX
			txtBindToNIC.ValueChanged -= TextBox_TextChanged;

			// Das ist ein TXTBOX
			txtBindToNICSlave.ValueChanged -= TextBox_TextChanged;
		}

		private void TextBox_TextChanged(object sender, ValueChangedEventArgs e)
		{
		}
		#endregion

		private void _serverProject_RedundanceServerChanged(object sender, System.EventArgs e)
		{
			// Example: with "srv2" entered, switching redundancy off moves "srv2" into Tag and
			// empties the field; switching it on again puts "srv2" back.
			if (!_serverProject.IsRedundanceEnabled)
			{
				// Tag keeps the backup address while redundancy is off, so switching it back on
				// restores the entry instead of leaving the field empty. The Tag starts unset, so
				// it is only copied back into Value once it holds a value.
				txtBindToNICSlave.Tag = txtBindToNICSlave.Value;
				txtBindToNICSlave.Value = "";
			}
			else if (txtBindToNICSlave.Tag != null)
			{
				txtBindToNICSlave.Value = txtBindToNICSlave.Tag;
			}

			// The enabled state is set after the value swap, so both branches end with controls
			// that match the flag.
			txtBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;
			btnBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;
		}

		private void btnBindToNIC_Click(object sender, System.EventArgs e)
		{
			// The field's current value seeds the dialog; a null, empty or whitespace result
			// leaves the field unchanged.
			string sTmp = SybeRen.PDB.Global.Helper.FSelectComputerName.ShowDialog(txtBindToNIC.Value.ToString());
			if (!string.IsNullOrWhiteSpace(sTmp))
				txtBindToNIC.Value = sTmp;
		}

		private void btnBindToNICSlave_Click(object sender, System.EventArgs e)
		{
			string sTmp = SybeRen.PDB.Global.Helper.FSelectComputerName.ShowDialog(txtBindToNICSlave.Value.ToString());
			if (!string.IsNullOrWhiteSpace(sTmp))
				txtBindToNICSlave.Value = sTmp;
		}
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The designer container is disposed only when disposing is true, while base.Dispose runs in
      // both cases.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #region "C#-Code, ersetzt von 'InitializeComponent'"
    /// <summary>
    /// Erforderliche Methode fuer die Designerunterstuetzung -  diese 
    /// Methode nicht mit dem Code-Editor aendern.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetWork));
      this.lblBindToNIC = new System.Windows.Forms.Label();
      this.txtBindToNIC = new MelveLor.Development.EditControl.EditControl();
      this.lblIPAdress = new System.Windows.Forms.Label();
      this.sepServer = new MelveLor.Development.Seperator();
      this.sepServerRedundance = new MelveLor.Development.Seperator();
      this.txtBindToNICSlave = new MelveLor.Development.EditControl.EditControl();
      this.lblIPAdressSlave = new System.Windows.Forms.Label();
      this.btnBindToNICSlave = new System.Windows.Forms.Button();
      this.btnBindToNIC = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBindToNICSlave)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // lblBindToNIC
      // 
      this.lblBindToNIC.AutoSize = true;
      this.lblBindToNIC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblBindToNIC.Location = new System.Drawing.Point(7, 4);
      this.lblBindToNIC.Name = "lblBindToNIC";
      this.lblBindToNIC.Size = new System.Drawing.Size(552, 39);
      this.lblBindToNIC.TabIndex = 1;
      this.lblBindToNIC.Text = resources.GetString("lblBindToNIC.Text");
      // 
      // txtBindToNIC
      // 
      this.txtBindToNIC.LimitMax = 255D;
      this.txtBindToNIC.Location = new System.Drawing.Point(271, 92);
      this.txtBindToNIC.Name = "txtBindToNIC";
      this.txtBindToNIC.Size = new System.Drawing.Size(183, 20);
      this.txtBindToNIC.TabIndex = 3;
      this.txtBindToNIC.Text = "txtBindToNIC";
      // 
      // lblIPAdress
      // 
      this.lblIPAdress.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblIPAdress.Location = new System.Drawing.Point(115, 92);
      this.lblIPAdress.Name = "lblIPAdress";
      this.lblIPAdress.Size = new System.Drawing.Size(150, 18);
      this.lblIPAdress.TabIndex = 2;
      this.lblIPAdress.Text = "_Computername/IP-Adresse";
      this.lblIPAdress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // sepServer
      // 
      this.sepServer.Location = new System.Drawing.Point(7, 76);
      this.sepServer.Name = "sepServer";
      this.sepServer.Size = new System.Drawing.Size(574, 13);
      this.sepServer.TabIndex = 1;
      this.sepServer.TabStop = false;
      this.sepServer.Text = "Server Einstellungen";
      // 
      // sepServerRedundance
      // 
      this.sepServerRedundance.Location = new System.Drawing.Point(7, 135);
      this.sepServerRedundance.Name = "sepServerRedundance";
      this.sepServerRedundance.Size = new System.Drawing.Size(574, 13);
      this.sepServerRedundance.TabIndex = 4;
      this.sepServerRedundance.TabStop = false;
      this.sepServerRedundance.Text = "Redundanzeserver Einstellungen";
      // 
      // txtBindToNICSlave
      // 
      this.txtBindToNICSlave.LimitMax = 255D;
      this.txtBindToNICSlave.Location = new System.Drawing.Point(271, 151);
      this.txtBindToNICSlave.Name = "txtBindToNICSlave";
      this.txtBindToNICSlave.Size = new System.Drawing.Size(183, 20);
      this.txtBindToNICSlave.TabIndex = 6;
      this.txtBindToNICSlave.Text = "txtBindToNICSlave";
      // 
      // lblIPAdressSlave
      // 
      this.lblIPAdressSlave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblIPAdressSlave.Location = new System.Drawing.Point(118, 151);
      this.lblIPAdressSlave.Name = "lblIPAdressSlave";
      this.lblIPAdressSlave.Size = new System.Drawing.Size(147, 18);
      this.lblIPAdressSlave.TabIndex = 5;
      this.lblIPAdressSlave.Text = "_Computername/IP-Adresse";
      this.lblIPAdressSlave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnBindToNICSlave
      // 
      this.btnBindToNICSlave.Image = ((System.Drawing.Image)(resources.GetObject("btnBindToNICSlave.Image")));
      this.btnBindToNICSlave.Location = new System.Drawing.Point(458, 151);
      this.btnBindToNICSlave.Name = "btnBindToNICSlave";
      this.btnBindToNICSlave.Size = new System.Drawing.Size(22, 21);
      this.btnBindToNICSlave.TabIndex = 22;
      this.btnBindToNICSlave.Tag = "NO";
      this.btnBindToNICSlave.Click += new System.EventHandler(this.btnBindToNICSlave_Click);
      // 
      // btnBindToNIC
      // 
      this.btnBindToNIC.Image = ((System.Drawing.Image)(resources.GetObject("btnBindToNIC.Image")));
      this.btnBindToNIC.Location = new System.Drawing.Point(458, 91);
      this.btnBindToNIC.Name = "btnBindToNIC";
      this.btnBindToNIC.Size = new System.Drawing.Size(22, 21);
      this.btnBindToNIC.TabIndex = 23;
      this.btnBindToNIC.Tag = "NO";
      this.btnBindToNIC.Click += new System.EventHandler(this.btnBindToNIC_Click);
      // 
      // NetWork
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnBindToNIC);
      this.Controls.Add(this.btnBindToNICSlave);
      this.Controls.Add(this.sepServerRedundance);
      this.Controls.Add(this.txtBindToNICSlave);
      this.Controls.Add(this.lblIPAdressSlave);
      this.Controls.Add(this.sepServer);
      this.Controls.Add(this.txtBindToNIC);
      this.Controls.Add(this.lblIPAdress);
      this.Controls.Add(this.lblBindToNIC);
      this.Name = "NetWork";
      this.Size = new System.Drawing.Size(589, 201);
      ((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtBindToNICSlave)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
