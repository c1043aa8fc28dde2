/*
 * Lists the server components defined in the project configuration as a checkable ListView and
 * keeps the node's ActivatedServerComponents flags in step with the check boxes. Assigning
 * DataSource rebuilds the list, filtered by the project's restriction helper, and then checks each
 * item whose flag bit is set. Only after that is the ItemChecked handler attached. When the user
 * toggles a check box while the list has focus, the handler ORs the bits of all checked items and
 * writes the result back. SaveData, which also runs on leave, then applies the changes to the
 * node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
	/// <summary>
	/// Zusammenfassung für ServerSystem.
	/// </summary>
	public class ServerSystem : PropertyDialogBase, IPropertyDialog
	{
		#region =============================================================================
		#region Membervariablen
		/// <summary>
		/// Node from DataSource. The list is filled from its Configuration and Project, and user
		/// changes are written to its ActivatedServerComponents.
		/// </summary>
		private ServerComponentsConfigurationNode		_serversystem			= null;
		private IContainer components														= null;
		private ListView lvwServers;
		private ColumnHeader name;
		private ColumnHeader description;
		private Seperator sepServers;
		#endregion
		#endregion

		#region =============================================================================
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ServerSystem() : 	base()
		{
			//
			// Defaultkonstruktor
			// Windows Form-Designer unterstützt dieses Element.
			//
			InitializeComponent();

			// Initialisierung der Steuerelemente
			lvwServers.FullRowSelect	= true;
			// Index 0 and 1 exist only because InitializeComponent has already added the name and
			// description columns. The designer texts are replaced by resource texts.
			lvwServers.Columns[0].Text = GetMyText("column_name");										// Name
			lvwServers.Columns[1].	Text = GetMyText("column_description");							// Beschreibung

			// CreateEvents attaches nothing; the ItemChecked handler is attached only once
			// DataSource receives a valid node.
			CreateEvents();

		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Methode um Ressourcen freizugeben
		/// </summary>
		/// <param name="disposing"></param>
		private void DisposeObjects(bool disposing)
		{
			// Called from Dispose; when disposing, the ItemChecked handler is removed.
			if( disposing )
			{
				DeleteEvents();
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Anmelden an Events
		/// </summary>
		private void CreateEvents()
		{
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Abmelden von Events
		/// </summary>
		private void DeleteEvents()
		{
			DeleteGridRefreshEvents();
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Methode zum Ausschalten der benutzerdefinierten Felder 
		/// </summary>
		/// <param name="disableControls"></param>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string disableControl in disableControls)
			{
				switch (disableControl)
				{
					// "Serversystems" is the only recognized name; any other entry is ignored, and
					// a null array throws.
					case "Serversystems":	lvwServers.Enabled = false;				break;
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Methode zum unsichtbaren Schalten der benutzerdefinierten Felder 
		/// </summary>
		/// <param name="InvisibleControls"></param>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string InvisibleControl in InvisibleControls)
			{
				switch (InvisibleControl)
				{
					// Only the ListView is hidden; the separator above it stays visible.
					case "Serversystems":	lvwServers.Visible = false;					break;
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Interface IPropertyDialog -> Überschrift
		/// </summary>
		public string Caption
		{
			get
			{
				// The caption comes from the resource key "grpCommon".
				return GetMyText("grpCommon");
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Interface IPropertyDialog -> Datenquelle
		/// </summary>
		public object DataSource
		{
			set
			{
				// If the value is not a ServerComponentsConfigurationNode, the field becomes null
				// and the list keeps its previous items.
				_serversystem = value as ServerComponentsConfigurationNode;
				DeleteGridRefreshEvents();
				// Daten für die einzelnen Dialogseiten an diese übergeben
				if (_serversystem != null)
				{
					InitMe();
					// The list must be filled by InitMe first, because check states are set only
					// on items that already exist.
					SetSelectedServerSystems(_serversystem.ActivatedServerComponents);
					// The handler is attached after the check states are set, so loading does not
					// write back to the node.
					CreateGridRefreshEvents();
				}
			}
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Weitere Dialogdaten Speichern
		/// </summary>
		public void SaveData()
		{
			if (_serversystem != null)
				_serversystem.ApplyChanges();
		}
		#endregion

		#region =============================================================================
		/// <summary>
		/// Integrierte Methode zum Setzen der Initialwerte
		/// </summary>
		private void InitMe()
		{
			FillServerSystems();
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Projektspezifische Textquelle holen
		/// </summary>
		private string GetMyText(string name)
		{
			return base.GetText(name);
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Serversysteme anzeigen
		/// </summary>
		private void FillServerSystems()
		{
			ListViewItem lvi;
			ServerComponentsEntry eve;
			bool renderServerComponent;

			// The list is rebuilt from scratch on every DataSource assignment.
			lvwServers.Items.Clear();

			// A null helper means no restriction filtering; every complete entry is listed.
			RestrictionHelper restrictionHelper = RestrictionHelper.GetRestrictionHelper(_serversystem.Project.Communicator);
			foreach (EnumerationValue ev in _serversystem.Configuration["ServerComponents"].EnumerationValues)
			{
				renderServerComponent = true;
				if (ev != null)
				{
					// Entries whose DisplayValue is not a ServerComponentsEntry, or that lack a
					// name or description, are skipped.
					eve = ev.DisplayValue as ServerComponentsEntry;
				
					if(eve != null && eve.Description != null && eve.Name != null)
					{
						// if restrictionhelper is available, skip restricted components
						if(restrictionHelper != null)
						{
							// Each known name maps to a SystemTypes value. "Logging" and "Logbook"
							// both use SystemTypes.Log, and names not listed here stay visible.
							switch (eve.Name)
							{
								case "Language":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Language);
									break;
								case "Supervision":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Support);
									break;
								case "Alarm":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Alarm);
									break;
								case "DataAccess":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.SPG);
									break;
								case "Logging":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Log);
									break;
								case "Logbook":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Log);
									break;
								case "Recipe":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Recipe);
									break;
								case "Usermanager":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.UserManager);
									break;
								case "Trend":
									renderServerComponent = IsSystemAllowed(restrictionHelper, SystemTypes.Trend);
									break;
							}
						}

						if(renderServerComponent == true)
						{
							lvi = lvwServers.Items.Add(eve.Name);
							lvi.SubItems.Add(eve.Description);
							// The enumeration value is kept in Tag and later cast to int as this
							// item's flag bit, so it must unbox to int or the cast throws.
							lvi.Tag = ev.Value;
						}
					}
				}
			}
		}


		
		/// <summary>
		/// Is system allowed
		/// </summary>
		/// <param name="restrictionHelper"></param>
		/// <param name="systemType"></param>
		/// <returns></returns>
		private bool IsSystemAllowed(RestrictionHelper restrictionHelper, SystemTypes systemType)
		{
			// A system counts only if it is both allowed and visible; visibility is checked only
			// once the system is allowed.
			bool retVal = restrictionHelper.IsSystemAllowed(systemType);
			if (retVal == true)
			{
				retVal = restrictionHelper.IsSystemVisible(systemType);
			}
			return retVal;
		}

		#endregion


		#region =============================================================================
		/// <summary>
		/// Feldinhalt mittels Checkbox am ListView setzen
		/// </summary>
		/// <param name="servercomponents"></param>
		private void SetSelectedServerSystems(ServerComponents servercomponents)
		{
			foreach (ListViewItem lvi in lvwServers.Items)
			{
				if(lvi != null && lvi.Tag != null)
				{
					// An item is checked when its bit overlaps the flags. Example: Tag 4 and flags
					// 6 give 4 & 6 = 4, which is nonzero, so the item is checked; Tag 1 gives 0,
					// so it is unchecked.
					if(Convert.ToBoolean((int)lvi.Tag & (int)servercomponents) == true)
						lvi.Checked = true;
					else
						lvi.Checked = false;
				}
			}
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Feldinhalt mittels ListView holen am ListView holen
		/// </summary>
		private ServerComponents GetSelectedServerSystems()
		{
			// The flags are rebuilt only from listed items, so bits of components hidden by
			// restriction come back cleared.
			int iServerValue = 0;

			foreach (ListViewItem lvi in lvwServers.Items)
			{
				if(lvi != null && lvi.Tag != null && lvi.Checked == true)
				{
					// Example: checked items with Tags 1 and 4 give 0 | 1 | 4 = 5; unchecked items
					// add nothing.
					iServerValue |= (int)lvi.Tag;
				}
			}
			return (ServerComponents)iServerValue;
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Daten beim Verlassen des Dialoges  updaten (in Tabelle schreiben)
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLeave(EventArgs e)
		{
			// Changes are applied to the node before the base Leave processing.
			SaveData();
			base.OnLeave (e);
		}
		#endregion


		#region =============================================================================
		private void CreateGridRefreshEvents()
		{
			// Attached only from DataSource after the check states are loaded.
			lvwServers.ItemChecked += new ItemCheckedEventHandler(this.ServerChanged);
		}
		#endregion


		#region =============================================================================
		private void DeleteGridRefreshEvents()
		{
			// Detaching a handler that is not attached has no effect, so this runs before every
			// reload.
			lvwServers.ItemChecked -= new ItemCheckedEventHandler(this.ServerChanged);
		}
		#endregion


		#region =============================================================================
		/// <summary>
		/// Handlermethode für Ereignis ItemChecked des Controls ListView
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ServerChanged(object sender, ItemCheckedEventArgs e)
		{
			// Check changes made while the list lacks focus are ignored, so only user interaction
			// updates ActivatedServerComponents.
			if (lvwServers.Focused)
			{
				_serversystem.ActivatedServerComponents = GetSelectedServerSystems();
			}
		}
		#endregion

		#region Vom Windows Form-Designer generierter Code

		/// <summary> 
		/// Die Dispose-Methode räumt alle benutzten Ressourcen auf.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			// DisposeObjects runs before base.Dispose, so the ItemChecked handler is removed while
			// the ListView still exists.
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}


		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode kann nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvwServers = new System.Windows.Forms.ListView();
			this.name = new System.Windows.Forms.ColumnHeader();
			this.description = new System.Windows.Forms.ColumnHeader();
			this.sepServers = new Seperator();
			this.SuspendLayout();

			//lvwServers
			//
			this.lvwServers.CheckBoxes = true;
			this.lvwServers.Columns.AddRange(new ColumnHeader[] {
																	this.name,
																	this.description});
			this.lvwServers.Location = new System.Drawing.Point(0, 19);
			this.lvwServers.Name = "lvwServers";
			this.lvwServers.Size = new System.Drawing.Size(544, 189);
			this.lvwServers.TabIndex = 1;
			this.lvwServers.UseCompatibleStateImageBehavior = false;
			this.lvwServers.View = System.Windows.Forms.View.Details;
			
			//name
			//
			this.name.Text = "_Name";
			this.name.Width = 134;
			
			//description
			//
			this.description.Text = "_Beschreibung";
			this.description.Width = 377;
			
			//
			//sepServers
			//
			this.sepServers.Text = "_Serversysteme";
			this.sepServers.Location = new System.Drawing.Point(0, 0);
			this.sepServers.Name = "sepServers";
			this.sepServers.Size = new System.Drawing.Size(543, 13);
			this.sepServers.TabIndex = 0;
			this.sepServers.TabStop = false;
			
			//
			//ServerSystem
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.sepServers);
			this.Controls.Add(this.lvwServers);
			this.Name = "ServerSystem";
			this.Size = new System.Drawing.Size(545, 208);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
