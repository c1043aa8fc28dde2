/*
 * Edits the automation variables of a recipe node: seven edit controls, each with a browse button,
 * hold the variable names for the recipe name, the description and the load, save, read, write and
 * send triggers. Setting DataSource copies the node's values into the controls and only then
 * attaches change handlers, so each later edit is written straight back into the node. Leaving the
 * page calls SaveData, which asks the node to apply those changes. Each browse button reaches its
 * edit control through its Tag and opens an item selection dialog preset with that control's
 * current text. Disposal detaches every handler again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Recipe.Recipes.New
{
    public class Automation : MelveLor.Development.PropertyDialogBase, IPropertyDialog
    {
		/// <summary>
		/// The node being edited; it stays null until DataSource receives a RecipeNode, and
		/// SaveData does nothing while it is null.
		/// </summary>
		private MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode _recipeNode=null;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblSendTriggerItem;
		private System.Windows.Forms.Button btnSendTriggerItem;
		private MelveLor.Development.EditControl.EditControl txtSendTriggerItem;
		private System.Windows.Forms.Label lblWriteTriggerItem;
		private System.Windows.Forms.Button btnWriteTriggerItem;
		private MelveLor.Development.EditControl.EditControl txtWriteTriggerItem;
		private System.Windows.Forms.Label lblReadTriggerItem;
		private System.Windows.Forms.Button btnReadTriggerItem;
		private MelveLor.Development.EditControl.EditControl txtReadTriggerItem;
		private System.Windows.Forms.Label lblSaveTriggerItem;
		private System.Windows.Forms.Button btnSaveTriggerItem;
		private MelveLor.Development.EditControl.EditControl txtSaveTriggerItem;
		private System.Windows.Forms.Label lblLoadTriggerItem;
		private System.Windows.Forms.Button btnLoadTriggerItem;
		private MelveLor.Development.EditControl.EditControl txtLoadTriggerItem;
		private System.Windows.Forms.Label lblRecipeFilenameItem;
		private System.Windows.Forms.Button btnRecipeFilenameItem;
		private MelveLor.Development.EditControl.EditControl txtRecipeFilenameItem;
		private MelveLor.Development.Seperator sepVariablesFor;
		private System.Windows.Forms.Button btnDescriptionItem;
		private MelveLor.Development.EditControl.EditControl txtDescriptionItem;
		private System.Windows.Forms.Label lblDescriptionItem;
		
		
		public Automation()
		{
			//Erforderlich für die Windows Form-Designerunterstützung
			InitializeComponent();
			
			// Browse-button handlers are attached once for the control's lifetime; the value and
			// key handlers are attached separately each time DataSource is set.
			CreateEvents();
			// Must run after InitializeComponent, which sets every button Tag to the string "NO";
			// this replaces each Tag with the matching edit control, which the select handlers
			// cast Tag back to.
			InitTagProperties();
		}

		private void CreateEvents()
		{
		  // The five trigger buttons use SelectIntegerItem, whose fallback filter allows only
		  // integer types; the name and description buttons use SelectItem, whose fallback has no
		  // type filter.
		  this.btnLoadTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
		  this.btnReadTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
		  this.btnSaveTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
		  this.btnWriteTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
		  this.btnSendTriggerItem.Click += new System.EventHandler(this.SelectIntegerItem);
		  this.btnRecipeFilenameItem.Click += new System.EventHandler(this.SelectItem);
		  this.btnDescriptionItem.Click += new System.EventHandler(this.SelectItem);
		}

		private void DeleteEvents()
		{
			this.btnLoadTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnReadTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnSaveTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnWriteTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnSendTriggerItem.Click -= new System.EventHandler(this.SelectIntegerItem);
			this.btnRecipeFilenameItem.Click -= new System.EventHandler(this.SelectItem);
			this.btnDescriptionItem.Click -= new System.EventHandler(this.SelectItem);
			// Also removes the per-data-source handlers, so disposal leaves no handler attached to
			// any edit control.
			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Handlers are removed only on the explicit dispose path (disposing true), not when
		/// reached from a finalizer.
		/// </summary>
		private void DisposeObjects(bool disposing)
		{
			if( disposing )
			{
				//Events deaktivieren
				DeleteEvents();
			}
		}

		#region member functions
		
		//*******************************************************************
		internal void SetControlsDisabled( string[] disableControls)
		{
		}
		//*******************************************************************
		internal void SetControlsInvisible( string[] InvisibleControls)
		{
		}
		#endregion

		#region IPropertyDialog Member

		public string Caption
		{
			get
			{
				// The caption is looked up by the key "grpAutomation" through the base class
				// GetText.
				return GetMyText("grpAutomation");
			}
		}

		public object DataSource
		{
			set
			{
				// A value that is not a RecipeNode becomes null here; the controls then keep their
				// previous text while their handlers stay detached.
				_recipeNode = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RecipeNode;
				// Detach before filling the controls so that assigning Value below does not fire
				// TextBoxChanged and write each value back into the node, and so a repeated
				// DataSource does not add the handlers twice.
				this.DeleteGridRefreshEvents();
				if (_recipeNode!=null)
				{
					this.txtSaveTriggerItem.Value		= CGlobal.GetStringValue(this._recipeNode.SaveTrigger);
					this.txtLoadTriggerItem.Value		= CGlobal.GetStringValue(this._recipeNode.LoadTrigger);
					this.txtReadTriggerItem.Value		= CGlobal.GetStringValue(this._recipeNode.ReadTrigger);
					this.txtWriteTriggerItem.Value		= CGlobal.GetStringValue(this._recipeNode.WriteTrigger);
					this.txtSendTriggerItem.Value		= CGlobal.GetStringValue(this._recipeNode.SendTrigger);
					this.txtRecipeFilenameItem.Value	= CGlobal.GetStringValue(this._recipeNode.RecipeFileName);
					this.txtDescriptionItem.Value		= CGlobal.GetStringValue(this._recipeNode.DescriptionVariable);
					// From here on, every change to one of the seven controls is written straight
					// into _recipeNode.
					this.CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// The edits are already in the node through TextBoxChanged; this only asks the node to
		/// apply them, and is also called when focus leaves the page.
		/// </summary>
		public void SaveData()
		{
			if (this._recipeNode!=null)
			{
				this._recipeNode.ApplyChanges();
			}
		}

		private void InitTagProperties()
		{
			this.btnLoadTriggerItem.Tag = this.txtLoadTriggerItem;
			this.btnReadTriggerItem.Tag = this.txtReadTriggerItem;
			this.btnSaveTriggerItem.Tag = this.txtSaveTriggerItem;
			this.btnWriteTriggerItem.Tag = this.txtWriteTriggerItem;
			this.btnSendTriggerItem.Tag = this.txtSendTriggerItem;
			this.btnRecipeFilenameItem.Tag = this.txtRecipeFilenameItem;
			this.btnDescriptionItem.Tag = this.txtDescriptionItem;
		}

		private string GetMyText(string name)
		{
			return GetText(name);
		}
		
		/// <summary>
		/// Maps a browse button to the clipboard name that GetFilter uses to pick its filter; a
		/// button not listed yields an empty string.
		/// </summary>
		private string GetClipboardName(Button btn)
		{
			string ret="";
			if (btn==btnLoadTriggerItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarLoad.ClipboardName;
			}
			else if (btn==btnReadTriggerItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarRead.ClipboardName;
			}
			else if (btn==btnSaveTriggerItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarSave.ClipboardName;
			}
			else if (btn==btnWriteTriggerItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarWrite.ClipboardName;
			}
			else if (btn==btnSendTriggerItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarSend.ClipboardName;
			}
			else if (btn==btnRecipeFilenameItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarRecipeName.ClipboardName;
			}
			else if (btn==btnDescriptionItem)
			{
				ret = PDBNamesHelper.Instance.RecipeSystem.Recipe.VarDescription.ClipboardName;
			}
			return ret;
		}

		private void SelectIntegerItem(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			if(btn!=null & btn.Tag != null)
			{
				// Tag holds the edit control assigned in InitTagProperties, not the designer's
				// "NO".
				MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btn.Tag;

				// The filter is chosen from the project type, the SYSTEM provider, the node's
				// system and node type, and the button's clipboard name.
				ItemSelectionDialogSettings settings = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(((IProjectInfo)_recipeNode.Project.ProjectInfo).ProjectType,MelveLor.Development.ItemSelectionDialogFilter.ProviderType.SYSTEM,_recipeNode.SystemType,_recipeNode.NodeType,false, GetClipboardName(btn));
				// With no matching filter, a default is built whose flags combine BYTE, WORD,
				// DWORD, INT and UINT, so the dialog offers integer-typed items only.
				if (settings==null)
				{
					settings = new ItemSelectionDialogSettings();
					settings.ItemDataTypeFilter = RaldeRen.Controls.Design.ItemDataTypeFilter.BYTE | RaldeRen.Controls.Design.ItemDataTypeFilter.WORD | RaldeRen.Controls.Design.ItemDataTypeFilter.DWORD  |  RaldeRen.Controls.Design.ItemDataTypeFilter.INT | RaldeRen.Controls.Design.ItemDataTypeFilter.UINT;
				}
				// Presets the dialog with the variable currently typed in the control.
				settings.Item = (string)txt.Value;
				
				ItemSelectionDialogSettings retValue;
				retValue = CommonDialogs.SelectItem(_recipeNode.Project.Communicator, settings);
				// A null result leaves the control unchanged; otherwise setting Value raises
				// ValueChanged, which TextBoxChanged turns into an update of the node.
				if (retValue != null)
				{
					txt.Value = retValue.Item;
				}
			}
		}

		/// <summary>
		/// Works like SelectIntegerItem except that its fallback settings carry no data type
		/// filter.
		/// </summary>
		private void SelectItem(object sender, System.EventArgs e)
		{
			Button btn = (Button)sender;
			if(btn!=null & btn.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btn.Tag;

				ItemSelectionDialogSettings settings = MelveLor.Development.ItemSelectionDialogFilter.GetFilter(((IProjectInfo)_recipeNode.Project.ProjectInfo).ProjectType,MelveLor.Development.ItemSelectionDialogFilter.ProviderType.SYSTEM, _recipeNode.SystemType,_recipeNode.NodeType,false, GetClipboardName(btn));
				if (settings==null)
				{
					settings = new ItemSelectionDialogSettings();
				}
				settings.Item = (string)txt.Value;
				
				ItemSelectionDialogSettings retValue;
				retValue = CommonDialogs.SelectItem(_recipeNode.Project.Communicator, settings);
				if (retValue != null)
				{
					txt.Value = retValue.Item;
				}
			}
		}

		/// <summary>
		/// Commits the node's changes before the base handling when focus leaves the page.
		/// </summary>
		protected override void OnLeave( System.EventArgs e )
		{
			SaveData();
			base.OnLeave (e);
		}
		#endregion


		#region GridRefresh

		/// <summary>
		/// Called only from DataSource with a non-null node, which TextBoxChanged and TxtItem_KeyUp
		/// rely on.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			//Events eintragen
			this.txtLoadTriggerItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtReadTriggerItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSaveTriggerItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtWriteTriggerItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSendTriggerItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtRecipeFilenameItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDescriptionItem.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLoadTriggerItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtReadTriggerItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtSaveTriggerItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtWriteTriggerItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtSendTriggerItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtRecipeFilenameItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtDescriptionItem.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
		}
		private void DeleteGridRefreshEvents()
		{
			//Events  deaktivieren
			this.txtLoadTriggerItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtReadTriggerItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSaveTriggerItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtWriteTriggerItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtSendTriggerItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtRecipeFilenameItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
			this.txtDescriptionItem.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtLoadTriggerItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtReadTriggerItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtSaveTriggerItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtWriteTriggerItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtSendTriggerItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtRecipeFilenameItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
            this.txtDescriptionItem.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtItem_KeyUp );
		}

		/// <summary>
		/// Finds the node property to update by comparing the sender with each of the seven
		/// controls; a sender that matches none changes nothing.
		/// </summary>
		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl _EC = sender as MelveLor.Development.EditControl.EditControl;		
			if(_EC != null)
			{
				if(_EC==this.txtLoadTriggerItem)
				{
					// The control's Value is cast to string before it is stored, as in each branch
					// below.
					this._recipeNode.LoadTrigger = (string)_EC.Value;
				}
				else if(_EC==this.txtReadTriggerItem)
				{
					this._recipeNode.ReadTrigger = (string)_EC.Value;
				}
				else if(_EC==this.txtSaveTriggerItem)
				{
					this._recipeNode.SaveTrigger = (string)_EC.Value;
				}
				else if(_EC==this.txtWriteTriggerItem)
				{
					this._recipeNode.WriteTrigger = (string)_EC.Value;
				}
				else if(_EC==this.txtSendTriggerItem)
				{
					this._recipeNode.SendTrigger = (string)_EC.Value;
				}
				else if(_EC==this.txtRecipeFilenameItem)
				{
					this._recipeNode.RecipeFileName = (string)_EC.Value;
				}
				else if(_EC==this.txtDescriptionItem)
				{
					this._recipeNode.DescriptionVariable = (string)_EC.Value;
				}
			}
		}

		/// <summary>
		/// Hands the key event, its source control and the edited node on to Global.GoToVariable.
		/// </summary>
		private void TxtItem_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			Global.GoToVariable( sender, e, (MelveLor.Development.DataRowObjectBase)_recipeNode );
		}
		#endregion


        #region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Releases the designer container first, then detaches the event handlers, then lets the
		/// base class dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}

		/// <summary>
		/// Lays the page out in rows of label, edit control and browse button at x 1, 175 and 590;
		/// each edit control is limited by LimitMax 255 and tagged with a name string, while the
		/// button Tags set here are overwritten in InitTagProperties.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblSendTriggerItem = new System.Windows.Forms.Label();
			this.btnSendTriggerItem = new System.Windows.Forms.Button();
			this.txtSendTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblWriteTriggerItem = new System.Windows.Forms.Label();
			this.btnWriteTriggerItem = new System.Windows.Forms.Button();
			this.txtWriteTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblReadTriggerItem = new System.Windows.Forms.Label();
			this.btnReadTriggerItem = new System.Windows.Forms.Button();
			this.txtReadTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblSaveTriggerItem = new System.Windows.Forms.Label();
			this.btnSaveTriggerItem = new System.Windows.Forms.Button();
			this.txtSaveTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblLoadTriggerItem = new System.Windows.Forms.Label();
			this.btnLoadTriggerItem = new System.Windows.Forms.Button();
			this.txtLoadTriggerItem = new MelveLor.Development.EditControl.EditControl();
			this.lblRecipeFilenameItem = new System.Windows.Forms.Label();
			this.btnRecipeFilenameItem = new System.Windows.Forms.Button();
			this.txtRecipeFilenameItem = new MelveLor.Development.EditControl.EditControl();
			this.sepVariablesFor = new MelveLor.Development.Seperator();
			this.btnDescriptionItem = new System.Windows.Forms.Button();
			this.txtDescriptionItem = new MelveLor.Development.EditControl.EditControl();
			this.lblDescriptionItem = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtSendTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWriteTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtReadTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSaveTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLoadTriggerItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRecipeFilenameItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescriptionItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSendTriggerItem
			// 
			this.lblSendTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSendTriggerItem.Location = new System.Drawing.Point(1, 117);
			this.lblSendTriggerItem.Name = "lblSendTriggerItem";
			this.lblSendTriggerItem.Size = new System.Drawing.Size(172, 16);
			this.lblSendTriggerItem.TabIndex = 13;
			this.lblSendTriggerItem.Text = "_Sendetrigger";
			this.lblSendTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSendTriggerItem
			// 
			this.btnSendTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnSendTriggerItem.Location = new System.Drawing.Point(590, 117);
			this.btnSendTriggerItem.Name = "btnSendTriggerItem";
			this.btnSendTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnSendTriggerItem.TabIndex = 15;
			this.btnSendTriggerItem.Tag = "NO";
			// 
			// txtSendTriggerItem
			// 
			this.txtSendTriggerItem.LimitMax = 255D;
			this.txtSendTriggerItem.Location = new System.Drawing.Point(175, 117);
			this.txtSendTriggerItem.Name = "txtSendTriggerItem";
			this.txtSendTriggerItem.Size = new System.Drawing.Size(409, 20);
			this.txtSendTriggerItem.TabIndex = 14;
			this.txtSendTriggerItem.Tag = "SendVariableFullName";
			this.txtSendTriggerItem.Text = "txtSendTriggerItem";
			// 
			// lblWriteTriggerItem
			// 
			this.lblWriteTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblWriteTriggerItem.Location = new System.Drawing.Point(1, 164);
			this.lblWriteTriggerItem.Name = "lblWriteTriggerItem";
			this.lblWriteTriggerItem.Size = new System.Drawing.Size(172, 16);
			this.lblWriteTriggerItem.TabIndex = 19;
			this.lblWriteTriggerItem.Text = "_Schreibtrigger";
			this.lblWriteTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnWriteTriggerItem
			// 
			this.btnWriteTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnWriteTriggerItem.Location = new System.Drawing.Point(590, 165);
			this.btnWriteTriggerItem.Name = "btnWriteTriggerItem";
			this.btnWriteTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnWriteTriggerItem.TabIndex = 21;
			this.btnWriteTriggerItem.Tag = "NO";
			// 
			// txtWriteTriggerItem
			// 
			this.txtWriteTriggerItem.LimitMax = 255D;
			this.txtWriteTriggerItem.Location = new System.Drawing.Point(175, 165);
			this.txtWriteTriggerItem.Name = "txtWriteTriggerItem";
			this.txtWriteTriggerItem.Size = new System.Drawing.Size(409, 20);
			this.txtWriteTriggerItem.TabIndex = 20;
			this.txtWriteTriggerItem.Tag = "SetVariableFullName";
			this.txtWriteTriggerItem.Text = "txtWriteTriggerItem";
			// 
			// lblReadTriggerItem
			// 
			this.lblReadTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblReadTriggerItem.Location = new System.Drawing.Point(1, 141);
			this.lblReadTriggerItem.Name = "lblReadTriggerItem";
			this.lblReadTriggerItem.Size = new System.Drawing.Size(172, 16);
			this.lblReadTriggerItem.TabIndex = 16;
			this.lblReadTriggerItem.Text = "_Lesetrigger";
			this.lblReadTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnReadTriggerItem
			// 
			this.btnReadTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnReadTriggerItem.Location = new System.Drawing.Point(590, 141);
			this.btnReadTriggerItem.Name = "btnReadTriggerItem";
			this.btnReadTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnReadTriggerItem.TabIndex = 18;
			this.btnReadTriggerItem.Tag = "NO";
			// 
			// txtReadTriggerItem
			// 
			this.txtReadTriggerItem.LimitMax = 255D;
			this.txtReadTriggerItem.Location = new System.Drawing.Point(175, 141);
			this.txtReadTriggerItem.Name = "txtReadTriggerItem";
			this.txtReadTriggerItem.Size = new System.Drawing.Size(409, 20);
			this.txtReadTriggerItem.TabIndex = 17;
			this.txtReadTriggerItem.Tag = "GetVariableFullName";
			this.txtReadTriggerItem.Text = "txtReadTriggerItem";
			// 
			// lblSaveTriggerItem
			// 
			this.lblSaveTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSaveTriggerItem.Location = new System.Drawing.Point(1, 93);
			this.lblSaveTriggerItem.Name = "lblSaveTriggerItem";
			this.lblSaveTriggerItem.Size = new System.Drawing.Size(172, 16);
			this.lblSaveTriggerItem.TabIndex = 10;
			this.lblSaveTriggerItem.Text = "_Speichertrigger";
			this.lblSaveTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSaveTriggerItem
			// 
			this.btnSaveTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnSaveTriggerItem.Location = new System.Drawing.Point(590, 92);
			this.btnSaveTriggerItem.Name = "btnSaveTriggerItem";
			this.btnSaveTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnSaveTriggerItem.TabIndex = 12;
			this.btnSaveTriggerItem.Tag = "NO";
			// 
			// txtSaveTriggerItem
			// 
			this.txtSaveTriggerItem.LimitMax = 255D;
			this.txtSaveTriggerItem.Location = new System.Drawing.Point(175, 92);
			this.txtSaveTriggerItem.Name = "txtSaveTriggerItem";
			this.txtSaveTriggerItem.Size = new System.Drawing.Size(409, 20);
			this.txtSaveTriggerItem.TabIndex = 11;
			this.txtSaveTriggerItem.Tag = "SaveVariableFullName";
			this.txtSaveTriggerItem.Text = "txtSaveTriggerItem";
			// 
			// lblLoadTriggerItem
			// 
			this.lblLoadTriggerItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLoadTriggerItem.Location = new System.Drawing.Point(1, 69);
			this.lblLoadTriggerItem.Name = "lblLoadTriggerItem";
			this.lblLoadTriggerItem.Size = new System.Drawing.Size(172, 16);
			this.lblLoadTriggerItem.TabIndex = 7;
			this.lblLoadTriggerItem.Text = "_Ladetrigger";
			this.lblLoadTriggerItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnLoadTriggerItem
			// 
			this.btnLoadTriggerItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnLoadTriggerItem.Location = new System.Drawing.Point(590, 68);
			this.btnLoadTriggerItem.Name = "btnLoadTriggerItem";
			this.btnLoadTriggerItem.Size = new System.Drawing.Size(22, 22);
			this.btnLoadTriggerItem.TabIndex = 9;
			this.btnLoadTriggerItem.Tag = "NO";
			// 
			// txtLoadTriggerItem
			// 
			this.txtLoadTriggerItem.LimitMax = 255D;
			this.txtLoadTriggerItem.Location = new System.Drawing.Point(175, 68);
			this.txtLoadTriggerItem.Name = "txtLoadTriggerItem";
			this.txtLoadTriggerItem.Size = new System.Drawing.Size(409, 20);
			this.txtLoadTriggerItem.TabIndex = 8;
			this.txtLoadTriggerItem.Tag = "LoadVariableFullName";
			this.txtLoadTriggerItem.Text = "txtLoadTriggerItem";
			// 
			// lblRecipeFilenameItem
			// 
			this.lblRecipeFilenameItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblRecipeFilenameItem.Location = new System.Drawing.Point(1, 20);
			this.lblRecipeFilenameItem.Name = "lblRecipeFilenameItem";
			this.lblRecipeFilenameItem.Size = new System.Drawing.Size(172, 16);
			this.lblRecipeFilenameItem.TabIndex = 1;
			this.lblRecipeFilenameItem.Text = "_Rezeptnamevariable ";
			this.lblRecipeFilenameItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnRecipeFilenameItem
			// 
			this.btnRecipeFilenameItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnRecipeFilenameItem.Location = new System.Drawing.Point(590, 20);
			this.btnRecipeFilenameItem.Name = "btnRecipeFilenameItem";
			this.btnRecipeFilenameItem.Size = new System.Drawing.Size(22, 22);
			this.btnRecipeFilenameItem.TabIndex = 3;
			this.btnRecipeFilenameItem.Tag = "NO";
			// 
			// txtRecipeFilenameItem
			// 
			this.txtRecipeFilenameItem.LimitMax = 255D;
			this.txtRecipeFilenameItem.Location = new System.Drawing.Point(175, 20);
			this.txtRecipeFilenameItem.Name = "txtRecipeFilenameItem";
			this.txtRecipeFilenameItem.Size = new System.Drawing.Size(409, 20);
			this.txtRecipeFilenameItem.TabIndex = 2;
			this.txtRecipeFilenameItem.Tag = "NameOnTriggerVariableFullName";
			this.txtRecipeFilenameItem.Text = "txtRecipeFilenameItem";
			// 
			// sepVariablesFor
			// 
			this.sepVariablesFor.Location = new System.Drawing.Point(4, 3);
			this.sepVariablesFor.Name = "sepVariablesFor";
			this.sepVariablesFor.Size = new System.Drawing.Size(613, 13);
			this.sepVariablesFor.TabIndex = 0;
			this.sepVariablesFor.TabStop = false;
			this.sepVariablesFor.Text = "_VariablenFür:";
			// 
			// btnDescriptionItem
			// 
			this.btnDescriptionItem.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnDescriptionItem.Location = new System.Drawing.Point(590, 44);
			this.btnDescriptionItem.Name = "btnDescriptionItem";
			this.btnDescriptionItem.Size = new System.Drawing.Size(22, 22);
			this.btnDescriptionItem.TabIndex = 6;
			this.btnDescriptionItem.Tag = "NO";
			// 
			// txtDescriptionItem
			// 
			this.txtDescriptionItem.LimitMax = 255D;
			this.txtDescriptionItem.Location = new System.Drawing.Point(175, 44);
			this.txtDescriptionItem.Name = "txtDescriptionItem";
			this.txtDescriptionItem.Size = new System.Drawing.Size(409, 20);
			this.txtDescriptionItem.TabIndex = 5;
			this.txtDescriptionItem.Tag = "DescriptionOnTriggerVariableFullName";
			this.txtDescriptionItem.Text = "txtDescriptionItem";
			// 
			// lblDescriptionItem
			// 
			this.lblDescriptionItem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDescriptionItem.Location = new System.Drawing.Point(1, 44);
			this.lblDescriptionItem.Name = "lblDescriptionItem";
			this.lblDescriptionItem.Size = new System.Drawing.Size(172, 16);
			this.lblDescriptionItem.TabIndex = 4;
			this.lblDescriptionItem.Text = "_Beschreibungsvariable";
			this.lblDescriptionItem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Automation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnDescriptionItem);
			this.Controls.Add(this.txtDescriptionItem);
			this.Controls.Add(this.sepVariablesFor);
			this.Controls.Add(this.btnRecipeFilenameItem);
			this.Controls.Add(this.txtRecipeFilenameItem);
			this.Controls.Add(this.btnSendTriggerItem);
			this.Controls.Add(this.txtSendTriggerItem);
			this.Controls.Add(this.btnWriteTriggerItem);
			this.Controls.Add(this.txtWriteTriggerItem);
			this.Controls.Add(this.btnReadTriggerItem);
			this.Controls.Add(this.txtReadTriggerItem);
			this.Controls.Add(this.btnSaveTriggerItem);
			this.Controls.Add(this.txtSaveTriggerItem);
			this.Controls.Add(this.btnLoadTriggerItem);
			this.Controls.Add(this.txtLoadTriggerItem);
			this.Controls.Add(this.lblDescriptionItem);
			this.Controls.Add(this.lblRecipeFilenameItem);
			this.Controls.Add(this.lblSendTriggerItem);
			this.Controls.Add(this.lblWriteTriggerItem);
			this.Controls.Add(this.lblReadTriggerItem);
			this.Controls.Add(this.lblSaveTriggerItem);
			this.Controls.Add(this.lblLoadTriggerItem);
			this.Name = "Automation";
			this.Size = new System.Drawing.Size(620, 188);
			((System.ComponentModel.ISupportInitialize)(this.txtSendTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWriteTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtReadTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtSaveTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtLoadTriggerItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtRecipeFilenameItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDescriptionItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

       
    }
}
