/*
 * Lets a property page edit an OPC UA channel node's message filter through a drop-down list.
 * Assigning DataSource rebuilds the shared DriverHelper over the node's configuration, fills the
 * list from the configuration's enumeration values, selects the stored value and then hooks the
 * change handler. Later selections write into the node, and leaving the page applies them.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	public partial class Diagnostics : PropertyDialogBase, IPropertyDialog
	{
		#region declaration
		OPCUAChannelNode _opc = null;
		#endregion

		public Diagnostics()
			: base()
		{
			InitializeComponent();
			CreateEvents();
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

		#region internal methods
		internal void SetControlsDisabled(string[] disableControls)
		{
		}

		internal void SetControlsInvisible(string[] InvisibleControls)
		{
		}
		#endregion

		#region Public Methods
		public string Caption
		{
			get
			{
				return GetMyText("grpStandard");
			}
		}

		public object DataSource
		{
			set
			{
				_opc = value as OPCUAChannelNode;
				// The handler is detached first so that selecting the stored value below does not
				// write it back into the node. It is reattached only when a node is bound.
				DeleteGridRefreshEvents();
				if (_opc != null)
				{
					// Disposes any previous shared DriverHelper and replaces it with one over this
					// channel's configuration document.
					DriverHelper.CreateInstance(_opc.OpcConfiguration);
					InitMe();
					cboChannelMessageFilter.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboChannelMessageFilter, _opc.MessageFilter);
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_opc != null)
			{
				_opc.ApplyChanges();
			}
		}
		#endregion

		void InitMe()
		{
			FillChannelMessageFilter();
		}

		void FillChannelMessageFilter()
		{
			// The list is filled only on the first binding; later DataSource assignments reuse it.
			if (cboChannelMessageFilter.Items.Count == 0)
			{
				ComboBoxItemInt32.FillComboBoxEnums(cboChannelMessageFilter, _opc.Configuration["MessageFilter"].EnumerationValues.ToArray());
			}
		}
		
		#region My Methods
		string GetMyText(string name)
		{
			return GetText(name);
		}
		#endregion

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the page applies the node's pending changes, so edits persist without an
			// explicit save.
			SaveData();
			base.OnLeave(e);
		}

		void CreateGridRefreshEvents()
		{
			cboChannelMessageFilter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
		}
		void DeleteGridRefreshEvents()
		{
			cboChannelMessageFilter.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
		}
		void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox box = sender as ComboBox;
			if (box != null)
			{
				if (box == cboChannelMessageFilter)
				{
					// Stores the selected item's integer value in the node; SaveData applies it
					// later.
					_opc.MessageFilter = ComboBoxItemInt32.GetComboBoxValue(box);
				}
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Detaches the selection handler when disposing.
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}
		#endregion

	}
}
