/*
 * A property page that edits two event settings of a client configuration node, EventView and
 * EventLog, through two ClientListBox lists that sit side by side. Assigning DataSource fills both
 * lists with the enumeration values of the node's ClientEvents configuration entry, preselects the
 * current values, and then attaches the selection handlers. A selection change casts the list's
 * ClientValue to ClientEvents and stores it in the node. Leaving the control calls SaveData, which
 * calls ApplyChanges. Dispose detaches the handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
	/// <summary>
	/// UserControl für die Eigenschaften des Properties eines Clients
	/// </summary>
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// ClientProperty-Object
		/// </summary>
		private ClientConfigurationNode _client;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// lstView edits EventView and lstFile edits EventLog.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox lstView;
        private MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox lstFile;

		/// <summary>
		/// Construktor
		/// </summary>
		public Extended()
		{
			InitializeComponent();
			CreateEvents();
			// ResizeMe runs once after the designer has set the size, so both lists share the
			// width from the start.
			ResizeMe();
		}

		/// <summary>
		/// Entfernt die Events.
		/// </summary>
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

		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Each name in the array disables one list: "Diaplay" the view list and "File" the log
		/// list. The match is case-sensitive, unknown names are ignored, and an empty array changes
		/// nothing.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string ctrl in disableControls)
			{
				switch(ctrl)
				{
					case "Diaplay":
						lstView.Enabled = false;
						break;
					case "File":
						lstFile.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same names as SetControlsDisabled, but hides the matching list instead of
		/// disabling it.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string ctrl in InvisibleControls)
			{
				switch(ctrl)
				{
					case "Diaplay":
						lstView.Visible = false;
						break;
					case "File":
						lstFile.Visible = false;
						break;
				}
			}
		}

		#region IPropertyDialog Member

		public string Caption
		{
			get {return GetMyText("grpExtended");}
		}

		/// <summary>
		/// Data zuweisen
		/// </summary>
		public object DataSource
		{
			set
			{
				// Any value that is not a ClientConfigurationNode leaves _client null and the
				// lists unfilled, with no handler attached.
				_client = value as ClientConfigurationNode;
				// Handlers are detached before the lists are filled, so preselecting the current
				// values does not fire SelectionChanged back into the node.
				DeleteGridRefreshEvents();
				if(_client!=null)
				{
					InitMe();
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Daten speichern
		/// </summary>
		public void SaveData()
		{
			if(_client!=null)
			{
				_client.ApplyChanges();
			}
		}

		#endregion

		#region Methods

		private void InitMe()
		{
			// Both lists receive the same set of values, taken from the ClientEvents entry of the
			// node's configuration, and each list preselects its property cast to int.
			lstView.FillListBoxEnums(_client.Configuration["ClientEvents"].EnumerationValues.ToArray(),(int)_client.EventView);
			lstFile.FillListBoxEnums(_client.Configuration["ClientEvents"].EnumerationValues.ToArray(),(int)_client.EventLog);
		}

		/// <summary>
		/// Größe ändern
		/// </summary>
		private void ResizeMe()
		{
			try
			{
				// The view list fills the left half and the file list takes the rest. For a client
				// area 589 wide, lstView gets 294 and lstFile starts at 294 with width 295.
				lstView.Left = 0;
				lstView.Top  = 0;
				lstView.Height = ClientSize.Height;
				lstView.Width = ClientSize.Width/2;
				lstFile.Left = lstView.Width;
				lstFile.Top  = 0;
				lstFile.Width  = ClientSize.Width-lstView.Width;
				lstFile.Height = lstView.Height;
			}
			catch(Exception)
			{
			}
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}

		#endregion

		#region Eventbehandlung

		/// <summary>
		/// Eingabe beenden
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}

		/// <summary>
		/// Events erzeugen für die Listen
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			lstFile.SelectionChanged += SelectionChanged;
			lstView.SelectionChanged += SelectionChanged;
		}
		/// <summary>
		/// Events entfernen für die Listen
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			lstFile.SelectionChanged -= SelectionChanged;
			lstView.SelectionChanged -= SelectionChanged;
		}

		/// <summary>
		/// Eingaben übernehmen
		/// </summary>
		private void SelectionChanged(object sender, EventArgs e)
		{
			ClientListBox lst = sender as ClientListBox;
			if(lst !=null)
			{
				if(lst==lstFile)
				{
					// SelectionChanged is attached only while a node is loaded, so _client is not
					// null here. ClientValue is cast back to the ClientEvents enum.
					_client.EventLog=(ClientEvents)lstFile.ClientValue;
				}
				else if(lst==lstView)
				{
					_client.EventView=(ClientEvents)lstView.ClientValue;
				}
			}
		}
		#endregion

		#region Vom Designer generierter Code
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
			// DisposeObjects detaches the list handlers when disposing is true, before the base
			// class releases the control.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lstFile = new MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox();
            this.lstView = new MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox();
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lstFile
            // 
            this.lstFile.AutoScroll = true;
            this.lstFile.Caption = "_Logbuch Einstellungen";
            this.lstFile.Location = new System.Drawing.Point(298, 0);
            this.lstFile.Name = "lstFile";
            this.lstFile.Size = new System.Drawing.Size(290, 205);
            this.lstFile.TabIndex = 1;
            // 
            // lstView
            // 
            this.lstView.AutoScroll = true;
            this.lstView.Caption = "_Anzeige Einstellungen";
            this.lstView.Location = new System.Drawing.Point(0, 0);
            this.lstView.Name = "lstView";
            this.lstView.Size = new System.Drawing.Size(290, 205);
            this.lstView.TabIndex = 0;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstFile);
            this.Controls.Add(this.lstView);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(588, 207);
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
