/*
 * Provides a WinForms page for editing the general properties of an alarm group node: its name,
 * localized text with parameter names, comment, enabled flag and icon. Setting DataSource detaches
 * the change handlers, fills the controls from the node and then reattaches the handlers, so
 * loading values never writes back into the node. After that, each edit is checked and written
 * straight to the node, and a rejected value is reset to the previous one. Buttons find the
 * control they act on through their Tag. Leaving the page commits the node through SaveData.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Alarm.Groups
{
	/// <summary>
	/// Stellt den Dialog bereit, um die allgemeinen Eigenschaften einer Alarmgruppe zu definieren.
	/// </summary>
	public class Common : PropertyDialogBase, IPropertyDialog
	{
		#region MemberVariablen

		/// <summary>
		/// The node being edited, set by DataSource; it stays null when the data source is not an
		/// AlarmGroupNode, and the value-change handlers are attached only while it is non-null.
		/// </summary>
		private AlarmGroupNode _alarmGroupNode;

		private System.ComponentModel.IContainer components;

		private EditControl txtName;
		private EditControl txtText;
		private EditControl txtComment;
		private CheckBox chkEnabled;
		private Button btnSymbolSearch;
		private Button btnDeleteSymbol;
		private Button btnText;
		private PictureBox picSymbol;

		private Label lblText;
		private Label lblComment;
		private Label lblSymbol;
		private Label lblName;

		#endregion

		#region Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Common"/> class.
		/// </summary>
		public Common()
		{
			// The order matters: the designer sets every button Tag to "NO", so InitTagProperties
			// must run afterwards or the click handlers' casts to PictureBox and EditControl would
			// fail.
			InitializeComponent();

			CreateEvents();

			InitTagProperties();
		}
		#endregion

		#region Disposer

		/// <summary>
		/// Detaches the button handlers and the value-change handlers when disposing is true.
		/// </summary>
		private void DisposeObjects( bool disposing )
		{
			if ( disposing )
			{
				DeleteEvents();
			}
		}

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Vom Komponenten-Designer generierter Code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( Common ) );
			this.txtName = new EditControl();
			this.txtText = new EditControl();
			this.txtComment = new EditControl();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.btnSymbolSearch = new System.Windows.Forms.Button();
			this.btnDeleteSymbol = new System.Windows.Forms.Button();
			this.btnText = new System.Windows.Forms.Button();
			this.picSymbol = new System.Windows.Forms.PictureBox();
			this.lblText = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtName ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtText ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtComment ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSymbol ) ).BeginInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this ) ).BeginInit();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point( 79, 0 );
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size( 331, 20 );
			this.txtName.TabIndex = 1;
			// 
			// txtText
			// 
			this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtText.LimitMax = 255D;
			this.txtText.Location = new System.Drawing.Point( 79, 24 );
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size( 331, 20 );
			this.txtText.TabIndex = 3;
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point( 79, 49 );
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size( 331, 20 );
			this.txtComment.TabIndex = 6;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point( 79, 106 );
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size( 102, 17 );
			this.chkEnabled.TabIndex = 10;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// btnSymbolSearch
			// 
			this.btnSymbolSearch.Image = ( ( System.Drawing.Image ) ( resources.GetObject( "btnSymbolSearch.Image" ) ) );
			this.btnSymbolSearch.Location = new System.Drawing.Point( 104, 77 );
			this.btnSymbolSearch.Name = "btnSymbolSearch";
			this.btnSymbolSearch.Size = new System.Drawing.Size( 22, 21 );
			this.btnSymbolSearch.TabIndex = 8;
			this.btnSymbolSearch.Tag = "NO";
			// 
			// btnDeleteSymbol
			// 
			this.btnDeleteSymbol.Image = Gifs.Delete;
			this.btnDeleteSymbol.Location = new System.Drawing.Point( 130, 77 );
			this.btnDeleteSymbol.Name = "btnDeleteSymbol";
			this.btnDeleteSymbol.Size = new System.Drawing.Size( 22, 21 );
			this.btnDeleteSymbol.TabIndex = 9;
			this.btnDeleteSymbol.Tag = "NO";
			// 
			// btnText
			// 
			this.btnText.Image = ( ( System.Drawing.Image ) ( resources.GetObject( "btnText.Image" ) ) );
			this.btnText.Location = new System.Drawing.Point( 413, 24 );
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size( 22, 21 );
			this.btnText.TabIndex = 4;
			this.btnText.Tag = "NO";
			// 
			// picSymbol
			// 
			this.picSymbol.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picSymbol.Location = new System.Drawing.Point( 79, 78 );
			this.picSymbol.Name = "picSymbol";
			this.picSymbol.Size = new System.Drawing.Size( 20, 19 );
			this.picSymbol.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picSymbol.TabIndex = 54;
			this.picSymbol.TabStop = false;
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point( 1, 26 );
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size( 77, 16 );
			this.lblText.TabIndex = 2;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point( 1, 49 );
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size( 77, 16 );
			this.lblComment.TabIndex = 5;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblSymbol
			// 
			this.lblSymbol.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSymbol.Location = new System.Drawing.Point( 1, 79 );
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.Size = new System.Drawing.Size( 78, 16 );
			this.lblSymbol.TabIndex = 7;
			this.lblSymbol.Text = "_Symbol";
			this.lblSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point( 1, 1 );
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size( 77, 16 );
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.chkEnabled );
			this.Controls.Add( this.btnSymbolSearch );
			this.Controls.Add( this.btnDeleteSymbol );
			this.Controls.Add( this.btnText );
			this.Controls.Add( this.picSymbol );
			this.Controls.Add( this.txtText );
			this.Controls.Add( this.lblText );
			this.Controls.Add( this.txtComment );
			this.Controls.Add( this.lblComment );
			this.Controls.Add( this.lblSymbol );
			this.Controls.Add( this.txtName );
			this.Controls.Add( this.lblName );
			this.Name = "Common";
			this.Size = new System.Drawing.Size( 436, 122 );
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtName ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtText ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.txtComment ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this.picSymbol ) ).EndInit();
			( ( System.ComponentModel.ISupportInitialize ) ( this ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion

		#region Eventhandling 
		/// <summary>
		/// The button handlers stay attached for the control's lifetime, unlike the value-change
		/// handlers, which follow the data source.
		/// </summary>
		private void CreateEvents()
		{
			this.btnSymbolSearch.Click += new System.EventHandler( btnSymbolSearch_Click );
			this.btnDeleteSymbol.Click += new System.EventHandler( btnDeleteSymbol_Click );
			this.btnText.Click += new System.EventHandler( SelectText );
		}

		/// <summary>
		/// Removing with new delegate instances works because delegates compare equal when their
		/// target and method match.
		/// </summary>
		private void DeleteEvents()
		{
			this.btnSymbolSearch.Click -= new System.EventHandler( btnSymbolSearch_Click );
			this.btnDeleteSymbol.Click -= new System.EventHandler( btnDeleteSymbol_Click );
			this.btnText.Click -= new System.EventHandler( SelectText );

			DeleteGridRefreshEvents();
		}

		/// <summary>
		/// Names not in the switch are ignored, and labels are left unchanged; for example
		/// {"Text","Symbol"} disables txtText and picSymbol only.
		/// </summary>
		internal void SetControlsDisabled( string[] disableControls )
		{
			foreach ( string s in disableControls )
			{
				switch ( s )
				{
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "Text":
						this.txtText.Enabled = false;
						break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "Symbol":
						this.picSymbol.Enabled = false;
						break;
					case "Enabled":
						this.chkEnabled.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Same name set as SetControlsDisabled; for example {"Name","Enabled"} hides txtName and
		/// chkEnabled while lblName stays visible.
		/// </summary>
		internal void SetControlsInvisible( string[] InvisibleControls )
		{
			foreach ( string s in InvisibleControls )
			{
				switch ( s )
				{
					case "Name":
						this.txtName.Visible = false;
						break;
					case "Text":
						this.txtText.Visible = false;
						break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "Symbol":
						this.picSymbol.Visible = false;
						break;
					case "Enabled":
						this.chkEnabled.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region IPropertyDialog Members
		///<summary>
		///Holt den Text für den Dialog
		///</summary>
		public string Caption
		{
			get
			{
				return GetMyText( @"grpStandard" );
			}
		}

		///<summary>
		///Setzt das Objekt, auf dessen Daten der Dialog agieren soll
		///</summary>
		public object DataSource
		{
			set
			{
				// Any other object, or null, leaves the field null and the controls keep their old
				// values with no value-change handlers attached.
				_alarmGroupNode = value as AlarmGroupNode;
				// Detaching first keeps the assignments below from running TextBoxChanged against
				// the node, and stops handlers from being added twice when DataSource is set
				// repeatedly.
				DeleteGridRefreshEvents();
				if ( _alarmGroupNode != null )
				{
					InitMe();

					this.txtName.Value = CGlobal.GetStringValue( _alarmGroupNode.Name );
					this.txtText.Value = CGlobal.GetStringValue( _alarmGroupNode.LocalizedText );
					this.txtText.ParamNames = CGlobal.GetStringValue( _alarmGroupNode.ParamNames );
					this.txtComment.Value = CGlobal.GetStringValue( _alarmGroupNode.Comment );

					this.chkEnabled.Checked = _alarmGroupNode.Enabled;

					// Converts the stored icon bytes into the picture box image.
					SetAcknowledgeImage( this.picSymbol, _alarmGroupNode.Icon, null );

					// Reattached only after every control holds the node's values.
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Übernimmt die manuell eingegebenen Daten
		/// </summary>
		public void SaveData()
		{
			// Individual fields were already written by the change handlers; this only calls
			// ApplyChanges on the node.
			if ( _alarmGroupNode != null )
			{
				_alarmGroupNode.ApplyChanges();
			}
		}

		#endregion

		#region Methoden

		private void InitTagProperties()
		{
			// Each click handler reads its target from the sender's Tag, and both symbol buttons
			// share picSymbol.
			this.btnText.Tag = this.txtText;

			this.btnSymbolSearch.Tag = this.picSymbol;
			this.btnDeleteSymbol.Tag = this.picSymbol;
		}

		private void InitMe()
		{
		}

		/// <summary>
		/// liest einen Text aus der Resource-Datei aus.
		/// </summary>
		/// <param name="name">Name im Format Form.Controlname</param>
		/// <returns>der auszulesende Text als String</returns>
		private string GetMyText( string name )
		{
			return GetText( name );
		}

		/// <summary>
		/// Prefers the picture box image, then the default image, otherwise returns null; both
		/// casts assume a Bitmap.
		/// </summary>
		private Bitmap GetBitmapImage( PictureBox pic, System.Drawing.Image defaultimage )
		{
			if ( pic.Image != null )
			{
				return ( Bitmap ) pic.Image;
			}

			if ( defaultimage != null )
			{
				return ( Bitmap ) defaultimage;
			}

			return null;
		}

		/// <summary>
		/// Sets the image only when a picture box is given.
		/// </summary>
		private void SetAcknowledgeImage( PictureBox pic, byte[] byteArray, string defaultimagename )
		{
			if ( pic != null )
			{
				pic.Image = CEditDialogs.GetSpecialImageFromByteArray( byteArray );
			}
		}

		/// <summary>
		/// Only picSymbol maps to a node field; any other picture box is ignored.
		/// </summary>
		private void SymbolHasChanged( PictureBox picturebox, byte[] byteArray )
		{
			if ( picturebox == this.picSymbol )
			{
				_alarmGroupNode.Icon = byteArray;
			}
		}
		#endregion

		#region Eventhandler

		private void btnSymbolSearch_Click( object sender, System.EventArgs e )
		{
			// A null result means nothing was chosen, so the picture and the node stay unchanged.
			byte[] byteArray = CEditDialogs.ShowSpecialByteArrayDialog();
			if ( byteArray != null )
			{
				Button button = ( Button ) sender;
				if ( button != null && button.Tag != null )
				{
					PictureBox pic = ( PictureBox ) button.Tag;
					pic.Image = CEditDialogs.GetSpecialImageFromByteArray( byteArray );

					SymbolHasChanged( pic, byteArray );
				}
			}
		}

		private void btnDeleteSymbol_Click( object sender, System.EventArgs e )
		{
			Button button = ( Button ) sender;
			if ( button != null && button.Tag != null )
			{
				PictureBox pic = ( PictureBox ) button.Tag;
				// Clears both the image and the picture box Tag, then writes a null icon to the
				// node.
				pic.Image = null;
				pic.Tag = null;

				SymbolHasChanged( pic, null );
			}
		}

		private void SelectText( object sender, System.EventArgs e )
		{
			Button button = ( Button ) sender;
			if ( button != null && button.Tag != null )
			{
				EditControl edit = ( EditControl ) button.Tag;

				string paramnames = edit.ParamNames;
				// The dialog starts from the control's current value and parameter names; a null
				// result leaves the control unchanged. Assigning Value then goes through
				// TextBoxChanged if the handlers are attached.
				var info = CommonDialogs.SelectLocalizedText( _alarmGroupNode.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)edit.Value, paramnames), edit.Font );
				if (info != null )
				{
					edit.Value = info.Text;
					edit.ParamNames = info.Paramnames;
				}
			}
		}

		protected override void OnLeave( EventArgs e )
		{
			// Commits the node before the base class raises Leave.
			SaveData();
			base.OnLeave( e );
		}

		#endregion

		#region Eventhandling 
		private void CreateGridRefreshEvents()
		{
			this.txtName.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			this.txtText.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );
			this.txtText.ParamNamesChanged += new EventHandler( ParamNamesChanged );
			this.txtComment.ValueChanged += new ValueChangedEventHandler( TextBoxChanged );

			this.chkEnabled.CheckedChanged += new System.EventHandler( CheckBoxChanged );

			this.txtText.KeyUp += new KeyEventHandler( TxtText_KeyUp );
		}

		private void DeleteGridRefreshEvents()
		{
			this.txtName.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			this.txtText.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );
			this.txtText.ParamNamesChanged -= new EventHandler( ParamNamesChanged );
			this.txtComment.ValueChanged -= new ValueChangedEventHandler( TextBoxChanged );

			this.chkEnabled.CheckedChanged -= new System.EventHandler( CheckBoxChanged );

			this.txtText.KeyUp -= new KeyEventHandler( TxtText_KeyUp );
		}

		private void CheckBoxChanged( object sender, System.EventArgs e )
		{
			CheckBox chk = sender as CheckBox;
			if ( chk != null )
			{
				if ( chk == this.chkEnabled )
				{
					_alarmGroupNode.Enabled = chk.Checked;
				}
			}
		}

		private void ParamNamesChanged(object sender, EventArgs e)
		{
			var txtControl = sender as EditControl;
			if(txtControl != null)
			{
				if (txtControl == this.txtText)
				{
					_alarmGroupNode.ParamNames = txtControl.ParamNames;
				}
			}
		}

		private void TextBoxChanged( object sender, ValueChangedEventArgs e )
		{
			EditControl txt = sender as EditControl;
			if ( txt != null )
			{
				if ( txt == this.txtName )
				{
					try
					{
						// A value accepted by IsInputAllowed, which is given the field's clipboard
						// name, the node's table and the value, is written to the node; otherwise
						// the control is reset to e.PreviousValue.
						if ( Global.IsInputAllowed( PDBNamesHelper.Instance.AlarmSystem.Group.Name.ClipboardName, _alarmGroupNode.Table, txt.Value, true ) )
						{
							_alarmGroupNode.Name = ( string ) txt.Value;
						}
						else
						{
							txt.Value = ( string ) e.PreviousValue;
						}
					}
					catch ( ConstraintException )
					{
						// A ConstraintException while the name is set shows a message and restores
						// the previous name. Any other exception is caught with nothing done, so
						// the control keeps the typed value and the node is not updated.
						System.Windows.Forms.MessageBox.Show( GTH.MessageDefinitionExists( ( string ) txt.Value ), GTH.MessageDefinitionExistsCaption );
						txt.Value = ( string ) e.PreviousValue;
					}
					catch ( System.Exception )
					{
					}
				}
				else if ( txt == this.txtText )
				{
					// The text field gets its clipboard name from the project's communicator
					// instead of a fixed helper entry.
					if ( Global.IsInputAllowed( Global.GetTextClipBoardName( _alarmGroupNode.Project.Communicator ), _alarmGroupNode.Table, txt.Value, true ) )
					{
						_alarmGroupNode.LocalizedText = ( string ) txt.Value;
					}
					else
					{
						txt.Value = ( string ) e.PreviousValue;
					}
				}
				else if ( txt == this.txtComment )
				{
					if ( Global.IsInputAllowed( PDBNamesHelper.Instance.AlarmSystem.Group.Comment.ClipboardName, _alarmGroupNode.Table, txt.Value, true ) )
					{
						_alarmGroupNode.Comment = ( string ) txt.Value;
					}
					else
					{
						txt.Value = ( string ) e.PreviousValue;
					}
				}
			}
		}

		private void TxtText_KeyUp( object sender, KeyEventArgs e )
		{
			// Passes the key event, the node and its name, text and parameter names to
			// Global.GoToText.
			Global.GoToText( e, _alarmGroupNode, _alarmGroupNode.Name, _alarmGroupNode.LocalizedText, _alarmGroupNode.ParamNames );
		}
		#endregion
	}
}
