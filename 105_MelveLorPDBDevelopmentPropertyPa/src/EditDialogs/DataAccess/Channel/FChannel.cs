/*
 * A modal dialog that creates a new channel through an embedded Common channel-editing control.
 * The caller sets DefaultChannelName and ProjectInfo, and these are passed on to that control.
 * After the dialog closes, the caller reads ChannelInformation. It is filled on OK and set to null
 * on Cancel.
 */
using System.Windows.Forms;
using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Channel
{
	/// <summary>
	/// neuen Channel anlegen
	/// </summary>
public class FChannel : Form
	{
		#region private Fields
		/// <summary>
		/// Resource name passed to GTH.LoadDialogTexts in the constructor to supply the dialog's
		/// texts.
		/// </summary>
		private const string mcsResourceName = "EditDialogs.DataAccess.Channel.FChannel.Texts";
        private MelveLor.Development.ChannelInfo m_ChannelInformation;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;

		private Common newchannel;
		#endregion

		#region constructor
		/// <summary>
		/// Konstruktor
		/// </summary>
		public FChannel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			GTH.LoadDialogTexts(mcsResourceName, this, true);

			CreateEvents();
		}
		#endregion

		#region private methods
		#region CreateEvents/DeleteEvents
		/// <summary>
		/// Ereignishandler für Controlevents anbinden
		/// </summary>
		private void CreateEvents()
		{
			btnOk.Click +=new System.EventHandler(btnOk_Click);
			btnCancel.Click +=new System.EventHandler(btnCancel_Click);
		}

		/// <summary>
		/// Ereignishandler für Controlevents lösen
		/// </summary>
		private void DeleteEvents()
		{
			btnOk.Click -=new System.EventHandler(btnOk_Click);
			btnCancel.Click -=new System.EventHandler(btnCancel_Click);
		}
		#endregion
		#endregion
		#region public properties
        public  MelveLor.Development.ChannelInfo ChannelInformation
		{
			get
			{
				// Null until OK yields a channel, and also null after Cancel.
				return m_ChannelInformation;
			}
		}

		public string DefaultChannelName
		{
			set
			{
				newchannel.DefaultChannelName = value;
			}
		}

		public IDevelopmentProjectInfo ProjectInfo
		{
			set
			{
				newchannel.ProjectInfo=value;
			}
		}
		#endregion


		#region event handling
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult is Cancel, so the form closes after this handler clears
			// the result.
			m_ChannelInformation = null;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// btnOk has no DialogResult of its own. When the embedded control returns null, the
			// dialog stays open so the user can correct the input.
			m_ChannelInformation = newchannel.ChannelInformation;
			
			if (m_ChannelInformation != null)
			{
				DialogResult = DialogResult.OK;
			}
		}
		#endregion
		/// <summary>
		/// Bereinigen aller verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.newchannel = new MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Channel.Common();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.newchannel)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.newchannel);
			this.groupBox2.Location = new System.Drawing.Point(6, 2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(566, 261);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// newchannel
			// 
			this.newchannel.Location = new System.Drawing.Point(3, 9);
			this.newchannel.Name = "newchannel";
			this.newchannel.Size = new System.Drawing.Size(558, 247);
			this.newchannel.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnOk);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnHelp);
			this.panel1.Location = new System.Drawing.Point(386, 268);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(186, 27);
			this.panel1.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(1, 1);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(89, 25);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "_OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(96, 1);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(89, 25);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "_Cancel";
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(196, 1);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(89, 25);
			this.btnHelp.TabIndex = 18;
			this.btnHelp.Text = "_Hilfe";
			// 
			// FChannel
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(578, 300);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FChannel";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.newchannel)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
