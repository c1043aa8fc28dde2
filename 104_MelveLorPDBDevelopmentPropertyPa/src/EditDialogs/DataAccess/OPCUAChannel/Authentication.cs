/*
 * Edits the user name and password of an OPC UA channel node on a property page. Assigning
 * DataSource binds the node, fills the two boxes from it, and derives the checkbox from whether
 * either value is present. Event handlers are wired only after that fill, so loading does not
 * count as an edit. Apply writes both values to the node. Leaving the page calls the node's
 * ApplyChanges. Unchecking the box sets both node values to null.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	public partial class Authentication : PropertyDialogBase, IPropertyDialog
	{
		/// <summary>
		/// Stays null when DataSource gets a non-node value; handlers are then left unsubscribed,
		/// so they never run against it.
		/// </summary>
		private OPCUAChannelNode _opc;
		/// <summary>
		/// Tag marker on the checkbox meaning the password box still shows a stored value, so the
		/// next edit should clear it.
		/// </summary>
		private const string CanClearPasswordTextBox = "CanClearPasswordTextBox";
		/// <summary>
		/// Assigned to PasswordChar to show the password text unmasked.
		/// </summary>
		private char NoPasswordChar = (char) 0;
		private char PasswordChar = '*';




		#region IPropertyDialog

		public Authentication()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region CreateEvents

			private void CreateEvents()
			{
			}
		#endregion CreateEvents

		#region DeleteEvents

			private void DeleteEvents()
			{
				DeleteGridRefreshEvents();
			}
		#endregion DeleteEvents

		#region DisposeObjects
			private void DisposeObjects(bool disposing)
			{
				if(disposing)
				{
					DeleteEvents();
				}
		}
		#endregion DisposeObjects

		#region Properties  
			public string Caption
			{
				get
				{
					return GetText("grpAuthentication");
				}
			}
			public object DataSource
			{
				set
				{
					_opc = value as OPCUAChannelNode;
					// Unsubscribing first keeps the value loads below from firing handlers. It
					// also stops a repeated assignment from subscribing twice, since removing an
					// absent handler does nothing.
					DeleteGridRefreshEvents();
					if(null == _opc)
						return;
					
					InitMe();

					btnApplySettings.Enabled = false;
					txtPasswordCrypt1.AllowSelectAll = true;
					txtPasswordCrypt1.PasswordChar = PasswordChar;
					
					txtLogInName.Value = CGlobal.GetStringValue(_opc.UserName);
					txtPasswordCrypt1.Value = CGlobal.GetStringValue(_opc.PasswordCrypt);
					// For example, a name of "op" with an empty password gives a checked box.
					chkUseAuthentication.Checked = !string.IsNullOrEmpty(txtLogInName.Text) || !string.IsNullOrEmpty(txtPasswordCrypt1.Text);
					// When the box is unchecked, this also nulls the node's UserName and Password.
					ControlLogInControls();
					if (chkUseAuthentication.Checked)
					{
						// Arms the one-time clearing of the stored password on the first edit in
						// either box.
						chkUseAuthentication.Tag = CanClearPasswordTextBox;						
					}

					CreateGridRefreshEvents();
				}
			}
		#endregion Properties

		#region SaveData
		public void SaveData()
		{
			if (null != _opc)
			{
				_opc.ApplyChanges();
			}
		}
		#endregion SaveData


		#endregion IPropertyDialog

		#region InitMe
		private void InitMe()
		{
		}//InitMe
		#endregion InitMe

		#region GetMyText
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		#endregion GetMyText

		#region OnLeave
		/// <summary>
		/// Leaving the page commits pending node changes through SaveData.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion OnLeave

		#region GridRefreshEvents

		private void CreateGridRefreshEvents()
		{

			txtLogInName.TextChanged += txtPasswordCrypt_TextChanged;
			txtPasswordCrypt1.TextChanged += txtPasswordCrypt_TextChanged;
			txtPasswordCrypt1.ValueChanged += TxtPasswordCrypt1_ValueChanged;
			txtPasswordCrypt1.GotFocus += TxtPasswordCrypt1_GotFocus;

			btnApplySettings.Click += btnApplySettings_Click;
			chkUseAuthentication.CheckedChanged += chkUseAuthentication_CheckedChanged;
		}

		private void TxtPasswordCrypt1_ValueChanged(object sender, ValueChangedEventArgs e)
		{
		}

		private void TxtPasswordCrypt1_GotFocus(object sender, EventArgs e)
		{
			// Selecting everything makes typing replace the stored text. Typing 'x' then leaves
			// "x", which the TextChanged handler keeps.
			txtPasswordCrypt1.SelectAll();
		}

		private void DeleteGridRefreshEvents()
		{
			txtLogInName.TextChanged -= txtPasswordCrypt_TextChanged;
			txtPasswordCrypt1.TextChanged -= txtPasswordCrypt_TextChanged;
			txtPasswordCrypt1.ValueChanged -= TxtPasswordCrypt1_ValueChanged;
			txtPasswordCrypt1.GotFocus -= TxtPasswordCrypt1_GotFocus;

			btnApplySettings.Click -= btnApplySettings_Click;
			chkUseAuthentication.CheckedChanged -= chkUseAuthentication_CheckedChanged;
		}

		#endregion GridRefreshEvents

		#region ControlHandler
		
		
		private void txtPasswordCrypt_TextChanged(object sender, EventArgs e)
		{
			// Runs once per arming, because the tag is reset straight away. This handler serves
			// both text boxes, so editing the name also triggers it.
			if (chkUseAuthentication.Tag != null && chkUseAuthentication.Tag.ToString() == CanClearPasswordTextBox)
			{
				chkUseAuthentication.Tag = null;
				
				if (!String.IsNullOrEmpty(txtPasswordCrypt1.Text))
				{
					// Detached while the box is reset so that setting Text here does not re-enter
					// this handler.
					txtPasswordCrypt1.TextChanged -= txtPasswordCrypt_TextChanged;
					txtPasswordCrypt1.PasswordChar = NoPasswordChar;
					// A single character is treated as freshly typed and kept. For example, typing
					// 'x' into an unselected "abc" gives "abcx", which is four characters, so it
					// is wiped.
					if(txtPasswordCrypt1.Text.Length > 1)
					{
						txtPasswordCrypt1.Value ="";
						txtPasswordCrypt1.Text ="";
					}
					txtPasswordCrypt1.TextChanged += txtPasswordCrypt_TextChanged;
				}
			}

			btnApplySettings.Enabled = IsApplyButtonEnabled();
		}

		private void chkUseAuthentication_CheckedChanged(object sender, EventArgs e)
		{
			ControlLogInControls();
			btnApplySettings.Enabled = IsApplyButtonEnabled();

			if (chkUseAuthentication.Enabled)
			{
				txtPasswordCrypt1.PasswordChar = NoPasswordChar;
			}
		}

		private void btnApplySettings_Click(object sender, EventArgs e)
		{
			ApplyChanges();
		}

		#endregion ControlHandler

		#region ApplyChanges

		private void ApplyChanges()
		{
			if (btnApplySettings.Enabled)
			{
				// Writes Password, while the boxes are loaded from PasswordCrypt.
				_opc.UserName = CGlobal.GetStringValue(txtLogInName.Value);
				_opc.Password = CGlobal.GetStringValue(txtPasswordCrypt1.Value);
				// Re-arms clearing and masks the box again, so the just-applied value behaves like
				// a stored one.
				chkUseAuthentication.Tag = CanClearPasswordTextBox;
				txtPasswordCrypt1.PasswordChar = PasswordChar;
				btnApplySettings.Enabled = false;
			}
		}
		#endregion ApplyChanges

		#region ControlLogInControls
		private void ControlLogInControls()
		{
			txtLogInName.ReadOnly = !chkUseAuthentication.Checked;
			txtPasswordCrypt1.ReadOnly = !chkUseAuthentication.Checked;

			if (!chkUseAuthentication.Checked)
			{
				// The boxes are then refilled from the node, so they show whatever the node
				// reports after clearing.
				_opc.UserName = null;
				_opc.Password = null;
				txtLogInName.Value = CGlobal.GetStringValue(_opc.UserName);
				txtPasswordCrypt1.Value = CGlobal.GetStringValue(_opc.PasswordCrypt);
			}
		}

		private bool IsApplyButtonEnabled()
		{
			// Apply is offered only when both the name and the password are non-empty.
			return string.IsNullOrEmpty(txtLogInName.Text) || string.IsNullOrEmpty(txtPasswordCrypt1.Text) ? false : true;
			
		}
		
		#endregion ControlLogInControls
		
		#region Dispose(bool disposing)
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
			base.Dispose( disposing );
		}
		#endregion Dispose(bool disposing)	
	}
}
