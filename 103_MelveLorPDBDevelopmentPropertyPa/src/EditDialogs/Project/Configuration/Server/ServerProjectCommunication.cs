/*
 * Binds a server project configuration node to a WinForms panel for its communication settings:
 * connection and call timeouts, the reconnect count after an error, and the connection attempts at
 * start. Assigning DataSource fills the controls from the node, and only then attaches the
 * value-change handlers that write each edit straight back into the node. The checkbox handlers,
 * attached in the constructor, switch the numeric fields on or off and give them fixed values,
 * such as -1 for the "unlimited" boxes. Those values then reach the node through the same
 * write-back path. SaveData runs the node's ApplyChanges and is also called when the panel loses
 * focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;

using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
	/// <summary>
	/// Server-Project: Download Komunikationsdaten
	/// </summary>
	/// 
	public class ServerProjectCommunication : MelveLor.Development.PropertyDialogBase , MelveLor.Development.IPropertyDialog
	{

		/// <summary>
		/// Node currently being edited; it is null until DataSource receives a
		/// ServerProjectConfigurationNode, and every write-back and save goes to it.
		/// </summary>
		private ServerProjectConfigurationNode _client;

		private System.ComponentModel.IContainer components = null;
		private MelveLor.Development.EditControl.EditControl numMaxReconnect;
		private MelveLor.Development.EditControl.EditControl numConnectionTimeout;
		private MelveLor.Development.EditControl.EditControl numRPCTimeOut;
		private System.Windows.Forms.CheckBox chkMaxReconnect;
		private MelveLor.Development.Seperator sepTimeOutWatch;
		private System.Windows.Forms.Label lblMaxReconnect;
		private System.Windows.Forms.CheckBox chkTimeOutWatch;
		private System.Windows.Forms.Label lblConnectionTimeout;
		private System.Windows.Forms.Label lblRPCTimeOutUnit;
		private System.Windows.Forms.Label lblConnectionTimeoutUnit;
		private System.Windows.Forms.Label lblRPCTimeOut;
		private System.Windows.Forms.CheckBox chkCountAttemptByReconnectOnStart;
		private MelveLor.Development.EditControl.EditControl numCountAttemptByReconnectOnStart;
		private MelveLor.Development.Seperator sepCountAttemptByReconnectOnStart;
		private System.Windows.Forms.Label lblCountAttemptByReconnectOnStart;
		private MelveLor.Development.Seperator sepMaxReconnect;

		/// <summary>
		/// Server-Project: Download Komunikationsdaten
		/// </summary>
		public ServerProjectCommunication()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Only the checkbox handlers are attached here; the handlers that write into the node
			// wait until a node has been loaded.
			CreateEvents();
		}

		#region EventHandling
		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				// unpin Event
				DeleteEvents();
				
			}
		}

		private void CreateEvents()
		{
			// These handlers are registered before CreateGridRefreshEvents runs, so on a checkbox
			// change the Enable* method sets the field value first, and that value then reaches
			// the node through TextBoxChanged.
			chkTimeOutWatch.CheckedChanged += new EventHandler(chkTimeOutWatch_CheckedChanged);
			chkMaxReconnect.CheckedChanged += new EventHandler(chkMaxReconnect_CheckedChanged);
			chkCountAttemptByReconnectOnStart.CheckedChanged += new System.EventHandler(this.chkCountAttemptByReconnectOnStart_CheckedChanged);
		}

		private void DeleteEvents()
		{
			chkTimeOutWatch.CheckedChanged -= new EventHandler(chkTimeOutWatch_CheckedChanged);
			chkMaxReconnect.CheckedChanged -= new EventHandler(chkMaxReconnect_CheckedChanged);
			chkCountAttemptByReconnectOnStart.CheckedChanged -= new System.EventHandler(this.chkCountAttemptByReconnectOnStart_CheckedChanged);

			// Detaches the write-back handlers too, so a disposed panel no longer changes the
			// node.
			DeleteGridRefreshEvents();
		}
		#endregion

		#region DisposeDisable
		/// <summary>
		/// Names are matched exactly and unknown names are ignored; "MaxReconnect" disables only
		/// the number field, leaving its "unlimited" checkbox usable.
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string ctrl in disableControls)
			{
				switch (ctrl)
				{
					case ("TimeOutWatch"):
						chkTimeOutWatch.Enabled = false;
						break;
					case ("ConnectionTimeout"):
						numConnectionTimeout.Enabled = false;
						break;
					case ("RPCTimeOut"):
						numRPCTimeOut.Enabled = false;
						break;
					case ("MaxReconnect"):
						numMaxReconnect.Enabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Only the named input controls are hidden; their labels, unit labels and separators stay
		/// visible.
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach (string ctrl in InvisibleControls)
			{
				switch (ctrl)
				{
					case ("TimeOutWatch"):
						chkTimeOutWatch.Visible = false;
						break;
					case ("ConnectionTimeout"):
						numConnectionTimeout.Visible = false;
						break;
					case ("RPCTimeOut"):
						numRPCTimeOut.Visible = false;
						break;
					// Unlike the disable case, this hides the reconnect checkbox along with its
					// field.
					case ("MaxReconnect"):
						numMaxReconnect.Visible = false;
						chkMaxReconnect.Visible = false;
						break;
				}
			}
		}
		#endregion

		#region IPropertyDialog Members

		/// <summary>
		/// see <see cref="MelveLor.Development.IPropertyDialog">IPropertyDialog</see>
		/// </summary>
		public string Caption
		{
			// The caption is the localized text looked up under the key "grpStandard" through the
			// base class.
			get { return GetMyText("grpStandard"); }
		}
			
		/// <summary>
		/// see <see cref="MelveLor.Development.IPropertyDialog">IPropertyDialog</see>
		/// </summary>
		public object DataSource
		{
			set
			{
				// A value of another type yields null, and the controls are left as they were.
				_client = value as ServerProjectConfigurationNode;
				// Write-back is detached while the controls are filled, so the loading itself does
				// not overwrite the node; detaching first also keeps a second assignment from
				// registering the handlers twice.
				DeleteGridRefreshEvents();
				if (_client != null)
				{
					InitMe();
                   
                    // A zero in either timeout means no watch: the box is cleared and both fields
                    // are zeroed and disabled. The grid events are not attached yet, so the node
                    // keeps its stored timeouts until the user changes them.
                    if ((_client.RPCTimeOut == 0) || (_client.ConnectionTimeout == 0))
					{
						//keine Überwachung
						this.chkTimeOutWatch.Checked = false;
						// Called directly because CheckedChanged fires only when the state
						// actually changes; this zeroes and disables both timeout fields even if
						// the box was already clear.
						this.EnableTimeOutWatch(false);
					}
					else
					{
						// If this changes the box, EnableTimeOutWatch may first put 60 and 20 into
						// empty fields; the next two lines then replace them with the node's
						// timeouts.
						this.chkTimeOutWatch.Checked = true;
						this.numConnectionTimeout.Value = _client.ConnectionTimeout;
						this.numRPCTimeOut.Value = _client.RPCTimeOut;
					}

					// -1 in the node marks an unlimited reconnect count, shown as the ticked box.
					this.chkMaxReconnect.Checked = (_client.MaxReconnect == -1);
					this.EnableReconnectOnError(this.chkMaxReconnect.Checked); 

					// Sets the field's enabled state from the box after the calls above, so the
					// field stays editable only for a finite count.
					this.numMaxReconnect.Enabled = (!chkMaxReconnect.Checked);
					// Must come after the checkbox assignment, because a change of the box runs
					// EnableMaxReconnect and puts -1 or 3 into the field; this line restores the
					// node's stored count, for example 5.
					this.numMaxReconnect.Value = _client.MaxReconnect;

					// Same -1 convention for the attempts at start; the direct call below sets the
					// field to -1 or 1, and the lines after it restore the node's value.
					this.chkCountAttemptByReconnectOnStart.Checked = (_client.ConnectionAttempts == -1);
					this.EnableCountAttemptByReconnectOnStart(this.chkCountAttemptByReconnectOnStart.Checked); 

					this.numCountAttemptByReconnectOnStart.Enabled = (!chkCountAttemptByReconnectOnStart.Checked);
					this.numCountAttemptByReconnectOnStart.Value = _client.ConnectionAttempts;
                    
                    // From here on, any change in the number fields is written into the node at
                    // once.
                    CreateGridRefreshEvents();
				}

			}
		}

		/// <summary>
		/// see <see cref="MelveLor.Development.IPropertyDialog">IPropertyDialog</see>
		/// </summary>
		public void SaveData()
		{
			// Nothing is saved when no node is bound.
			if (_client != null)
			{
				_client.ApplyChanges();
			}
		}
		#endregion

		#region InitMe
		private void InitMe()
		{
		}
		#endregion

		#region GetMyText
		private string  GetMyText(string name)
		{
			return base.GetText(name);
		}
		#endregion

		#region UIHandling
		
		private void chkCountAttemptByReconnectOnStart_CheckedChanged(object sender, EventArgs e)
		{
			EnableCountAttemptByReconnectOnStart(chkCountAttemptByReconnectOnStart.Checked);
		}

		private void EnableCountAttemptByReconnectOnStart(bool enable)
		{
			// A ticked box means unlimited: the field is locked at -1; clearing it restarts at 1
			// attempt.
			numCountAttemptByReconnectOnStart.Enabled = !enable;

			if (enable)
			{
				this.numCountAttemptByReconnectOnStart.Value = -1;
			}
			else
			{
				this.numCountAttemptByReconnectOnStart.Value = 1;
			}
		}
		
		private void chkMaxReconnect_CheckedChanged(object sender, EventArgs e)
		{
			EnableMaxReconnect(chkMaxReconnect.Checked);
		}

		/// <summary>
		/// Ticked means unlimited and locks the field at -1; clearing the box sets it to 3, which
		/// TextBoxChanged then stores in the node.
		/// </summary>
		private void EnableMaxReconnect(bool enable)
		{
			numMaxReconnect.Enabled = !enable;

			if (enable)
			{
				this.numMaxReconnect.Value = -1;
			}
			else
			{
				this.numMaxReconnect.Value = 3;
			}
		}
		
		/// <summary>
		/// Both branches leave the field disabled at this point, since the true branch runs only
		/// when the box is ticked; DataSource resets the enabled state right after calling this.
		/// </summary>
		private void EnableReconnectOnError(bool enable)
		{
			if (enable)
			{
				numMaxReconnect.Enabled = !chkMaxReconnect.Checked;
			}		
			else
			{
				numMaxReconnect.Enabled = enable;
			}
		}

		private void chkTimeOutWatch_CheckedChanged(object sender, EventArgs e)
		{
			EnableTimeOutWatch(chkTimeOutWatch.Checked);	
		}

		/// <summary>
		/// Turning the watch off zeroes both timeouts, which the node stores as "no watch"; turning
		/// it on keeps non-zero values and fills empty ones with 60 s for connection setup and 20 s
		/// for calls.
		/// </summary>
		private void EnableTimeOutWatch(bool enable)
		{
			numConnectionTimeout.Enabled = enable;
			numRPCTimeOut.Enabled = enable;

			if (!enable)
			{
				this.numConnectionTimeout.Value = 0;
				this.numRPCTimeOut.Value = 0;
			}
			else
			{
				if ((int) this.numConnectionTimeout.Value == 0)
				{
					numConnectionTimeout.Value = 60;
				}

				if ((int) this.numRPCTimeOut.Value == 0)
				{
					numRPCTimeOut.Value = 20;
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			// Changes are already in the node through TextBoxChanged; leaving the panel commits
			// them with ApplyChanges.
			SaveData();

			base.OnLeave(e);
		}

		#region changes of Grid-Value
		/// <summary>
		/// Only attached at the end of DataSource, after the controls have been filled from the
		/// node.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
            this.chkMaxReconnect.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.chkTimeOutWatch.CheckedChanged += new EventHandler(this.CheckBoxChanged);

            this.numConnectionTimeout.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxReconnect.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numRPCTimeOut.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numCountAttemptByReconnectOnStart.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
              
		}

		private void DeleteGridRefreshEvents()
		{
            this.chkMaxReconnect.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.chkTimeOutWatch.CheckedChanged -= new EventHandler(this.CheckBoxChanged);

            this.numConnectionTimeout.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numMaxReconnect.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numRPCTimeOut.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numCountAttemptByReconnectOnStart.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
    
		}

		/// <summary>
		/// Identifies the edited field by reference and copies its value into the matching node
		/// property; a sender that is not an EditControl is ignored.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			// store changes immediately in grid
			EditControl edt = sender as EditControl;
			if (edt != null)
			{
                if (edt == this.numConnectionTimeout)
                {
                    // The field value is converted through CGlobal.GetNumericValue with an int
                    // zero as the second argument, so an unlimited entry reaches the node as -1.
                    _client.ConnectionTimeout = CGlobal.GetNumericValue(edt.Value, (int)0);
                    return;
                }

                if (edt == this.numRPCTimeOut)
                {
                    _client.RPCTimeOut = CGlobal.GetNumericValue(edt.Value, (int)0);
                    return;
                }

                if (edt == this.numMaxReconnect)
                {
                    _client.MaxReconnect = CGlobal.GetNumericValue(edt.Value, (int)0);
                    return;
                }

                if (edt == this.numCountAttemptByReconnectOnStart)
                {
                    _client.ConnectionAttempts = CGlobal.GetNumericValue(edt.Value, (int)0);
                    return;
                }
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
		}

		#endregion
		#endregion

		#region "Windows Form Designer generated code"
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

			// Runs on both paths but acts only when disposing is true, detaching every handler
			// this panel attached before the base class disposes the controls.
			DisposeObjects(disposing);
			base.Dispose( disposing );
		}
		#endregion
        
		#region Code generated by the Windows Form Designer 

		/// <summary>
		/// The two count fields take -1 as their lower limit so they can hold the unlimited marker;
		/// the timeout fields set only an upper limit.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkMaxReconnect = new System.Windows.Forms.CheckBox();
			this.numMaxReconnect = new MelveLor.Development.EditControl.EditControl();
			this.lblMaxReconnect = new System.Windows.Forms.Label();
			this.chkTimeOutWatch = new System.Windows.Forms.CheckBox();
			this.lblConnectionTimeout = new System.Windows.Forms.Label();
			this.lblRPCTimeOutUnit = new System.Windows.Forms.Label();
			this.numConnectionTimeout = new MelveLor.Development.EditControl.EditControl();
			this.numRPCTimeOut = new MelveLor.Development.EditControl.EditControl();
			this.lblConnectionTimeoutUnit = new System.Windows.Forms.Label();
			this.lblRPCTimeOut = new System.Windows.Forms.Label();
			this.sepTimeOutWatch = new MelveLor.Development.Seperator();
			this.chkCountAttemptByReconnectOnStart = new System.Windows.Forms.CheckBox();
			this.numCountAttemptByReconnectOnStart = new MelveLor.Development.EditControl.EditControl();
			this.sepCountAttemptByReconnectOnStart = new MelveLor.Development.Seperator();
			this.lblCountAttemptByReconnectOnStart = new System.Windows.Forms.Label();
			this.sepMaxReconnect = new MelveLor.Development.Seperator();
			((System.ComponentModel.ISupportInitialize)(this.numMaxReconnect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numRPCTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCountAttemptByReconnectOnStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// chkMaxReconnect
			// 
			this.chkMaxReconnect.AutoSize = true;
			this.chkMaxReconnect.Location = new System.Drawing.Point(198, 114);
			this.chkMaxReconnect.Name = "chkMaxReconnect";
			this.chkMaxReconnect.Size = new System.Drawing.Size(80, 17);
			this.chkMaxReconnect.TabIndex = 9;
			this.chkMaxReconnect.Text = "_Unendlich";
			this.chkMaxReconnect.UseVisualStyleBackColor = true;
			// 
			// numMaxReconnect
			// 
			this.numMaxReconnect.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numMaxReconnect.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Both;
			this.numMaxReconnect.LimitMax = 2147483647D;
			this.numMaxReconnect.LimitMin = -1D;
			this.numMaxReconnect.Location = new System.Drawing.Point(281, 113);
			this.numMaxReconnect.Name = "numMaxReconnect";
			this.numMaxReconnect.Size = new System.Drawing.Size(74, 20);
			this.numMaxReconnect.TabIndex = 10;
			this.numMaxReconnect.Text = "numMaxReconnect";
			// 
			// lblMaxReconnect
			// 
			this.lblMaxReconnect.AutoSize = true;
			this.lblMaxReconnect.Location = new System.Drawing.Point(356, 116);
			this.lblMaxReconnect.Name = "lblMaxReconnect";
			this.lblMaxReconnect.Size = new System.Drawing.Size(52, 13);
			this.lblMaxReconnect.TabIndex = 11;
			this.lblMaxReconnect.Text = "Versuche";
			this.lblMaxReconnect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkTimeOutWatch
			// 
			this.chkTimeOutWatch.AutoSize = true;
			this.chkTimeOutWatch.Location = new System.Drawing.Point(1, -1);
			this.chkTimeOutWatch.Name = "chkTimeOutWatch";
			this.chkTimeOutWatch.Size = new System.Drawing.Size(128, 17);
			this.chkTimeOutWatch.TabIndex = 0;
			this.chkTimeOutWatch.Text = "_keine Überwachung";
			this.chkTimeOutWatch.UseVisualStyleBackColor = true;
			// 
			// lblConnectionTimeout
			// 
			this.lblConnectionTimeout.Location = new System.Drawing.Point(1, 19);
			this.lblConnectionTimeout.Name = "lblConnectionTimeout";
			this.lblConnectionTimeout.Size = new System.Drawing.Size(279, 17);
			this.lblConnectionTimeout.TabIndex = 2;
			this.lblConnectionTimeout.Text = "_Verbindungsaufbau";
			this.lblConnectionTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblRPCTimeOutUnit
			// 
			this.lblRPCTimeOutUnit.AutoSize = true;
			this.lblRPCTimeOutUnit.Location = new System.Drawing.Point(357, 49);
			this.lblRPCTimeOutUnit.Name = "lblRPCTimeOutUnit";
			this.lblRPCTimeOutUnit.Size = new System.Drawing.Size(18, 13);
			this.lblRPCTimeOutUnit.TabIndex = 7;
			this.lblRPCTimeOutUnit.Text = "[s]";
			this.lblRPCTimeOutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numConnectionTimeout
			// 
			this.numConnectionTimeout.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numConnectionTimeout.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Both;
			this.numConnectionTimeout.LimitMax = 2147483647D;
			this.numConnectionTimeout.Location = new System.Drawing.Point(281, 19);
			this.numConnectionTimeout.Name = "numConnectionTimeout";
			this.numConnectionTimeout.Size = new System.Drawing.Size(74, 20);
			this.numConnectionTimeout.TabIndex = 3;
			this.numConnectionTimeout.Text = "numConnectionTimeout";
			// 
			// numRPCTimeOut
			// 
			this.numRPCTimeOut.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numRPCTimeOut.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Both;
			this.numRPCTimeOut.LimitMax = 2147483647D;
			this.numRPCTimeOut.Location = new System.Drawing.Point(281, 45);
			this.numRPCTimeOut.Name = "numRPCTimeOut";
			this.numRPCTimeOut.Size = new System.Drawing.Size(74, 20);
			this.numRPCTimeOut.TabIndex = 6;
			this.numRPCTimeOut.Text = "numRPCTimeOut";
			// 
			// lblConnectionTimeoutUnit
			// 
			this.lblConnectionTimeoutUnit.AutoSize = true;
			this.lblConnectionTimeoutUnit.Location = new System.Drawing.Point(357, 23);
			this.lblConnectionTimeoutUnit.Name = "lblConnectionTimeoutUnit";
			this.lblConnectionTimeoutUnit.Size = new System.Drawing.Size(18, 13);
			this.lblConnectionTimeoutUnit.TabIndex = 4;
			this.lblConnectionTimeoutUnit.Text = "[s]";
			this.lblConnectionTimeoutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRPCTimeOut
			// 
			this.lblRPCTimeOut.Location = new System.Drawing.Point(0, 45);
			this.lblRPCTimeOut.Name = "lblRPCTimeOut";
			this.lblRPCTimeOut.Size = new System.Drawing.Size(280, 17);
			this.lblRPCTimeOut.TabIndex = 5;
			this.lblRPCTimeOut.Text = "_Aufrufe bei bestehender Verbindung";
			this.lblRPCTimeOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepTimeOutWatch
			// 
			this.sepTimeOutWatch.Location = new System.Drawing.Point(20, 1);
			this.sepTimeOutWatch.Name = "sepTimeOutWatch";
			this.sepTimeOutWatch.Size = new System.Drawing.Size(587, 13);
			this.sepTimeOutWatch.TabIndex = 1;
			this.sepTimeOutWatch.TabStop = false;
			// 
			// chkCountAttemptByReconnectOnStart
			// 
			this.chkCountAttemptByReconnectOnStart.AutoSize = true;
			this.chkCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(198, 182);
			this.chkCountAttemptByReconnectOnStart.Name = "chkCountAttemptByReconnectOnStart";
			this.chkCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(80, 17);
			this.chkCountAttemptByReconnectOnStart.TabIndex = 13;
			this.chkCountAttemptByReconnectOnStart.Text = "_Unendlich";
			this.chkCountAttemptByReconnectOnStart.UseVisualStyleBackColor = true;
			// 
			// numCountAttemptByReconnectOnStart
			// 
			this.numCountAttemptByReconnectOnStart.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
			this.numCountAttemptByReconnectOnStart.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Both;
			this.numCountAttemptByReconnectOnStart.LimitMax = 2147483647D;
			this.numCountAttemptByReconnectOnStart.LimitMin = -1D;
			this.numCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(281, 181);
			this.numCountAttemptByReconnectOnStart.Name = "numCountAttemptByReconnectOnStart";
			this.numCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(74, 20);
			this.numCountAttemptByReconnectOnStart.TabIndex = 14;
			this.numCountAttemptByReconnectOnStart.Text = "numCountAttemptByReconnectOnStart";
			// 
			// sepCountAttemptByReconnectOnStart
			// 
			this.sepCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(-5, 162);
			this.sepCountAttemptByReconnectOnStart.Name = "sepCountAttemptByReconnectOnStart";
			this.sepCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(612, 14);
			this.sepCountAttemptByReconnectOnStart.TabIndex = 12;
			this.sepCountAttemptByReconnectOnStart.TabStop = false;
			this.sepCountAttemptByReconnectOnStart.Text = "_Anzahl wieder Verbindungsversuche beim Start";
			// 
			// lblCountAttemptByReconnectOnStart
			// 
			this.lblCountAttemptByReconnectOnStart.AutoSize = true;
			this.lblCountAttemptByReconnectOnStart.Location = new System.Drawing.Point(357, 185);
			this.lblCountAttemptByReconnectOnStart.Name = "lblCountAttemptByReconnectOnStart";
			this.lblCountAttemptByReconnectOnStart.Size = new System.Drawing.Size(52, 13);
			this.lblCountAttemptByReconnectOnStart.TabIndex = 15;
			this.lblCountAttemptByReconnectOnStart.Text = "Versuche";
			this.lblCountAttemptByReconnectOnStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// sepMaxReconnect
			// 
			this.sepMaxReconnect.Location = new System.Drawing.Point(-5, 93);
			this.sepMaxReconnect.Name = "sepMaxReconnect";
			this.sepMaxReconnect.Size = new System.Drawing.Size(612, 14);
			this.sepMaxReconnect.TabIndex = 8;
			this.sepMaxReconnect.TabStop = false;
			this.sepMaxReconnect.Text = "_Wiederverbinden nach Fehler";
			// 
			// ServerProjectCommunication
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkTimeOutWatch);
			this.Controls.Add(this.chkCountAttemptByReconnectOnStart);
			this.Controls.Add(this.numCountAttemptByReconnectOnStart);
			this.Controls.Add(this.chkMaxReconnect);
			this.Controls.Add(this.numMaxReconnect);
			this.Controls.Add(this.lblConnectionTimeout);
			this.Controls.Add(this.numConnectionTimeout);
			this.Controls.Add(this.numRPCTimeOut);
			this.Controls.Add(this.lblRPCTimeOut);
			this.Controls.Add(this.sepMaxReconnect);
			this.Controls.Add(this.sepCountAttemptByReconnectOnStart);
			this.Controls.Add(this.lblRPCTimeOutUnit);
			this.Controls.Add(this.lblConnectionTimeoutUnit);
			this.Controls.Add(this.lblCountAttemptByReconnectOnStart);
			this.Controls.Add(this.lblMaxReconnect);
			this.Controls.Add(this.sepTimeOutWatch);
			this.Name = "ServerProjectCommunication";
			this.Size = new System.Drawing.Size(610, 206);
			((System.ComponentModel.ISupportInitialize)(this.numMaxReconnect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numConnectionTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numRPCTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCountAttemptByReconnectOnStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
