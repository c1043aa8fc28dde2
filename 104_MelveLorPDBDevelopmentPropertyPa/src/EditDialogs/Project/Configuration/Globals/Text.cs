/*
 * Property page with a single check box that mirrors the StoreLanguagesExplicit flag of a
 * GlobalConfigurationNode. Assigning DataSource copies the flag into the check box, and each
 * change of the box writes the flag back. Leaving the control or calling SaveData commits the node
 * through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	public class Text :  PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Wichtige, vollständig bekannte Systeme
		/// </summary>
		private GlobalConfigurationNode	_system;

		// -------------------------------------------------------------------------
		/// <summary>
		/// Siehe dazu MSDN Dokumentationen unter:
		///		Windows Forms | Begriffe | Komponenten und Komponentenerstellung | Vorgehensweise: Erstellen von Komponenten für mehrere Container
		///		http://msdn.microsoft.com/library/default.asp?url=/library/en-us/wfcon/html/wfconhowtocreatecomponentsformultiplecontainers.asp
		///
		///		Komponenten | Allgemeine Verfahren | Erstellen von Komponenten für mehrere Container
		///		http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpcomp/html/cpconhowtocreatecomponentsformultiplecontainers.asp
		///
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkStoreLanguagesExplicit;
		// -------------------------------------------------------------------------
		public Text(  )
		{
			InitializeComponent();
			// Replaces the designer's fixed label with the text looked up under the key
			// "chkStoreLanguagesExplicit".
			this.chkStoreLanguagesExplicit.Text = this.GetText( "chkStoreLanguagesExplicit" );
		}

		// -------------------------------------------------------------------------
		#region IPropertyDialog Member
		public string Caption
		{
			get
			{
				return GetText( "grpText" );
			}
		}

		public object DataSource
		{
			set
			{
				// Setting Checked in InitMe can raise CheckedChanged; _system is already assigned
				// by then, so the handler writes back the value it just read.
				_system = value as GlobalConfigurationNode;
				if( _system != null )
				{
					InitMe();
				}
			}
		}
		#endregion

		// -------------------------------------------------------------------------
		private void InitMe()
		{
			this.chkStoreLanguagesExplicit.Checked = _system.StoreLanguagesExplicit;
		}
		// -------------------------------------------------------------------------
		private void chkStoreLanguagesExplicit_CheckedChanged( object sender, System.EventArgs e )
		{
			// The handler is wired in InitializeComponent and can fire before any DataSource is
			// set, so it writes nothing until a node exists.
			if( _system != null )
				_system.StoreLanguagesExplicit = this.chkStoreLanguagesExplicit.Checked;
		}
		// -------------------------------------------------------------------------
		protected override void OnLeave( System.EventArgs e )
		{
			// Leaving the page commits the flag written by the check box handler.
			this.SaveData();
			base.OnLeave ( e );
		}
		// -------------------------------------------------------------------------
		#region 
		public void SaveData()
		{
			// Does nothing while no GlobalConfigurationNode has been assigned.
			_system?.ApplyChanges();
		}
		#endregion

		// -------------------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the child control is handled by the
			// base class.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		// -------------------------------------------------------------------------
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkStoreLanguagesExplicit = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkStoreLanguagesExplicit
			// 
			this.chkStoreLanguagesExplicit.AutoSize = true;
			this.chkStoreLanguagesExplicit.Location = new System.Drawing.Point( 3, 3 );
			this.chkStoreLanguagesExplicit.Name = "chkStoreLanguagesExplicit";
			this.chkStoreLanguagesExplicit.Size = new System.Drawing.Size( 300, 17 );
			this.chkStoreLanguagesExplicit.TabIndex = 1;
			this.chkStoreLanguagesExplicit.Text = "Die Texte pro Sprache in einer separaten Datei speichern.";
			this.chkStoreLanguagesExplicit.UseVisualStyleBackColor = true;
			this.chkStoreLanguagesExplicit.CheckedChanged += new System.EventHandler( this.chkStoreLanguagesExplicit_CheckedChanged );
			// 
			// Text
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.chkStoreLanguagesExplicit );
			this.Name = "Text";
			this.Size = new System.Drawing.Size( 544, 210 );
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
