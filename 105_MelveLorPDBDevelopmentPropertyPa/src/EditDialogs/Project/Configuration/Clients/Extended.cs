/*
 * A property page that edits two ClientEvents values of a ClientConfigurationNode, EventView and
 * EventLog, through two ClientListBox controls placed side by side. Setting DataSource fills both
 * lists with the configuration's "ClientEvents" enumeration values and preselects the node's
 * current values. It then attaches SelectionChanged, so each later pick writes back into the node.
 * Leaving the page calls SaveData, which calls ApplyChanges on the node, and disposing detaches
 * the list handlers through DisposeObjects.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using LogHelper = System.Diagnostics.Debug;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    /// <summary>
    /// Beschreibung für Extended.
    /// </summary>
    public class Extended : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The node being edited. It is null until DataSource receives a ClientConfigurationNode.
        /// </summary>
        private ClientConfigurationNode _client = null;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The left list, bound to the node's EventView.
        /// </summary>
        private ClientListBox lstView;
        /// <summary>
        /// The right list, bound to the node's EventLog.
        /// </summary>
        private ClientListBox lstFile;

        #region «Konstruktoren/Destruktoren»

        /// <summary>
        /// ResizeMe runs after InitializeComponent so that both lists exist. The layout is computed
        /// once, here in the constructor.
        /// </summary>
        public Extended()
        {
            // Dieser Aufruf ist für den Windows.Forms-Designer erforderlich.
            InitializeComponent();
            CreateEvents();

            ResizeMe();

            #region «Postinit»

            #endregion
        }

        /// <summary>
        /// Called from Dispose. On a managed dispose it detaches the SelectionChanged handlers.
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
        /// The keys "Diaplay" and "File" disable the view list and the log list. A key must match
        /// that spelling exactly, and any other key is ignored.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "Diaplay":
                        this.lstView.Enabled = false;
                        break;
                    case "File":
                        this.lstFile.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// The same keys as in SetControlsDisabled hide the lists instead of disabling them.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach (string control in InvisibleControls)
            {
                switch (control)
                {
                    case "Diaplay":
                        this.lstView.Visible = false;
                        break;
                    case "File":
                        this.lstFile.Visible = false;
                        break;
                }
            }
        }
        #endregion

        #region «Zusätzliche Funktionen»

        #endregion

        #region IPropertyDialog-Member

        public string Caption
        {
            get
            {
                // The page title, read from the text resource keyed "grpExtended".
                return GetMyText("grpExtended");
            }
        }

        public object DataSource
        {
            set
            {
                _client = value as ClientConfigurationNode;
                // The handlers are detached before InitMe so that any SelectionChanged raised
                // while the lists are refilled does not write back into the node.
                DeleteGridRefreshEvents();
                if (_client != null)
                {
                    InitMe();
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

        /// <summary>
        /// Both lists get the same choices from the configuration entry "ClientEvents". The second
        /// argument is the node's current value cast to int and is used as the preselection. A node
        /// must be bound and that entry must exist.
        /// </summary>
        private void InitMe()
        {
            lstView.FillListBoxEnums(_client.Configuration["ClientEvents"].EnumerationValues.ToArray(), (int)_client.EventView);
            lstFile.FillListBoxEnums(_client.Configuration["ClientEvents"].EnumerationValues.ToArray(), (int)_client.EventLog);
        }

        /// <summary>
        /// Splits ClientSize into two full-height columns. The left list gets half the width
        /// rounded down and the right list gets the remainder, so together they fill the width
        /// exactly. For example, a width of 589 gives 294 and 295. Any exception is swallowed,
        /// which leaves the designer positions in place.
        /// </summary>
        private void ResizeMe()
        {
            try
            {
                this.lstView.Left = 0;
                this.lstView.Top = 0;
                this.lstView.Height = ClientSize.Height;
                this.lstView.Width = ClientSize.Width / 2;

                this.lstFile.Left = this.lstView.Width;
                this.lstFile.Top = 0;
                this.lstFile.Width = ClientSize.Width - this.lstView.Width;
                this.lstFile.Height = this.lstView.Height;
            }
            catch (Exception)
            {
                // Nullpointer
            }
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

        #region «Event-Member»
        /// <summary>
        /// Both lists share one handler. Each addition here must have a matching removal in
        /// DeleteGridRefreshEvents, so that rebinding does not attach the handler twice.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            this.lstFile.SelectionChanged += new System.EventHandler(this.SelectionChanged);
            this.lstView.SelectionChanged += new System.EventHandler(this.SelectionChanged);
        }

        private void DeleteGridRefreshEvents()
        {
            this.lstFile.SelectionChanged -= new System.EventHandler(this.SelectionChanged);
            this.lstView.SelectionChanged -= new System.EventHandler(this.SelectionChanged);
        }

        /// <summary>
        /// The sender decides which node property receives that list's ClientValue, which is cast
        /// back to ClientEvents.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            ClientListBox control = sender as ClientListBox;
            if (control != null)
            {
                if (control == this.lstFile)
                {
                    _client.EventLog = (ClientEvents)lstFile.ClientValue;
                }
                else if (control == this.lstView)
                {
                    _client.EventView = (ClientEvents)lstView.ClientValue;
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // DisposeObjects runs after the designer components and before the base class, so the
            // list handlers are removed while disposing.
            DisposeObjects(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout with two 290 by 205 lists. ResizeMe overrides these positions and sizes
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstFile = new MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox();
            this.lstView = new MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients.ClientListBox();
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lstFile
            // 
            this.lstFile.AutoScroll = true;
            this.lstFile.Caption = "_Logbuch Einstellungen";
            this.lstFile.Location = new System.Drawing.Point(298, 0);
            this.lstFile.Name = "lstFile";
            this.lstFile.Size = new System.Drawing.Size(290, 205);
            this.lstFile.TabIndex = 1;
            // 
            // lstView
            // 
            this.lstView.AutoScroll = true;
            this.lstView.Caption = "_Anzeige Einstellungen";
            this.lstView.Location = new System.Drawing.Point(0, 0);
            this.lstView.Name = "lstView";
            this.lstView.Size = new System.Drawing.Size(290, 205);
            this.lstView.TabIndex = 0;
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstFile);
            this.Controls.Add(this.lstView);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(588, 207);
            ((System.ComponentModel.ISupportInitialize)(this.lstFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
