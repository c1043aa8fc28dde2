/*
 * A property page that edits the event-view and event-log settings of a client configuration node.
 * Setting DataSource detaches the change handlers, fills both drop-down lists, copies the node's
 * values into the controls, and then reattaches the handlers. This order means that only user
 * edits write back, and each edit goes straight into the matching node property. SaveData, which
 * also runs when focus leaves the page, calls ApplyChanges on the node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects.ProjectNodes;
using MelveLor.PDB.Classes.Flavors.Clients;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
	/// <summary>
	/// Zusammenfassung für Extended2.
	/// </summary>
	public class Extended2 : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Felder
		/// <summary>
		/// Node being edited. It is null until DataSource receives a ClientConfigurationNode, and
		/// the change handlers are attached only while it is non-null, so they never dereference
		/// null.
		/// </summary>
		private ClientConfigurationNode _client = null;
		private System.ComponentModel.IContainer components;
		private Seperator sepLogFile;
		private Seperator sepEventWindow;
		private MelveLor.Development.EditControl.EditControl txtLogFileName;
		private Label lblLogFileName;
		private CheckBox chkDeleteLogFileByStart;
		private CheckBox chkWindowDeactivate;
		private Label lblLogFileSize;
		private ComboBox cboLogFileSize;
		private Label lblWindowPosition;
		private CheckBox chkWindowTopMost;
		private ComboBox cboWindowPosition;
		#endregion

		#region Konstruktor + Destruktor
		public Extended2()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			CreateEvents();

			ResizeMe();
		}
		private void DisposeObjects(bool disposing)
		{
			if(disposing)
			{
				DeleteEvents();
			}
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// Detaches the change handlers from the controls before the base class disposes them.
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}
		#endregion

		#region Ereignisse
		private void CreateEvents()
		{
		}
		private void DeleteEvents()
		{
			// Removing a delegate that is not subscribed is a no-op, so this is harmless when
			// DataSource never bound a node.
			DeleteGridRefreshEvents();
		}
		#endregion

		#region Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.sepLogFile = new Seperator();
			this.sepEventWindow = new Seperator();
			this.txtLogFileName = new MelveLor.Development.EditControl.EditControl();
			this.lblLogFileName = new System.Windows.Forms.Label();
			this.chkDeleteLogFileByStart = new System.Windows.Forms.CheckBox();
			this.chkWindowDeactivate = new System.Windows.Forms.CheckBox();
			this.lblLogFileSize = new System.Windows.Forms.Label();
			this.cboLogFileSize = new System.Windows.Forms.ComboBox();
			this.lblWindowPosition = new System.Windows.Forms.Label();
			this.chkWindowTopMost = new System.Windows.Forms.CheckBox();
			this.cboWindowPosition = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// sepLogFile
			// 
			this.sepLogFile.Location = new System.Drawing.Point(3, 92);
			this.sepLogFile.Name = "sepLogFile";
			this.sepLogFile.Size = new System.Drawing.Size(536, 13);
			this.sepLogFile.TabIndex = 23;
			this.sepLogFile.TabStop = false;
			this.sepLogFile.Text = "_Logdatei";
			// 
			// sepEventWindow
			// 
			this.sepEventWindow.Location = new System.Drawing.Point(3, 3);
			this.sepEventWindow.Name = "sepEventWindow";
			this.sepEventWindow.Size = new System.Drawing.Size(536, 13);
			this.sepEventWindow.TabIndex = 22;
			this.sepEventWindow.TabStop = false;
			this.sepEventWindow.Text = "_Ereignisanzeige";
			// 
			// txtLogFileName
			// 
			this.txtLogFileName.LimitMax = 255D;
			this.txtLogFileName.Location = new System.Drawing.Point(185, 133);
			this.txtLogFileName.Name = "txtLogFileName";
			this.txtLogFileName.Size = new System.Drawing.Size(230, 20);
			this.txtLogFileName.TabIndex = 21;
			this.txtLogFileName.Text = "txtLogFileName";
			// 
			// lblLogFileName
			// 
			this.lblLogFileName.Location = new System.Drawing.Point(-13, 131);
			this.lblLogFileName.Name = "lblLogFileName";
			this.lblLogFileName.Size = new System.Drawing.Size(195, 21);
			this.lblLogFileName.TabIndex = 20;
			this.lblLogFileName.Text = "_Name";
			this.lblLogFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkDeleteLogFileByStart
			// 
			this.chkDeleteLogFileByStart.Location = new System.Drawing.Point(185, 159);
			this.chkDeleteLogFileByStart.Name = "chkDeleteLogFileByStart";
			this.chkDeleteLogFileByStart.Size = new System.Drawing.Size(230, 18);
			this.chkDeleteLogFileByStart.TabIndex = 19;
			this.chkDeleteLogFileByStart.Text = "_Beim Start löschen";
			this.chkDeleteLogFileByStart.UseVisualStyleBackColor = true;
			// 
			// chkWindowDeactivate
			// 
			this.chkWindowDeactivate.Location = new System.Drawing.Point(185, 63);
			this.chkWindowDeactivate.Name = "chkWindowDeactivate";
			this.chkWindowDeactivate.Size = new System.Drawing.Size(230, 18);
			this.chkWindowDeactivate.TabIndex = 18;
			this.chkWindowDeactivate.Text = "_Deaktivieren";
			this.chkWindowDeactivate.UseVisualStyleBackColor = true;
			// 
			// lblLogFileSize
			// 
			this.lblLogFileSize.Location = new System.Drawing.Point(-13, 106);
			this.lblLogFileSize.Name = "lblLogFileSize";
			this.lblLogFileSize.Size = new System.Drawing.Size(195, 21);
			this.lblLogFileSize.TabIndex = 17;
			this.lblLogFileSize.Text = "_Größe";
			this.lblLogFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboLogFileSize
			// 
			this.cboLogFileSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLogFileSize.FormattingEnabled = true;
			this.cboLogFileSize.Location = new System.Drawing.Point(185, 106);
			this.cboLogFileSize.Name = "cboLogFileSize";
			this.cboLogFileSize.Size = new System.Drawing.Size(230, 21);
			this.cboLogFileSize.TabIndex = 16;
			// 
			// lblWindowPosition
			// 
			this.lblWindowPosition.Location = new System.Drawing.Point(-13, 16);
			this.lblWindowPosition.Name = "lblWindowPosition";
			this.lblWindowPosition.Size = new System.Drawing.Size(195, 21);
			this.lblWindowPosition.TabIndex = 15;
			this.lblWindowPosition.Text = "_Fensterposition";
			this.lblWindowPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkWindowTopMost
			// 
			this.chkWindowTopMost.Location = new System.Drawing.Point(185, 43);
			this.chkWindowTopMost.Name = "chkWindowTopMost";
			this.chkWindowTopMost.Size = new System.Drawing.Size(230, 18);
			this.chkWindowTopMost.TabIndex = 14;
			this.chkWindowTopMost.Text = "Immer im Vordergrund";
			this.chkWindowTopMost.UseVisualStyleBackColor = true;
			// 
			// cboWindowPosition
			// 
			this.cboWindowPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboWindowPosition.FormattingEnabled = true;
			this.cboWindowPosition.Location = new System.Drawing.Point(185, 17);
			this.cboWindowPosition.Name = "cboWindowPosition";
			this.cboWindowPosition.Size = new System.Drawing.Size(230, 21);
			this.cboWindowPosition.TabIndex = 13;
			// 
			// Extended2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.sepLogFile);
			this.Controls.Add(this.sepEventWindow);
			this.Controls.Add(this.txtLogFileName);
			this.Controls.Add(this.lblLogFileName);
			this.Controls.Add(this.chkDeleteLogFileByStart);
			this.Controls.Add(this.chkWindowDeactivate);
			this.Controls.Add(this.lblLogFileSize);
			this.Controls.Add(this.cboLogFileSize);
			this.Controls.Add(this.lblWindowPosition);
			this.Controls.Add(this.chkWindowTopMost);
			this.Controls.Add(this.cboWindowPosition);
			this.Name = "Extended2";
			this.Size = new System.Drawing.Size(588, 207);
			((System.ComponentModel.ISupportInitialize)(this.txtLogFileName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Methoden
		/// <summary>
		/// Auswahl der zu Disablenden Controls / Sortierung 
		/// </summary>
		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach(string control in disableControls)
			{
				switch(control)
				{
					case("Diaplay"):
						break;
					case("File"):
						break;
				}
			}
		}

		/// <summary>
		/// Auswahl der zu verbergenden Controls 
		/// </summary>
		internal void SetControlsInvisible(string[] InvisibleControls)
		{
			foreach(string control in InvisibleControls)
			{
				switch(control)
				{
					case("Diaplay"):
						break;
					case("File"):
						break;
				}
			}
		}
		#endregion

		#region Eigenschaften
		public string Caption
		{
			get
			{
				// The caption is a localized text looked up by key.
				return GetMyText("grpExtended2");
			}
		}

		public object DataSource
		{
			set
			{
				// Any object that is not a ClientConfigurationNode yields null here, which unbinds
				// the page and leaves the handlers detached.
				_client = value as ClientConfigurationNode;
				// Detaching first keeps the assignments below from firing the handlers and writing
				// the just-read values back into the node. It also stops handlers from being
				// subscribed twice when DataSource is set again.
				DeleteGridRefreshEvents();
				if(_client != null)
				{
					// The lists are refilled before selecting, because SelectedIndex is only
					// meaningful against the current items.
					InitMe();

					// The node stores the numeric item value, and the helper turns that value into
					// an index in the list.
					this.cboLogFileSize.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboLogFileSize, _client.EventLogMaxSize);
					this.cboWindowPosition.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowPosition, _client.EventViewPosition);
					// EventViewTopmost is numeric: Convert.ToBoolean turns 0 into false and any
					// other number into true. CheckBoxChanged writes back 1 or 0.
					this.chkWindowTopMost.Checked = System.Convert.ToBoolean(_client.EventViewTopmost);
					this.chkDeleteLogFileByStart.Checked = _client.EventLogClear;
					this.txtLogFileName.Value = _client.EventLogFile;
					this.chkWindowDeactivate.Checked = _client.EventViewDisabled;

					// Reattached only once every control holds the node's values.
					CreateGridRefreshEvents();
				}
			}
		}

		public void SaveData()
		{
			if(_client != null)
			{
				_client.ApplyChanges();
			}
		}
		#endregion

		#region Hilfsmethoden
		private void InitMe()
		{
			// Each entry pairs the number stored in the node (0 to 8) with a localized display
			// text under a matching key.
			MelveLor.PDB.Collections.EnumerationValue[] AOptWindowPosition = {
				new MelveLor.PDB.Collections.EnumerationValue(0, GetText("window.Position.Enum.0")),
				new MelveLor.PDB.Collections.EnumerationValue(1, GetText("window.Position.Enum.1")),
				new MelveLor.PDB.Collections.EnumerationValue(2, GetText("window.Position.Enum.2")),
				new MelveLor.PDB.Collections.EnumerationValue(3, GetText("window.Position.Enum.3")),
				new MelveLor.PDB.Collections.EnumerationValue(4, GetText("window.Position.Enum.4")),
				new MelveLor.PDB.Collections.EnumerationValue(5, GetText("window.Position.Enum.5")),
				new MelveLor.PDB.Collections.EnumerationValue(6, GetText("window.Position.Enum.6")),
				new MelveLor.PDB.Collections.EnumerationValue(7, GetText("window.Position.Enum.7")),
				new MelveLor.PDB.Collections.EnumerationValue(8, GetText("window.Position.Enum.8"))
			};
			ComboBoxItemInt32.FillComboBoxEnums(this.cboWindowPosition, AOptWindowPosition);

			// Only these three numbers can be chosen. The number is what gets stored, and the text
			// is only for display.
			MelveLor.PDB.Collections.EnumerationValue[] AOptLogFileSize = {
				new MelveLor.PDB.Collections.EnumerationValue(32767, GetText("logFiles.Size.Enum.0")),
				new MelveLor.PDB.Collections.EnumerationValue(131072, GetText("logFiles.Size.Enum.1")),
				new MelveLor.PDB.Collections.EnumerationValue(262144, GetText("logFiles.Size.Enum.2"))
			};
			ComboBoxItemInt32.FillComboBoxEnums(this.cboLogFileSize, AOptLogFileSize);
		}
		private void ResizeMe()
		{
		}
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		protected override void OnLeave(EventArgs e)
		{
			// Commits the node's pending changes whenever focus leaves the page.
			SaveData();
			base.OnLeave (e);
		}
		#endregion

		#region Ereignishandler
		private void CreateGridRefreshEvents()
		{
			// Both combo boxes share one handler, and each check box shares another. The handlers
			// tell the controls apart by comparing the sender.
			this.cboLogFileSize.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
			this.cboWindowPosition.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
			this.chkWindowTopMost.CheckedChanged += new EventHandler(this.CheckBoxChanged);
			this.chkDeleteLogFileByStart.CheckedChanged += new EventHandler(this.CheckBoxChanged);
			this.chkWindowDeactivate.CheckedChanged += new EventHandler(this.CheckBoxChanged);
			this.txtLogFileName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}
		private void DeleteGridRefreshEvents()
		{
			this.cboLogFileSize.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
			this.cboWindowPosition.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
			this.chkWindowTopMost.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
			this.chkDeleteLogFileByStart.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
			this.chkWindowDeactivate.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
			this.txtLogFileName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
		}

		private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
		{
			MelveLor.Development.EditControl.EditControl control = sender as MelveLor.Development.EditControl.EditControl;
			if(control != null)
			{
				if(control == this.txtLogFileName)
				{
					// The edit control's value is converted to a string before being stored in the
					// node.
					_client.EventLogFile = CGlobal.GetStringValue(control.Value);
				}
			}
		}

		private void ComboBoxChanged(object sender, EventArgs e)
		{
			ComboBox box = sender as ComboBox;
			if(box != null)
			{
				if(this.cboLogFileSize == box)
				{
					// Stores the selected item's number, for example the first size entry's value
					// 32767, not its display text.
					_client.EventLogMaxSize = ComboBoxItemInt32.GetComboBoxValue(box);
				}
				else if(this.cboWindowPosition == box)
				{
					_client.EventViewPosition = ComboBoxItemInt32.GetComboBoxValue(box);
				}
			}
		}

		private void CheckBoxChanged(object sender, EventArgs e)
		{
			CheckBox box = sender as CheckBox;
			if(box != null)
			{
				if(box == this.chkWindowTopMost)
				{
					// Checked gives 1 and unchecked gives 0, the same numeric form that DataSource
					// reads back with Convert.ToBoolean.
					_client.EventViewTopmost = (box.Checked == true) ? 1 : 0;
				}
				else if(box == this.chkWindowDeactivate)
				{
					_client.EventViewDisabled = box.Checked;
				}
				else if(box == this.chkDeleteLogFileByStart)
				{
					_client.EventLogClear = box.Checked;
				}
			}
		}
		#endregion
	}
}
