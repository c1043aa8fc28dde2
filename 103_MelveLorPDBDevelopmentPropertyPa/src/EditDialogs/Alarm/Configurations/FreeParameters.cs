/*
 * A WinForms property page shows the free parameters of an alarm system configuration node in a
 * C1FlexGrid and lets the user add, rename, retype and delete them. Setting DataSource stores the
 * node, sets column visibility and button state by project type, then fills the language and
 * data-type drop-down maps and adds one grid row per parameter. Grid edit events write each
 * changed cell back into the matching FreeParameter, found by case-insensitive name, and then
 * assign the node's FreeParameters back to itself. SaveData applies the node's changes and also
 * runs when the control loses focus.
 */
using System;
using System.Drawing;
using System.Collections.Generic ;
using System.Collections.Specialized ;
using MelveLor.Development;
using C1.Win.C1FlexGrid ;
using RaldeRen.Development.PDB;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB;
using MelveLor.PDB.Collections;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Configurations
{
  public class FreeParameters : PropertyDialogBase, IPropertyDialog
	{		
		#region internal Attributes
		/// <summary>
		/// Set only through DataSource and null until then; most helpers read
		/// _config.FreeParameters without a null check, so they rely on a node having been
		/// assigned.
		/// </summary>
		private AlarmSystemConfigurationNode _config ;	
		private System.ComponentModel.IContainer components = null;
		private C1FlexGrid grdFreeParameters;
		private System.Windows.Forms.Button btnDeleteMappingState;
		private System.Windows.Forms.Button btnAddMappingState;
		#endregion

		#region Initialize and Create/Delete Eventhandler

		/// <summary>
		/// InitGridTexts needs the columns created by InitializeComponent, so it must run after it;
		/// handlers are attached last.
		/// </summary>
		public FreeParameters()
		{
			InitializeComponent();
			InitGridTexts();
			CreateEvents();
		}

		/// <summary>
		/// Detaches the handlers attached in CreateEvents, but only when disposing is true.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{

			if(disposing)
			{				
				DeleteEvents();
			}
		}

		private void CreateEvents()
		{
			btnAddMappingState.Click += new EventHandler(btnAddChangeState_Click);
			btnDeleteMappingState.Click += new EventHandler(btnDeleteChangeState_Click);
			grdFreeParameters.ValidateEdit += new ValidateEditEventHandler(grdFreeParameters_ValidateEdit);
			grdFreeParameters.AfterEdit += new RowColEventHandler(grdFreeParameters_AfterEdit);
			grdFreeParameters.BeforeEdit += new RowColEventHandler(GrdFreeParameters_BeforeEdit);
            grdFreeParameters.KeyDown += new System.Windows.Forms.KeyEventHandler(GrdFreeParameters_KeyDown);
		}

		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal by
		/// target and method.
		/// </summary>
		private void DeleteEvents()
		{
			btnAddMappingState.Click -= new EventHandler(btnAddChangeState_Click);
			btnDeleteMappingState.Click -= new EventHandler(btnDeleteChangeState_Click);
			grdFreeParameters.ValidateEdit -= new ValidateEditEventHandler(grdFreeParameters_ValidateEdit);
			grdFreeParameters.AfterEdit -= new RowColEventHandler(grdFreeParameters_AfterEdit);
			grdFreeParameters.BeforeEdit -= new RowColEventHandler(GrdFreeParameters_BeforeEdit);
			grdFreeParameters.KeyDown -= new System.Windows.Forms.KeyEventHandler(GrdFreeParameters_KeyDown);
			DeleteGridRefreshEvents();			
		}


		#endregion

		#region Interface Implementation

		#region IPropertyDialog Members
		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach(string name in disableControls)
			{
				if (name == "SystemAlarmPriority")
				{
				}
			}
		}
 
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string name in disableControls)
			{
				if (name == "SystemAlarmPriority")
				{
				}
			}
		}

		public string Caption
		{
			get
			{
				return GetMyText("grpFreeParameters");
			}
		}

		/// <summary>
		/// A value that is not an AlarmSystemConfigurationNode leaves _config null and skips all
		/// setup, so the grid keeps whatever rows it already had.
		/// </summary>
		public object DataSource 
		{
			set 
			{
				_config = value as AlarmSystemConfigurationNode ;
				DeleteGridRefreshEvents();
				if (_config != null)
				{
					ProjectTypes projectType = _config.Project.ProjectInfo.ProjectType;
					// Column 0 holds the plug-in image set by SetDataRowImage; it shows for
					// project types C, D and E, the shared column for C and D, the external column
					// only for E.
					grdFreeParameters.Cols[0].Visible = projectType == ProjectTypes.C || projectType == ProjectTypes.D || projectType == ProjectTypes.E;
					grdFreeParameters.Cols["colPlugInShared"].Visible = projectType == ProjectTypes.C || projectType == ProjectTypes.D;
					grdFreeParameters.Cols["colPlugInExternal"].Visible = projectType == ProjectTypes.E;
					if (projectType == ProjectTypes.E)
					{
						btnAddMappingState.Enabled = false ;
						btnDeleteMappingState.Enabled = false ;
					}
					InitMe();
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Does nothing when no node has been assigned.
		/// </summary>
		public void SaveData()
		{
			if (_config != null) 
			{
				_config.ApplyChanges();
			}
		}
		#endregion
		#endregion

		#region Allgemeine Funktionen 
		private void InitMe()
		{
			FillLangauges(); 
			FillDataTypes();
			InitGridData();
		}


		private void InitGridData()
		{
			// Cutting Rows.Count down to Rows.Fixed removes every data row but keeps the header
			// rows.
			grdFreeParameters.Rows.Count = grdFreeParameters.Rows.Fixed;
			// The values are copied to a list first because AddFreeParamter can add to the same
			// dictionary, which must not change while it is being enumerated.
			List<FreeParameter> parameters = new List<FreeParameter>();
			foreach(FreeParameter parameter in _config.FreeParameters.Values)
			{
				parameters.Add(parameter);
			}
			for (int i = 0; i < parameters.Count ; i++)
			{
				FreeParameter parameter = parameters[i];

				AddFreeParamter (parameter);
			}
		}

		private void FillLangauges()
		{
			// The cell stores the key and the grid shows the text; key 0 means no language change,
			// and ListDictionary.Add throws if a language enumeration value is also 0.
			ListDictionary dicLanguages = new ListDictionary();
			dicLanguages.Add(0, GetText("infoNoLanguageChange"));
			foreach(EnumerationValue enumValue in _config.Configuration["Languages"].EnumerationValues)
			{
				dicLanguages.Add(enumValue.Value, enumValue.DisplayValue.ToString());
			}
			grdFreeParameters.Cols["colDefaultLanguage"].DataMap = dicLanguages;
		}

		private void FillDataTypes()
		{
			// The cell stores the enum value and shows its name, which AfterEdit casts back to
			// FreeParameterDataTypes.
			ListDictionary types = new ListDictionary();				
			types.Add(FreeParameterDataTypes.String, FreeParameterDataTypes.String.ToString()) ;
			types.Add(FreeParameterDataTypes.Bool, FreeParameterDataTypes.Bool.ToString());
			types.Add(FreeParameterDataTypes.Double, FreeParameterDataTypes.Double.ToString());
			types.Add(FreeParameterDataTypes.Int, FreeParameterDataTypes.Int.ToString());
			types.Add(FreeParameterDataTypes.Real, FreeParameterDataTypes.Real.ToString());
			grdFreeParameters.Cols["colDatatype"].DataMap = types;
		}

		private void InitGridTexts()
		{
			foreach(Column col in grdFreeParameters.Cols)
			{
				// Unnamed columns keep their designer caption; named columns get the text looked
				// up by column name.
				if (!string.IsNullOrEmpty(col.Name))
				{
					col.Caption = GetText(col.Name);
				}
			}
		}

		private string GetMyText(string name)
		{
			string text = GetText (name);
			return text; 
		}
	
		#endregion

		#region Ereignisse des GridControls
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave (e);
		}

		private void GrdFreeParameters_BeforeEdit(object sender, RowColEventArgs e)
		{
			// The delete button is enabled again first, unless the project type forbids deleting,
			// so leaving an external row does not leave it disabled.
			btnDeleteMappingState.Enabled = _config == null || _config.Project.ProjectInfo.ProjectType != ProjectTypes.E;
			// Header rows are skipped; on a row whose parameter is external, the delete button is
			// disabled and any edit outside colPlugInExternal is cancelled.
			if (e.Row >= grdFreeParameters.Rows.Fixed)
			{
				FreeParameter freeParameter = GetFreeParameterByName(grdFreeParameters.GetData(e.Row, "colName").ToString());
				if (freeParameter != null)
				{
					if (freeParameter.PlugInExternal)
					{
						btnDeleteMappingState.Enabled = false;
						if (grdFreeParameters.Cols[e.Col].Name != "colPlugInExternal")
						{
							e.Cancel = true;
						}
					}
				}
			}
		}
		private void grdFreeParameters_AfterEdit(object sender, RowColEventArgs e)
		{
			// The lookup uses the name now in the row; for a rename this still works because
			// ValidateEdit already gave the parameter its new name, e.g. "A" edited to "B" sets
			// Name to "B" before this runs.
			FreeParameter freeParameter = GetFreeParameterByName((string) grdFreeParameters.GetData(e.Row, "colName"));
			if (freeParameter != null)
			{
				switch(grdFreeParameters.Cols[e.Col].Name)
				{
					case "colName":
						freeParameter.Name = (string) grdFreeParameters.GetData(e.Row, "colName");
						break;
					case "colDatatype":
						freeParameter.DataType = (FreeParameterDataTypes) grdFreeParameters.GetData(e.Row, "colDatatype");
						break;
					case "colDefaultLanguage":
						freeParameter.DefaultLCID = (int) grdFreeParameters.GetData(e.Row, "colDefaultLanguage");
						break;
					case "colUserID":
						freeParameter.UserID = Convert.ToInt32(grdFreeParameters.GetData(e.Row, "colUserID"));
						break;
					case "colComment":
						freeParameter.Comment = (string) grdFreeParameters.GetData(e.Row, "colComment");
						break;
					case "colPlugInShared":
						freeParameter.PlugInShared = (bool) grdFreeParameters.GetData(e.Row, "colPlugInShared");
						// The row image is redrawn after either flag changes, with external taking
						// precedence over shared.
						SetDataRowImage(e.Row, freeParameter.PlugInShared, freeParameter.PlugInExternal);
						break;
					case "colPlugInExternal":
						freeParameter.PlugInExternal = (bool) grdFreeParameters.GetData(e.Row, "colPlugInExternal");
						SetDataRowImage(e.Row, freeParameter.PlugInShared, freeParameter.PlugInExternal);
						break;
					default:
						break;
				}
				// The collection is assigned back to the node after every change, as in add and
				// delete, so the node's setter runs each time.
				_config.FreeParameters = _config.FreeParameters;
			}
		}

		private void grdFreeParameters_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			// Any exception thrown while validating is swallowed and the edit goes through
			// uncancelled.
			try
			{
				string colName = grdFreeParameters.Cols[e.Col].Name ;
				switch (colName)
				{
					// A new name must pass CheckFreeParammeterName, differ from the old one, the
					// old name must resolve to a parameter, and no parameter may already have the
					// new name ignoring case; "param1" is rejected when "Param1" exists. Only Name
					// changes, the dictionary key keeps the old name.
					case "colName":
						if (grdFreeParameters.Editor != null)
						{
							string oldValue = (string)grdFreeParameters.GetData(e.Row, "colName");
							string newValue = grdFreeParameters.Editor.Text;
							InvalidInputsResult invalidInputResult = InvalidInputs.CheckFreeParammeterName(newValue);
							if (invalidInputResult.IsAllowed)
							{
								if (oldValue != newValue)
								{
									FreeParameter alarmParam = GetFreeParameterByName(oldValue);
									if (alarmParam != null)
									{
										if (GetFreeParameterByName(newValue) == null)
										{
											alarmParam.Name = newValue;
										}
										else
										{
											CancelEdit(e);
										}
									}
									else
									{
										CancelEdit(e);
									}
								}
								else
								{
									// Unchanged text is cancelled too, which simply restores the
									// old value.
									CancelEdit(e);
								}
							}
							else
							{
								System.Windows.Forms.MessageBox.Show(invalidInputResult.Information, "RaldeRen 7.Development");
								CancelEdit(e);
							}
						}
						break;
					// int.Parse rejects non-numeric and out-of-range text, e.g. "12a" or
					// "3000000000", and the edit is discarded; AfterEdit then converts the
					// accepted text with Convert.ToInt32.
					case "colUserID":
						if (grdFreeParameters.Editor != null)
						{
							try
							{
								string id = grdFreeParameters.Editor.Text;
								int.Parse(id);
							}
							catch(Exception)
							{
								e.Cancel = true;
								grdFreeParameters.FinishEditing(true);
							}
						}
						break ;
					default:
						break;

				}
			}
			catch(Exception)
			{
			}
 		}

		#endregion
		#region Ereignisse des Smartform

		private void GrdFreeParameters_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Alt+Down opens the editor, and so the drop-down, only on columns that have a
            // DataMap; column 0 is excluded.
            if (e.Alt == true && e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (grdFreeParameters.Col > 0)
                {
                    if (grdFreeParameters.Cols[grdFreeParameters.Col].DataMap != null)
                    {
                        e.Handled = true;
                        grdFreeParameters.StartEditing();
                    }
                }
            }
        }

		/// <summary>
		/// FinishEditing(true) discards the editor text so the cell keeps its old value, and focus
		/// returns to the grid.
		/// </summary>
		private void CancelEdit(ValidateEditEventArgs e)
		{
			e.Cancel = true;
			grdFreeParameters.FinishEditing(true);
			grdFreeParameters.Focus();
		}

		private void btnAddChangeState_Click(object sender, EventArgs e)
		{
			TryToAddNewParameter();
		}

		private void btnDeleteChangeState_Click(object sender, EventArgs e)
		{
			DeleteFreeParamter();
		}

		private void Control_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}
		#endregion
		#region Editiermethoden
		private void AddFreeParamter(FreeParameter freeParameter)
		{
			try
			{
				Row myRow = grdFreeParameters.Rows.Add();
				grdFreeParameters.SetData(myRow.Index, "colID", freeParameter.ID);
				grdFreeParameters.SetData(myRow.Index, "colName", freeParameter.Name);
				grdFreeParameters.SetData(myRow.Index, "colDatatype", freeParameter.DataType);
				grdFreeParameters.SetData(myRow.Index, "colDefaultLanguage", freeParameter.DefaultLCID);
				grdFreeParameters.SetData(myRow.Index, "colUserID", freeParameter.UserID);
				grdFreeParameters.SetData(myRow.Index, "colPlugInShared", freeParameter.PlugInShared);
				grdFreeParameters.SetData(myRow.Index, "colPlugInExternal", freeParameter.PlugInExternal);
				grdFreeParameters.SetData(myRow.Index, "colComment", freeParameter.Comment);
				SetDataRowImage(myRow.Index, freeParameter.PlugInShared, freeParameter.PlugInExternal);
				// Rows for loaded parameters are only displayed; a new parameter (ID -1) whose
				// name is not yet a key is also added to the node's collection, and the grid
				// scrolls to and selects its row.
				if (freeParameter.ID == -1 && !_config.FreeParameters.ContainsKey(freeParameter.Name))
				{
					grdFreeParameters.TopRow = grdFreeParameters.Rows.Count ;
					grdFreeParameters.Row = grdFreeParameters.Rows.Count - 1;	
					_config.FreeParameters.Add(freeParameter.Name, freeParameter) ;
					_config.FreeParameters = _config.FreeParameters;
				}
			}
			catch(Exception ex)
			{
				// Errors are only written to debug output, so a row may stay half filled.
				System.Diagnostics.Debug.WriteLine(ex);
			}
		}

		private void SetDataRowImage(int rowIndex, bool isShared, bool isExternal)
		{
			// Header rows never get an image; external beats shared, and a row with neither has
			// its image cleared.
			if (rowIndex >= grdFreeParameters.Rows.Fixed)
			{
				if (isExternal)
				{
					grdFreeParameters.SetCellImage(rowIndex, 0, PlugInHelper.ImageExternal);
				}
				else if (isShared)
				{
					grdFreeParameters.SetCellImage(rowIndex, 0, PlugInHelper.ImageShared);
				}
				else
				{
					grdFreeParameters.SetCellImage(rowIndex, 0, null);
				}
			}
		}

		private void DeleteFreeParamter()
		{
			try
			{
				// Acts on the current grid row; external parameters are never deleted, and the
				// grid row is removed only after the dictionary entry.
				if (grdFreeParameters.Row >= grdFreeParameters.Rows.Fixed)
				{
					Row myRow = grdFreeParameters.Rows[(grdFreeParameters.Row)];
					FreeParameter freeParameter = GetFreeParameterByName(myRow["colName"].ToString());
					if (freeParameter != null)
					{
						if (!freeParameter.PlugInExternal)
						{
							// The key is found by reference rather than by name because a rename
							// changes Name but not the key.
							string keyValue = GetKeyByFreeParameter(freeParameter);
							if (keyValue != null)
							{
								_config.FreeParameters.Remove(keyValue);
								grdFreeParameters.Rows.Remove(myRow);
								_config.FreeParameters = _config.FreeParameters;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex);
			}
		}

		/// <summary>
		/// Returns the first key whose value is this exact object, or null when none is.
		/// </summary>
		private string GetKeyByFreeParameter(FreeParameter freeParameter)
		{
			string keyValue = null;
			foreach(string key in _config.FreeParameters.Keys)
			{
				if (freeParameter == _config.FreeParameters[key])
				{
					keyValue = key;
					break;
				}
			}
			return keyValue;
		}

		/// <summary>
		/// Compares lower-cased names, so lookups ignore case and return the first match; a null
		/// name throws.
		/// </summary>
		private FreeParameter GetFreeParameterByName(string parameterName)
		{
			FreeParameter foundParameter = null;
			foreach(FreeParameter parameter in _config.FreeParameters.Values)
			{
				if (parameterName.ToLower() == parameter.Name.ToLower())
				{
					foundParameter = parameter;
					break;
				}
			}
			return foundParameter;
		}

		/// <summary>
		/// Appends 0, 1, 2 and so on to the default text until the result is neither a dictionary
		/// key nor a name in the grid; the grid check matters because renamed parameters keep their
		/// old keys. With default text "P" and P0, P1 taken, the result is P2.
		/// </summary>
		private string GetNewFreeParameterName()
		{
			string parameterName = GetMyText("defaultName");
			int number = 0;
			do
			{
				string parameterNameNumber = parameterName + number.ToString();
				int foundRow = grdFreeParameters.FindRow(parameterNameNumber, 1, grdFreeParameters.Cols["colName"].Index, true, true, true);
				if (!_config.FreeParameters.ContainsKey(parameterNameNumber) && foundRow == -1)
				{
					parameterName = parameterNameNumber;
					break;
				}
				number++;
			}
			while (number < int.MaxValue);
			return parameterName ;
		}

		/// <summary>
		/// The new parameter reaches the node's collection only if its ID is -1, as AddFreeParamter
		/// requires.
		/// </summary>
		private void TryToAddNewParameter()
		{
			FreeParameter freeParameter = new FreeParameter();
			freeParameter.Name = GetNewFreeParameterName();
			AddFreeParamter(freeParameter);
		}

		#endregion
		#region private Methoden
		private void CreateGridRefreshEvents()
		{
		}

		private void DeleteGridRefreshEvents()
		{
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Disposes the designer components container before the base class disposes the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid columns, including the named columns used above, come from the ColumnInfo
		/// resource string.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FreeParameters));
			this.grdFreeParameters = new C1FlexGrid();
			this.btnDeleteMappingState = new System.Windows.Forms.Button();
			this.btnAddMappingState = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.grdFreeParameters)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// grdFreeParameters
			// 
			this.grdFreeParameters.AllowSorting = AllowSortingEnum.None;
			this.grdFreeParameters.ColumnInfo = resources.GetString("grdFreeParameters.ColumnInfo");
			this.grdFreeParameters.ExtendLastCol = true;
			this.grdFreeParameters.FocusRect = FocusRectEnum.Solid;
			this.grdFreeParameters.HighLight = HighLightEnum.WithFocus;
			this.grdFreeParameters.Location = new System.Drawing.Point(0, 0);
			this.grdFreeParameters.Name = "grdFreeParameters";
			this.grdFreeParameters.Rows.Count = 1;
			this.grdFreeParameters.Rows.DefaultSize = 17;
			this.grdFreeParameters.SelectionMode = SelectionModeEnum.CellRange;
			this.grdFreeParameters.Size = new System.Drawing.Size(567, 207);
			this.grdFreeParameters.StyleInfo = resources.GetString("grdFreeParameters.StyleInfo");
			this.grdFreeParameters.TabIndex = 2;
			// 
			// btnDeleteMappingState
			// 
			this.btnDeleteMappingState.Location = new System.Drawing.Point(573, 34);
			this.btnDeleteMappingState.Name = "btnDeleteMappingState";
			this.btnDeleteMappingState.Size = new System.Drawing.Size(89, 25);
			this.btnDeleteMappingState.TabIndex = 9;
			this.btnDeleteMappingState.Text = "_Löschen";
			this.btnDeleteMappingState.UseVisualStyleBackColor = true;
			// 
			// btnAddMappingState
			// 
			this.btnAddMappingState.Location = new System.Drawing.Point(573, 3);
			this.btnAddMappingState.Name = "btnAddMappingState";
			this.btnAddMappingState.Size = new System.Drawing.Size(89, 25);
			this.btnAddMappingState.TabIndex = 8;
			this.btnAddMappingState.Text = "_Hinzufügen";
			this.btnAddMappingState.UseVisualStyleBackColor = true;
			// 
			// FreeParameters
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnDeleteMappingState);
			this.Controls.Add(this.btnAddMappingState);
			this.Controls.Add(this.grdFreeParameters);
			this.Name = "FreeParameters";
			this.Size = new System.Drawing.Size(665, 208);
			((System.ComponentModel.ISupportInitialize)(this.grdFreeParameters)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
