/*
 * Binds a settings panel with two numeric edit fields and two check boxes to driver parameters of
 * an OPC channel node. Assigning DataSource subscribes to DriverHelper events and loads each
 * control through DriverHelper.Instance.ReadParameter while the control's change handlers are
 * detached. It then reattaches the handlers, so each later user edit is written at once through
 * AddParameter. The section and entry for each control come from DialogsHelper.GetConfigValue, and
 * a control for which that returns null is neither loaded nor written. SaveData applies the node's
 * changes when the panel is left or when loading altered the node's configuration XML.
 */
using System;
using System.Windows.Forms;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCChannel
{
    public partial class SystemConfig : MelveLor.Development.PropertyDialogBase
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
        /// Only builds the controls and attaches no change handlers, so values set before
        /// DataSource is assigned are not written to any parameter.
        /// </summary>
        public SystemConfig()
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

           // Besides removing this panel's two DriverHelper handlers, this also disposes the
           // object returned by DriverHelper.Instance.
           DeleteManageData();
         }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each name matches the part of a control's Tag after "VWOPC/", and names matching no case
        /// are ignored; for example {"MinCycleTime"} greys out only the cycle time field, while its
        /// caption and "ms" label stay enabled.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
          foreach (string s in disableControls)
          {
            switch (s)
            {
              case "ErrorBufferSize":
                numErrorBufferSize.Enabled = false;
                break;

              case "MinCycleTime":
                numMinCycleTime.Enabled = false;
                break;

              case "DesignModeOn":
                chkDesignModeOn.Enabled = false;
                break;

              case "TraceErrorOn":
                chkTraceErrorOn.Enabled = false;
                break;
            }
          }
        }

        /// <summary>
        /// Takes the same names as SetControlsDisabled, but hides the input control only; its
        /// labels remain visible.
        /// </summary>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
          foreach (string s in InvisibleControls)
          {
            switch (s)
            {
              case "ErrorBufferSize":
                numErrorBufferSize.Visible = false;
                break;

              case "MinCycleTime":
                numMinCycleTime.Visible = false;
                break;

              case "DesignModeOn":
                chkDesignModeOn.Visible = false;
                break;

              case "TraceErrorOn":
                chkTraceErrorOn.Visible = false;
                break;

            }

          }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The caption text comes from the base class text lookup under the key "grpSystemConfig".
        /// </summary>
        public string Caption { get { return base.GetText("grpSystemConfig"); } }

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

              // Handlers are detached before loading; otherwise setting Value or Checked below
              // would fire TextBoxChanged or CheckBoxChanged and write every value straight back
              // through AddParameter. On the first assignment nothing is attached yet, and the
              // removal then has no effect.
              DeleteGridRefreshEvents();
              InitMe();

              ConfigValue cfg = DialogsHelper.GetConfigValue(numMinCycleTime);

              if (cfg != null)
              {
                // The cycle time gets "100" as its default argument; the check boxes below get "0"
                // and "-1", and GetCheckBoxValue turns their result into a bool.
                numMinCycleTime.Value = DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "100", true);
              }

              cfg = DialogsHelper.GetConfigValue(chkDesignModeOn);
              if (cfg != null)
              {
                chkDesignModeOn.Checked = DriverHelper.Instance.GetCheckBoxValue(DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "0", true));
              }

              cfg = DialogsHelper.GetConfigValue(chkTraceErrorOn);
              if (cfg != null)
              {
                chkTraceErrorOn.Checked = DriverHelper.Instance.GetCheckBoxValue(DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "-1", true));
              }

              cfg = DialogsHelper.GetConfigValue(numErrorBufferSize);
              if (cfg != null)
              {
                numErrorBufferSize.Value = DriverHelper.Instance.ReadParameter(cfg.Section, cfg.Entry, "100", true);
              }

              // Reattached only after all four controls are loaded, so only later edits are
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

        private void InitMe()
        { }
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
        /// Both check boxes share CheckBoxChanged and both edit fields share TextBoxChanged; the
        /// sender decides which parameter is written.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
          this.chkDesignModeOn.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
          this.chkTraceErrorOn.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);

          this.numErrorBufferSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
          this.numMinCycleTime.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        /// <summary>
        /// Removal with a new delegate works because delegates compare equal when their target and
        /// method match.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
          this.chkDesignModeOn.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
          this.chkTraceErrorOn.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);

          this.numErrorBufferSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
          this.numMinCycleTime.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
        }

        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
          MelveLor.Development.EditControl.EditControl tBox = sender as MelveLor.Development.EditControl.EditControl;

          if (tBox != null)
          {
            ConfigValue cfg = DialogsHelper.GetConfigValue(tBox);

            if (cfg != null)
            {
              // The value is written as text; for example, 250 entered in the cycle time field is
              // stored as "250" under that control's section and entry.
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
              // conversion the DataSource setter uses when loading.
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

          // Writes all four current control values, edited or not, using the same conversions as
          // the change handlers, so the panel's state is not lost when the driver is exchanged.
          ConfigValue cfg = DialogsHelper.GetConfigValue(numErrorBufferSize);

          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, numErrorBufferSize.Value.ToString(), true);
          }

          cfg = DialogsHelper.GetConfigValue(numMinCycleTime);
          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, numMinCycleTime.Value.ToString(), true);
          }

          cfg = DialogsHelper.GetConfigValue(chkDesignModeOn);
          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, DriverHelper.Instance.GetCheckBoxValue(chkDesignModeOn), true);
          }

          cfg = DialogsHelper.GetConfigValue(chkTraceErrorOn);
          if (cfg != null)
          {
            DriverHelper.Instance.AddParameter(cfg.Section, cfg.Entry, DriverHelper.Instance.GetCheckBoxValue(chkTraceErrorOn), true);
          }
        }
        #endregion
        #endregion
    }
}
