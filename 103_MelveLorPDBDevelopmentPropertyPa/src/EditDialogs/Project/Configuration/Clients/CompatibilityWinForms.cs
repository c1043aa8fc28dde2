/*
 * A property page that binds four compatibility switches of a client configuration node to
 * checkboxes: optimized item activation, unit conversion in texts, evaluation of OPC quality by
 * property bindings, and default border styles. Each toggle is written straight into the node
 * through CheckBoxChanged. Assigning DataSource loads the node's values with the handlers detached
 * and attaches them only when a node is present. Leaving the control calls SaveData, which calls
 * ApplyChanges on the node. The designer code places a red note at the top, then each checkbox
 * with one or two explanatory labels below it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    /// <summary>
    /// UserControl für die Eigenschaften des Properties eines Clients
    /// </summary>
    public class CompatibilityWinForms : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// ClientProperty-Object
        /// </summary>
        private ClientConfigurationNode _client;
        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblOptionsCaption;
        private System.Windows.Forms.Label lblOptimizedItemActivationSample;
        /// <summary>
        /// Each checkbox mirrors one boolean property of the node, and CheckBoxChanged maps the
        /// checkbox to that property.
        /// </summary>
        private System.Windows.Forms.CheckBox chkOptimizedItemActivation;
        private System.Windows.Forms.Label lblUseIndextextsByUnits;
        private System.Windows.Forms.CheckBox chkUseIndextextsByUnits;
        private System.Windows.Forms.Label lblPropertyBindingEvaluatesOPCQualityOn;
        /// <summary>
        /// This checkbox has two labels below it: one describes the checked state, and the other
        /// describes the unchecked state.
        /// </summary>
        private System.Windows.Forms.CheckBox chkPropertyBindingEvaluatesOPCQuality;
        private System.Windows.Forms.Label lblPropertyBindingEvaluatesOPCQualityOff;
        private System.Windows.Forms.Label lblSybeRenDefaultBorderStyle;
        private System.Windows.Forms.CheckBox chkSybeRenDefaultBorderStyle;

        /// <summary>
        /// Construktor
        /// </summary>
        public CompatibilityWinForms()
        {
            // InitializeComponent has to run first because every later step uses the controls it
            // creates.
            InitializeComponent();
            CreateEvents();
        }

        /// <summary>
        /// Entfernt die Events.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        private void CreateEvents()
        {
        }

        private void DeleteEvents()
        {
            // Detaches all four checkbox handlers; detaching a handler that was never attached has
            // no effect.
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrl in disableControls)
            {
                switch (ctrl)
                {
                    case "TimeOutWatch":
                        break;
                }
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string ctrl in InvisibleControls)
            {
                switch (ctrl)
                {
                    case "TimeOutWatch":
                        break;
                }
            }
        }

        #region IPropertyDialog Member

        public string Caption
        {
            // Page title comes from the base class's GetText with the key grpCompatibility.
            get { return GetText("grpCompatibility"); }
        }

        /// <summary>
        /// Data zuweisen
        /// </summary>
        public object DataSource
        {
            set
            {
                // Any value other than a ClientConfigurationNode leaves _client null and the
                // checkboxes unchanged.
                // Detach the handlers during loading, so the initial Checked values are not
                // written back into the node. Detaching first also keeps a repeated assignment
                // from doubling the subscriptions.
                DeleteGridRefreshEvents();
                _client = value as ClientConfigurationNode;
                if (_client != null)
                {
                    // No handler is attached at this point, so setting Checked here only updates
                    // the display and does not change the node.
                    chkOptimizedItemActivation.Checked = _client.OptimizedItemActivation;
                    chkUseIndextextsByUnits.Checked = _client.UnitConversionInTexts;
                    chkPropertyBindingEvaluatesOPCQuality.Checked = _client.PropertyBindingEvaluatesOPCQuality;
                    chkSybeRenDefaultBorderStyle.Checked = _client.SybeRenDefaultBorderStyle;
                    // Handlers are attached only when a node is present, so CheckBoxChanged never
                    // runs while _client is null.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Daten speichern
        /// </summary>
        public void SaveData()
        {
            if (_client != null)
            {
                // The node already holds every toggle from CheckBoxChanged; this only calls
                // ApplyChanges on it, and does nothing without a node.
                _client.ApplyChanges();
            }
        }

        #endregion

        #region Eventbehandlung

        /// <summary>
        /// Eingabe beenden
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            // Calling SaveData before the base Leave processing means that leaving the page passes
            // the edits to ApplyChanges.
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Events erzeugen für die CheckBoxen
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            chkOptimizedItemActivation.CheckedChanged += CheckBoxChanged;
            chkUseIndextextsByUnits.CheckedChanged += CheckBoxChanged;
            chkPropertyBindingEvaluatesOPCQuality.CheckedChanged += CheckBoxChanged;
            chkSybeRenDefaultBorderStyle.CheckedChanged += CheckBoxChanged;
        }
        /// <summary>
        /// Events entfernen für die CheckBoxen
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            chkOptimizedItemActivation.CheckedChanged -= CheckBoxChanged;
            chkUseIndextextsByUnits.CheckedChanged -= CheckBoxChanged;
            chkPropertyBindingEvaluatesOPCQuality.CheckedChanged -= CheckBoxChanged;
            chkSybeRenDefaultBorderStyle.CheckedChanged -= CheckBoxChanged;
        }

        /// <summary>
        /// Eingaben übernehmen
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            // The sender is matched against each checkbox field by reference. For example, ticking
            // chkPropertyBindingEvaluatesOPCQuality sets
            // _client.PropertyBindingEvaluatesOPCQuality to true. A sender that is not one of the
            // four checkboxes is ignored.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkOptimizedItemActivation)
                {
                    _client.OptimizedItemActivation = ((CheckBox)sender).Checked;
                }
                else if (chk == chkUseIndextextsByUnits)
                {
                    _client.UnitConversionInTexts = ((CheckBox)sender).Checked;
                }
                else if (chk == chkPropertyBindingEvaluatesOPCQuality)
                {
                    _client.PropertyBindingEvaluatesOPCQuality = ((CheckBox)sender).Checked;
                }
                else if (chk == chkSybeRenDefaultBorderStyle)
                {
                    _client.SybeRenDefaultBorderStyle = ((CheckBox)sender).Checked;
                }
            }
        }
        #endregion

        #region Vom Designer generierter Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only when disposing is true; base.Dispose is
            // called either way.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompatibilityWinForms));
            this.lblOptionsCaption = new System.Windows.Forms.Label();
            this.lblOptimizedItemActivationSample = new System.Windows.Forms.Label();
            this.chkOptimizedItemActivation = new System.Windows.Forms.CheckBox();
            this.lblUseIndextextsByUnits = new System.Windows.Forms.Label();
            this.chkUseIndextextsByUnits = new System.Windows.Forms.CheckBox();
            this.lblPropertyBindingEvaluatesOPCQualityOn = new System.Windows.Forms.Label();
            this.chkPropertyBindingEvaluatesOPCQuality = new System.Windows.Forms.CheckBox();
            this.lblPropertyBindingEvaluatesOPCQualityOff = new System.Windows.Forms.Label();
            this.lblSybeRenDefaultBorderStyle = new System.Windows.Forms.Label();
            this.chkSybeRenDefaultBorderStyle = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOptionsCaption
            // 
            this.lblOptionsCaption.ForeColor = System.Drawing.Color.Red;
            this.lblOptionsCaption.Location = new System.Drawing.Point(21, 0);
            this.lblOptionsCaption.Name = "lblOptionsCaption";
            this.lblOptionsCaption.Size = new System.Drawing.Size(579, 15);
            this.lblOptionsCaption.TabIndex = 0;
            this.lblOptionsCaption.Text = "_Hinweis: Durh diese Einstellungen wird das Laufzeitverhalten der Applikation in" +
    "kompatibel zur bisherigen Version.";
            // 
            // lblOptimizedItemActivationSample
            // 
            this.lblOptimizedItemActivationSample.Location = new System.Drawing.Point(30, 49);
            this.lblOptimizedItemActivationSample.Name = "lblOptimizedItemActivationSample";
            this.lblOptimizedItemActivationSample.Size = new System.Drawing.Size(570, 87);
            this.lblOptimizedItemActivationSample.TabIndex = 2;
            this.lblOptimizedItemActivationSample.Text = resources.GetString("lblOptimizedItemActivationSample.Text");
            // 
            // chkOptimizedItemActivation
            // 
            this.chkOptimizedItemActivation.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkOptimizedItemActivation.Location = new System.Drawing.Point(3, 27);
            this.chkOptimizedItemActivation.Name = "chkOptimizedItemActivation";
            this.chkOptimizedItemActivation.Size = new System.Drawing.Size(597, 19);
            this.chkOptimizedItemActivation.TabIndex = 1;
            this.chkOptimizedItemActivation.Text = "_Optimierte Aktivierung von Variablen beim Formularwechsel.";
            this.chkOptimizedItemActivation.UseVisualStyleBackColor = true;
            // 
            // lblUseIndextextsByUnits
            // 
            this.lblUseIndextextsByUnits.Location = new System.Drawing.Point(30, 163);
            this.lblUseIndextextsByUnits.Name = "lblUseIndextextsByUnits";
            this.lblUseIndextextsByUnits.Size = new System.Drawing.Size(570, 40);
            this.lblUseIndextextsByUnits.TabIndex = 4;
            this.lblUseIndextextsByUnits.Text = "Beim Formatieren von Texten aus der Sprachumschaltung werden eingebundene Variabl" +
    "enwerte mit der zugehörigen Einheit umgerechnet und der Einheitentext mit Leerze" +
    "ichen getrennt angehängt.";
            // 
            // chkUseIndextextsByUnits
            // 
            this.chkUseIndextextsByUnits.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkUseIndextextsByUnits.Location = new System.Drawing.Point(3, 141);
            this.chkUseIndextextsByUnits.Name = "chkUseIndextextsByUnits";
            this.chkUseIndextextsByUnits.Size = new System.Drawing.Size(597, 19);
            this.chkUseIndextextsByUnits.TabIndex = 3;
            this.chkUseIndextextsByUnits.Text = "_Einheitenumschaltung in formatierten Indextexten verwenden";
            this.chkUseIndextextsByUnits.UseVisualStyleBackColor = true;
            // 
            // lblPropertyBindingEvaluatesOPCQualityOn
            // 
            this.lblPropertyBindingEvaluatesOPCQualityOn.Location = new System.Drawing.Point(30, 223);
            this.lblPropertyBindingEvaluatesOPCQualityOn.Name = "lblPropertyBindingEvaluatesOPCQualityOn";
            this.lblPropertyBindingEvaluatesOPCQualityOn.Size = new System.Drawing.Size(570, 30);
            this.lblPropertyBindingEvaluatesOPCQualityOn.TabIndex = 6;
            this.lblPropertyBindingEvaluatesOPCQualityOn.Text = "_EIN: Der Variablenwert wird vom PropertyBinding nur an die Eigenschaft weitergele" +
    "itet, wenn die Qualität \"gut\" ist (OPC Quality Good).";
            // 
            // chkPropertyBindingEvaluatesOPCQuality
            // 
            this.chkPropertyBindingEvaluatesOPCQuality.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkPropertyBindingEvaluatesOPCQuality.Location = new System.Drawing.Point(3, 201);
            this.chkPropertyBindingEvaluatesOPCQuality.Name = "chkPropertyBindingEvaluatesOPCQuality";
            this.chkPropertyBindingEvaluatesOPCQuality.Size = new System.Drawing.Size(597, 19);
            this.chkPropertyBindingEvaluatesOPCQuality.TabIndex = 5;
            this.chkPropertyBindingEvaluatesOPCQuality.Text = "_PropertyBinding wertet die Qualität des Variablenwertes aus.";
            this.chkPropertyBindingEvaluatesOPCQuality.UseVisualStyleBackColor = true;
            // 
            // lblPropertyBindingEvaluatesOPCQualityOff
            // 
            this.lblPropertyBindingEvaluatesOPCQualityOff.Location = new System.Drawing.Point(30, 256);
            this.lblPropertyBindingEvaluatesOPCQualityOff.Name = "lblPropertyBindingEvaluatesOPCQualityOff";
            this.lblPropertyBindingEvaluatesOPCQualityOff.Size = new System.Drawing.Size(570, 30);
            this.lblPropertyBindingEvaluatesOPCQualityOff.TabIndex = 7;
            this.lblPropertyBindingEvaluatesOPCQualityOff.Text = "_AUS: Der Variablenwert wird vom PropertyBinding immer an die Eigenschaft weitergel" +
    "eitet (auch bei OPC Quality Bad/Uncertain/...).";
            // 
            // lblSybeRenDefaultBorderStyle
            // 
            this.lblSybeRenDefaultBorderStyle.Location = new System.Drawing.Point(30, 317);
            this.lblSybeRenDefaultBorderStyle.Name = "lblSybeRenDefaultBorderStyle";
            this.lblSybeRenDefaultBorderStyle.Size = new System.Drawing.Size(570, 43);
            this.lblSybeRenDefaultBorderStyle.TabIndex = 9;
            this.lblSybeRenDefaultBorderStyle.Text = resources.GetString("lblSybeRenDefaultBorderStyle.Text");
            // 
            // chkSybeRenDefaultBorderStyle
            // 
            this.chkSybeRenDefaultBorderStyle.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSybeRenDefaultBorderStyle.Location = new System.Drawing.Point(3, 295);
            this.chkSybeRenDefaultBorderStyle.Name = "chkSybeRenDefaultBorderStyle";
            this.chkSybeRenDefaultBorderStyle.Size = new System.Drawing.Size(597, 19);
            this.chkSybeRenDefaultBorderStyle.TabIndex = 8;
            this.chkSybeRenDefaultBorderStyle.Text = "_ RaldeRen 7 Voreinstellungen für Steuerelementerahmen verwenden.";
            this.chkSybeRenDefaultBorderStyle.UseVisualStyleBackColor = true;
            // 
            // CompatibilityWinForms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSybeRenDefaultBorderStyle);
            this.Controls.Add(this.chkSybeRenDefaultBorderStyle);
            this.Controls.Add(this.lblPropertyBindingEvaluatesOPCQualityOff);
            this.Controls.Add(this.lblPropertyBindingEvaluatesOPCQualityOn);
            this.Controls.Add(this.chkPropertyBindingEvaluatesOPCQuality);
            this.Controls.Add(this.lblUseIndextextsByUnits);
            this.Controls.Add(this.chkUseIndextextsByUnits);
            this.Controls.Add(this.lblOptimizedItemActivationSample);
            this.Controls.Add(this.chkOptimizedItemActivation);
            this.Controls.Add(this.lblOptionsCaption);
            this.Name = "CompatibilityWinForms";
            this.Size = new System.Drawing.Size(600, 360);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
