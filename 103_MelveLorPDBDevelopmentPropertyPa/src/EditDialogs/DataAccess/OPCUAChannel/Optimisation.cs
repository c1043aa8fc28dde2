using System;
using System.Windows.Forms;
using System.Drawing;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
	/// <summary>
	/// Optimisation settings of an OPC UA channel.
	/// </summary>
	public class Optimisation : PropertyDialogBase, IPropertyDialog
	{
			#region members
            private OPCUAChannelNode _opc;
			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.CheckBox chkDontReadInitValuesSynchron;
			private System.Windows.Forms.CheckBox chkActivateItemStatic;
			private System.Windows.Forms.CheckBox chkReReadByConflict;
			private System.Windows.Forms.CheckBox chkSampleInactiveItems;
			private System.Windows.Forms.CheckBox chkUseHalfScanTime;
			private System.Windows.Forms.CheckBox chkValueChangeByTimeStamp;
			private System.Windows.Forms.CheckBox chkStartSuspended;
			private System.Windows.Forms.CheckBox chkAcceptCompatibleStructureExtensions;
			#endregion

			#region constructor / destructor

			/// <summary>
			/// Constructor
			/// </summary>
			public Optimisation()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// init properties of my tag
				InitTagProperties();
				
				// create all events that I need
				CreateEvents();
			}

			/// <summary>
			/// create my events
			/// </summary>
			private void CreateEvents()
			{
			}

			/// <summary>
			/// delete all events, that are created
			/// </summary>
			private void DeleteEvents()
			{
				// remove virtualization event
				DeleteVirtualizationEvents();
				
				// remove event on CheckBoxes
				DeleteGridRefreshEvents();
			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			private void DisposeObjects(bool disposing)
			{
				// The event handlers are only removed when disposing is true.
				if( disposing )
				{
					// remove all events
					DeleteEvents();
				}
			}

			#endregion
		
			#region public methods

			/// <summary>
			/// set controls disabled in this dialog
			/// </summary>
			/// <param name="disableControls">Control names</param>
			internal void SetControlsDisabled(string[] disableControls)
			{
				// Only these three names have an effect. Unknown names are skipped and names may
				// repeat. A null array throws.
				foreach (string strControl in disableControls)
				{
					switch (strControl)
					{
						case "ActivateItemStatic":
							this.chkActivateItemStatic.Enabled = false;
							break;
						case "DontReadInitValuesSynchron":
							this.chkDontReadInitValuesSynchron.Enabled = false;
							break;
						case "ReReadByConflict":
							this.chkReReadByConflict.Enabled = false;
							break;
					}
				}
			}

			/// <summary>
			/// set controls invisible in this dialog
			/// </summary>
			/// <param name="InvisibleControls">Control names</param>
			internal void SetControlsInvisible(string[] InvisibleControls)
			{
				// The same three names as in SetControlsDisabled are used here. Any other name is
				// ignored.
				foreach (string strControl in InvisibleControls)
				{
					switch (strControl)
					{
						case "ActivateItemStatic":
							this.chkActivateItemStatic.Visible = false;
							break;
						case "DontReadInitValuesSynchron":
							this.chkDontReadInitValuesSynchron.Visible = false;
							break;
						case "ReReadByConflict":
							this.chkReReadByConflict.Visible = false;
							break;
					}
				}
			}
		
			#endregion

			#region public properties
			/// <summary>
			/// caption for panel control
			/// </summary>
			public string Caption
			{
				get 
				{
					// "grpOptimize" is a text key resolved through GetText, not the caption
					// itself.
					return GetMyText("grpOptimize");
				}
			}
			/// <summary>
			/// set/get datasource 
			/// </summary>
			public object DataSource
			{
				set
				{
					// remove events for virtualization and on editor controls
					DeleteEvents();

                    // Detaching from the previous channel must happen before this assignment,
                    // because afterwards _opc no longer refers to the object that holds the old
                    // handler. A value that is not an OPCUAChannelNode leaves _opc null and the
                    // controls untouched.
                    _opc = value as OPCUAChannelNode;
					if (_opc != null)
					{
						// create events for virtualization
						CreateVirtualizationEvents();

						// init dialog first
						InitMe();

						// set states		
						chkActivateItemStatic.Checked = _opc.ActivateItemsStatic;
						// The box handlers were removed just above, so filling the boxes from the
						// channel here does not write the same values straight back into it.
						chkDontReadInitValuesSynchron.Checked = _opc.DontReadStartValuesSynchronous;
						chkReReadByConflict.Checked = _opc.RepeatReadingInCaseOfReadWriteConflict;
						chkSampleInactiveItems.Checked = _opc.SampleInactiveItems;
						chkValueChangeByTimeStamp.Checked = _opc.ValueChangeByTimeStamp;
						chkUseHalfScanTime.Checked = _opc.UseHalfScanTime;
						chkStartSuspended.Checked = _opc.StartSuspended;
						// Each box must be loaded here and also handled in CheckBoxChanged, or its
						// setting is shown but never stored.
						chkAcceptCompatibleStructureExtensions.Checked	= _opc.AcceptCompatibleStructureExtensions;
						
						// create evetns on editor controls
						CreateGridRefreshEvents();
						
						// set virtualization states (check properties for virtualization)
						SetVirtualStates();
					}
				}
			}
			/// <summary>
			/// save data from dialog
			/// </summary>
			public void SaveData()
			{
				// Before any channel is assigned there is nothing to save, and this call does
				// nothing.
				if (_opc != null )
				{
					((PropertyObjectBase)_opc).ApplyChanges();
				}
			}		
			#endregion

			#region private methods

			/// <summary>
			/// hold my properties
			/// </summary>
			private void InitTagProperties()
			{
			}

			/// <summary>
			/// init my dialog with properties
			/// </summary>
			private void InitMe() 
			{
			}

			/// <summary>
			/// get caption for my Tags
			/// </summary>
			/// <param name="name"></param>
			/// <returns></returns>
			private string GetMyText(string name)
			{
				return this.GetText(name);
			}

			/// <summary>
			/// set virtual states, if dialog gets "virtual" object
			/// virtualization use the property VirtualAspect
			/// </summary>
			private void SetVirtualStates()
			{
				// set virtual aspects property
				if (_opc != null)
				{
					// The page is locked only when the channel exposes virtualization. Otherwise it
					// is enabled, so a lock set by an earlier channel does not remain.
					this.Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
				}
			}

			/// <summary>
			/// [Virtual Event] a virtual object is changed to non-virtual or vice versa
			/// </summary>
			private void _opc_VirtualChanged(object sender, EventArgs e)
			{
				// set virtual states for controls
				SetVirtualStates();
			}
			/// <summary>
			/// [Virtulization] 
			/// create virtualization events - create only events, if your dialog handles virtualization
			/// Your ApplyChanges() must do the Virtualization as well
			/// </summary>
			private void CreateVirtualizationEvents()
			{
				if (_opc != null)
				{
					// This is paired with DeleteVirtualizationEvents, which the DataSource setter
					// calls first, so the page holds at most one subscription per channel.
					_opc.VirtualChanged += new EventHandler(_opc_VirtualChanged);
				}
			}
			
			/// <summary>
			/// delete virtualization events created by CreateVirtualizationEvents()
			/// </summary>
			private void DeleteVirtualizationEvents()
			{
				if (_opc != null)
				{
					// This must run while _opc still refers to the channel that was subscribed to,
					// before _opc is replaced or the page goes away.
					_opc.VirtualChanged -= new EventHandler(_opc_VirtualChanged);
				}
			}
			/// <summary>
			/// Occurs when the headerbar of the panel has been left
			/// </summary>
			/// <param name="e"></param>
			protected override void OnLeave(EventArgs e)
			{
				// Changes are applied before the base class raises Leave, so anything handling
				// Leave already sees the saved channel.
				this.SaveData();
				base.OnLeave (e);
			}
		
			/// <summary>
			/// move all events from checkbox click events to methods because
			/// it is possible to remove and create them
			/// </summary>
			private void CreateGridRefreshEvents()
			{
				// Every call adds one more handler per box, so each change would be written once
				// per call. Always remove the handlers before adding them again, as the DataSource
				// setter does.
				this.chkActivateItemStatic.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkDontReadInitValuesSynchron.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkReReadByConflict.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkSampleInactiveItems.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkValueChangeByTimeStamp.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkUseHalfScanTime.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkStartSuspended.CheckedChanged += new EventHandler(CheckBoxChanged);
				this.chkAcceptCompatibleStructureExtensions.CheckedChanged	+= new EventHandler(CheckBoxChanged);
			}
		
			/// <summary>
			/// move all events from checkbox click events to methods because
			/// it is possible to remove and create them
			/// </summary>
			private void DeleteGridRefreshEvents()
			{
				// Removing with a new delegate works because delegates compare equal by target and
				// method. Removing a handler that is not attached does nothing, so this is
				// harmless on first use.
				this.chkActivateItemStatic.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkDontReadInitValuesSynchron.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkReReadByConflict.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkSampleInactiveItems.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkValueChangeByTimeStamp.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkUseHalfScanTime.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkStartSuspended.CheckedChanged -= new EventHandler(CheckBoxChanged);
				this.chkAcceptCompatibleStructureExtensions.CheckedChanged -= new EventHandler(CheckBoxChanged);
			}
		
			/// <summary>
			/// handle the CheckBox clicks
			/// </summary>
			/// <param name="sender">Sender</param>
			/// <param name="e">EventArgs</param>
			private void CheckBoxChanged(object sender, EventArgs e)
			{
				// get the selected CheckBox
				CheckBox cbChanged = sender as CheckBox;

				// set the value to the datasource
				if (cbChanged != null)
				{
					// toggle ActivateItemStatic
					if (cbChanged == this.chkActivateItemStatic)
					{
						// _opc is not checked here. These handlers are only attached after the
						// DataSource setter has stored a non-null channel.
						_opc.ActivateItemsStatic = cbChanged.Checked;
					}
						// toggle DontReadInitValuesSynchron
					else if (cbChanged == this.chkDontReadInitValuesSynchron)
					{
						_opc.DontReadStartValuesSynchronous = cbChanged.Checked;
					}
						// toggle ReReadByConflict
					else if (cbChanged == this.chkReReadByConflict)
					{
						_opc.RepeatReadingInCaseOfReadWriteConflict = cbChanged.Checked;
					}
						// toggle SampleInactiveItems
					else if (cbChanged == this.chkSampleInactiveItems)
					{
						_opc.SampleInactiveItems = cbChanged.Checked;
					}
						// toggle ValueChangeByTimeStamp
					else if (cbChanged == this.chkValueChangeByTimeStamp)
					{
						_opc.ValueChangeByTimeStamp = cbChanged.Checked;
					}
						// toggle UseHalfScanTime
					else if (cbChanged == this.chkUseHalfScanTime)
					{
						_opc.UseHalfScanTime = cbChanged.Checked;
					}
						// toggle StartSuspended
					else if (cbChanged == this.chkStartSuspended)
					{
						_opc.StartSuspended = cbChanged.Checked;
					}
					else if (cbChanged == this.chkAcceptCompatibleStructureExtensions)
					{
						_opc.AcceptCompatibleStructureExtensions = cbChanged.Checked;
					}
				}
			}
			#endregion

			#region designer-code
			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				DisposeObjects(disposing);
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				// The base class is disposed whether or not disposing is true.
				base.Dispose(disposing);
			}

			#region Vom Komponenten-Designer generierter Code
			/// <summary>
			/// Erforderliche Methode für die Designerunterstützung. 
			/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
			/// </summary>
			private void InitializeComponent()
			{
				this.chkDontReadInitValuesSynchron = new System.Windows.Forms.CheckBox();
				this.chkActivateItemStatic = new System.Windows.Forms.CheckBox();
				this.chkReReadByConflict = new System.Windows.Forms.CheckBox();
				this.chkSampleInactiveItems = new System.Windows.Forms.CheckBox();
				this.chkUseHalfScanTime = new System.Windows.Forms.CheckBox();
				this.chkValueChangeByTimeStamp = new System.Windows.Forms.CheckBox();
				this.chkStartSuspended = new System.Windows.Forms.CheckBox();
				this.chkAcceptCompatibleStructureExtensions = new System.Windows.Forms.CheckBox();
				((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
				this.SuspendLayout();
				// 
				// chkDontReadInitValuesSynchron
				// 
				this.chkDontReadInitValuesSynchron.AutoSize = true;
				this.chkDontReadInitValuesSynchron.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkDontReadInitValuesSynchron.Location = new System.Drawing.Point(3, 24);
				this.chkDontReadInitValuesSynchron.Name = "chkDontReadInitValuesSynchron";
				this.chkDontReadInitValuesSynchron.Size = new System.Drawing.Size(194, 17);
				this.chkDontReadInitValuesSynchron.TabIndex = 1;
				this.chkDontReadInitValuesSynchron.Text = "_Startwerte synchron nicht einlesen";
				this.chkDontReadInitValuesSynchron.UseVisualStyleBackColor = true;
				// 
				// chkActivateItemStatic
				// 
				this.chkActivateItemStatic.AutoSize = true;
				this.chkActivateItemStatic.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkActivateItemStatic.Location = new System.Drawing.Point(3, 4);
				this.chkActivateItemStatic.Name = "chkActivateItemStatic";
				this.chkActivateItemStatic.Size = new System.Drawing.Size(140, 17);
				this.chkActivateItemStatic.TabIndex = 0;
				this.chkActivateItemStatic.Text = "_Item statisch aktivieren";
				this.chkActivateItemStatic.UseVisualStyleBackColor = true;
				// 
				// chkReReadByConflict
				// 
				this.chkReReadByConflict.AutoSize = true;
				this.chkReReadByConflict.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkReReadByConflict.Location = new System.Drawing.Point(3, 44);
				this.chkReReadByConflict.Name = "chkReReadByConflict";
				this.chkReReadByConflict.Size = new System.Drawing.Size(245, 17);
				this.chkReReadByConflict.TabIndex = 2;
				this.chkReReadByConflict.Text = "_Lesen wiederholen bei Schreib-/ Lesekonflikt";
				this.chkReReadByConflict.UseVisualStyleBackColor = true;
				// 
				// chkSampleInactiveItems
				// 
				this.chkSampleInactiveItems.AutoSize = true;
				this.chkSampleInactiveItems.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkSampleInactiveItems.Location = new System.Drawing.Point(3, 64);
				this.chkSampleInactiveItems.Name = "chkSampleInactiveItems";
				this.chkSampleInactiveItems.Size = new System.Drawing.Size(218, 17);
				this.chkSampleInactiveItems.TabIndex = 3;
				this.chkSampleInactiveItems.Text = "_Variablen beim deaktivieren weiterlesen";
				this.chkSampleInactiveItems.UseVisualStyleBackColor = true;
				// 
				// chkUseHalfScanTime
				// 
				this.chkUseHalfScanTime.AutoSize = true;
				this.chkUseHalfScanTime.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkUseHalfScanTime.Location = new System.Drawing.Point(3, 105);
				this.chkUseHalfScanTime.Name = "chkUseHalfScanTime";
				this.chkUseHalfScanTime.Size = new System.Drawing.Size(388, 17);
				this.chkUseHalfScanTime.TabIndex = 5;
				this.chkUseHalfScanTime.Text = "_Halbierte Gruppenabtastrate der Variablen durch den OPC Server anfordern";
				this.chkUseHalfScanTime.UseVisualStyleBackColor = true;
				// 
				// chkValueChangeByTimeStamp
				// 
				this.chkValueChangeByTimeStamp.AutoSize = true;
				this.chkValueChangeByTimeStamp.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkValueChangeByTimeStamp.Location = new System.Drawing.Point(3, 85);
				this.chkValueChangeByTimeStamp.Name = "chkValueChangeByTimeStamp";
				this.chkValueChangeByTimeStamp.Size = new System.Drawing.Size(268, 17);
				this.chkValueChangeByTimeStamp.TabIndex = 4;
				this.chkValueChangeByTimeStamp.Text = "_Wertaktualisierung bei Änderung des Zeitstempels";
				this.chkValueChangeByTimeStamp.UseVisualStyleBackColor = true;
				// 
				// chkStartSuspended
				// 
				this.chkStartSuspended.AutoSize = true;
				this.chkStartSuspended.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkStartSuspended.Location = new System.Drawing.Point(3, 126);
				this.chkStartSuspended.Name = "chkStartSuspended";
				this.chkStartSuspended.Size = new System.Drawing.Size(146, 17);
				this.chkStartSuspended.TabIndex = 6;
				this.chkStartSuspended.Text = "_Kanal deaktiviert starten";
				this.chkStartSuspended.UseVisualStyleBackColor = true;
				// 
				// chkAcceptCompatibleStructureExtensions
				// 
				this.chkAcceptCompatibleStructureExtensions.AutoSize = true;
				this.chkAcceptCompatibleStructureExtensions.ForeColor = System.Drawing.SystemColors.ControlText;
				this.chkAcceptCompatibleStructureExtensions.Location = new System.Drawing.Point(3, 147);
				this.chkAcceptCompatibleStructureExtensions.Name = "chkAcceptCompatibleStructureExtensions";
				this.chkAcceptCompatibleStructureExtensions.Size = new System.Drawing.Size(235, 17);
				this.chkAcceptCompatibleStructureExtensions.TabIndex = 7;
				this.chkAcceptCompatibleStructureExtensions.Text = "_Kompatible Strukturerweiterungen erlauben";
				this.chkAcceptCompatibleStructureExtensions.UseVisualStyleBackColor = true;
				// 
				// Optimisation
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.chkAcceptCompatibleStructureExtensions);
				this.Controls.Add(this.chkStartSuspended);
				this.Controls.Add(this.chkUseHalfScanTime);
				this.Controls.Add(this.chkValueChangeByTimeStamp);
				this.Controls.Add(this.chkSampleInactiveItems);
				this.Controls.Add(this.chkDontReadInitValuesSynchron);
				this.Controls.Add(this.chkActivateItemStatic);
				this.Controls.Add(this.chkReReadByConflict);
				this.MaximumSize = new System.Drawing.Size(610, 208);
				this.Name = "Optimisation";
				this.Size = new System.Drawing.Size(541, 204);
				((System.ComponentModel.ISupportInitialize)(this)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();

			}
			#endregion
		#endregion
	}
}
