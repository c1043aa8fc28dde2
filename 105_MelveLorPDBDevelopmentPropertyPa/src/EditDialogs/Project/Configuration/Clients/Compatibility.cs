/*
 * A property page that shows seven on/off compatibility settings of a ClientConfigurationNode as
 * check boxes, each with labels that explain it. Setting DataSource first detaches the
 * CheckedChanged handlers, then copies the node's flags into the boxes, and reattaches the
 * handlers only when a node is bound. After that, every click writes the new state straight into
 * the node through CheckBoxChanged. Leaving the page calls SaveData, which asks the node to
 * ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using LogHelper = System.Diagnostics.Debug;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    /// <summary>
    /// Beschreibung für Compatibility.
    /// </summary>
    public class Compatibility : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It stays null until DataSource receives a
        /// ClientConfigurationNode, and becomes null again if DataSource receives anything else.
        /// </summary>
        private ClientConfigurationNode _client = null;
        private System.ComponentModel.IContainer components = null;
        private CheckBox chkUnitConversion;
        private CheckBox chkLimitEvents;
        private Label lblLimitEventsCaption;
        private Label lblLimitEventsSample;
        private Label lblUnitConversionSample1;
        private Label lblUnitConversionSample2;
        private Label lblUnitConversionSample3;
        private Label lblOptimizedItemActivationSample;
        private CheckBox chkOptimizedItemActivation;
        private CheckBox chkIsDeferredActivationEnabled;
        private Label lblIsDeferredActivationEnabledSample;
        private Label lblUseIndextextsByUnits;
        private CheckBox chkUseIndextextsByUnits;
        private Label lblKeepViewsLoaded;
        private CheckBox chkKeepViewsLoaded;
        private Label lblSwitchMarkupXmlLanguage;
        private CheckBox chkSwitchMarkupXmlLanguage;
        #region «Konstruktoren/Destruktoren»

        /// <summary>
        /// InitializeComponent must run first so the check box fields exist. The CheckedChanged
        /// handlers are not attached here; that only happens once a DataSource is set.
        /// </summary>
        public Compatibility()
        {
            // Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
            InitializeComponent();
            CreateEvents();

            #region «Postinit»

            #endregion
        }

        /// <summary>
        /// On a managed dispose this detaches the check box handlers through DeleteEvents. When
        /// disposing is false it does nothing.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                #region «Predispose»

                #endregion

                DeleteEvents();
            }
        }
        #endregion

        #region «Events»

        private void CreateEvents()
        {
            #region «Create Events»

            #endregion
        }

        /// <summary>
        /// Removing a delegate that was never added leaves the event unchanged, so this can run
        /// even if no DataSource was ever set.
        /// </summary>
        private void DeleteEvents()
        {
            // Event-Handler löschen

            #region «Delete Events»

            #endregion

            DeleteGridRefreshEvents();
        }
        #endregion

        #region «Zusätzliche Eigenschaften»
        /// <summary>
        /// Each key is matched by the switch one by one, and any key without a matching case is
        /// ignored.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "TimeOutWatch":
                        break;
                }
            }
        }

        /// <summary>
        /// Keys are matched the same way as in SetControlsDisabled, and any key without a matching
        /// case is ignored.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "TimeOutWatch":
                        break;
                }
            }
        }
        #endregion

        #region «Zusätzliche Funktionen»

        #endregion

        #region IPropertyDialog-Member

        /// <summary>
        /// The page title, read from the text resource keyed "grpCompatibility".
        /// </summary>
        public string Caption
        {
            get
            {
                return GetText("grpCompatibility");
            }
        }

        public object DataSource
        {
            set
            {
                // The "as" cast yields null for any other type, so a wrong object unbinds the page
                // instead of throwing.
                _client = value as ClientConfigurationNode;
                // The handlers are detached before the boxes are loaded so that setting Checked
                // below does not fire CheckBoxChanged and write the values just read back into the
                // node, or into a previously bound node.
                DeleteGridRefreshEvents();
                if (_client != null)
                {
                    this.chkLimitEvents.Checked = _client.ExtendedLimitEvents;
                    this.chkUnitConversion.Checked = _client.ExtendedUnitConversion;
                    this.chkOptimizedItemActivation.Checked = _client.OptimizedItemActivation;
                    this.chkIsDeferredActivationEnabled.Checked = _client.IsDeferredActivationEnabled;
                    this.chkUseIndextextsByUnits.Checked = _client.UnitConversionInTexts;
                    this.chkKeepViewsLoaded.Checked = _client.KeepViewsLoaded;
                    this.chkSwitchMarkupXmlLanguage.Checked = _client.SwitchMarkupXmlLanguage;
                    // The handlers are reattached only when a node is present, because
                    // CheckBoxChanged uses _client without a null check.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Edits already reach the node on each click, so this only asks the node to apply them. It
        /// does nothing while no node is bound.
        /// </summary>
        public void SaveData()
        {
            if (_client != null)
            {
                _client.ApplyChanges();
            }
        }
        #endregion

        /// <summary>
        /// Focus leaving the page saves before the base class raises Leave.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();
            base.OnLeave(e);
        }

        #region «Event-Member»
        private void CreateGridRefreshEvents()
        {
            // All seven boxes share one handler, which tells them apart by sender. Each addition
            // here must have a matching removal in DeleteGridRefreshEvents, or a second DataSource
            // would attach it twice and each click would run the handler twice.
            this.chkLimitEvents.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkUnitConversion.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkOptimizedItemActivation.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkIsDeferredActivationEnabled.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkUseIndextextsByUnits.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkSwitchMarkupXmlLanguage.CheckedChanged += new EventHandler(CheckBoxChanged);
            this.chkKeepViewsLoaded.CheckedChanged += new EventHandler(CheckBoxChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.chkLimitEvents.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkUnitConversion.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkOptimizedItemActivation.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkIsDeferredActivationEnabled.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkUseIndextextsByUnits.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkSwitchMarkupXmlLanguage.CheckedChanged -= new EventHandler(CheckBoxChanged);
            this.chkKeepViewsLoaded.CheckedChanged -= new EventHandler(CheckBoxChanged);
        }

        /// <summary>
        /// The sender is matched to its node property, which is written with the new Checked state
        /// at once. For example, unchecking chkKeepViewsLoaded sets _client.KeepViewsLoaded to
        /// false. Senders that are not one of the seven boxes are ignored.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            var control = sender as CheckBox;
            if (control != null)
            {
                if (control == this.chkLimitEvents)
                {
                    _client.ExtendedLimitEvents = control.Checked;
                }
                else if (control == this.chkUnitConversion)
                {
                    _client.ExtendedUnitConversion = control.Checked;
                }
                else if (control == this.chkOptimizedItemActivation)
                {
                    _client.OptimizedItemActivation = control.Checked;
                }
                else if (control == this.chkIsDeferredActivationEnabled)
                {
                    _client.IsDeferredActivationEnabled = control.Checked;
                }
                else if (control == this.chkUseIndextextsByUnits)
                {
                    _client.UnitConversionInTexts = control.Checked;
                }
                else if (control == this.chkKeepViewsLoaded)
                {
                    _client.KeepViewsLoaded = control.Checked;
                }
                else if (control == this.chkSwitchMarkupXmlLanguage)
                {
                    _client.SwitchMarkupXmlLanguage = control.Checked;
                }
            }
        }
        #endregion

        #region «Vom Komponenten-Designer generierter Code»

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is released only on the managed path, before the
            // base class disposes.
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
        /// Designer layout that stacks each check box above its explanatory labels in a 600 by 695
        /// area. Some texts are loaded from the resource file through ComponentResourceManager, and
        /// the rest are literal strings.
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
            this.chkIsDeferredActivationEnabled = new System.Windows.Forms.CheckBox();
            this.lblIsDeferredActivationEnabledSample = new System.Windows.Forms.Label();
            this.lblUseIndextextsByUnits = new System.Windows.Forms.Label();
            this.chkUseIndextextsByUnits = new System.Windows.Forms.CheckBox();
            this.lblKeepViewsLoaded = new System.Windows.Forms.Label();
            this.chkKeepViewsLoaded = new System.Windows.Forms.CheckBox();
            this.lblSwitchMarkupXmlLanguage = new System.Windows.Forms.Label();
            this.chkSwitchMarkupXmlLanguage = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUnitConversion
            // 
            this.chkUnitConversion.AutoSize = true;
            this.chkUnitConversion.Location = new System.Drawing.Point(3, 105);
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
            this.lblLimitEventsCaption.Location = new System.Drawing.Point(21, 0);
            this.lblLimitEventsCaption.Name = "lblLimitEventsCaption";
            this.lblLimitEventsCaption.Size = new System.Drawing.Size(579, 15);
            this.lblLimitEventsCaption.TabIndex = 17;
            this.lblLimitEventsCaption.Text = "_Hinweis: Durh diese Einstellungen wird das Laufzeitverhalten der Applikation ink" +
    "ompatibel zur bisherigen Version.";
            // 
            // lblLimitEventsSample
            // 
            this.lblLimitEventsSample.Location = new System.Drawing.Point(30, 57);
            this.lblLimitEventsSample.Name = "lblLimitEventsSample";
            this.lblLimitEventsSample.Size = new System.Drawing.Size(570, 40);
            this.lblLimitEventsSample.TabIndex = 18;
            this.lblLimitEventsSample.Text = resources.GetString("lblLimitEventsSample.Text");
            // 
            // lblUnitConversionSample1
            // 
            this.lblUnitConversionSample1.Location = new System.Drawing.Point(30, 125);
            this.lblUnitConversionSample1.Name = "lblUnitConversionSample1";
            this.lblUnitConversionSample1.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample1.TabIndex = 19;
            this.lblUnitConversionSample1.Text = "_AUS: Nachkommastellen können eingegeben werden (MelveLor-Item-Klasse  \"Unitconv" +
    "ersion\": false) oder werden von den Nachkommastellen der Einheitenumschaltung ü" +
    "berschrieben (\"Unitconversion\": true)";
            // 
            // lblUnitConversionSample2
            // 
            this.lblUnitConversionSample2.Location = new System.Drawing.Point(30, 154);
            this.lblUnitConversionSample2.Name = "lblUnitConversionSample2";
            this.lblUnitConversionSample2.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample2.TabIndex = 20;
            this.lblUnitConversionSample2.Text = "_EIN: Nachkommastellen können immer eingegeben werden und werden zu den Nachkomma" +
    "stellen der Einheitenumschaltung addiert (bei \"Unitconversion\": true)";
            // 
            // lblUnitConversionSample3
            // 
            this.lblUnitConversionSample3.Location = new System.Drawing.Point(30, 183);
            this.lblUnitConversionSample3.Name = "lblUnitConversionSample3";
            this.lblUnitConversionSample3.Size = new System.Drawing.Size(570, 29);
            this.lblUnitConversionSample3.TabIndex = 21;
            this.lblUnitConversionSample3.Text = "_Die resultierenden Nachkommastellen können in der versteckten Eigenschaft \"Calcul" +
    "atedDecPoint\" ausgelesen werden.";
            // 
            // lblOptimizedItemActivationSample
            // 
            this.lblOptimizedItemActivationSample.Location = new System.Drawing.Point(30, 237);
            this.lblOptimizedItemActivationSample.Name = "lblOptimizedItemActivationSample";
            this.lblOptimizedItemActivationSample.Size = new System.Drawing.Size(570, 87);
            this.lblOptimizedItemActivationSample.TabIndex = 25;
            this.lblOptimizedItemActivationSample.Text = resources.GetString("lblOptimizedItemActivationSample.Text");
            // 
            // chkOptimizedItemActivation
            // 
            this.chkOptimizedItemActivation.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkOptimizedItemActivation.Location = new System.Drawing.Point(3, 215);
            this.chkOptimizedItemActivation.Name = "chkOptimizedItemActivation";
            this.chkOptimizedItemActivation.Size = new System.Drawing.Size(587, 19);
            this.chkOptimizedItemActivation.TabIndex = 24;
            this.chkOptimizedItemActivation.Text = "_Optimierte Aktivierung von Variablen beim Formularwechsel.";
            this.chkOptimizedItemActivation.UseVisualStyleBackColor = true;
            // 
            // chkIsDeferredActivationEnabled
            // 
            this.chkIsDeferredActivationEnabled.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkIsDeferredActivationEnabled.Location = new System.Drawing.Point(3, 326);
            this.chkIsDeferredActivationEnabled.Name = "chkIsDeferredActivationEnabled";
            this.chkIsDeferredActivationEnabled.Size = new System.Drawing.Size(597, 19);
            this.chkIsDeferredActivationEnabled.TabIndex = 26;
            this.chkIsDeferredActivationEnabled.Text = "_Optimierte Aktivierung aller Variablen";
            this.chkIsDeferredActivationEnabled.UseVisualStyleBackColor = true;
            // 
            // lblIsDeferredActivationEnabledSample
            // 
            this.lblIsDeferredActivationEnabledSample.Location = new System.Drawing.Point(30, 348);
            this.lblIsDeferredActivationEnabledSample.Name = "lblIsDeferredActivationEnabledSample";
            this.lblIsDeferredActivationEnabledSample.Size = new System.Drawing.Size(570, 67);
            this.lblIsDeferredActivationEnabledSample.TabIndex = 27;
            this.lblIsDeferredActivationEnabledSample.Text = resources.GetString("lblIsDeferredActivationEnabledSample.Text");
            // 
            // lblUseIndextextsByUnits
            // 
            this.lblUseIndextextsByUnits.Location = new System.Drawing.Point(30, 440);
            this.lblUseIndextextsByUnits.Name = "lblUseIndextextsByUnits";
            this.lblUseIndextextsByUnits.Size = new System.Drawing.Size(570, 40);
            this.lblUseIndextextsByUnits.TabIndex = 29;
            this.lblUseIndextextsByUnits.Text = "Beim Formatieren von Texten aus der Sprachumschaltung werden eingebundene Variabl" +
    "enwerte mit der zugehörigen Einheit umgerechnet und der Einheitentext mit Leerze" +
    "ichen getrennt angehängt.";
            // 
            // chkUseIndextextsByUnits
            // 
            this.chkUseIndextextsByUnits.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkUseIndextextsByUnits.Location = new System.Drawing.Point(3, 418);
            this.chkUseIndextextsByUnits.Name = "chkUseIndextextsByUnits";
            this.chkUseIndextextsByUnits.Size = new System.Drawing.Size(597, 19);
            this.chkUseIndextextsByUnits.TabIndex = 28;
            this.chkUseIndextextsByUnits.Text = "_Einheitenumschaltung in formatierten Indextexten verwenden";
            this.chkUseIndextextsByUnits.UseVisualStyleBackColor = true;
            // 
            // lblKeepViewsLoaded
            // 
            this.lblKeepViewsLoaded.Location = new System.Drawing.Point(30, 505);
            this.lblKeepViewsLoaded.Name = "lblKeepViewsLoaded";
            this.lblKeepViewsLoaded.Size = new System.Drawing.Size(570, 96);
            this.lblKeepViewsLoaded.TabIndex = 31;
            this.lblKeepViewsLoaded.Text = resources.GetString("lblKeepViewsLoaded.Text");
            // 
            // chkKeepViewsLoaded
            // 
            this.chkKeepViewsLoaded.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkKeepViewsLoaded.Location = new System.Drawing.Point(3, 483);
            this.chkKeepViewsLoaded.Name = "chkKeepViewsLoaded";
            this.chkKeepViewsLoaded.Size = new System.Drawing.Size(597, 19);
            this.chkKeepViewsLoaded.TabIndex = 30;
            this.chkKeepViewsLoaded.Text = "_ View-Eigenschaften ChangeMode und DeactivationMode aktivieren";
            this.chkKeepViewsLoaded.UseVisualStyleBackColor = true;
            // 
            // lblSwitchMarkupXmlLanguage
            // 
            this.lblSwitchMarkupXmlLanguage.Location = new System.Drawing.Point(30, 632);
            this.lblSwitchMarkupXmlLanguage.Name = "lblSwitchMarkupXmlLanguage";
            this.lblSwitchMarkupXmlLanguage.Size = new System.Drawing.Size(570, 40);
            this.lblSwitchMarkupXmlLanguage.TabIndex = 33;
            this.lblSwitchMarkupXmlLanguage.Text = resources.GetString("lblSwitchMarkupXmlLanguage.Text");
            // 
            // chkSwitchMarkupXmlLanguage
            // 
            this.chkSwitchMarkupXmlLanguage.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkSwitchMarkupXmlLanguage.Location = new System.Drawing.Point(3, 610);
            this.chkSwitchMarkupXmlLanguage.Name = "chkSwitchMarkupXmlLanguage";
            this.chkSwitchMarkupXmlLanguage.Size = new System.Drawing.Size(597, 19);
            this.chkSwitchMarkupXmlLanguage.TabIndex = 32;
            this.chkSwitchMarkupXmlLanguage.Text = "_MarkupXml-Sprache mit dem Sprachwechsel umschalten";
            this.chkSwitchMarkupXmlLanguage.UseVisualStyleBackColor = true;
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
            this.Size = new System.Drawing.Size(600, 695);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
