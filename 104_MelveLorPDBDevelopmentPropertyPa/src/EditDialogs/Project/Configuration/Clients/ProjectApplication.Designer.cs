using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MelveLor.Development;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
	public class ProjectApplication : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
	{
		#region Fields

		private PropertyObjects.ClientConfigurationNode _client;
		private IContainer components;

		private MelveLor.Development.EditControl.EditControl numToggleAlarmLineCycle;
		private MelveLor.Development.EditControl.EditControl numBlinkCycle;
		private System.Windows.Forms.RadioButton rdbClientTypeRead;
		private MelveLor.Development.Seperator sepClientType;
		private System.Windows.Forms.RadioButton rdbClientTypeFull;
		private System.Windows.Forms.Label lblToggleAlarmLineCycleUnit;
		private MelveLor.Development.Seperator sepEmploymentTimes;
		private System.Windows.Forms.Label lblBlinkCycleUnit;
		private System.Windows.Forms.CheckBox chkDisableF10;
		private MelveLor.Development.Seperator sepKeyBoard;
		private System.Windows.Forms.Label lblToggleAlarmLineCycle;
		private System.Windows.Forms.CheckBox chkDisableF1;
		private System.Windows.Forms.Label lblBlinkCycle;
		private System.Windows.Forms.CheckBox chkTopAlarmToggleNormal;
		private System.Windows.Forms.CheckBox chkSingleInstanceApplication;

		#endregion Fields

		#region Constructors (1) 

		public ProjectApplication()
		{
			InitializeComponent();
			CreateEvents();
		}

		#endregion Constructors

        

        #region Methods

		private void DisposeObjects(bool disposing)
		{
			if (disposing)
			{
				DeleteEvents();
			}
		}

	    #region ------------ Events
        
	    private void CreateEvents()
	    {

	    }

	    private void DeleteEvents()
	    {
	        DeleteGridRefreshEvents();
	    }

	    #endregion

        internal void SetControlsDisabled(String[] disableControls)
        {
            foreach (String s in disableControls)
            {
                switch (s)
                {
                    case "DisableF1": chkDisableF1.Enabled = false; break;
                    case "DisableF10": chkDisableF10.Enabled = false; break;
                    case "BlinkCycle" : numBlinkCycle.Enabled = false; break;
                    case "ToggleAlarmLineCycle" : numToggleAlarmLineCycle.Enabled = false; break;
                    case "ClientTypeFull": rdbClientTypeFull.Enabled = false; break;
                    case "ClientTypeRead": rdbClientTypeRead.Enabled = false; break;
                }
            }
        }

        internal void SetControlsInvisible(String[] InvisibleControls)
        {
            foreach (String s in InvisibleControls)
            {
                switch (s)
                {
                    case "DisableF1": chkDisableF1.Visible = false; break;
					case "DisableF10": chkDisableF10.Visible = false; break;
					case "BlinkCycle": numBlinkCycle.Visible = false; break;
					case "ToggleAlarmLineCycle": numToggleAlarmLineCycle.Visible = false; break;
					case "ClientTypeFull": rdbClientTypeFull.Visible = false; break;
					case "ClientTypeRead": rdbClientTypeRead.Visible = false; break;
                }
            }
        }

        #region IPropertyDialog Members

        public String Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        public Object DataSource
        {
            set
            {
                _client = value as PropertyObjects.ClientConfigurationNode;
                DeleteGridRefreshEvents();
                if (_client != null)
                {
                    InitMe();

                    chkDisableF1.Checked = _client.EatsF1;
                    chkDisableF10.Checked = _client.EatsF10;

                    numBlinkCycle.Value = _client.BlinkCycle;
                    numToggleAlarmLineCycle.Value = _client.ToggleAlarmLineCycle;

                    if(_client.ClientType == 0)
                    {
                        rdbClientTypeFull.Checked = true;
                    }
                    else
                    {
                        rdbClientTypeFull.Checked = false;
                    }
                    rdbClientTypeRead.Checked = !rdbClientTypeFull.Checked; 

                    chkSingleInstanceApplication.Checked = _client.SingleInstanceApplication;
                    chkTopAlarmToggleNormal.Checked = !_client.TopAlarmToggleNormal;

                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_client != null)
            {
                _client.ApplyChanges();
            }
        }

        #endregion

        private void InitMe()
        {
        }

        private string GetMyText(string name)
        {
            return GetText(name);
        }

        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            chkDisableF1.CheckedChanged += CheckBoxChanged;
			chkDisableF10.CheckedChanged += CheckBoxChanged;
			chkTopAlarmToggleNormal.CheckedChanged += CheckBoxChanged;
			chkSingleInstanceApplication.CheckedChanged += CheckBoxChanged;
            numBlinkCycle.ValueChanged += TextBoxChanged;
			numToggleAlarmLineCycle.ValueChanged += TextBoxChanged;
			rdbClientTypeFull.CheckedChanged += OptionButtonChanged;
			rdbClientTypeRead.CheckedChanged += OptionButtonChanged;
        }
        private void DeleteGridRefreshEvents()
        {
            chkDisableF1.CheckedChanged -= CheckBoxChanged;
			chkDisableF10.CheckedChanged -= CheckBoxChanged;
			chkTopAlarmToggleNormal.CheckedChanged -= CheckBoxChanged;
			chkSingleInstanceApplication.CheckedChanged -= CheckBoxChanged;
            numBlinkCycle.ValueChanged -= TextBoxChanged;
			numToggleAlarmLineCycle.ValueChanged -= TextBoxChanged;
			rdbClientTypeFull.CheckedChanged -= OptionButtonChanged;
			rdbClientTypeRead.CheckedChanged -= OptionButtonChanged;
        }

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)     
        {
			MelveLor.Development.EditControl.EditControl editControl = sender as MelveLor.Development.EditControl.EditControl;
			if (editControl != null)
			{
				if (editControl == numBlinkCycle) 
					_client.BlinkCycle = CGlobal.GetNumericValue(editControl.Value, 0);
				else if (editControl == numToggleAlarmLineCycle) 
					_client.ToggleAlarmLineCycle = CGlobal.GetNumericValue(editControl.Value, 0);
			}
        }
        private void OptionButtonChanged(object sender, EventArgs e)
        {
            if (rdbClientTypeFull.Checked)
                _client.ClientType = 0;
            else
                _client.ClientType = 1;
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox == chkDisableF1) _client.EatsF1 = checkBox.Checked;
				else if (checkBox == chkDisableF10) _client.EatsF10  = checkBox.Checked;
				else if (checkBox == chkTopAlarmToggleNormal) _client.TopAlarmToggleNormal  = !checkBox.Checked;
				else if (checkBox == chkSingleInstanceApplication) _client.SingleInstanceApplication  = checkBox.Checked;
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			DisposeObjects(disposing);
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.rdbClientTypeRead = new System.Windows.Forms.RadioButton();
			this.rdbClientTypeFull = new System.Windows.Forms.RadioButton();
			this.lblToggleAlarmLineCycleUnit = new System.Windows.Forms.Label();
			this.lblBlinkCycleUnit = new System.Windows.Forms.Label();
			this.chkDisableF10 = new System.Windows.Forms.CheckBox();
			this.numToggleAlarmLineCycle = new MelveLor.Development.EditControl.EditControl();
			this.lblToggleAlarmLineCycle = new System.Windows.Forms.Label();
			this.chkDisableF1 = new System.Windows.Forms.CheckBox();
			this.numBlinkCycle = new MelveLor.Development.EditControl.EditControl();
			this.lblBlinkCycle = new System.Windows.Forms.Label();
			this.sepClientType = new MelveLor.Development.Seperator();
			this.sepEmploymentTimes = new MelveLor.Development.Seperator();
			this.sepKeyBoard = new MelveLor.Development.Seperator();
			this.chkTopAlarmToggleNormal = new System.Windows.Forms.CheckBox();
			this.chkSingleInstanceApplication = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numToggleAlarmLineCycle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBlinkCycle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// rdbClientTypeRead
			// 
			this.rdbClientTypeRead.AutoSize = true;
			this.rdbClientTypeRead.Location = new System.Drawing.Point(241, 67);
			this.rdbClientTypeRead.Name = "rdbClientTypeRead";
			this.rdbClientTypeRead.Size = new System.Drawing.Size(137, 17);
			this.rdbClientTypeRead.TabIndex = 4;
			this.rdbClientTypeRead.TabStop = true;
			this.rdbClientTypeRead.Text = "_viewer- nur Lesezugriff";
			this.rdbClientTypeRead.UseVisualStyleBackColor = true;
			// 
			// rdbClientTypeFull
			// 
			this.rdbClientTypeFull.AutoSize = true;
			this.rdbClientTypeFull.Location = new System.Drawing.Point(241, 85);
			this.rdbClientTypeFull.Name = "rdbClientTypeFull";
			this.rdbClientTypeFull.Size = new System.Drawing.Size(110, 17);
			this.rdbClientTypeFull.TabIndex = 5;
			this.rdbClientTypeFull.TabStop = true;
			this.rdbClientTypeFull.Text = "_vollwertige Client";
			this.rdbClientTypeFull.UseVisualStyleBackColor = true;
			// 
			// lblToggleAlarmLineCycleUnit
			// 
			this.lblToggleAlarmLineCycleUnit.AutoSize = true;
			this.lblToggleAlarmLineCycleUnit.Location = new System.Drawing.Point(316, 167);
			this.lblToggleAlarmLineCycleUnit.Name = "lblToggleAlarmLineCycleUnit";
			this.lblToggleAlarmLineCycleUnit.Size = new System.Drawing.Size(18, 13);
			this.lblToggleAlarmLineCycleUnit.TabIndex = 13;
			this.lblToggleAlarmLineCycleUnit.Text = "[s]";
			this.lblToggleAlarmLineCycleUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblBlinkCycleUnit
			// 
			this.lblBlinkCycleUnit.AutoSize = true;
			this.lblBlinkCycleUnit.Location = new System.Drawing.Point(316, 141);
			this.lblBlinkCycleUnit.Name = "lblBlinkCycleUnit";
			this.lblBlinkCycleUnit.Size = new System.Drawing.Size(26, 13);
			this.lblBlinkCycleUnit.TabIndex = 10;
			this.lblBlinkCycleUnit.Text = "[ms]";
			this.lblBlinkCycleUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkDisableF10
			// 
			this.chkDisableF10.AutoSize = true;
			this.chkDisableF10.Location = new System.Drawing.Point(241, 34);
			this.chkDisableF10.Name = "chkDisableF10";
			this.chkDisableF10.Size = new System.Drawing.Size(122, 17);
			this.chkDisableF10.TabIndex = 2;
			this.chkDisableF10.Text = "_Funktionstaste F10";
			this.chkDisableF10.UseVisualStyleBackColor = true;
			// 
			// numToggleAlarmLineCycle
			// 
			this.numToggleAlarmLineCycle.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.numToggleAlarmLineCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.IgnoreIfMinAndMax;
            this.numToggleAlarmLineCycle.LimitMax = 2147483647D;
			this.numToggleAlarmLineCycle.Location = new System.Drawing.Point(241, 164);
			this.numToggleAlarmLineCycle.Name = "numToggleAlarmLineCycle";
			this.numToggleAlarmLineCycle.Size = new System.Drawing.Size(74, 20);
			this.numToggleAlarmLineCycle.TabIndex = 12;
			this.numToggleAlarmLineCycle.Text = "numToggleAlarmLineCycle";
			// 
			// lblToggleAlarmLineCycle
			// 
			this.lblToggleAlarmLineCycle.Location = new System.Drawing.Point(97, 164);
			this.lblToggleAlarmLineCycle.Name = "lblToggleAlarmLineCycle";
			this.lblToggleAlarmLineCycle.Size = new System.Drawing.Size(142, 17);
			this.lblToggleAlarmLineCycle.TabIndex = 11;
			this.lblToggleAlarmLineCycle.Text = "_Hauptzyklus AlarmLine";
			this.lblToggleAlarmLineCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkDisableF1
			// 
			this.chkDisableF1.AutoSize = true;
			this.chkDisableF1.Location = new System.Drawing.Point(241, 14);
			this.chkDisableF1.Name = "chkDisableF1";
			this.chkDisableF1.Size = new System.Drawing.Size(116, 17);
			this.chkDisableF1.TabIndex = 1;
			this.chkDisableF1.Text = "_Funktionstaste F1";
			this.chkDisableF1.UseVisualStyleBackColor = true;
			// 
			// numBlinkCycle
			// 
			this.numBlinkCycle.DataType = MelveLor.Development.EditControl.DataTypes.Integer;
			this.numBlinkCycle.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.IgnoreIfMinAndMax;
            this.numBlinkCycle.LimitMax = 2147483647D;
			this.numBlinkCycle.Location = new System.Drawing.Point(241, 138);
			this.numBlinkCycle.Name = "numBlinkCycle";
			this.numBlinkCycle.Size = new System.Drawing.Size(74, 20);
			this.numBlinkCycle.TabIndex = 9;
			this.numBlinkCycle.Text = "numBlinkCycle";
			// 
			// lblBlinkCycle
			// 
			this.lblBlinkCycle.Location = new System.Drawing.Point(97, 139);
			this.lblBlinkCycle.Name = "lblBlinkCycle";
			this.lblBlinkCycle.Size = new System.Drawing.Size(142, 17);
			this.lblBlinkCycle.TabIndex = 8;
			this.lblBlinkCycle.Text = "_Hauptzyklus Blinken";
			this.lblBlinkCycle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sepClientType
			// 
			this.sepClientType.Location = new System.Drawing.Point(0, 55);
			this.sepClientType.Name = "sepClientType";
			this.sepClientType.Size = new System.Drawing.Size(609, 13);
			this.sepClientType.TabIndex = 3;
			this.sepClientType.TabStop = false;
			this.sepClientType.Text = "_Typ des Clients";
			// 
			// sepEmploymentTimes
			// 
			this.sepEmploymentTimes.Location = new System.Drawing.Point(0, 123);
			this.sepEmploymentTimes.Name = "sepEmploymentTimes";
			this.sepEmploymentTimes.Size = new System.Drawing.Size(609, 13);
			this.sepEmploymentTimes.TabIndex = 7;
			this.sepEmploymentTimes.TabStop = false;
			this.sepEmploymentTimes.Text = "_Einstellungen Zeiten";
			// 
			// sepKeyBoard
			// 
			this.sepKeyBoard.Location = new System.Drawing.Point(0, 1);
			this.sepKeyBoard.Name = "sepKeyBoard";
			this.sepKeyBoard.Size = new System.Drawing.Size(607, 13);
			this.sepKeyBoard.TabIndex = 0;
			this.sepKeyBoard.TabStop = false;
			this.sepKeyBoard.Text = "_Unterdrückung der Standard Funktion von:";
			// 
			// chkTopAlarmToggleNormal
			// 
			this.chkTopAlarmToggleNormal.AutoSize = true;
			this.chkTopAlarmToggleNormal.Location = new System.Drawing.Point(241, 190);
			this.chkTopAlarmToggleNormal.Name = "chkTopAlarmToggleNormal";
			this.chkTopAlarmToggleNormal.Size = new System.Drawing.Size(209, 17);
			this.chkTopAlarmToggleNormal.TabIndex = 14;
			this.chkTopAlarmToggleNormal.Text = "_Wichtigster Alarm bleibt länger stehen";
			this.chkTopAlarmToggleNormal.UseVisualStyleBackColor = true;
			// 
			// chkSingleInstanceApplication
			// 
			this.chkSingleInstanceApplication.AutoSize = true;
			this.chkSingleInstanceApplication.Location = new System.Drawing.Point(241, 107);
			this.chkSingleInstanceApplication.Name = "chkSingleInstanceApplication";
			this.chkSingleInstanceApplication.Size = new System.Drawing.Size(251, 17);
			this.chkSingleInstanceApplication.TabIndex = 6;
			this.chkSingleInstanceApplication.Text = "_Mehrfaches Starten der Applikation verhindern";
			this.chkSingleInstanceApplication.UseVisualStyleBackColor = true;
			// 
			// ProjectApplication
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkSingleInstanceApplication);
			this.Controls.Add(this.chkTopAlarmToggleNormal);
			this.Controls.Add(this.rdbClientTypeRead);
			this.Controls.Add(this.rdbClientTypeFull);
			this.Controls.Add(this.lblToggleAlarmLineCycleUnit);
			this.Controls.Add(this.lblBlinkCycleUnit);
			this.Controls.Add(this.chkDisableF10);
			this.Controls.Add(this.numToggleAlarmLineCycle);
			this.Controls.Add(this.lblToggleAlarmLineCycle);
			this.Controls.Add(this.chkDisableF1);
			this.Controls.Add(this.numBlinkCycle);
			this.Controls.Add(this.lblBlinkCycle);
			this.Controls.Add(this.sepKeyBoard);
			this.Controls.Add(this.sepClientType);
			this.Controls.Add(this.sepEmploymentTimes);
			this.Name = "ProjectApplication";
			this.Size = new System.Drawing.Size(610, 210);
			((System.ComponentModel.ISupportInitialize)(this.numToggleAlarmLineCycle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBlinkCycle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion Methods

    }

}
