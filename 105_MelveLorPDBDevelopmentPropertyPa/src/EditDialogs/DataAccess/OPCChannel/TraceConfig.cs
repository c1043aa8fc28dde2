/*
 * Binds a trace settings panel to driver parameters of an OPC channel node; the panel has one
 * check box, one numeric line-count field and a date format drop-down list. Assigning DataSource
 * subscribes to DriverHelper events and refills the list with its fixed format entries. It then
 * loads the three controls through ReadParameter while their change handlers are detached, and
 * reattaches the handlers so each later edit is written through AddParameter. Each control's
 * section and entry come from DialogsHelper.GetConfigValue, and a null result skips that control.
 * Node changes are applied on leaving the panel or when loading changed the configuration XML.
 */
using System;
using System.Windows.Forms;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    public partial class TraceConfig : MelveLor.Development.PropertyDialogBase
                                       , MelveLor.Development.IPropertyDialog
    {
        #region Private Fields
        /// <summary>
        /// Channel node given through DataSource; it stays null for any other value, and SaveData
        /// then does nothing.
        /// </summary>
        private PropertyObjects.OPCChannelNode _opc = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Only builds the controls; change handlers are attached later by the DataSource setter,
        /// and the drop-down list stays empty until then.
        /// </summary>
        public TraceConfig()
        {
            InitializeComponent();

            // Tag Eigenschaften setzen
            InitTagProperties();

          CreateEvents();
        }

        private void CreateEvents()
        { }

        private void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Called from Dispose before the designer container is disposed; it does nothing when
        /// disposing is false.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
         if (disposing)
         {
           DeleteEvents();

           // Besides removing this panel's DriverHelper handlers, this also disposes the object
           // returned by DriverHelper.Instance.
           DeleteManageData();
         }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each name matches the part of a control's Tag after "VWOPC/", and unknown names are
        /// ignored; for example {"DateFormat"} disables only the drop-down list, not its label.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
          foreach (string s in disableControls)
          {
            switch (s)
            {
              case "TraceLines":
                numTraceLines.Enabled = false;
                break;

              case "DateFormat":
                cboDateFormat.Enabled = false;
                break;

              case "TraceToFileOn":
                chkTraceToFileOn.Enabled = false;
                break;
            }
          }
        }

        /// <summary>
        /// Takes the same names as SetControlsDisabled, but hides the input control only, so the
        /// labels for line count and date format stay visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
          foreach (string s in InvisibleControls)
          {
            switch (s)
            {
              case "TraceToFileOn":
                chkTraceToFileOn.Visible = false;
                break;

              case "TraceLines":
                numTraceLines.Visible = false;
                break;

              case "DateFormat":
                cboDateFormat.Visible = false;
                break;
            }

          }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The caption text comes from the base class text lookup under the key "grpTraceConfig".
        /// </summary>
        public string Caption { get { return base.GetText("grpTraceConfig"); } }

        public object DataSource
        {
          set
          {
            // A value that is not an OPCChannelNode leaves _opc null, and the setter does nothing
            // else.
            _opc = (value as PropertyObjects.OPCChannelNode);
            if (_opc != null)
            {
              CreateManageData();

              // Snapshot of the configuration XML, compared after loading to detect whether
              // loading changed the node.
              string tmp = _opc.OpcConfiguration.InnerXml;

              // Detached first so that setting SelectedIndex, Value and Checked below does not
              // fire the handlers and write the loaded values straight back.
              DeleteGridRefreshEvents();
              // InitMe must run before the date format is loaded, because the stored text is
              // resolved against the list items it adds.
              InitMe();

              ConfigValue cfg = DialogsHelper.GetConfigValue(cboDateFormat);

              if (cfg != null)
              {
                // The default "dd.mm.yyyy - hh:mm:ss" is the second entry InitMe adds, so with
                // that text the returned index is 1.
                cboDateFormat.SelectedIndex = MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDateFormat, DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "dd.mm.yyyy - hh:mm:ss", true));
              }

              cfg = DialogsHelper.GetConfigValue(numTraceLines);
              if (cfg != null)
              {
                // The line count gets "10000" as its default argument, and the check box below
                // gets "0", converted to a bool by GetCheckBoxValue.
                numTraceLines.Value = DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "10000", true);
              }

              cfg = DialogsHelper.GetConfigValue(chkTraceToFileOn);
              if (cfg != null)
              {
                chkTraceToFileOn.Checked = DriverHelper.Instance.GetCheckBoxValue(DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "0", true));
              }

              // Reattached only after all three controls are loaded, so only later edits are
              // written.
              CreateGridRefreshEvents();

              // If the XML differs from the snapshot, the node's changes are applied at once; if
              // it is unchanged, saving is left to OnLeave.
              if (tmp != _opc.OpcConfiguration.InnerXml)
              {
                SaveData();
              }
            }
          }
        }

        /// <summary>
        /// Speichert die Kontroll-Werte im PropertyObjectsPropertyObject
        /// </summary>
        public void SaveData()
        {
          // No control values are copied here; the change handlers have already written them as
          // each edit happened.
          if (_opc != null)
          {
            _opc.ApplyChanges();
          }
        }

        #endregion

        #region Private Methods

        private void InitTagProperties()
        { }

        /// <summary>
        /// Clearing first keeps repeated DataSource assignments from adding the seven entries
        /// again. Each entry uses the same text for display and value, and the order sets the
        /// indexes, so "dd.mm.yy - hh:mm" is 0 and "mm/dd/yy - h:mm:ss AM/PM" is 6.
        /// </summary>
        private void InitMe()
        {
          cboDateFormat.Items.Clear();

          MelveLor.Development.ComboBoxItemString itemString = new MelveLor.Development.ComboBoxItemString(("dd.mm.yy - hh:mm"), "dd.mm.yy - hh:mm");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("dd.mm.yyyy - hh:mm:ss"), "dd.mm.yyyy - hh:mm:ss");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("hh:mm:ss"), "hh:mm:ss");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("hh:mm:ss:ms"), "hh:mm:ss:ms");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("mm/dd/yy - hh:mm"), "mm/dd/yy - hh:mm");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("mm/dd/yyyy - hh:mm:ss"), "mm/dd/yyyy - hh:mm:ss");
          cboDateFormat.Items.Add(itemString);

          itemString = new MelveLor.Development.ComboBoxItemString(("mm/dd/yy - h:mm:ss AM/PM"), "mm/dd/yy - h:mm:ss AM/PM");
          cboDateFormat.Items.Add(itemString);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Saving runs before the base method raises Leave, so Leave subscribers see the applied
        /// state.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
          SaveData();

          base.OnLeave(e);
        }

        #endregion

        #region ----- Events -----

        /// <summary>
        /// Each control type gets its own handler, because the combo box value is taken from the
        /// selected item rather than from Value or the check state.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
          this.chkTraceToFileOn.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

          this.numTraceLines.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

          this.cboDateFormat.SelectedIndexChanged += new EventHandler(this.cboDateFormat_SelectedIndexChanged);
        }

        /// <summary>
        /// Removal with a new delegate works because delegates compare equal when their target and
        /// method match.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
          this.chkTraceToFileOn.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

          this.numTraceLines.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);

          this.cboDateFormat.SelectedIndexChanged -= new EventHandler(this.cboDateFormat_SelectedIndexChanged);
        }

        void cboDateFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
          ComboBox tBox = sender as ComboBox;

          // Reacts only to cboDateFormat itself; any other ComboBox sender is ignored.
          if (tBox != null && tBox == cboDateFormat)
          {
            ConfigValue cfg = DialogsHelper.GetConfigValue(tBox);

            if (cfg != null)
            {
              // This overload takes only the combo box and reads the value of the selected entry,
              // which is written unchanged as the parameter text.
              DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, MelveLor.Development.ComboBoxItemString.GetComboBoxValue(tBox), true);
            }
          }
        }

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
          MelveLor.Development.EditControl.EditControl tBox = sender as MelveLor.Development.EditControl.EditControl;

          if (tBox != null)
          {
            ConfigValue cfg = DialogsHelper.GetConfigValue(tBox);

            if (cfg != null)
            {
              // The value is written as text; for example, 5000 lines are stored as "5000" under
              // the field's section and entry.
              DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, tBox.Value.ToString(), true);
            }
          }
        }

        private void CheckBoxChanged(object sender, EventArgs e)
        {
          CheckBox chkBox = sender as CheckBox;

          if (chkBox != null)
          {
            ConfigValue cfg = DialogsHelper.GetConfigValue(chkBox);

            if (cfg != null)
            {
              // This overload turns the check state into the parameter value, the reverse of the
              // conversion used when loading.
              DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, DriverHelper.Instance.GetCheckBoxValue(chkBox), true);
            }
          }
        }

        #region ----- Die eigene Manage-Klasse erzeugen -----

        /// <summary>
        /// Die methoden zur Verwaltung der eigenen Manage-Klasse erzeugen
        /// </summary>
        private void CreateManageData()
        {
          // Eigene Manage-Klasse mit den benötigten Methoden
          DriverHelper.Instance.SetDefaultValues += new EventHandler(Instance_SetDefaultValues);
          // Subscribed on each non-null DataSource assignment and removed only in DeleteManageData
          // during disposal.
          DriverHelper.Instance.DriverChanged += new EventHandler(Instance_DriverChanged);
        }

        /// <summary>
        /// Ressourcen wieder fregeben
        /// </summary>
        private void DeleteManageData()
        {
          if (DriverHelper.Instance != null)
          {
            DriverHelper.Instance.SetDefaultValues -= new EventHandler(Instance_SetDefaultValues);
            DriverHelper.Instance.DriverChanged -= new EventHandler(Instance_DriverChanged);

            DriverHelper.Instance.Dispose();
          }
        }

        /// <summary>
        /// Default-Werte setzen
        /// </summary>
        private void Instance_SetDefaultValues(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Driver wurde ausgetauscht
        /// Notwendige Initialisierungen durchführen
        ///-  alte Parameter in die neuen schreiben
        /// </summary>
        private void Instance_DriverChanged(object sender, EventArgs e)
        {
          // Writes all three current control values, edited or not, with the same conversions as
          // the change handlers, so the panel's state is not lost when the driver is exchanged.
          ConfigValue cfg = DialogsHelper.GetConfigValue(cboDateFormat);

          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, MelveLor.Development.ComboBoxItemString.GetComboBoxValue(cboDateFormat), true);
          }

          cfg = DialogsHelper.GetConfigValue(numTraceLines);

          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, numTraceLines.Value.ToString(), true);
          }

          cfg = DialogsHelper.GetConfigValue(chkTraceToFileOn);
          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, DriverHelper.Instance.GetCheckBoxValue(chkTraceToFileOn), true);
          }
        }
        #endregion
        #endregion
    }
}
