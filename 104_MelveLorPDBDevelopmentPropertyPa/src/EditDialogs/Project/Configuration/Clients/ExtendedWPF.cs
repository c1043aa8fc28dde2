/*
 * Edits which client events are logged and which are displayed for one ClientConfigurationNode,
 * using two ClientListBox controls filled from the same ClientEvents enumeration values. Assigning
 * DataSource detaches the selection handlers, fills both lists with the node's current EventLog
 * and EventView values and then reattaches the handlers, so loading does not write back into the
 * node. A later selection change writes the list's ClientValue into the matching node property.
 * SaveData, run when focus leaves the page, commits the change with ApplyChanges.
 */
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using System;
using System.Windows.Forms;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration.Clients
{
    public partial class ExtendedWPF : global::MelveLor.Development.PropertyDialogBase, global::MelveLor.Development.IPropertyDialog
    {
        /// <summary>
        /// The node being edited; SelectionChanged writes into it and is attached only while it is
        /// non-null.
        /// </summary>
        private ClientConfigurationNode _client;
    
        public ExtendedWPF() : base()
        {
            this.InitializeComponent();
    
            this.CreateEvents();
            this.ResizeMe();
        }
    
        private void DisposeObjects(bool disposing)
        {
            if(disposing == true)
            {
                this.DeleteEvents();
            }
        }
    
        private void CreateEvents()
        {
        }
    
        private void DeleteEvents()
        {
            this.DeleteGridRefreshEvents();
        }
    
        /// <summary>
        /// Each name disables one list: Diaplay disables the display list lstView and File disables
        /// the log list lstFile. Other names are ignored, and the array itself must not be null.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach(string disableSection in disableControls)
            {
                switch(disableSection)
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
        /// Takes the same section names as SetControlsDisabled but hides the list instead; lstView
        /// already starts hidden from the designer.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            foreach(string hideSection in InvisibleControls)
            {
                switch(hideSection)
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
    
        #region -----------------------------------  IPropertyDialog  ------------------------------------
    
        public string Caption
        {
            get
            {
                return this.GetMyText("grpExtended");
            }
        }
    
        public object DataSource
        {
            set
            {
                this._client = value as ClientConfigurationNode;
                // Detaching first keeps the filling in InitMe from firing SelectionChanged and
                // writing the loaded values back.
                this.DeleteGridRefreshEvents();
                if(this._client != null)
                {
                    this.InitMe();
                    this.CreateGridRefreshEvents();
                }
            }
        }
    
        public void SaveData()
        {
            if(this._client != null)
            {
                this._client.ApplyChanges();
            }
        }
    
        #endregion
    
        #region ------------------------------------------  My Code  ------------------------------------------
    
        private void InitMe()
        {
            // Both lists offer the same ClientEvents values; the node's current setting, cast to
            // int, is passed in to preselect the matching entries.
            this.lstView.FillListBoxEnums(this._client.Configuration["ClientEvents"].EnumerationValues.ToArray(), (int)this._client.EventView);
            this.lstFile.FillListBoxEnums(this._client.Configuration["ClientEvents"].EnumerationValues.ToArray(), (int)this._client.EventLog);
        }
    
        #region .......................................  Recources  .......................................
    
        private void ResizeMe()
        {
        }
    
        private string GetMyText(string name)
        {
            return GetText(name);
        }
        #endregion
    
        protected override void OnLeave(System.EventArgs e)
        {
            this.SaveData();
            base.OnLeave(e);
        }
    
        #region .......................................  EventHandler  .......................................
    
        private void CreateGridRefreshEvents()
        {
            this.lstFile.SelectionChanged += this.SelectionChanged;
            this.lstView.SelectionChanged += this.SelectionChanged;
        }
    
        private void DeleteGridRefreshEvents()
        {
            this.lstFile.SelectionChanged -= this.SelectionChanged;
            this.lstView.SelectionChanged -= this.SelectionChanged;
        }
    
        /// <summary>
        /// Shared by both lists, which it tells apart by sender; ClientValue is cast back to
        /// ClientEvents, the type of EventLog and EventView.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            ClientListBox list = sender as ClientListBox;
            if (list != null)
            {
                if (list == this.lstFile)
                {
                    this._client.EventLog = (ClientEvents) this.lstFile.ClientValue;
                    return;
                }

                if (list == this.lstView)
                {
                    this._client.EventView = (ClientEvents) this.lstView.ClientValue;
                    return;
                }
            }
        }

        #endregion
        #endregion
    }
}
