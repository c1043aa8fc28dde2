/*
 * A property page that edits a client configuration node's BindToNIC value through a single edit
 * control placed under the IP address label. The explanatory texts above it come from the
 * control's resources. Setting DataSource detaches the change handler, loads the node's value and
 * reattaches the handler, so loading never writes back. Each later edit stores the value in the
 * node, and SaveData, also run when focus leaves, calls ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
	/// <summary>
	/// Zusammenfassung für NetWork.
	/// </summary>
	public class NetWork : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Felder
		/// <summary>
		/// Node being edited. It stays null unless DataSource receives a ClientConfigurationNode,
		/// and the handler is attached only while it is non-null.
		/// </summary>
		private ClientConfigurationNode _client = null;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblBindToNIC;
		private MelveLor.Development.EditControl.EditControl txtBindToNIC;
		private System.Windows.Forms.Label lblIPAdress;
		private System.Windows.Forms.TextBox txtBindToNIC_2;
		#endregion

		#region Konstruktor + Destruktor
		public NetWork()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			CreateEvents();
		}
		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{
				DeleteEvents();
			}
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Ereignisse
		private void CreateEvents()
		{
		}
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		#endregion

		#region Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetWork));
			this.lblBindToNIC = new System.Windows.Forms.Label();
			this.txtBindToNIC = new MelveLor.Development.EditControl.EditControl();
			this.lblIPAdress = new System.Windows.Forms.Label();
			this.txtBindToNIC_2 = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblBindToNIC
			// 
			this.lblBindToNIC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblBindToNIC.Location = new System.Drawing.Point(15, 8);
			this.lblBindToNIC.Name = "lblBindToNIC";
			this.lblBindToNIC.Size = new System.Drawing.Size(571, 47);
			this.lblBindToNIC.TabIndex = 1;
			this.lblBindToNIC.Text = resources.GetString("lblBindToNIC.Text");
			this.lblBindToNIC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtBindToNIC
			// 
			this.txtBindToNIC.LimitMax = 255D;
			this.txtBindToNIC.Location = new System.Drawing.Point(6, 88);
			this.txtBindToNIC.Name = "txtBindToNIC";
			this.txtBindToNIC.Size = new System.Drawing.Size(271, 20);
			this.txtBindToNIC.TabIndex = 3;
			this.txtBindToNIC.Text = "txtBindToNIC";
			// 
			// lblIPAdress
			// 
			this.lblIPAdress.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblIPAdress.Location = new System.Drawing.Point(6, 69);
			this.lblIPAdress.Name = "lblIPAdress";
			this.lblIPAdress.Size = new System.Drawing.Size(271, 18);
			this.lblIPAdress.TabIndex = 2;
			this.lblIPAdress.Text = "_IP-Adresse:";
			this.lblIPAdress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtBindToNIC_2
			// 
			this.txtBindToNIC_2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtBindToNIC_2.Location = new System.Drawing.Point(6, 5);
			this.txtBindToNIC_2.Multiline = true;
			this.txtBindToNIC_2.Name = "txtBindToNIC_2";
			this.txtBindToNIC_2.ReadOnly = true;
			this.txtBindToNIC_2.Size = new System.Drawing.Size(580, 54);
			this.txtBindToNIC_2.TabIndex = 0;
			this.txtBindToNIC_2.TabStop = false;
			this.txtBindToNIC_2.Text = resources.GetString("txtBindToNIC_2.Text");
			// 
			// NetWork
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtBindToNIC);
			this.Controls.Add(this.txtBindToNIC_2);
			this.Controls.Add(this.lblIPAdress);
			this.Controls.Add(this.lblBindToNIC);
			this.Name = "NetWork";
			this.Size = new System.Drawing.Size(589, 201);
			((System.ComponentModel.ISupportInitialize)(this.txtBindToNIC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Methoden
		/// <summary>
		/// Auswahl der zu Disablenden Controls / Sortierung 
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		/// <summary>
		/// Auswahl der zu verbergenden Controls 
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
		#endregion

		#region Eigenschaften
		public string Caption
		{
			get
			{
				return GetText("grpNetWork");
			}
		}

		public object DataSource
		{
			set
			{
				// Any object of another type gives null, which leaves the page unbound with the
				// handler detached.
				_client = value as ClientConfigurationNode;
				// Detaching before loading keeps the assignment below from raising ValueChanged
				// and writing the same value back into the node. It also prevents a double
				// subscription when DataSource is set again.
				DeleteGridRefreshEvents();
				if(_client != null)
				{
					this.txtBindToNIC.Value = _client.BindToNIC;

					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if(_client != null)
			{
				_client.ApplyChanges();
			}
		}
		#endregion

		#region Ereignishandler
		protected override void OnLeave(EventArgs e)
		{
			// Commits the node's changes whenever focus leaves the page.
			SaveData();
			base.OnLeave (e);
		}

		private void CreateGridRefreshEvents()
		{
			this.txtBindToNIC.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBox_TextChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			this.txtBindToNIC.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBox_TextChanged);
		}

		private void TextBox_TextChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl control = sender as MelveLor.Development.EditControl.EditControl;
			if(control != null)
			{
				if(control == this.txtBindToNIC)
				{
					// Convert.ToString turns a null value into an empty string, so BindToNIC
					// receives an empty string rather than null.
					_client.BindToNIC = System.Convert.ToString(control.Value);
				}
			}
		}
		#endregion
	}
}
