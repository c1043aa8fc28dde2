/*
 * A WinForms property page that edits three on/off runtime settings of a RuntimeConfigurationNode
 * through check boxes. Assigning DataSource loads the node's values into the boxes and only then
 * hooks one shared change handler, so each later click writes straight to the matching node
 * property. SaveData calls ApplyChanges on the node, and leaving the control calls SaveData.
 */
using C1.Win.C1FlexGrid;
using MelveLor.Development;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    public class Compatibility : PropertyDialogBase, IPropertyDialog
    {
        MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode _runtimeConfiguration;
        #region IPropertyDialog Member

        public string Caption
        {
            get { return GetText("grpCompatibility"); }
        }
        
        public object DataSource
        {
            set 
            {
                // A value of any other type becomes null here; handlers then stay detached and the
                // boxes keep whatever they showed before.
                _runtimeConfiguration = value as MelveLor.PDB.Development.PropertyPages.PropertyObjects.RuntimeConfigurationNode;
                // Detaching first keeps the Checked assignments below from firing CheckBoxChanged
                // and writing the loaded values back. It also keeps repeated DataSource
                // assignments from stacking handlers, because removing a delegate that is not
                // attached does nothing.
                DeleteGridRefreshEvents();
                if (_runtimeConfiguration != null)
                {
                    this.chkLimitEvents.Checked = _runtimeConfiguration.NewLimitEvents;
                    this.chkUnitConversion.Checked = _runtimeConfiguration.NewUnitConversion;
                    this.chkOptimizedItemActivation.Checked = _runtimeConfiguration.OptimizedItemActivation;
                    // Handlers are attached only when a node exists, which lets CheckBoxChanged
                    // use _runtimeConfiguration without a null check.
                    CreateGridRefreshEvents();
                }
            }
        }

        public void SaveData()
        {
            if (_runtimeConfiguration != null)
            {
                ((MelveLor.Development.PropertyObjectBase)_runtimeConfiguration).ApplyChanges();
            }
        }
        #endregion

        protected override void OnLeave(EventArgs e)
        {
            // Losing focus pushes changes already written into the node through ApplyChanges.
            SaveData();
            base.OnLeave(e);
        }

        private void CreateGridRefreshEvents()
        {
            // All three boxes share one handler, which tells them apart by the sender.
            this.chkLimitEvents.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkUnitConversion.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkOptimizedItemActivation.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkLimitEvents.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkUnitConversion.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkOptimizedItemActivation.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox chkSender = sender as CheckBox;
            if (chkSender != null)
            {
                // Reference comparison with the control fields decides which node property
                // receives the new Checked state.
                if (chkSender == chkLimitEvents)
                    _runtimeConfiguration.NewLimitEvents = chkSender.Checked;
                else if (chkSender == chkUnitConversion)
                    _runtimeConfiguration.NewUnitConversion = chkSender.Checked;
                else if(chkSender == chkOptimizedItemActivation)
                    _runtimeConfiguration.OptimizedItemActivation = chkSender.Checked;
            }
        }

        public Compatibility()
        {
            InitializeComponent();
            // Must follow InitializeComponent so that any control it touches already exists.
            CreateEvents();
        }

        #region UserControl overrides

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void DisposeObjects(bool disposing)
        {
            // we simply take a point to the object, so we do not need to think abot disposing it
            if (disposing)
            {
                // Detaches the check box handlers when disposing is true; with false nothing
                // happens.
                DeleteEvents();
            }
        }
        
        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrlName in disableControls)
            {
                if(ctrlName == "TimeOutWatch")
                { }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrlName in InvisibleControls)
            {
                if(ctrlName == "TimeOutWatch")
                { }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds each check box with its explanation labels beneath it; some long texts are loaded
        /// from the class's resources by key.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Compatibility));
            this.chkUnitConversion = new System.Windows.Forms.CheckBox();
            this.chkLimitEvents = new System.Windows.Forms.CheckBox();
            this.lblLimitEventsCaption = new System.Windows.Forms.Label();
            this.lblLimitEventsSample = new System.Windows.Forms.Label();
            this.lblUnitConversionSample1 = new System.Windows.Forms.Label();
            this.lblUnitConversionSample2 = new System.Windows.Forms.Label();
            this.lblUnitConversionSample3 = new System.Windows.Forms.Label();
            this.lblOptimizedItemActivationSample = new System.Windows.Forms.Label();
            this.chkOptimizedItemActivation = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUnitConversion
            // 
            this.chkUnitConversion.AutoSize = true;
            this.chkUnitConversion.Location = new System.Drawing.Point(3, 97);
            this.chkUnitConversion.Name = "chkUnitConversion";
            this.chkUnitConversion.Size = new System.Drawing.Size(308, 17);
            this.chkUnitConversion.TabIndex = 16;
            this.chkUnitConversion.Text = "_Eigenschaft \"DecPoint\" im MelveLor-Item beschreibbar.";
            this.chkUnitConversion.UseVisualStyleBackColor = true;
            // 
            // chkLimitEvents
            // 
            this.chkLimitEvents.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkLimitEvents.Location = new System.Drawing.Point(3, 24);
            this.chkLimitEvents.Name = "chkLimitEvents";
            this.chkLimitEvents.Size = new System.Drawing.Size(597, 30);
            this.chkLimitEvents.TabIndex = 15;
            this.chkLimitEvents.Text = resources.GetString("chkLimitEvents.Text");
            this.chkLimitEvents.UseVisualStyleBackColor = true;
            // 
            // lblLimitEventsCaption
            // 
            this.lblLimitEventsCaption.ForeColor = System.Drawing.Color.Red;
            this.lblLimitEventsCaption.Location = new System.Drawing.Point(30, 0);
            this.lblLimitEventsCaption.Name = "lblLimitEventsCaption";
            this.lblLimitEventsCaption.Size = new System.Drawing.Size(570, 15);
            this.lblLimitEventsCaption.TabIndex = 17;
            this.lblLimitEventsCaption.Text = "_Hinweis: Durch diese Einstellungen wird das Laufzeitverhalten der Applikation inkompatibel zur bisherigen Version.";
            // 
            // lblLimitEventsSample
            // 
            this.lblLimitEventsSample.Location = new System.Drawing.Point(30, 57);
            this.lblLimitEventsSample.Name = "lblLimitEventsSample";
            this.lblLimitEventsSample.Size = new System.Drawing.Size(570, 29);
            this.lblLimitEventsSample.TabIndex = 18;
            this.lblLimitEventsSample.Text = resources.GetString("lblLimitEventsSample.Text");
            // 
            // lblUnitConversionSample1
            // 
            this.lblUnitConversionSample1.Location = new System.Drawing.Point(30, 117);
            this.lblUnitConversionSample1.Name = "lblUnitConversionSample1";
            this.lblUnitConversionSample1.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample1.TabIndex = 19;
            this.lblUnitConversionSample1.Text = "_AUS: Nachkommastellen können eingegeben werden (MelveLor-Item-Klasse  \"Unitconversion\": false) oder werden von den Nachkommastellen der Einheitenumschaltung überschrieben (\"Unitconversion\": true)";
            // 
            // lblUnitConversionSample2
            // 
            this.lblUnitConversionSample2.Location = new System.Drawing.Point(30, 146);
            this.lblUnitConversionSample2.Name = "lblUnitConversionSample2";
            this.lblUnitConversionSample2.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample2.TabIndex = 20;
            this.lblUnitConversionSample2.Text = "_EIN: Nachkommastellen können immer eingegeben werden und werden zu den Nachkommastellen der Einheitenumschaltung addiert (bei \"Unitconversion\": true)";
            // 
            // lblUnitConversionSample3
            // 
            this.lblUnitConversionSample3.Location = new System.Drawing.Point(30, 175);
            this.lblUnitConversionSample3.Name = "lblUnitConversionSample3";
            this.lblUnitConversionSample3.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample3.TabIndex = 22;
            this.lblUnitConversionSample3.Text = "_Die resultierenden Nachkommastellen können in der versteckten Eigenschaft \"CalculatedDecPoint\" ausgelesen werden.";
            // 
            // lblOptimizedItemActivationSample
            // 
            this.lblOptimizedItemActivationSample.Location = new System.Drawing.Point(30, 229);
            this.lblOptimizedItemActivationSample.Name = "lblOptimizedItemActivationSample";
            this.lblOptimizedItemActivationSample.Size = new System.Drawing.Size(570, 87);
            this.lblOptimizedItemActivationSample.TabIndex = 25;
            this.lblOptimizedItemActivationSample.Text = resources.GetString("lblOptimizedItemActivationSample.Text");
            // 
            // chkOptimizedItemActivation
            // 
            this.chkOptimizedItemActivation.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkOptimizedItemActivation.Location = new System.Drawing.Point(3, 207);
            this.chkOptimizedItemActivation.Name = "chkOptimizedItemActivation";
            this.chkOptimizedItemActivation.Size = new System.Drawing.Size(587, 19);
            this.chkOptimizedItemActivation.TabIndex = 24;
            this.chkOptimizedItemActivation.Text = "_Optimierte Aktivierung von Variablen beim Formularwechsel.";
            this.chkOptimizedItemActivation.UseVisualStyleBackColor = true;
            // 
            // Compatibility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblOptimizedItemActivationSample);
            this.Controls.Add(this.chkOptimizedItemActivation);
            this.Controls.Add(this.lblUnitConversionSample3);
            this.Controls.Add(this.lblUnitConversionSample2);
            this.Controls.Add(this.lblUnitConversionSample1);
            this.Controls.Add(this.lblLimitEventsSample);
            this.Controls.Add(this.lblLimitEventsCaption);
            this.Controls.Add(this.chkUnitConversion);
            this.Controls.Add(this.chkLimitEvents);
            this.Name = "Compatibility";
            this.Size = new System.Drawing.Size(600, 319);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// InitializeComponent does not assign this, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkUnitConversion;
        private System.Windows.Forms.CheckBox chkLimitEvents;
        private System.Windows.Forms.Label lblLimitEventsCaption;
        private System.Windows.Forms.Label lblLimitEventsSample;
        private System.Windows.Forms.Label lblUnitConversionSample1;
        private System.Windows.Forms.Label lblUnitConversionSample2;
        private System.Windows.Forms.Label lblUnitConversionSample3;
        private System.Windows.Forms.Label lblOptimizedItemActivationSample;
        private System.Windows.Forms.CheckBox chkOptimizedItemActivation;
    }
}
