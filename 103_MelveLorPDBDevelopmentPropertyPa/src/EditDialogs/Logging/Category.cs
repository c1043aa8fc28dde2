/*
 * Edits one logging category node in a WinForms property page. Setting DataSource copies the
 * node's values into the controls and then attaches change handlers. Each handler checks an edit
 * with Global.IsInputAllowed and either writes it into the node or puts the control back to its
 * previous value. SaveData, which also runs on OnLeave, commits the node with ApplyChanges. The
 * Text button opens a localized-text picker for the edit control held in its Tag, and Dispose
 * detaches every handler.
 */
using System;

using MelveLor.Development;
using MelveLor.Development.EditControl;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging
{
	public class Category : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Null until DataSource receives a CategoryNode; the change handlers use it without a null
		/// check, which holds because DataSource only attaches them after finding it non-null.
		/// </summary>
		CategoryNode _categoryNode = null;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkActiveAtRuntime;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnText;
		private EditControl txtText;
		private System.Windows.Forms.Label lblText;

		public Category()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Runs after InitializeComponent because it subscribes to btnText, which only exists
			// once the designer code has created it.
			CreateEvents();
			// Must follow InitializeComponent, which sets btnText.Tag to the string "NO"; this
			// replaces it with txtText, which SelectText casts the Tag to.
			InitTagProperties();
		}

		private void CreateEvents()
		{
			this.btnText.Click += new System.EventHandler( this.SelectText );
		}

		/// <summary>
		/// Also removes the grid refresh handlers; removing a delegate that was never attached does
		/// nothing, so this is harmless if DataSource never loaded a node.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnText.Click -= new System.EventHandler( this.SelectText );

			DeleteGridRefreshEvents();
		}

		private void DisposeObjects( bool disposing )
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}

		/// <summary>
		/// Names that match no case are ignored, and "Text" disables both the picker button and its
		/// edit box.
		/// </summary>
		internal void SetControlsDisabled( string[] disableControls )
		{
			foreach ( string item in disableControls )
			{
				switch ( item )
				{
					case "ActiveAtRuntime":
						chkActiveAtRuntime.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "Text":
						this.btnText.Enabled = false;
						this.txtText.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Uses the same names as SetControlsDisabled but hides the controls instead; unknown names
		/// are ignored.
		/// </summary>
		internal void SetControlsInvisible( string[] InvisibleControls )
		{
			foreach ( string item in InvisibleControls )
			{
				switch ( item )
				{
					case "ActiveAtRuntime":
						chkActiveAtRuntime.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "Name":
						this.txtName.Visible = false;
						break;
					case "Text":
						this.btnText.Visible = false;
						this.txtText.Visible = false;
						break;
				}
			}
		}

		#region Implementation of IPropertyDialog

		public string Caption
		{
			get { return GetMyText( "grpStandard" ); }
		}

		public object DataSource
		{
			set
			{
				// Any object that is not a CategoryNode, or null, leaves the field null, so the
				// page stays detached and SaveData does nothing.
				_categoryNode = value as CategoryNode;
				// Detaches the handlers before the control values are set, so loading values is
				// not routed back into the node; it also keeps them from being attached twice
				// across repeated loads.
				DeleteGridRefreshEvents();
				if ( _categoryNode != null )
				{
					chkActiveAtRuntime.Checked = _categoryNode.ActiveAtRuntime;
					txtComment.Value = CGlobal.GetStringValue( _categoryNode.Comment );
					txtName.Value = CGlobal.GetStringValue( _categoryNode.Name );
					// The name becomes read-only when the node's configuration lists it as a
					// system name.
					txtName.ReadOnly = IsSystemName( _categoryNode.Name );
					txtText.Value = CGlobal.GetStringValue( _categoryNode.LocalizedText );
					txtText.ParamNames = CGlobal.GetStringValue( _categoryNode.ParamNames );

					// Handlers are reattached only for a valid node, after all controls show its
					// values.
					CreateGridRefreshEvents();
				}
			}
		}
		public void SaveData()
		{
			if ( _categoryNode != null )
				_categoryNode.ApplyChanges();
		}

		#endregion

		private void InitMe()
		{
		}

		private void InitTagProperties()
		{
			this.btnText.Tag = this.txtText;
		}

		private string GetMyText( string name )
		{
			return base.GetText( name );
		}

		/// <summary>
		/// Returns true only if a configuration exists, its "Name" entry has system names, and the
		/// given name is one of them; the &amp;&amp; chain stops at the first false test. It reads
		/// _categoryNode unguarded and is only called after DataSource's null check.
		/// </summary>
		private bool IsSystemName( string name )
		{
			bool RetVal = false;
			if ( _categoryNode.Configuration != null &&
				 _categoryNode.Configuration["Name"].HasSystemNames &&
				 _categoryNode.Configuration["Name"].IsSystemName( name ) )
			{
				RetVal = true;
			}
			return RetVal;
		}

		private void SelectText( object sender, System.EventArgs e )
		{
			System.Windows.Forms.Button button = ( System.Windows.Forms.Button )sender;
			// A null Tag skips the dialog; after InitTagProperties the Tag is the EditControl to
			// fill.
			if ( button != null && button.Tag != null )
			{
				EditControl txtParameter = ( EditControl )button.Tag;
				CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText( _categoryNode.Project.Communicator, new CommonDialogs.LocalizedTextInfo( ( string )txtParameter.Value, txtParameter.ParamNames ), txtParameter.Font );
				// A null result, from a cancelled selection, leaves the edit control unchanged.
				if ( textInfo != null )
				{
					txtParameter.Value = textInfo.Text;
					txtParameter.ParamNames = textInfo.Paramnames;
				}
			}
		}

		/// <summary>
		/// Commits pending node changes whenever focus leaves this page.
		/// </summary>
		protected override void OnLeave( EventArgs e )
		{
			SaveData();

			base.OnLeave( e );
		}

		#region GridRefreshEvents
		private void CreateGridRefreshEvents()
		{
			chkActiveAtRuntime.CheckedChanged += new EventHandler( CheckBoxChanged );
			txtName.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtText.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtText.ParamNamesChanged += new EventHandler( ParamNamesChanged );
			txtComment.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtText.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtText_KeyUp );
		}

		private void DeleteGridRefreshEvents()
		{
			chkActiveAtRuntime.CheckedChanged -= new EventHandler( CheckBoxChanged );
			txtName.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtText.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtText.ParamNamesChanged -= new EventHandler( ParamNamesChanged );
			txtComment.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtText.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtText_KeyUp );
		}

		/// <summary>
		/// Finds the edited field by comparing the sender with each edit control. An edit refused
		/// by IsInputAllowed is undone by restoring e.PreviousValue instead of being written to the
		/// node.
		/// </summary>
		private void TextBoxChanged( object sender, ValueChangedEventArgs e )
		{
			EditControl edtCtrl = sender as EditControl;
			if ( edtCtrl != null )
			{
				if ( edtCtrl == txtName )
				{
					try
					{
						// If the data table rejects the new name with a ConstraintException, a
						// "definition exists" message is shown and the old name is restored.
						if ( Global.IsInputAllowed( PDBNamesHelper.Instance.LoggingSystem.Category.Name.ClipboardName, _categoryNode.Table, edtCtrl.Value, true ) )
							_categoryNode.Name = ( string )edtCtrl.Value;
						else
							edtCtrl.Value = ( string )e.PreviousValue;
					}
					catch ( System.Data.ConstraintException )
					{
						System.Windows.Forms.MessageBox.Show( GTH.MessageDefinitionExists( ( string )edtCtrl.Value ), GTH.MessageDefinitionExistsCaption );
						edtCtrl.Value = ( string )e.PreviousValue;
					}
				}
				else if ( edtCtrl == txtText )
				{
					// The text field is checked against the text clipboard name from the project's
					// communicator, not a fixed category name.
					if ( Global.IsInputAllowed( Global.GetTextClipBoardName( _categoryNode.Project.Communicator ), _categoryNode.Table, edtCtrl.Value, true ) )
						_categoryNode.LocalizedText = ( string )edtCtrl.Value;
					else
						edtCtrl.Value = ( string )e.PreviousValue;
				}
				else if ( edtCtrl == txtComment )
				{
					if ( Global.IsInputAllowed( PDBNamesHelper.Instance.LoggingSystem.Category.Comment.ClipboardName, _categoryNode.Table, edtCtrl.Value, true ) )
						_categoryNode.Comment = ( string )edtCtrl.Value;
					else
						edtCtrl.Value = ( string )e.PreviousValue;
				}


			}
		}

		/// <summary>
		/// Only param name changes from txtText reach the node.
		/// </summary>
		private void ParamNamesChanged( object sender, EventArgs e )
		{
			EditControl edtCtrl = sender as EditControl;
			if ( edtCtrl != null )
			{
				if ( edtCtrl == txtText )
				{
					_categoryNode.ParamNames = edtCtrl.ParamNames;
				}
			}
		}

		private void CheckBoxChanged( object sender, EventArgs e )
		{
			System.Windows.Forms.CheckBox edtCtrl = sender as System.Windows.Forms.CheckBox;
			if ( edtCtrl != null )
			{
				if ( edtCtrl == chkActiveAtRuntime )
					_categoryNode.ActiveAtRuntime = edtCtrl.Checked;
			}
		}

		/// <summary>
		/// Passes each key release in the text box, together with the node's name, text and param
		/// names, to Global.GoToText.
		/// </summary>
		private void TxtText_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			Global.GoToText( e, _categoryNode, _categoryNode.Name, _categoryNode.LocalizedText, _categoryNode.ParamNames );
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			// Runs after the container is disposed and only detaches events when disposing is
			// true; base.Dispose comes last.
			DisposeObjects( disposing );
			base.Dispose( disposing );
		}

		#region Vom Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnText = new System.Windows.Forms.Button();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.lblText = new System.Windows.Forms.Label();
			this.chkActiveAtRuntime = new System.Windows.Forms.CheckBox();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnText
			// 
			this.btnText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnText.Location = new System.Drawing.Point( 405, 25 );
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size( 22, 22 );
			this.btnText.TabIndex = 4;
			this.btnText.Tag = "NO";
			// 
			// txtText
			// 
			this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtText.LimitMax = 255D;
			this.txtText.Location = new System.Drawing.Point( 85, 26 );
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size( 318, 20 );
			this.txtText.TabIndex = 3;
			this.txtText.Text = "txtText";
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point( 1, 27 );
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size( 83, 16 );
			this.lblText.TabIndex = 2;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkActiveAtRuntime
			// 
			this.chkActiveAtRuntime.AutoSize = true;
			this.chkActiveAtRuntime.Checked = true;
			this.chkActiveAtRuntime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActiveAtRuntime.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActiveAtRuntime.Location = new System.Drawing.Point( 85, 76 );
			this.chkActiveAtRuntime.Name = "chkActiveAtRuntime";
			this.chkActiveAtRuntime.Size = new System.Drawing.Size( 181, 17 );
			this.chkActiveAtRuntime.TabIndex = 7;
			this.chkActiveAtRuntime.Text = "_Ordnungsnummer als Byteoffset";
			this.chkActiveAtRuntime.UseVisualStyleBackColor = true;
			// 
			// txtComment
			// 
			this.txtComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point( 85, 52 );
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size( 342, 20 );
			this.txtComment.TabIndex = 6;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point( 1, 53 );
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size( 83, 16 );
			this.lblComment.TabIndex = 5;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point( 85, 0 );
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size( 342, 20 );
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point( 1, 1 );
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size( 83, 16 );
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Category
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.btnText );
			this.Controls.Add( this.txtText );
			this.Controls.Add( this.txtName );
			this.Controls.Add( this.lblText );
			this.Controls.Add( this.lblName );
			this.Controls.Add( this.chkActiveAtRuntime );
			this.Controls.Add( this.lblComment );
			this.Controls.Add( this.txtComment );
			this.Name = "Category";
			this.Size = new System.Drawing.Size( 429, 93 );
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion
	}
}
