/*
 * Edits one logging event row in a WinForms property page, in the same way as the category page.
 * Assigning DataSource loads the row's name, comment, active flag, log text and param names, then
 * attaches handlers that validate each edit. A valid edit goes into the row and a refused one is
 * reverted. SaveData and OnLeave commit the row through ApplyChanges, and Dispose removes the
 * button and change subscriptions.
 */
using System;

using MelveLor.Development;
using MelveLor.Development.EditControl;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Logging
{
	public class Event : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Set by DataSource; stays null when the assigned object is not an EventDataRowObject, and
		/// then no change handlers are attached.
		/// </summary>
		EventDataRowObject _event = null;
		#region Control Definitionen
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkActiveAtRuntime;
		private EditControl txtComment;
		private System.Windows.Forms.Label lblComment;
		private EditControl txtName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnLogText;
		private EditControl txtLogText;
		private System.Windows.Forms.Label lblLogText;
		#endregion
		#region Konstruktoren

		public Event()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			CreateEvents();
			// Replaces the designer's Tag value "NO" with txtLogText; running it before
			// InitializeComponent would let the designer code overwrite it.
			InitTagProperties();
		}

		private void CreateEvents()
		{
			this.btnLogText.Click += new System.EventHandler( this.SelectText );
		}

		/// <summary>
		/// Also detaches the grid refresh handlers; this works even if they were never attached.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnLogText.Click -= new System.EventHandler( this.SelectText );

			DeleteGridRefreshEvents();
		}

		private void DisposeObjects( bool disposing )
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}
		#endregion
		/// <summary>
		/// "LogText" disables both the picker button and the log text box; unrecognized names do
		/// nothing.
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
					case "LogText":
						this.btnLogText.Enabled = false;
						this.txtLogText.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Hides controls by the same names as SetControlsDisabled.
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
					case "LogText":
						this.btnLogText.Visible = false;
						this.txtLogText.Visible = false;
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
				_event = value as EventDataRowObject;
				// Detaching first keeps the control assignments below from reaching the handlers,
				// and ensures at most one subscription per load.
				DeleteGridRefreshEvents();
				if ( _event != null )
				{
					txtName.Value = CGlobal.GetStringValue( _event.Name );
					// A name that the configuration lists as a system name becomes read-only.
					txtName.ReadOnly = IsSystemName( _event.Name );
					txtComment.Value = CGlobal.GetStringValue( _event.Comment );
					chkActiveAtRuntime.Checked = _event.ActiveAtRuntime;

					txtLogText.Value = CGlobal.GetStringValue( _event.LocalizedText );
					txtLogText.ParamNames = CGlobal.GetStringValue( _event.ParamNames );

					CreateGridRefreshEvents();
				}
			}
		}
		public void SaveData()
		{
			if ( _event != null )
				_event.ApplyChanges();
		}

		#endregion

		private void InitMe()
		{
		}

		private void InitTagProperties()
		{
			this.btnLogText.Tag = this.txtLogText;
		}

		private string GetMyText( string name )
		{
			return base.GetText( name );
		}

		/// <summary>
		/// True only when a configuration exists and its "Name" entry both has system names and
		/// contains this name; it assumes _event is non-null, which DataSource guarantees.
		/// </summary>
		private bool IsSystemName( string name )
		{
			bool RetVal = false;
			if ( _event.Configuration != null &&
				 _event.Configuration["Name"].HasSystemNames &&
				 _event.Configuration["Name"].IsSystemName( name ) )
			{
				RetVal = true;
			}
			return RetVal;
		}

		private void SelectText( object sender, System.EventArgs e )
		{
			System.Windows.Forms.Button button = ( System.Windows.Forms.Button )sender;
			// Skips the picker when the Tag is missing; otherwise the Tag holds txtLogText.
			if ( button != null && button.Tag != null )
			{
				EditControl txtParameter = ( EditControl )button.Tag;
				CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText( _event.Project.Communicator, new CommonDialogs.LocalizedTextInfo( ( string )txtParameter.Value, txtParameter.ParamNames ), txtParameter.Font );
				// A cancelled picker returns null and the control keeps its text and param names.
				if ( textInfo != null )
				{
					txtParameter.Value = textInfo.Text;
					txtParameter.ParamNames = textInfo.Paramnames;
				}
			}
		}

		/// <summary>
		/// Leaving the page commits the row, so edits do not need a separate save step.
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
			txtLogText.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtLogText.ParamNamesChanged += new EventHandler( ParamNamesChanged );
			txtComment.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			txtLogText.KeyUp += new System.Windows.Forms.KeyEventHandler( this.TxtLogText_KeyUp );
		}

		private void DeleteGridRefreshEvents()
		{
			chkActiveAtRuntime.CheckedChanged -= new EventHandler( CheckBoxChanged );
			txtName.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtLogText.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtLogText.ParamNamesChanged -= new EventHandler( ParamNamesChanged );
			txtComment.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			txtLogText.KeyUp -= new System.Windows.Forms.KeyEventHandler( this.TxtLogText_KeyUp );
		}

		/// <summary>
		/// Matches the sender against each edit control and validates the new value with the
		/// event's own clipboard names. A refused value is replaced by e.PreviousValue.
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
						// A ConstraintException raised when the table refuses the new name shows
						// the "definition exists" message and restores the previous name.
						if ( Global.IsInputAllowed( PDBNamesHelper.Instance.LoggingSystem.Event.Name.ClipboardName, _event.Table, edtCtrl.Value, true ) )
							_event.Name = ( string )edtCtrl.Value;
						else
							edtCtrl.Value = ( string )e.PreviousValue;
					}
					catch ( System.Data.ConstraintException )
					{
						System.Windows.Forms.MessageBox.Show( GTH.MessageDefinitionExists( ( string )edtCtrl.Value ), GTH.MessageDefinitionExistsCaption );
						edtCtrl.Value = ( string )e.PreviousValue;
					}
				}
				else if ( edtCtrl == txtLogText )
				{
					// Log text is validated against the communicator's text clipboard name rather
					// than an event-specific one.
					if ( Global.IsInputAllowed( Global.GetTextClipBoardName( _event.Project.Communicator ), _event.Table, edtCtrl.Value, true ) )
						_event.LocalizedText = ( string )edtCtrl.Value;
					else
						edtCtrl.Value = ( string )e.PreviousValue;
				}
				else if ( edtCtrl == txtComment )
				{
					if ( Global.IsInputAllowed( PDBNamesHelper.Instance.LoggingSystem.Event.Comment.ClipboardName, _event.Table, edtCtrl.Value, true ) )
						_event.Comment = ( string )edtCtrl.Value;
					else
						edtCtrl.Value = ( string )e.PreviousValue;
				}


			}
		}

		private void ParamNamesChanged( object sender, EventArgs e )
		{
			EditControl edtCtrl = sender as EditControl;
			if ( edtCtrl != null )
			{
				if ( edtCtrl == txtLogText )
				{
					_event.ParamNames = edtCtrl.ParamNames;
				}
			}
		}

		private void CheckBoxChanged( object sender, EventArgs e )
		{
			System.Windows.Forms.CheckBox edtCtrl = sender as System.Windows.Forms.CheckBox;
			if ( edtCtrl != null )
			{
				if ( edtCtrl == chkActiveAtRuntime )
					_event.ActiveAtRuntime = edtCtrl.Checked;
			}
		}

		/// <summary>
		/// Forwards each key release in the log text box to Global.GoToText with the row's name,
		/// text and param names.
		/// </summary>
		private void TxtLogText_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			Global.GoToText( e, _event, _event.Name, _event.LocalizedText, _event.ParamNames );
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
			// Detaches events only when disposing is true, after the component container is
			// disposed and before base.Dispose.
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
			this.btnLogText = new System.Windows.Forms.Button();
			this.txtLogText = new MelveLor.Development.EditControl.EditControl();
			this.lblLogText = new System.Windows.Forms.Label();
			this.chkActiveAtRuntime = new System.Windows.Forms.CheckBox();
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.lblComment = new System.Windows.Forms.Label();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.lblName = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtLogText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// btnLogText
			// 
			this.btnLogText.Image = global::MelveLor.PDB.Development.PropertyPages.Gifs.Find;
			this.btnLogText.Location = new System.Drawing.Point( 429, 25 );
			this.btnLogText.Name = "btnLogText";
			this.btnLogText.Size = new System.Drawing.Size( 22, 21 );
			this.btnLogText.TabIndex = 4;
			this.btnLogText.Tag = "NO";
			// 
			// txtLogText
			// 
			this.txtLogText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtLogText.LimitMax = 255D;
			this.txtLogText.Location = new System.Drawing.Point( 85, 25 );
			this.txtLogText.Name = "txtLogText";
			this.txtLogText.Size = new System.Drawing.Size( 342, 20 );
			this.txtLogText.TabIndex = 3;
			this.txtLogText.Text = "txtLogText";
			// 
			// lblLogText
			// 
			this.lblLogText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLogText.Location = new System.Drawing.Point( 1, 26 );
			this.lblLogText.Name = "lblLogText";
			this.lblLogText.Size = new System.Drawing.Size( 83, 16 );
			this.lblLogText.TabIndex = 2;
			this.lblLogText.Text = "_Logging Text";
			this.lblLogText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkActiveAtRuntime
			// 
			this.chkActiveAtRuntime.AutoSize = true;
			this.chkActiveAtRuntime.Checked = true;
			this.chkActiveAtRuntime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActiveAtRuntime.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActiveAtRuntime.Location = new System.Drawing.Point( 85, 74 );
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
			this.txtComment.Location = new System.Drawing.Point( 85, 50 );
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size( 342, 20 );
			this.txtComment.TabIndex = 6;
			this.txtComment.Text = "txtComment";
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point( 1, 51 );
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
			this.lblName.Location = new System.Drawing.Point( 1, 2 );
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size( 83, 16 );
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Event
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.btnLogText );
			this.Controls.Add( this.txtLogText );
			this.Controls.Add( this.lblLogText );
			this.Controls.Add( this.lblName );
			this.Controls.Add( this.txtName );
			this.Controls.Add( this.lblComment );
			this.Controls.Add( this.txtComment );
			this.Controls.Add( this.chkActiveAtRuntime );
			this.Name = "Event";
			this.Size = new System.Drawing.Size( 452, 90 );
			((System.ComponentModel.ISupportInitialize)(this.txtLogText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion
	}
}
