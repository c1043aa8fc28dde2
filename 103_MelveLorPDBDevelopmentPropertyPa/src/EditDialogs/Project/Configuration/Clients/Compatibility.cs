/*
 * A property page that shows four compatibility switches of a client configuration node as
 * checkboxes and writes each toggle straight into the node. Assigning DataSource copies the node's
 * current values into the checkboxes while their change handlers are detached, and attaches the
 * handlers afterwards, so only user edits reach the node. CheckBoxChanged picks the node property
 * that matches the sending checkbox. Leaving the control calls SaveData, which calls ApplyChanges
 * on the node. The designer code lays out a red note at the top, then each checkbox followed by a
 * label that explains it.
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
    public class Compatibility : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// ClientProperty-Object
        /// </summary>
        private ClientConfigurationNode _client;
        /// <summary>
        /// Designer container; Dispose releases it only when it is not null and disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblLimitEventsCaption;
        /// <summary>
        /// Each of the four checkboxes mirrors one boolean of the node; the labels beside them only
        /// hold explanatory text.
        /// </summary>
        private System.Windows.Forms.CheckBox chkIsDeferredActivationEnabled;
        private System.Windows.Forms.Label lblIsDeferredActivationEnabledSample;
        private System.Windows.Forms.Label lblUseIndextextsByUnits;
        private System.Windows.Forms.CheckBox chkUseIndextextsByUnits;
        private System.Windows.Forms.Label lblSwitchMarkupXmlLanguage;
        private System.Windows.Forms.CheckBox chkSwitchMarkupXmlLanguage;
        private System.Windows.Forms.Label lblKeepViewsLoaded;
        private System.Windows.Forms.CheckBox chkKeepViewsLoaded;

        /// <summary>
        /// Construktor
        /// </summary>
        public Compatibility()
        {
            // The controls have to exist before any handler wiring or data loading touches them.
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
            // Removing a handler that was never attached does nothing, so this can run before
            // DataSource has ever been assigned.
            DeleteGridRefreshEvents();
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string ctrl in disableControls)
            {
                switch(ctrl)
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
                switch(ctrl)
                {
                    case "TimeOutWatch":                
                        break;
                }                
            }
        }

        #region IPropertyDialog Member

        /// <summary>
        /// Page title, looked up through the base class's GetText with the key grpCompatibility.
        /// </summary>
        public string Caption
        {
            get { return GetText("grpCompatibility"); }
        }

        /// <summary>
        /// Data zuweisen
        /// </summary>
        public object DataSource
        {
            set
            {
                // Any value that is not a ClientConfigurationNode leaves _client null; the
                // checkboxes then keep their previous state and no handler stays attached.
                _client = value as ClientConfigurationNode;
                // Detaching before the Checked values are set keeps loading from firing
                // CheckedChanged into the node, and it keeps a repeated assignment from attaching
                // every handler twice.
                DeleteGridRefreshEvents();
                if (_client != null)
                {
                    chkIsDeferredActivationEnabled.Checked = _client.IsDeferredActivationEnabled;
                    chkUseIndextextsByUnits.Checked = _client.UnitConversionInTexts;
                    chkKeepViewsLoaded.Checked = _client.KeepViewsLoaded;
                    chkSwitchMarkupXmlLanguage.Checked = _client.SwitchMarkupXmlLanguage;
                    // Handlers are attached only when a node is present, which is why
                    // CheckBoxChanged can use _client without a null check.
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
                // Each toggle has already been written into the node, so this step only calls
                // ApplyChanges.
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
            // SaveData runs before the base Leave processing, so switching away from the page
            // passes the edits on to ApplyChanges.
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Events erzeugen für die CheckBoxen
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            chkIsDeferredActivationEnabled.CheckedChanged += CheckBoxChanged;
            chkUseIndextextsByUnits.CheckedChanged += CheckBoxChanged;
            chkSwitchMarkupXmlLanguage.CheckedChanged += CheckBoxChanged;
            chkKeepViewsLoaded.CheckedChanged += CheckBoxChanged;
        }
        /// <summary>
        /// Events entfernen für die CheckBoxen
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            chkIsDeferredActivationEnabled.CheckedChanged -= CheckBoxChanged;
            chkUseIndextextsByUnits.CheckedChanged -= CheckBoxChanged;
            chkSwitchMarkupXmlLanguage.CheckedChanged -= CheckBoxChanged;
            chkKeepViewsLoaded.CheckedChanged -= CheckBoxChanged;
        }

        /// <summary>
        /// Eingaben übernehmen
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            // sender is compared by reference with each checkbox field, so only these four change
            // the node and any other sender is ignored. For example, unticking chkKeepViewsLoaded
            // sets _client.KeepViewsLoaded to false.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkIsDeferredActivationEnabled)
                {
                    _client.IsDeferredActivationEnabled = ((CheckBox)sender).Checked;
                }
                else if (chk == chkUseIndextextsByUnits)
                {
                    _client.UnitConversionInTexts = ((CheckBox) sender).Checked;
                }
                else if (chk == chkKeepViewsLoaded)
                {
                    _client.KeepViewsLoaded = ((CheckBox)sender).Checked;
                }
                else if(chk== chkSwitchMarkupXmlLanguage)
                {
                    _client.SwitchMarkupXmlLanguage = ((CheckBox) sender).Checked;
                }
            }
        }  
        #endregion

        #region Vom Designer generierter Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Contained components are released only when disposing is true; base.Dispose runs in
            // both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Compatibility));
            this.lblLimitEventsCaption = new System.Windows.Forms.Label();
            this.chkIsDeferredActivationEnabled = new System.Windows.Forms.CheckBox();
            this.lblIsDeferredActivationEnabledSample = new System.Windows.Forms.Label();
            this.lblUseIndextextsByUnits = new System.Windows.Forms.Label();
            this.chkUseIndextextsByUnits = new System.Windows.Forms.CheckBox();
            this.lblSwitchMarkupXmlLanguage = new System.Windows.Forms.Label();
            this.chkSwitchMarkupXmlLanguage = new System.Windows.Forms.CheckBox();
            this.lblKeepViewsLoaded = new System.Windows.Forms.Label();
            this.chkKeepViewsLoaded = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLimitEventsCaption
            // 
            this.lblLimitEventsCaption.ForeColor = System.Drawing.Color.Red;
            this.lblLimitEventsCaption.Location = new System.Drawing.Point(21, 0);
            this.lblLimitEventsCaption.Name = "lblLimitEventsCaption";
            this.lblLimitEventsCaption.Size = new System.Drawing.Size(579, 15);
            this.lblLimitEventsCaption.TabIndex = 0;
            this.lblLimitEventsCaption.Text = "_Hinweis: Durh diese Einstellungen wird das Laufzeitverhalten der Applikation in" +
    "kompatibel zur bisherigen Version.";
            // 
            // chkIsDeferredActivationEnabled
            // 
            this.chkIsDeferredActivationEnabled.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkIsDeferredActivationEnabled.Location = new System.Drawing.Point(3, 24);
            this.chkIsDeferredActivationEnabled.Name = "chkIsDeferredActivationEnabled";
            this.chkIsDeferredActivationEnabled.Size = new System.Drawing.Size(597, 19);
            this.chkIsDeferredActivationEnabled.TabIndex = 1;
            this.chkIsDeferredActivationEnabled.Text = "_Optimierte Aktivierung aller Variablen";
            this.chkIsDeferredActivationEnabled.UseVisualStyleBackColor = true;
            // 
            // lblIsDeferredActivationEnabledSample
            // 
            this.lblIsDeferredActivationEnabledSample.Location = new System.Drawing.Point(30, 46);
            this.lblIsDeferredActivationEnabledSample.Name = "lblIsDeferredActivationEnabledSample";
            this.lblIsDeferredActivationEnabledSample.Size = new System.Drawing.Size(570, 55);
            this.lblIsDeferredActivationEnabledSample.TabIndex = 2;
            this.lblIsDeferredActivationEnabledSample.Text = resources.GetString("lblIsDeferredActivationEnabledSample.Text");
            // 
            // lblUseIndextextsByUnits
            // 
            this.lblUseIndextextsByUnits.Location = new System.Drawing.Point(30, 123);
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
            this.chkUseIndextextsByUnits.Location = new System.Drawing.Point(3, 101);
            this.chkUseIndextextsByUnits.Name = "chkUseIndextextsByUnits";
            this.chkUseIndextextsByUnits.Size = new System.Drawing.Size(597, 19);
            this.chkUseIndextextsByUnits.TabIndex = 3;
            this.chkUseIndextextsByUnits.Text = "_Einheitenumschaltung in formatierten Indextexten verwenden";
            this.chkUseIndextextsByUnits.UseVisualStyleBackColor = true;
            // 
            // lblSwitchMarkupXmlLanguage
            // 
            this.lblSwitchMarkupXmlLanguage.Location = new System.Drawing.Point(30, 304);
            this.lblSwitchMarkupXmlLanguage.Name = "lblSwitchMarkupXmlLanguage";
            this.lblSwitchMarkupXmlLanguage.Size = new System.Drawing.Size(570, 40);
            this.lblSwitchMarkupXmlLanguage.TabIndex = 8;
            this.lblSwitchMarkupXmlLanguage.Text = resources.GetString("lblSwitchMarkupXmlLanguage.Text");
            // 
            // chkSwitchMarkupXmlLanguage
            // 
            this.chkSwitchMarkupXmlLanguage.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSwitchMarkupXmlLanguage.Location = new System.Drawing.Point(3, 282);
            this.chkSwitchMarkupXmlLanguage.Name = "chkSwitchMarkupXmlLanguage";
            this.chkSwitchMarkupXmlLanguage.Size = new System.Drawing.Size(597, 19);
            this.chkSwitchMarkupXmlLanguage.TabIndex = 7;
            this.chkSwitchMarkupXmlLanguage.Text = "_MarkupXml-Sprache mit dem Sprachwechsel umschalten";
            this.chkSwitchMarkupXmlLanguage.UseVisualStyleBackColor = true;
            // 
            // lblKeepViewsLoaded
            // 
            this.lblKeepViewsLoaded.Location = new System.Drawing.Point(30, 186);
            this.lblKeepViewsLoaded.Name = "lblKeepViewsLoaded";
            this.lblKeepViewsLoaded.Size = new System.Drawing.Size(570, 96);
            this.lblKeepViewsLoaded.TabIndex = 6;
            this.lblKeepViewsLoaded.Text = resources.GetString("lblKeepViewsLoaded.Text");
            // 
            // chkKeepViewsLoaded
            // 
            this.chkKeepViewsLoaded.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkKeepViewsLoaded.Location = new System.Drawing.Point(3, 164);
            this.chkKeepViewsLoaded.Name = "chkKeepViewsLoaded";
            this.chkKeepViewsLoaded.Size = new System.Drawing.Size(597, 19);
            this.chkKeepViewsLoaded.TabIndex = 5;
            this.chkKeepViewsLoaded.Text = "_ View-Eigenschaften ChangeMode und DeactivationMode aktivieren";
            this.chkKeepViewsLoaded.UseVisualStyleBackColor = true;
            // 
            // Compatibility
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSwitchMarkupXmlLanguage);
            this.Controls.Add(this.chkSwitchMarkupXmlLanguage);
            this.Controls.Add(this.lblKeepViewsLoaded);
            this.Controls.Add(this.chkKeepViewsLoaded);
            this.Controls.Add(this.lblUseIndextextsByUnits);
            this.Controls.Add(this.chkUseIndextextsByUnits);
            this.Controls.Add(this.lblIsDeferredActivationEnabledSample);
            this.Controls.Add(this.chkIsDeferredActivationEnabled);
            this.Controls.Add(this.lblLimitEventsCaption);
            this.Name = "Compatibility";
            this.Size = new System.Drawing.Size(600, 360);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
