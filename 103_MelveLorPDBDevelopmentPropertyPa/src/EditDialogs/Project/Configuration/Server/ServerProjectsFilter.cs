/*
 * Edits two server-name filter settings of a ServerProjectsConfigurationNode, one for alarms and
 * one for logging, through drop-down lists inside a panel. Assigning DataSource fills each list
 * once from the options stored under the matching configuration key, selects the node's current
 * values, and then wires the handlers. A new selection is written straight into the node property.
 * The node's IsMultiServerChanged event keeps the panel enabled only while the node reports
 * multi-server. Leaving the control calls ApplyChanges, and disposing it detaches every handler,
 * including the one on the node.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Server
{
    public class ServerProjectsFilter : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Holds this control's IsMultiServerChanged handler from CreateGridRefreshEvents until
        /// DeleteGridRefreshEvents runs.
        /// </summary>
        private ServerProjectsConfigurationNode _client = null;

        #region "eigene Komponenten Deklarationen"

        private System.ComponentModel.IContainer components;
        private MelveLor.Development.Seperator sepStandardFilter;
        private System.Windows.Forms.Label lblFilterServerNamesLogging;
        private System.Windows.Forms.ComboBox cboFilterServerNamesLogging;
        private System.Windows.Forms.Label lblFilterServerNamesAlarms;
        private System.Windows.Forms.ComboBox cboFilterServerNamesAlarms;
        private System.Windows.Forms.Panel panel1;

        #endregion

        #region "Konstruktoren/Destruktoren"

        public ServerProjectsFilter()
            : base()
        {
            InitializeComponent();
            CreateEvents();
        }

        #endregion

        #region "eigene Funktionen"

        /// <summary>
        /// Called from Dispose. With disposing true it removes the list handlers and, if a node is
        /// set, the handler on that node, so the node's event no longer references this control.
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
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Only empty lists are filled, so repeated DataSource assignments do not append the
        /// options again; the items come from the node that was current at the first fill. Needs a
        /// non-null _client, which the DataSource setter ensures.
        /// </summary>
        private void FillComboBoxes()
        {
            if (cboFilterServerNamesAlarms.Items.Count == 0)
                ComboBoxItemString.FillComboBoxEnums(cboFilterServerNamesAlarms, _client.Configuration["FilterServerNamesAlarms"].EnumerationValues.ToArray());
            if (cboFilterServerNamesLogging.Items.Count == 0)
                ComboBoxItemString.FillComboBoxEnums(cboFilterServerNamesLogging, _client.Configuration["FilterServerNamesLogging"].EnumerationValues.ToArray());
        }

        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
            }
        }

        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
            }
        }

        #endregion

        #region "öffentliche Eigenschaften/Methoden"

        public string Caption
        {
            get { return GetMyText("grpStandard"); }
        }

        /// <summary>
        /// Setzt das Datenquellenobjekt und führt da Initialisieren der Daten aus. Übernimmt alle Dialogdaten.
        /// </summary>
        public object DataSource
        {
            set
            {
                // Handlers are detached before loading, so setting SelectedIndex below does
                // not raise ComboBoxChanged and write the loaded values straight back into the
                // node. Detaching first also keeps one subscription per event when DataSource
                // is assigned more than once; it runs before _client is replaced, so the node
                // event comes off the previous node, the only one it is attached to.
                DeleteGridRefreshEvents();
                _client = value as ServerProjectsConfigurationNode;
                if (_client != null)
                {
                    InitMe();

                    // The panel holds both lists, so for a node that is not multi-server the lists
                    // stay visible but cannot be changed.
                    panel1.Enabled = _client.IsMultiServer;
                    cboFilterServerNamesAlarms.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboFilterServerNamesAlarms, _client.FilterServerNamesAlarms);
                    cboFilterServerNamesLogging.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboFilterServerNamesLogging, _client.FilterServerNamesLogging);
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Sichert alle Daten
        /// </summary>
        public void SaveData()
        {
            if (_client != null)
            {
                _client.ApplyChanges();
            }
        }

        private void InitMe()
        {
            FillComboBoxes();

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
        #endregion

        #region "GridRefresh"

        /// <summary>
        /// Unlike the delete path, this does not check _client for null, so it may run only after a
        /// node has been set.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            _client.IsMultiServerChanged += new EventHandler(_client_IsMultiServerChanged);

            this.cboFilterServerNamesAlarms.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            this.cboFilterServerNamesLogging.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);

        }

        private void DeleteGridRefreshEvents()
        {
            if (_client != null)
                _client.IsMultiServerChanged -= new EventHandler(_client_IsMultiServerChanged);

            this.cboFilterServerNamesAlarms.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            this.cboFilterServerNamesLogging.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
        }

        private void _client_IsMultiServerChanged(object sender, EventArgs e)
        {
            panel1.Enabled = _client.IsMultiServer;
        }

        /// <summary>
        /// Matches the sender by reference. Picking an alarms entry sets FilterServerNamesAlarms
        /// and returns before the logging check, and a sender that is neither list is ignored.
        /// </summary>
        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (cboFilterServerNamesAlarms == cbo)
                {
                    _client.FilterServerNamesAlarms = ComboBoxItemString.GetComboBoxValue(cbo);
                    return;
                }
                if (cboFilterServerNamesLogging == cbo)
                {
                    _client.FilterServerNamesLogging = ComboBoxItemString.GetComboBoxValue(cbo);
                    return;
                }
            }
        }

        #endregion

        #region "IDisposable"
        /// <summary>
        /// Freigabe der Ressourcen, die diese Klasse benutzt
        /// <param name="disposing">true, wenn „managed“ Ressourcen freigegeben werden sollen</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }
        #endregion

        #region "Designer"

        /// <summary>
        /// Both lists use DropDownList style, so only the enumerated options can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.sepStandardFilter = new MelveLor.Development.Seperator();
            this.lblFilterServerNamesLogging = new System.Windows.Forms.Label();
            this.cboFilterServerNamesLogging = new System.Windows.Forms.ComboBox();
            this.lblFilterServerNamesAlarms = new System.Windows.Forms.Label();
            this.cboFilterServerNamesAlarms = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();

            this.sepStandardFilter.Location = new System.Drawing.Point(0, 3);
            this.sepStandardFilter.Name = "sepStandardFilter";
            this.sepStandardFilter.Size = new System.Drawing.Size(640, 13);
            this.sepStandardFilter.TabIndex = 0;
            this.sepStandardFilter.TabStop = false;
            this.sepStandardFilter.Text = "Standardfiltereinstellungen für daten";

            this.lblFilterServerNamesLogging.Location = new System.Drawing.Point(123, 30);
            this.lblFilterServerNamesLogging.Name = "lblFilterServerNamesLogging";
            this.lblFilterServerNamesLogging.Size = new System.Drawing.Size(119, 17);
            this.lblFilterServerNamesLogging.TabIndex = 2;
            this.lblFilterServerNamesLogging.Text = "Logging";
            this.lblFilterServerNamesLogging.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.cboFilterServerNamesLogging.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFilterServerNamesLogging.FormattingEnabled = true;
            this.cboFilterServerNamesLogging.Location = new System.Drawing.Point(243, 29);
            this.cboFilterServerNamesLogging.Name = "cboFilterServerNamesLogging";
            this.cboFilterServerNamesLogging.Size = new System.Drawing.Size(276, 21);
            this.cboFilterServerNamesLogging.TabIndex = 3;

            this.lblFilterServerNamesAlarms.Location = new System.Drawing.Point(123, 3);
            this.lblFilterServerNamesAlarms.Name = "lblFilterServerNamesAlarms";
            this.lblFilterServerNamesAlarms.Size = new System.Drawing.Size(119, 17);
            this.lblFilterServerNamesAlarms.TabIndex = 0;
            this.lblFilterServerNamesAlarms.Text = "Alarme";
            this.lblFilterServerNamesAlarms.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.cboFilterServerNamesAlarms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFilterServerNamesAlarms.FormattingEnabled = true;
            this.cboFilterServerNamesAlarms.Location = new System.Drawing.Point(243, 2);
            this.cboFilterServerNamesAlarms.Name = "cboFilterServerNamesAlarms";
            this.cboFilterServerNamesAlarms.Size = new System.Drawing.Size(276, 21);
            this.cboFilterServerNamesAlarms.TabIndex = 1;

            this.panel1.Controls.Add(this.cboFilterServerNamesAlarms);
            this.panel1.Controls.Add(this.lblFilterServerNamesLogging);
            this.panel1.Controls.Add(this.lblFilterServerNamesAlarms);
            this.panel1.Controls.Add(this.cboFilterServerNamesLogging);
            this.panel1.Location = new System.Drawing.Point(6, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(598, 176);
            this.panel1.TabIndex = 1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepStandardFilter);
            this.Controls.Add(this.panel1);
            this.Name = "ServerProjectsFilter";
            this.Size = new System.Drawing.Size(610, 208);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
