/*
 * Two property panels edit a MultiplexerNode. Common binds the node's name, comment and switch
 * item to three edit controls. Extended lists the node's multiplex states by name in a one-column
 * grid, with add and delete buttons. Each panel gets its node through the DataSource setter, which
 * detaches the change handlers, loads the node's values and only then reattaches them, so loading
 * never writes back into the node. Later edits go straight into node properties, and leaving a
 * panel calls SaveData, which calls ApplyChanges on the node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.InternalStructure.Objects;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.V70.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Multiplexer
{
	//=================================================================================
	// Dialog
	//=================================================================================
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		#region Member  ------------------------------------------------------------------
		/// <summary>
		/// Set by the DataSource setter. It stays null when the assigned object is not a
		/// MultiplexerNode, and in that case the text box change handlers remain detached.
		/// </summary>
		MultiplexerNode _itemmultiplexerNode = null;

		private System.ComponentModel.IContainer components = null;
		private MelveLor.Development.EditControl.EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Button btnSwitchItem;
		private MelveLor.Development.EditControl.EditControl txtSwitchItem;
		private System.Windows.Forms.Label lblSwitchItem;
		private MelveLor.Development.EditControl.EditControl txtName;
		private System.Windows.Forms.Label lblName;
		#endregion


		#region Constructors / Destructors  ----------------------------------------------
		/// <summary>
		/// Order matters: the controls must exist before CreateEvents hooks the button, and
		/// InitTagProperties replaces the designer's "NO" Tag with the text box reference that
		/// SelectItem casts to an EditControl.
		/// </summary>
		public Common()
		{
			InitializeComponent();
			CreateEvents();
			InitTagProperties();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.btnSwitchItem = new System.Windows.Forms.Button();
			this.txtSwitchItem = new MelveLor.Development.EditControl.EditControl();
			this.lblSwitchItem = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(92, 54);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(380, 20);
			this.txtComment.TabIndex = 14;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(2, 54);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(89, 16);
			this.lblComment.TabIndex = 13;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSwitchItem
			// 
			this.btnSwitchItem.Image = ((System.Drawing.Image)(Gifs.Find));
			this.btnSwitchItem.Location = new System.Drawing.Point(450, 27);
			this.btnSwitchItem.Name = "btnSwitchItem";
			this.btnSwitchItem.Size = new System.Drawing.Size(22, 21);
			this.btnSwitchItem.TabIndex = 12;
			this.btnSwitchItem.Tag = "NO";
			// 
			// txtSwitchItem
			// 
			this.txtSwitchItem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSwitchItem.LimitMax = 255D;
			this.txtSwitchItem.Location = new System.Drawing.Point(92, 27);
			this.txtSwitchItem.Name = "txtSwitchItem";
			this.txtSwitchItem.Size = new System.Drawing.Size(355, 20);
			this.txtSwitchItem.TabIndex = 11;
			this.txtSwitchItem.Text = "txtItem";
			// 
			// lblSwitchItem
			// 
			this.lblSwitchItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSwitchItem.Location = new System.Drawing.Point(2, 28);
			this.lblSwitchItem.Name = "lblSwitchItem";
			this.lblSwitchItem.Size = new System.Drawing.Size(89, 16);
			this.lblSwitchItem.TabIndex = 10;
			this.lblSwitchItem.Text = "_Text";
			this.lblSwitchItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(92, 1);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(380, 20);
			this.txtName.TabIndex = 9;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(2, 3);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(89, 16);
			this.lblName.TabIndex = 8;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.btnSwitchItem);
			this.Controls.Add(this.txtSwitchItem);
			this.Controls.Add(this.lblSwitchItem);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(473, 75);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSwitchItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


		#region My eventprocedures / Methods  --------------------------------------------
		private void CreateEvents()
		{
			this.btnSwitchItem.Click += new System.EventHandler(this.btnSwitchItem_Click);
		}
		private void DeleteEvents()
		{
			this.btnSwitchItem.Click -= new System.EventHandler(this.btnSwitchItem_Click);
			DeleteGridRefreshEvents();
		}
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}
		/// <summary>
		/// The keys "Name", "Comment" and "UmschaltVariable" map to the three edit controls, and
		/// unknown keys are ignored. Controls are only ever disabled here, never re-enabled, and
		/// the labels are left as they are.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				switch (controlName)
				{
					case "Name":
						this.txtName.Enabled = false;
						break;

					case "Comment":
						this.txtComment.Enabled = false;
						break;

					case "UmschaltVariable":
						this.txtSwitchItem.Enabled = false;
						break;
				}
			}
		}
		/// <summary>
		/// Uses the same key mapping as SetControlsDisabled. Only the edit controls are hidden, so
		/// their labels stay visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string controlName in InvisibleControls)
			{
				switch (controlName)
				{
					case "Name":
						this.txtName.Visible = false;
						break;

					case "Comment":
						this.txtComment.Visible = false;
						break;

					case "UmschaltVariable":
						this.txtSwitchItem.Visible = false;
						break;
				}
			}
		}
		#endregion


		#region IPropertyDialog Member  --------------------------------------------------
		public string Caption
		{
			// The caption is looked up by the key "grpCommon" through the base class's GetText.
			get { return GetText("grpCommon"); }
		}

		public object DataSource
		{
			set
			{
				_itemmultiplexerNode = value as MultiplexerNode;
				// Detaching first means the three assignments below cannot fire TextBoxChanged,
				// and repeated assignments never stack duplicate subscriptions.
				DeleteGridRefreshEvents();
				if (_itemmultiplexerNode != null)
				{
						InitMe();
						txtName.Value = MelveLor.Development.CGlobal.GetStringValue(_itemmultiplexerNode.Name);
						txtComment.Value = MelveLor.Development.CGlobal.GetStringValue(_itemmultiplexerNode.Comment);
						txtSwitchItem.Value = MelveLor.Development.CGlobal.GetStringValue(_itemmultiplexerNode.SwitchItem);
					// Attached only after loading, so each control ends up with exactly one
					// handler for the current node.
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Property setters have already received every edit through TextBoxChanged, so this only
		/// commits them. Without a node it does nothing.
		/// </summary>
		public void SaveData()
		{
			if (_itemmultiplexerNode != null)
				_itemmultiplexerNode.ApplyChanges();
		}
		#endregion

		#region OnLeave
		/// <summary>
		/// Commits the node before base handling, so moving focus to another page keeps the edits.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion


		#region My eventprocedures / methods  --------------------------------------------
		private void InitMe()
		{
		}
		private void InitTagProperties()
		{
			// Links the search button to the control it fills. SelectItem reads the control back
			// from Tag, so any other button using SelectItem needs the same kind of Tag.
			this.btnSwitchItem.Tag = this.txtSwitchItem;
		}

		private void btnSwitchItem_Click(object sender, EventArgs e)
		{
			SelectItem(sender, e);
		}
		private void SelectItem(object sender, EventArgs e)
		{
			Button btn = (Button) sender;
			if (btn != null & btn.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl item = (EditControl)btn.Tag;
				// The filter combines the node's project type, system type and node type with the
				// PDBDb provider and a per-button clipboard name. A null result from the selection
				// dialog leaves the text box unchanged.
				ItemSelectionDialogSettings settings = ItemSelectionDialogFilter.GetFilter(_itemmultiplexerNode.Project.ProjectInfo.ProjectType,
																							ItemSelectionDialogFilter.ProviderType.PDBDb,
																							_itemmultiplexerNode.SystemType,
																							_itemmultiplexerNode.NodeType,
																							false,
																							GetClipboardName(btn));
				settings = CommonDialogs.SelectItem(_itemmultiplexerNode.Project.Communicator, settings);
				if (settings != null)
					item.Value = settings.Item;
			}
		}
		/// <summary>
		/// Returns "ItemSwitch" for the switch item button and an empty string for any other
		/// button.
		/// </summary>
		private string GetClipboardName(Button btn)
		{
			string clipboardName = "";
			if (btn == btnSwitchItem)
				clipboardName = "ItemSwitch";
			return clipboardName;
		}

		private void CreateGridRefreshEvents()
		{
			txtName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtSwitchItem.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			txtName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtComment.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtSwitchItem.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
		}
		/// <summary>
		/// Only the name is validated, using Global.IsInputAllowed against the node's Table. A
		/// rejected name restores e.PreviousValue. Comment and switch item are written to the node
		/// without any check.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl txtBox = sender as MelveLor.Development.EditControl.EditControl;

			if (txtBox != null)
			{
				if (txtBox == txtName)
				{
					try
					{
						if (Global.IsInputAllowed("Name", _itemmultiplexerNode.Table, txtBox.Value, true))
							_itemmultiplexerNode.Name = (string)txtBox.Value;
						else
							txtBox.Value = (string)e.PreviousValue;
					}
					catch (ConstraintException)
					{
						// A ConstraintException raised while assigning the name shows the
						// definition-exists message with the rejected text, then restores the
						// previous value so the control and the node agree.
						System.Windows.Forms.MessageBox.Show(GTH.MessageDefinitionExists((string)txtBox.Value),
																GTH.MessageDefinitionExistsCaption);
						txtBox.Value = (string)e.PreviousValue;
					}
				}
				else if (txtBox == txtComment)
					_itemmultiplexerNode.Comment = (string)txtBox.Value;

				else if (txtBox == txtSwitchItem)
					_itemmultiplexerNode.SwitchItem = (string)txtBox.Value;
			}
		}
		#endregion
	}

	//=================================================================================
	// Dialog
	//=================================================================================
	public class Extended : PropertyDialogBase, IPropertyDialog
	{
		#region Member  ------------------------------------------------------------------
		/// <summary>
		/// The node whose MultiplexStates collection the grid mirrors. Grid rows hold only state
		/// names, and states are found again by name.
		/// </summary>
		MultiplexerNode _multiplexerNode = null;

		private System.ComponentModel.IContainer components = null;
		private C1.Win.C1FlexGrid.C1FlexGrid grdMappingStates;
		private System.Windows.Forms.Button btnDeleteMappingState;
		private System.Windows.Forms.Button btnAddMappingState;
		private System.Windows.Forms.Label lblMappingStates;
		#endregion


		#region Constructors / Destructors  ----------------------------------------------
		/// <summary>
		/// The grid's RowColChange and ValidateEdit handlers are attached only once a node is
		/// assigned through DataSource.
		/// </summary>
		public Extended()
		{
			InitializeComponent();
			CreateEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.grdMappingStates = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnDeleteMappingState = new System.Windows.Forms.Button();
			this.btnAddMappingState = new System.Windows.Forms.Button();
			this.lblMappingStates = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).BeginInit();
			this.SuspendLayout();
			// 
			// grdMappingStates
			// 
			this.grdMappingStates.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grdMappingStates.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:351;Name:\"colMappingName\";DataType:System.String;TextAlign:LeftCenter;}\t";
			this.grdMappingStates.Location = new System.Drawing.Point(127, 3);
			this.grdMappingStates.Name = "grdMappingStates";
			this.grdMappingStates.Rows.Count = 1;
			this.grdMappingStates.Rows.DefaultSize = 17;
			this.grdMappingStates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grdMappingStates.Size = new System.Drawing.Size(374, 171);
			this.grdMappingStates.TabIndex = 5;
			// 
			// btnDeleteMappingState
			// 
			this.btnDeleteMappingState.Location = new System.Drawing.Point(506, 34);
			this.btnDeleteMappingState.Name = "btnDeleteMappingState";
			this.btnDeleteMappingState.Size = new System.Drawing.Size(89, 25);
			this.btnDeleteMappingState.TabIndex = 7;
			this.btnDeleteMappingState.Text = "_Löschen";
			this.btnDeleteMappingState.UseVisualStyleBackColor = true;
			// 
			// btnAddMappingState
			// 
			this.btnAddMappingState.Location = new System.Drawing.Point(506, 3);
			this.btnAddMappingState.Name = "btnAddMappingState";
			this.btnAddMappingState.Size = new System.Drawing.Size(89, 25);
			this.btnAddMappingState.TabIndex = 6;
			this.btnAddMappingState.Text = "_Hinzufügen";
			this.btnAddMappingState.UseVisualStyleBackColor = true;
			// 
			// lblMappingStates
			// 
			this.lblMappingStates.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblMappingStates.Location = new System.Drawing.Point(0, 2);
			this.lblMappingStates.Name = "lblMappingStates";
			this.lblMappingStates.Size = new System.Drawing.Size(126, 26);
			this.lblMappingStates.TabIndex = 4;
			this.lblMappingStates.Text = "_Umschaltzustände";
			this.lblMappingStates.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grdMappingStates);
			this.Controls.Add(this.btnDeleteMappingState);
			this.Controls.Add(this.btnAddMappingState);
			this.Controls.Add(this.lblMappingStates);
			this.Name = "Extended";
			this.Size = new System.Drawing.Size(599, 175);
			((System.ComponentModel.ISupportInitialize)(this.grdMappingStates)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		#region My eventprocedures / Methods  --------------------------------------------
		private void CreateEvents()
		{
			this.btnAddMappingState.Click += new System.EventHandler(this.btnAddChangeState_Click);
			this.btnDeleteMappingState.Click += new System.EventHandler(this.btnDeleteChangeState_Click);
		}
		private void DeleteEvents()
		{
			this.btnAddMappingState.Click -= new System.EventHandler(this.btnAddChangeState_Click);
			this.btnDeleteMappingState.Click -= new System.EventHandler(this.btnDeleteChangeState_Click);
			DeleteGridRefreshEvents();
		}
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}
		/// <summary>
		/// Only the key "ChangeStates" is recognized, and it disables the grid and both buttons
		/// together. The label is left as it is.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string controlName in disableControls)
			{
				if (controlName == "ChangeStates")
				{
					this.grdMappingStates.Enabled = false;
					this.btnAddMappingState.Enabled = false;
					this.btnDeleteMappingState.Enabled = false;
				}
			}
		}
		/// <summary>
		/// Uses the same single "ChangeStates" key as SetControlsDisabled, hiding the grid and both
		/// buttons but not the label.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string controlName in InvisibleControls)
			{
				if (controlName == "ChangeStates")
				{
					this.grdMappingStates.Visible = false;
					this.btnAddMappingState.Visible = false;
					this.btnDeleteMappingState.Visible = false;
				}
			}
		}
		#endregion


		#region IPropertyDialog Member  --------------------------------------------------
		public string Caption
		{
			get { return GetText("grpExtended"); }
		}

		public object DataSource
		{
			set
			{
				_multiplexerNode = value as MultiplexerNode;
				// Uses the same pattern as Common: InitMe rebuilds the grid while ValidateEdit is
				// detached, and the handlers return only for a non-null node.
				DeleteGridRefreshEvents();
				if (_multiplexerNode != null)
				{
						InitMe();
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if (_multiplexerNode != null)
				_multiplexerNode.ApplyChanges();
		}
		#endregion

		#region OnLeave
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region My eventprocedures / methods  --------------------------------------------
		private void btnAddChangeState_Click(object sender, EventArgs e)
		{
			// Whatever NewState returns is appended as a grid row and selected. A null result adds
			// no row.
			AddMappingState(_multiplexerNode.MultiplexStates.NewState(), true);
		}
		private void btnDeleteChangeState_Click(object sender, EventArgs e)
		{
			DeleteMappingState();
		}

		private void InitMe()
		{
			// Replaces the designer's row selection with single-cell selection and a solid focus
			// rectangle. The last column stretches to fill the grid.
			grdMappingStates.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			grdMappingStates.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.Solid;
			grdMappingStates.ExtendLastCol = true;

			// Removes every row, including the one the designer created, so repeated DataSource
			// assignments do not accumulate rows.
			ClearLists();

			FillMappingStates();

			// Selects the first row when nothing is selected, so the delete button has a target
			// right away.
			if (grdMappingStates.Row < 0 && grdMappingStates.Rows.Count > 0)
			{
				grdMappingStates.Row = 0;
			}
		}
		private void ClearLists()
		{
			if (grdMappingStates.Rows.Count > 0)
			{
				grdMappingStates.Rows.RemoveRange(0, grdMappingStates.Rows.Count);
			}
		}
		private void FillMappingStates()
		{
			// Redrawing is suspended while the rows are added. The finally block restores the
			// previous Redraw value even if enumerating the states throws.
			bool bVisible = grdMappingStates.Redraw;
			grdMappingStates.Redraw = false;
			try
			{
				foreach (State mappingState in _multiplexerNode.MultiplexStates)
				{
					AddMappingState(mappingState, false);
				}
			}
			finally
			{
				grdMappingStates.Redraw = bVisible;
			}
		}
		/// <summary>
		/// Null states add nothing. With MoveToLastRow, the newest row becomes current: for
		/// example, after a fourth row is added, Rows.Count is 4 and Row becomes 3.
		/// </summary>
		private void AddMappingState(State mappingState, bool MoveToLastRow)
		{
			if (mappingState != null)
			{
				C1.Win.C1FlexGrid.Row row = grdMappingStates.Rows.Add();
				grdMappingStates.SetData(row.Index, "colMappingName", mappingState.Name);

				if (MoveToLastRow)
				{
					grdMappingStates.TopRow = grdMappingStates.Rows.Count;
					grdMappingStates.Row = grdMappingStates.Rows.Count - 1;
				}
			}
		}
		/// <summary>
		/// Row is below 0 when nothing is selected, and then nothing happens. The state is found
		/// through the selected cell's text. A row whose text is exactly "Default" is kept, and
		/// this comparison is case-sensitive.
		/// </summary>
		private void DeleteMappingState()
		{
			int iRow = grdMappingStates.Row;
			if (iRow >= 0)
			{
				string stateName = grdMappingStates.GetData(iRow, "colMappingName").ToString();
				if (stateName != "Default")
				{
					State deleteState = _multiplexerNode.MultiplexStates[stateName];
					_multiplexerNode.MultiplexStates.Remove(deleteState);
					grdMappingStates.Rows.Remove(iRow);
				}
			}
		}
		private void CreateGridRefreshEvents()
		{
			this.grdMappingStates.RowColChange += new System.EventHandler(this.grdMappingStates_RowColChange);
			this.grdMappingStates.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.grdMappingStates_ValidateEdit);
		}
		private void DeleteGridRefreshEvents()
		{
			this.grdMappingStates.RowColChange -= new System.EventHandler(this.grdMappingStates_RowColChange);
			this.grdMappingStates.ValidateEdit -= new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.grdMappingStates_ValidateEdit);
		}
		private void grdMappingStates_RowColChange(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Checks run in order: empty text, then any rename of "default" in any letter case, then
		/// unchanged text. Each rejection cancels the edit and restores the old text. A change of
		/// case only, such as "Low" to "low", skips the duplicate scan, because the only match
		/// would be the state itself.
		/// </summary>
		private void grdMappingStates_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			string newText = grdMappingStates.Editor.Text;
			string oldText = grdMappingStates.GetData(e.Row, e.Col).ToString();
			if (newText == null || newText.Length == 0)
			{
				MessageBox.Show("Der Name muß mindestens einen Zeichen enthalten.");
				e.Cancel = true;
				ExecuteEscape();
				return;
			}
			if (oldText.ToLower() == "default")
			{
				MessageBox.Show("Der Name 'Default' darf weder gelöscht noch umbenannt werden.");
				e.Cancel = true;
				ExecuteEscape();
				return;
			}
			if (oldText == newText)
			{
				e.Cancel = true;
				ExecuteEscape();
			}
			else
			{
				if (oldText.ToLower() != newText.ToLower())
				{
					foreach (State state in _multiplexerNode.MultiplexStates)
					{
						if (state.Name.ToLower() == newText.ToLower())
						{
							MessageBox.Show("Diese Name ist bereits vorhanden.");
							e.Cancel = true;
							ExecuteEscape();
							return;
						}
					}
				}
				// The cell still holds the old name at this point, because the edit is not yet
				// committed. So this lookup finds the state being renamed. If no state matches,
				// the edit is cancelled.
				State mappingState = _multiplexerNode.MultiplexStates[grdMappingStates.GetData(e.Row, e.Col).ToString()];
				if (mappingState != null)
				{
					mappingState.Name = newText;
				}
				else
				{
					e.Cancel = true;
					ExecuteEscape();
				}
			}
		}
		/// <summary>
		/// FinishEditing(true) discards the editor's pending text, and focus then moves back to the
		/// panel.
		/// </summary>
		private void ExecuteEscape()
		{
			grdMappingStates.FinishEditing(true);
			this.Focus();
		}
		#endregion
	}
}
