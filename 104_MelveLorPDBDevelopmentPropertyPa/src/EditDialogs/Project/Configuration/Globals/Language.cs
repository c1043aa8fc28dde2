/*
 * Property page where the user picks four language IDs (developer, design, startup and fallback)
 * for a GlobalConfigurationNode, choosing from the values of the configuration's "Languages"
 * enumeration. Assigning DataSource first unhooks the combo box handlers. It then enables or
 * disables controls by project type, refills and preselects all four lists, and hooks the handlers
 * again, so filling the lists never writes back into the node. After that, each user selection is
 * written straight into the node. Leaving the control or calling SaveData commits the changes
 * through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Globals
{
	public class Language :  PropertyDialogBase, IPropertyDialog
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
		private Seperator		sepDesigntime;
		private System.Windows.Forms.Label lblFallbackLanguage;
		private System.Windows.Forms.ComboBox cboStartupLanguage;
		private System.Windows.Forms.Label lblStartupLanguage;
		private System.Windows.Forms.Label lblDesignLanguage;
		private System.Windows.Forms.ComboBox cboDesignLanguage;
		private System.Windows.Forms.Label lblDeveloperLanguage;
		private System.Windows.Forms.ComboBox cboDeveloperLanguage;
		private System.Windows.Forms.ComboBox cboFallbackLanguage;
		private Seperator		sepRuntime;
		private System.Windows.Forms.ToolTip toolTip1;
		// -------------------------------------------------------------------------
		public Language(  )
		{
			InitializeComponent();

			// Tooltip texts come from a string table in this class's own assembly, named after the
			// full type name plus ".Texts", and are looked up by key.
			Type  typ = this.GetType();
			Assembly asm = typ.Assembly;
			string pcStrTbl = typ.FullName + ".Texts";

			toolTip1.SetToolTip( cboDeveloperLanguage, CText.GetText( asm, pcStrTbl, "tipDeveloperLanguage" ) );
			toolTip1.SetToolTip( cboDesignLanguage, CText.GetText( asm, pcStrTbl, "tipDesignLanguage" ) );
			toolTip1.SetToolTip( cboStartupLanguage, CText.GetText( asm, pcStrTbl, "tipStartupLanguage" ) );
			toolTip1.SetToolTip( cboFallbackLanguage, CText.GetText( asm, pcStrTbl, "tipFallbackLanguage" ) );
		}

		// -------------------------------------------------------------------------
		private void DisposeObjects( bool disposing )
		{
			if( disposing )
			{
				// Die Events entfernen, ohne besonderen Grund default wird behalten
				RemoveEvents();
			}
		}

		// -------------------------------------------------------------------------
		#region IPropertyDialog Member
		public string Caption
		{
			get
			{
				return GetMyText( "grpLanguage" );
			}
		}

		public object DataSource
		{
			set
			{
				// A value that is not a GlobalConfigurationNode leaves _system null; handlers are
				// still removed and the lists keep their old contents.
				_system = value as GlobalConfigurationNode;
				// Removing before adding keeps each combo box at one subscription even when
				// DataSource is assigned repeatedly, because removing a handler that is not
				// attached does nothing.
				RemoveEvents();
				if( _system != null )
				{
					InitMe();
					SetLanguages();
					AddEvents();
				}
			}
		}
		#endregion

		// -------------------------------------------------------------------------
		#region 
		public void SaveData()
		{
			// Guards against SaveData or OnLeave running before a usable DataSource was assigned.
			if( _system != null )
			{
				_system.ApplyChanges();
			}
		}
		#endregion

		// -------------------------------------------------------------------------
		private void InitMe()
		{
			// Plug-in projects cannot change the startup and fallback languages, so those two
			// lists are disabled for them.
			cboStartupLanguage.Enabled = !(_system.Project.ProjectInfo.ProjectType.IsPlugIn());
			cboFallbackLanguage.Enabled = !(_system.Project.ProjectInfo.ProjectType.IsPlugIn());
		}

		// -------------------------------------------------------------------------
		private string GetMyText( string name )
		{
			return GetText( name );
		}

		// -------------------------------------------------------------------------
		private void SetLanguages()
		{
			cboDeveloperLanguage.Items.Clear();
			cboDesignLanguage.Items.Clear();
			cboStartupLanguage.Items.Clear();
			cboFallbackLanguage.Items.Clear();

			// The "none" entry with value 0 is only in the fallback list, so it is the fallback
			// list's first item, index 0.
			cboFallbackLanguage.Items.Add( new ComboBoxItemInt32( GetMyText( "comboBoxValue.NoOne" ), 0 ) );

			int	developerLCID   = _system.LCID;
			// Zero means unset, and the developer LCID is preselected instead; for example LCID 7
			// with DesignLCID 0 preselects the entry whose value is 7 in the design list.
			int	designLCID      = _system.DesignLCID == 0      ? developerLCID : _system.DesignLCID;
			int	startupLCID     = _system.StartupLCID == 0     ? developerLCID : _system.StartupLCID;
			// Fallback has no such default: zero stays zero and ends up on the "none" entry
			// further below.
			int	fallbackLCID    = _system.FallbackLCID;

			// --------------------------------------------------------------------------
			Collections.EnumerationValue[] values = _system.Configuration["Languages"].EnumerationValues.ToArray();

			// Each enumeration value becomes its own item in each of the four lists; the entry
			// whose value equals the current LCID is selected while filling.
			for( int i = 0; i < values.Length; i++ )
			{
				ComboBoxItem item;
				Collections.EnumerationValue value = values[i];
			    // Developerlanguage
			    item = new ComboBoxItemInt32( (string)value.DisplayValue, (int)value.Value );
				cboDeveloperLanguage.Items.Add( item );
				if( (int)value.Value == developerLCID )
				{
					cboDeveloperLanguage.SelectedItem = item;
				}

			    // Designlanguage
			    item = new ComboBoxItemInt32( (string)value.DisplayValue, (int)value.Value );
				cboDesignLanguage.Items.Add( item );
				if( (int)value.Value == designLCID )
				{
					cboDesignLanguage.SelectedItem = item;
				}

			    // Startuplanguage
			    item = new ComboBoxItemInt32( (string)value.DisplayValue, (int)value.Value );
				cboStartupLanguage.Items.Add( item );
				if( (int)value.Value == startupLCID )
				{
					cboStartupLanguage.SelectedItem = item;
				}

				// Fallbacklanguage
			    item = new ComboBoxItemInt32( (string)value.DisplayValue, (int)value.Value );
				cboFallbackLanguage.Items.Add( item );
				if( (int)value.Value == fallbackLCID )
				{
					cboFallbackLanguage.SelectedItem = item;
				}
			}

			// When no language matched the fallback LCID, including when it is 0, the "none" entry
			// at index 0 is selected.
			if( cboFallbackLanguage.SelectedIndex == -1 )
			{
				cboFallbackLanguage.SelectedIndex = 0;
			}
		}

		// -------------------------------------------------------------------------
		protected override void OnLeave( System.EventArgs e )
		{
			// Leaving the page commits whatever the selection handlers wrote into the node.
			SaveData();
			base.OnLeave ( e );
		}

		// -------------------------------------------------------------------------
		private void AddEvents()
		{
			cboDeveloperLanguage.SelectedIndexChanged += new EventHandler( cbo_SelectedIndexChanged );
			cboDesignLanguage.SelectedIndexChanged += new EventHandler( cbo_SelectedIndexChanged );
			cboStartupLanguage.SelectedIndexChanged += new EventHandler( cbo_SelectedIndexChanged );
			cboFallbackLanguage.SelectedIndexChanged += new EventHandler( cbo_SelectedIndexChanged );
		}

		// -------------------------------------------------------------------------
		private void RemoveEvents()
		{
			cboDeveloperLanguage.SelectedIndexChanged -= new EventHandler( cbo_SelectedIndexChanged );
			cboDesignLanguage.SelectedIndexChanged -= new EventHandler( cbo_SelectedIndexChanged );
			cboStartupLanguage.SelectedIndexChanged -= new EventHandler( cbo_SelectedIndexChanged );
			cboFallbackLanguage.SelectedIndexChanged -= new EventHandler( cbo_SelectedIndexChanged );
		}

		// -------------------------------------------------------------------------
		private void cbo_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Only the four language combo boxes are wired to this handler; a selected item that
			// is not a ComboBoxItemInt32 writes nothing.
			ComboBoxItemInt32 zItem = (sender as ComboBox).SelectedItem as ComboBoxItemInt32;
			if( zItem != null )
			{
				// The sender decides which of the four node properties receives the selected
				// item's DisplayValue.
				if( sender == cboDeveloperLanguage ) 
				{
					_system.LCID = zItem.DisplayValue;
				}
				if( sender == cboDesignLanguage ) 
				{
					_system.DesignLCID = zItem.DisplayValue;
				}
				if( sender == cboStartupLanguage ) 
				{
					_system.StartupLCID = zItem.DisplayValue;
				}
				if( sender == cboFallbackLanguage ) 
				{
					_system.FallbackLCID = zItem.DisplayValue;
				}
			}
		}

		// -------------------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the child controls are handled by the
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
			this.components = new System.ComponentModel.Container();
			this.sepDesigntime = new MelveLor.Development.Seperator();
			this.lblFallbackLanguage = new System.Windows.Forms.Label();
			this.cboStartupLanguage = new System.Windows.Forms.ComboBox();
			this.lblStartupLanguage = new System.Windows.Forms.Label();
			this.lblDesignLanguage = new System.Windows.Forms.Label();
			this.cboDesignLanguage = new System.Windows.Forms.ComboBox();
			this.lblDeveloperLanguage = new System.Windows.Forms.Label();
			this.cboDeveloperLanguage = new System.Windows.Forms.ComboBox();
			this.cboFallbackLanguage = new System.Windows.Forms.ComboBox();
			this.sepRuntime = new MelveLor.Development.Seperator();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// sepDesigntime
			// 
			this.sepDesigntime.Location = new System.Drawing.Point(3, 3);
			this.sepDesigntime.Name = "sepDesigntime";
			this.sepDesigntime.Size = new System.Drawing.Size(543, 13);
			this.sepDesigntime.TabIndex = 10;
			this.sepDesigntime.TabStop = false;
			this.sepDesigntime.Text = "_Designtime";
			// 
			// lblFallbackLanguage
			// 
			this.lblFallbackLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFallbackLanguage.Location = new System.Drawing.Point(3, 132);
			this.lblFallbackLanguage.Name = "lblFallbackLanguage";
			this.lblFallbackLanguage.Size = new System.Drawing.Size(198, 16);
			this.lblFallbackLanguage.TabIndex = 18;
			this.lblFallbackLanguage.Text = "_FallbackLanguage";
			this.lblFallbackLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboStartupLanguage
			// 
			this.cboStartupLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStartupLanguage.FormattingEnabled = true;
			this.cboStartupLanguage.Location = new System.Drawing.Point(207, 104);
			this.cboStartupLanguage.Name = "cboStartupLanguage";
			this.cboStartupLanguage.Size = new System.Drawing.Size(323, 21);
			this.cboStartupLanguage.TabIndex = 17;
			// 
			// lblStartupLanguage
			// 
			this.lblStartupLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStartupLanguage.Location = new System.Drawing.Point(3, 105);
			this.lblStartupLanguage.Name = "lblStartupLanguage";
			this.lblStartupLanguage.Size = new System.Drawing.Size(198, 16);
			this.lblStartupLanguage.TabIndex = 16;
			this.lblStartupLanguage.Text = "_StartupLanguage";
			this.lblStartupLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDesignLanguage
			// 
			this.lblDesignLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDesignLanguage.Location = new System.Drawing.Point(3, 50);
			this.lblDesignLanguage.Name = "lblDesignLanguage";
			this.lblDesignLanguage.Size = new System.Drawing.Size(198, 16);
			this.lblDesignLanguage.TabIndex = 13;
			this.lblDesignLanguage.Text = "_DesignLanguage";
			this.lblDesignLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboDesignLanguage
			// 
			this.cboDesignLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDesignLanguage.FormattingEnabled = true;
			this.cboDesignLanguage.Location = new System.Drawing.Point(207, 49);
			this.cboDesignLanguage.Name = "cboDesignLanguage";
			this.cboDesignLanguage.Size = new System.Drawing.Size(323, 21);
			this.cboDesignLanguage.TabIndex = 14;
			// 
			// lblDeveloperLanguage
			// 
			this.lblDeveloperLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDeveloperLanguage.Location = new System.Drawing.Point(3, 23);
			this.lblDeveloperLanguage.Name = "lblDeveloperLanguage";
			this.lblDeveloperLanguage.Size = new System.Drawing.Size(198, 16);
			this.lblDeveloperLanguage.TabIndex = 11;
			this.lblDeveloperLanguage.Text = "_DeveloperLanguage";
			this.lblDeveloperLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboDeveloperLanguage
			// 
			this.cboDeveloperLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDeveloperLanguage.FormattingEnabled = true;
			this.cboDeveloperLanguage.Location = new System.Drawing.Point(207, 22);
			this.cboDeveloperLanguage.Name = "cboDeveloperLanguage";
			this.cboDeveloperLanguage.Size = new System.Drawing.Size(323, 21);
			this.cboDeveloperLanguage.TabIndex = 12;
			// 
			// cboFallbackLanguage
			// 
			this.cboFallbackLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFallbackLanguage.FormattingEnabled = true;
			this.cboFallbackLanguage.Location = new System.Drawing.Point(207, 131);
			this.cboFallbackLanguage.Name = "cboFallbackLanguage";
			this.cboFallbackLanguage.Size = new System.Drawing.Size(323, 21);
			this.cboFallbackLanguage.TabIndex = 19;
			// 
			// sepRuntime
			// 
			this.sepRuntime.Location = new System.Drawing.Point(3, 85);
			this.sepRuntime.Name = "sepRuntime";
			this.sepRuntime.Size = new System.Drawing.Size(543, 13);
			this.sepRuntime.TabIndex = 15;
			this.sepRuntime.TabStop = false;
			this.sepRuntime.Text = "_Runtime";
			// 
			// Language
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.sepDesigntime);
			this.Controls.Add(this.lblFallbackLanguage);
			this.Controls.Add(this.cboStartupLanguage);
			this.Controls.Add(this.lblStartupLanguage);
			this.Controls.Add(this.lblDesignLanguage);
			this.Controls.Add(this.cboDesignLanguage);
			this.Controls.Add(this.lblDeveloperLanguage);
			this.Controls.Add(this.cboDeveloperLanguage);
			this.Controls.Add(this.cboFallbackLanguage);
			this.Controls.Add(this.sepRuntime);
			this.Name = "Language";
			this.Size = new System.Drawing.Size(544, 210);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
