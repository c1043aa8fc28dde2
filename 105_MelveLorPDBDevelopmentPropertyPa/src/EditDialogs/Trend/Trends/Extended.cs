/*
 * A WinForms property page that edits a trend's extended settings: maximum and minimum, the
 * surrogate maximum, minimum and error values, the hysteresis mode and value, and the filter and
 * filter depth. Assigning DataSource with a TrendDataRowObject fills the two combo boxes from the
 * trend's configuration. It then copies the trend's values into the controls and attaches change
 * handlers that write each later edit straight back into that object. SaveData calls ApplyChanges
 * on the trend, and OnLeave calls SaveData. Each lookup button holds its edit control in Tag and
 * opens an item-selection dialog whose result is written into that control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.Development.Selection.Dialogs;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Trend.Trends
{
    /// <summary>
    /// Erweiterte Einstellungen eines Trends.
    /// </summary>
    public class Extended : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        #region Declaration

        /// <summary>
        /// The trend being edited. It is null until DataSource receives a TrendDataRowObject, and
        /// it becomes null again when any other type is assigned.
        /// </summary>
        private MelveLor.PDB.Development.PropertyPages.PropertyObjects.TrendDataRowObject _trend = null;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public Extended()
        {
            // The order matters. InitializeComponent creates the controls that the next two calls
            // use, and InitTagProperties replaces the designer's "NO" Tag strings before any
            // button click can reach SelectNumericItem.
            InitializeComponent();
            InitTagProperties();
            CreateEvents();
        }

        /// <summary>
        /// Detaches every handler through DeleteEvents only when disposing is true, and does
        /// nothing otherwise.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            // Fenster-Handles etc. freigeben, falls sie für den Designer erforderlich ist.
            if (disposing)
            {
                DeleteEvents();
            }
        }


        /// <summary>
        /// Registrieren der Events
        /// </summary>
        void CreateEvents()
        {
            // All six lookup buttons share one handler, which finds its target edit control
            // through the clicked button's Tag.
            btnMaximum.Click += new System.EventHandler(SelectNumericItem);
            btnMinimum.Click += new System.EventHandler(SelectNumericItem);
            btnDefaultMaximum.Click += new System.EventHandler(SelectNumericItem);
            btnDefaultMinimum.Click += new System.EventHandler(SelectNumericItem);
            btnDefaultError.Click += new System.EventHandler(SelectNumericItem);
            btnHysteresis.Click += new System.EventHandler(SelectNumericItem);
            // These two handlers only enable or disable dependent fields. They stay attached for
            // the control's whole lifetime, unlike the write-back handlers in
            // CreateGridRefreshEvents.
            cboFilter.SelectedIndexChanged += new System.EventHandler(cboFilter_SelectedIndexChanged);
            cboHysteresisMode.SelectedIndexChanged += new System.EventHandler(cboHysteresisMode_SelectedIndexChanged);
        }

        /// <summary>
        /// Löschen der Events
        /// </summary>
        void DeleteEvents()
        {
            // Removing with a freshly created delegate works because delegate equality compares
            // target and method, not the instance.
            btnMaximum.Click -= new System.EventHandler(SelectNumericItem);
            btnMinimum.Click -= new System.EventHandler(SelectNumericItem);
            btnDefaultMaximum.Click -= new System.EventHandler(SelectNumericItem);
            btnDefaultMinimum.Click -= new System.EventHandler(SelectNumericItem);
            btnDefaultError.Click -= new System.EventHandler(SelectNumericItem);
            btnHysteresis.Click -= new System.EventHandler(SelectNumericItem);
            cboFilter.SelectedIndexChanged -= new System.EventHandler(cboFilter_SelectedIndexChanged);
            cboHysteresisMode.SelectedIndexChanged -= new System.EventHandler(cboHysteresisMode_SelectedIndexChanged);
            // Also removes the write-back handlers. Removing a handler that is not attached has no
            // effect.
            DeleteGridRefreshEvents();
        }


        #region IPropertyDialog Member

        /// <summary>
        /// Gibt den Text des GroupBoxrahmens zurück. Kann bei jedem Aufruf eine andere
        /// Überschrift liefern.
        /// </summary>
        public string Caption
        {
            get
            {
                // The caption is the text that base GetText returns for the key "grpExtended".
                return GetMyText("grpExtended");
            }
        }

        /// <summary>
        /// Übergibt dem Data Source basierte PropertyDialog
        /// die entsprechenden Daten. Es wird ähnlich, wie in .Net üblich,
        /// die binding Source und die "Row" des aktuellen Datensatzes
        /// übergeben.
        /// </summary>
        public new object DataSource
        {
            set
            {
                // The as cast turns a value of any other type into null. In that case the handlers
                // stay detached and the controls keep their previous contents.
                _trend = value as TrendDataRowObject;
                // Detaching first means loading values into the controls cannot fire
                // TextBoxChanged or ComboBoxChanged and write them back into the trend.
                DeleteGridRefreshEvents();

                if (_trend != null)
                {
                    if (_trend != null)
                    {
                        // InitMe must run before SelectedIndex is set below, because the index
                        // lookups search the items that InitMe fills in.
                        InitMe();
                        this.txtMaximum.Value = CGlobal.GetStringValue(_trend.Maximum);
                        this.txtMinimum.Value = CGlobal.GetStringValue(_trend.Minimum);
                        this.txtDefaultMaximum.Value = CGlobal.GetStringValue(_trend.SurrogateMax);
                        this.txtDefaultMinimum.Value = CGlobal.GetStringValue(_trend.SurrogateMin);
                        this.txtDefaultError.Value = CGlobal.GetStringValue(_trend.ErrorValue);
                        // The returned value is used as an index, so GetComboBoxValue maps the
                        // trend's stored HysteresisMode to the position of the matching item. If
                        // the index actually changes, cboHysteresisMode_SelectedIndexChanged
                        // updates the enabled state of the hysteresis field.
                        this.cboHysteresisMode.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode, _trend.HysteresisMode);
                        this.txtHysteresis.Value = CGlobal.GetStringValue(_trend.Hysteresis);
                        this.cboFilter.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboFilter, _trend.Filter);
                        // FilterDepth goes into the numeric edit control directly, unlike the
                        // other fields, which pass through CGlobal.GetStringValue.
                        this.numFilterDepth.Value = _trend.FilterDepth;
                    }
                    // The handlers are reattached only when a trend is present, so from here on
                    // every edit goes immediately into _trend, even before SaveData runs.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Speichert die Eingaben des Dialogs in das Data Source.
        /// </summary>
        public void SaveData()
        {
            // Hier kann weitergehendes Ajdustieren benutzerdefiniert durchgeführt
            // werden. Die Daten, die im Dialog eingegeben wurden, werden hier an
            // das Data Source übertragen, ob geändert wurde oder nicht.
            if (_trend != null)
                _trend.ApplyChanges();
        }

        /// <summary>
        /// Es ist möglich bestimmte Felder zu disablen
        /// </summary>
        /// <param name="disableControls"></param>
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Each name is matched exactly and case-sensitively, and unknown names are ignored.
            // This only disables controls and never enables them; the labels and lookup buttons
            // stay enabled. A later filter change can still re-enable numFilterDepth through
            // cboFilter_SelectedIndexChanged.
            foreach (string item in disableControls)
            {
                switch (item)
                {
                    case "Maximum":
                        this.txtMaximum.Enabled = false;
                        break;
                    case "Minimum":
                        this.txtMinimum.Enabled = false;
                        break;
                    case "DefaultMaximum":
                        this.txtDefaultMaximum.Enabled = false;
                        break;
                    case "DefaultMinimum":
                        this.txtDefaultMinimum.Enabled = false;
                        break;
                    case "DefaultError":
                        this.txtDefaultError.Enabled = false;
                        break;
                    case "HysteresisMode":
                        this.cboHysteresisMode.Enabled = false;
                        break;
                    case "Filter":
                        this.cboFilter.Enabled = false;
                        break;
                    case "FilterDepth":
                        this.numFilterDepth.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Es ist möglich bestimmte Felder unsichtbar zu machen
        /// </summary>
        /// <param name="InvisibleControls"></param>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Uses the same names and rules as SetControlsDisabled, but hides the controls
            // instead. Only the input controls are hidden; their labels and lookup buttons stay
            // visible.
            foreach (string item in InvisibleControls)
            {
                switch (item)
                {
                    case "Maximum":
                        this.txtMaximum.Visible = false;
                        break;
                    case "Minimum":
                        this.txtMinimum.Visible = false;
                        break;
                    case "DefaultMaximum":
                        this.txtDefaultMaximum.Visible = false;
                        break;
                    case "DefaultMinimum":
                        this.txtDefaultMinimum.Visible = false;
                        break;
                    case "DefaultError":
                        this.txtDefaultError.Visible = false;
                        break;
                    case "HysteresisMode":
                        this.cboHysteresisMode.Visible = false;
                        break;
                    case "Filter":
                        this.cboFilter.Visible = false;
                        break;
                    case "FilterDepth":
                        this.numFilterDepth.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion


        /// <summary>
        /// Referenz auf die zugehörigen Editcontrols
        /// in Add und
        /// Init
        /// </summary>
        private void InitTagProperties()
        {
            // SelectNumericItem casts Tag directly to EditControl. Each lookup button therefore
            // needs its edit control here, and the designer's "NO" string must not remain.
            this.btnDefaultError.Tag = this.txtDefaultError;
            this.btnDefaultMaximum.Tag = this.txtDefaultMaximum;
            this.btnDefaultMinimum.Tag = this.txtDefaultMinimum;
            this.btnHysteresis.Tag = this.txtHysteresis;
            this.btnMaximum.Tag = this.txtMaximum;
            this.btnMinimum.Tag = this.txtMinimum;
        }

        /// <summary>
        /// Initialisierung des Dialogs.
        /// </summary>
        private void InitMe()
        {
            // Both fill methods read _trend.Configuration, so this is only valid once _trend has
            // been set.
            this.FillHysteresisMode();
            this.FillFilter();
        }

        /// <summary>
        /// Füllt die Comboboxen <m>cboHysteresisMode</m> mit den entsprechenden Werten.
        /// </summary>
        private void FillHysteresisMode()
        {
            // The list is filled only once. Later DataSource assignments reuse the items built
            // from the first trend's configuration.
            if (cboHysteresisMode.Items.Count == 0)
            {
                // The items are built from the enumeration values of the trend configuration's
                // "HysteresisMode" entry.
                ComboBoxItemInt32.FillComboBoxEnums(cboHysteresisMode, _trend.Configuration["HysteresisMode"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Füllt die Comboboxen <m>cboFilter</m> mit den entsprechenden Werten.
        /// </summary>
        private void FillFilter()
        {
            if (cboFilter.Items.Count == 0)
            {
                // The items are built from the enumeration values of the trend configuration's
                // "Filter" entry.
                ComboBoxItemInt32.FillComboBoxEnums(cboFilter, _trend.Configuration["Filter"].EnumerationValues.ToArray());
            }
        }

        /// <summary>
        /// Abstrakte Textwertermittlung.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetMyText(string name)
        {
            // Passes the key to the base class text lookup, which Caption uses.
            return base.GetText(name);
        }

        #region EventHandlers

        /// <summary>
        /// Schaltet das Hysterese-Feld abhängig von der gewählten Hysteresisart frei.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboHysteresisMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // When the selected item's value is 3, both the hysteresis text and its lookup button
            // are disabled; any other value enables both. Disabling does not clear the value
            // already stored in the trend.
            if (ComboBoxItemInt32.GetComboBoxValue(cboHysteresisMode) == 3)
            {
                this.txtHysteresis.Enabled = false;
                this.btnHysteresis.Enabled = false;
            }
            else
            {
                this.txtHysteresis.Enabled = true;
                this.btnHysteresis.Enabled = true;
            }
        }

        private void cboFilter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A filter value of 0 disables the depth field; any other value enables it. The stored
            // FilterDepth is left unchanged in either case.
            if (ComboBoxItemInt32.GetComboBoxValue(cboFilter) == 0)
            {
                this.numFilterDepth.Enabled = false;
            }
            else
            {
                this.numFilterDepth.Enabled = true;
            }
        }

        /// <summary>
        /// Bei Klick auf einen der Buttoms auf
        /// der Oberfläche der Maximum-ähnlichen
        /// Edits wird der Itemdialog geöffnet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectNumericItem(object sender, System.EventArgs e)
        {
            // The direct cast throws if sender is not a Button. The null check only guards against
            // a null sender or an unset Tag.
            Button btn = (Button)sender;
            if (btn != null && btn.Tag != null)
            {
                // Tag holds the EditControl that InitTagProperties assigned to this button.
                MelveLor.Development.EditControl.EditControl ctl = (MelveLor.Development.EditControl.EditControl)btn.Tag;

                // _trend must already be set, because the dialog call below reads
                // _trend.Project.Communicator.
                ItemSelectionDialogSettings itemsettings = new ItemSelectionDialogSettings();


                //Setzen der Filter wird zur Laufzeit prooierender Komponention übergeben
                itemsettings.ItemComplexFilter = MelveLor.Development.ItemComplexFilter.Simple;
                // XOR toggles the Binary and String bits relative to Simple. Whether they end up
                // set or cleared depends on whether Simple already contains them.
                itemsettings.ItemDataTypeFilter = MelveLor.Development.ItemDataTypeFilter.Simple ^ MelveLor.Development.ItemDataTypeFilter.Binary ^ MelveLor.Development.ItemDataTypeFilter.String;
                itemsettings.ItemDefinitionTypeFilter = MelveLor.Development.ItemDefinitionTypeFilter.All;


                // The edit control's current text becomes the item that the dialog starts from.
                // The cast to string throws if Value holds a non-string object.
                itemsettings.Item = (string)ctl.Value;

                //Dialog aufrufen
                ItemSelectionDialogSettings result = MelveLor.Development.Selection.Dialogs.CommonDialogs.SelectItem(_trend.Project.Communicator, itemsettings);

                //Wert in Editcontrol übernehmen
                if (result != null)
                {
                    // A null result means nothing is taken over and the control keeps its text.
                    // When setting Value raises ValueChanged, TextBoxChanged copies the chosen
                    // item into _trend.
                    ctl.Value = result.Item;
                }
            }
        }
        #endregion


        /// <summary>
        /// Löst das Speichern auf generische Art aus, damit das Data Source bei Verlassen
        /// des Dialogs mit den geänderten Daten aktualisiert wird.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // ApplyChanges runs before base.OnLeave raises the Leave event, so Leave subscribers
            // see data that has already been applied.
            SaveData();
            base.OnLeave(e);
        }

        /// <summary>
        /// Registrieren der Events
        /// </summary>
        void CreateGridRefreshEvents()
        {
            #region ComboBoxen

            // These run alongside the enable/disable handlers from CreateEvents, so one selection
            // change both updates the field states and writes the value into _trend.
            this.cboFilter.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
            this.cboHysteresisMode.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

            #endregion

            #region TextBoxen

            // All seven edit controls share TextBoxChanged, including numFilterDepth, which is
            // also an EditControl.
            this.txtDefaultError.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtDefaultMaximum.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtDefaultMinimum.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtHysteresis.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtMaximum.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtMinimum.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numFilterDepth.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            #endregion

        }

        /// <summary>
        /// Löschen der Events
        /// </summary>
        void DeleteGridRefreshEvents()
        {
            #region ComboBoxen

            // DataSource always calls this before CreateGridRefreshEvents, so each write-back
            // handler is attached at most once even across repeated assignments.
            this.cboFilter.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
            this.cboHysteresisMode.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

            #endregion

            #region TextBoxen

            this.txtDefaultError.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtDefaultMaximum.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtDefaultMinimum.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtHysteresis.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtMaximum.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.txtMinimum.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);
            this.numFilterDepth.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(TextBoxChanged);

            #endregion
        }

        /// <summary>
        /// Finds the edited field by reference comparison and copies its value into the matching
        /// trend property. The text fields are cast to string. This relies on _trend being
        /// non-null, which holds because these handlers are attached only after a trend is set.
        /// </summary>
        void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl textbox = sender as MelveLor.Development.EditControl.EditControl;
            if (textbox != null)
            {
                if (textbox == this.txtDefaultError)
                {
                    this._trend.ErrorValue = (string)this.txtDefaultError.Value;
                }
                else if (textbox == this.txtDefaultMaximum)
                {
                    this._trend.SurrogateMax = (string)this.txtDefaultMaximum.Value;
                }
                else if (textbox == this.txtDefaultMinimum)
                {
                    this._trend.SurrogateMin = (string)this.txtDefaultMinimum.Value;
                }
                else if (textbox == this.txtHysteresis)
                {
                    this._trend.Hysteresis = (string)this.txtHysteresis.Value;
                }
                else if (textbox == this.txtMaximum)
                {
                    this._trend.Maximum = (string)this.txtMaximum.Value;
                }
                else if (textbox == this.txtMinimum)
                {
                    this._trend.Minimum = (string)this.txtMinimum.Value;
                }
                else if (textbox == this.numFilterDepth)
                {
                    // Filter depth is the only field stored as a number. It is converted through
                    // CGlobal.GetNumericValue with 0 as the second argument.
                    this._trend.FilterDepth = MelveLor.Development.CGlobal.GetNumericValue(this.numFilterDepth.Value, 0);
                }
            }
        }

        /// <summary>
        /// Writes the Int32 value of the selected item, not its index, into Filter or
        /// HysteresisMode, whichever box raised the event.
        /// </summary>
        void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox == this.cboFilter)
                {
                    this._trend.Filter = ComboBoxItemInt32.GetComboBoxValue(comboBox);
                }
                else if (comboBox == this.cboHysteresisMode)
                {
                    this._trend.HysteresisMode = ComboBoxItemInt32.GetComboBoxValue(comboBox);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container only when disposing is true and the container exists,
        /// then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code, der vom Komponenten-Designer generiert wurde

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung -
        /// ändern Sie die Inhalte dieser Methode nicht mit dem Code-Editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFilterDepth = new System.Windows.Forms.Label();
            this.cboFilter = new System.Windows.Forms.ComboBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.cboHysteresisMode = new System.Windows.Forms.ComboBox();
            this.lblHysteresisMode = new System.Windows.Forms.Label();
            this.txtHysteresis = new MelveLor.Development.EditControl.EditControl();
            this.btnHysteresis = new System.Windows.Forms.Button();
            this.lblHysteresis = new System.Windows.Forms.Label();
            this.txtDefaultError = new MelveLor.Development.EditControl.EditControl();
            this.btnDefaultError = new System.Windows.Forms.Button();
            this.lblDefaultError = new System.Windows.Forms.Label();
            this.txtDefaultMinimum = new MelveLor.Development.EditControl.EditControl();
            this.btnDefaultMinimum = new System.Windows.Forms.Button();
            this.lblDefaultMinimum = new System.Windows.Forms.Label();
            this.txtDefaultMaximum = new MelveLor.Development.EditControl.EditControl();
            this.btnDefaultMaximum = new System.Windows.Forms.Button();
            this.lblDefaultMaximum = new System.Windows.Forms.Label();
            this.txtMinimum = new MelveLor.Development.EditControl.EditControl();
            this.btnMinimum = new System.Windows.Forms.Button();
            this.lblMinimum = new System.Windows.Forms.Label();
            this.txtMaximum = new MelveLor.Development.EditControl.EditControl();
            this.btnMaximum = new System.Windows.Forms.Button();
            this.lblMaximum = new System.Windows.Forms.Label();
            this.numFilterDepth = new MelveLor.Development.EditControl.EditControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtHysteresis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFilterDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFilterDepth
            // 
            this.lblFilterDepth.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFilterDepth.Location = new System.Drawing.Point(407, 173);
            this.lblFilterDepth.Name = "lblFilterDepth";
            this.lblFilterDepth.Size = new System.Drawing.Size(113, 16);
            this.lblFilterDepth.TabIndex = 22;
            this.lblFilterDepth.Text = "_Filtertiefe";
            this.lblFilterDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboFilter
            // 
            this.cboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFilter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboFilter.FormattingEnabled = true;
            this.cboFilter.Location = new System.Drawing.Point(115, 171);
            this.cboFilter.Name = "cboFilter";
            this.cboFilter.Size = new System.Drawing.Size(252, 21);
            this.cboFilter.TabIndex = 21;
            // 
            // lblFilter
            // 
            this.lblFilter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFilter.Location = new System.Drawing.Point(1, 174);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(113, 16);
            this.lblFilter.TabIndex = 20;
            this.lblFilter.Text = "_Filter";
            this.lblFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboHysteresisMode
            // 
            this.cboHysteresisMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHysteresisMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboHysteresisMode.FormattingEnabled = true;
            this.cboHysteresisMode.Location = new System.Drawing.Point(115, 120);
            this.cboHysteresisMode.Name = "cboHysteresisMode";
            this.cboHysteresisMode.Size = new System.Drawing.Size(470, 21);
            this.cboHysteresisMode.TabIndex = 16;
            // 
            // lblHysteresisMode
            // 
            this.lblHysteresisMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHysteresisMode.Location = new System.Drawing.Point(1, 121);
            this.lblHysteresisMode.Name = "lblHysteresisMode";
            this.lblHysteresisMode.Size = new System.Drawing.Size(113, 16);
            this.lblHysteresisMode.TabIndex = 15;
            this.lblHysteresisMode.Text = "Hysterese Modus";
            this.lblHysteresisMode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHysteresis
            // 
            this.txtHysteresis.LimitMax = 255;
            this.txtHysteresis.Location = new System.Drawing.Point(115, 146);
            this.txtHysteresis.Name = "txtHysteresis";
            this.txtHysteresis.Size = new System.Drawing.Size(470, 20);
            this.txtHysteresis.TabIndex = 18;
            this.txtHysteresis.Text = "txtHysteresis";
            // 
            // btnHysteresis
            // 
            this.btnHysteresis.Image = Gifs.Find;
            this.btnHysteresis.Location = new System.Drawing.Point(587, 145);
            this.btnHysteresis.Name = "btnHysteresis";
            this.btnHysteresis.Size = new System.Drawing.Size(22, 21);
            this.btnHysteresis.TabIndex = 19;
            this.btnHysteresis.Tag = "NO";
            // 
            // lblHysteresis
            // 
            this.lblHysteresis.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHysteresis.Location = new System.Drawing.Point(1, 146);
            this.lblHysteresis.Name = "lblHysteresis";
            this.lblHysteresis.Size = new System.Drawing.Size(113, 16);
            this.lblHysteresis.TabIndex = 17;
            this.lblHysteresis.Text = "_Hysterese";
            this.lblHysteresis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefaultError
            // 
            this.txtDefaultError.LimitMax = 255;
            this.txtDefaultError.Location = new System.Drawing.Point(115, 96);
            this.txtDefaultError.Name = "txtDefaultError";
            this.txtDefaultError.Size = new System.Drawing.Size(470, 20);
            this.txtDefaultError.TabIndex = 13;
            this.txtDefaultError.Text = "txtDefaultError";
            // 
            // btnDefaultError
            // 
            this.btnDefaultError.Image = Gifs.Find;
            this.btnDefaultError.Location = new System.Drawing.Point(587, 95);
            this.btnDefaultError.Name = "btnDefaultError";
            this.btnDefaultError.Size = new System.Drawing.Size(22, 21);
            this.btnDefaultError.TabIndex = 14;
            this.btnDefaultError.Tag = "NO";
            // 
            // lblDefaultError
            // 
            this.lblDefaultError.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultError.Location = new System.Drawing.Point(1, 97);
            this.lblDefaultError.Name = "lblDefaultError";
            this.lblDefaultError.Size = new System.Drawing.Size(113, 16);
            this.lblDefaultError.TabIndex = 12;
            this.lblDefaultError.Text = "_Ersatzwert Fehler";
            this.lblDefaultError.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefaultMinimum
            // 
            this.txtDefaultMinimum.LimitMax = 255;
            this.txtDefaultMinimum.Location = new System.Drawing.Point(115, 72);
            this.txtDefaultMinimum.Name = "txtDefaultMinimum";
            this.txtDefaultMinimum.Size = new System.Drawing.Size(470, 20);
            this.txtDefaultMinimum.TabIndex = 10;
            this.txtDefaultMinimum.Text = "txtDefaultMinimum";
            // 
            // btnDefaultMinimum
            // 
            this.btnDefaultMinimum.Image = Gifs.Find;
            this.btnDefaultMinimum.Location = new System.Drawing.Point(587, 71);
            this.btnDefaultMinimum.Name = "btnDefaultMinimum";
            this.btnDefaultMinimum.Size = new System.Drawing.Size(22, 21);
            this.btnDefaultMinimum.TabIndex = 11;
            this.btnDefaultMinimum.Tag = "NO";
            // 
            // lblDefaultMinimum
            // 
            this.lblDefaultMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultMinimum.Location = new System.Drawing.Point(1, 73);
            this.lblDefaultMinimum.Name = "lblDefaultMinimum";
            this.lblDefaultMinimum.Size = new System.Drawing.Size(113, 16);
            this.lblDefaultMinimum.TabIndex = 9;
            this.lblDefaultMinimum.Text = "_Ersatzwert Minimum";
            this.lblDefaultMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDefaultMaximum
            // 
            this.txtDefaultMaximum.LimitMax = 255;
            this.txtDefaultMaximum.Location = new System.Drawing.Point(115, 48);
            this.txtDefaultMaximum.Name = "txtDefaultMaximum";
            this.txtDefaultMaximum.Size = new System.Drawing.Size(470, 20);
            this.txtDefaultMaximum.TabIndex = 7;
            this.txtDefaultMaximum.Text = "txtDefaultMaximum";
            // 
            // btnDefaultMaximum
            // 
            this.btnDefaultMaximum.Image = Gifs.Find;
            this.btnDefaultMaximum.Location = new System.Drawing.Point(587, 47);
            this.btnDefaultMaximum.Name = "btnDefaultMaximum";
            this.btnDefaultMaximum.Size = new System.Drawing.Size(22, 21);
            this.btnDefaultMaximum.TabIndex = 8;
            this.btnDefaultMaximum.Tag = "NO";
            // 
            // lblDefaultMaximum
            // 
            this.lblDefaultMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDefaultMaximum.Location = new System.Drawing.Point(1, 49);
            this.lblDefaultMaximum.Name = "lblDefaultMaximum";
            this.lblDefaultMaximum.Size = new System.Drawing.Size(113, 16);
            this.lblDefaultMaximum.TabIndex = 6;
            this.lblDefaultMaximum.Text = "_Ersatzwert Maximum";
            this.lblDefaultMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinimum
            // 
            this.txtMinimum.LimitMax = 255;
            this.txtMinimum.Location = new System.Drawing.Point(115, 24);
            this.txtMinimum.Name = "txtMinimum";
            this.txtMinimum.Size = new System.Drawing.Size(470, 20);
            this.txtMinimum.TabIndex = 4;
            this.txtMinimum.Text = "txtMinimum";
            // 
            // btnMinimum
            // 
            this.btnMinimum.Image = Gifs.Find;
            this.btnMinimum.Location = new System.Drawing.Point(587, 23);
            this.btnMinimum.Name = "btnMinimum";
            this.btnMinimum.Size = new System.Drawing.Size(22, 21);
            this.btnMinimum.TabIndex = 5;
            this.btnMinimum.Tag = "NO";
            // 
            // lblMinimum
            // 
            this.lblMinimum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMinimum.Location = new System.Drawing.Point(1, 25);
            this.lblMinimum.Name = "lblMinimum";
            this.lblMinimum.Size = new System.Drawing.Size(113, 16);
            this.lblMinimum.TabIndex = 3;
            this.lblMinimum.Text = "_Minimum";
            this.lblMinimum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaximum
            // 
            this.txtMaximum.LimitMax = 255;
            this.txtMaximum.Location = new System.Drawing.Point(115, 0);
            this.txtMaximum.Name = "txtMaximum";
            this.txtMaximum.Size = new System.Drawing.Size(470, 20);
            this.txtMaximum.TabIndex = 1;
            this.txtMaximum.Text = "txtMaximum";
            // 
            // btnMaximum
            // 
            this.btnMaximum.Image = Gifs.Find;
            this.btnMaximum.Location = new System.Drawing.Point(587, -1);
            this.btnMaximum.Name = "btnMaximum";
            this.btnMaximum.Size = new System.Drawing.Size(22, 21);
            this.btnMaximum.TabIndex = 2;
            this.btnMaximum.Tag = "NO";
            // 
            // lblMaximum
            // 
            this.lblMaximum.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMaximum.Location = new System.Drawing.Point(1, 2);
            this.lblMaximum.Name = "lblMaximum";
            this.lblMaximum.Size = new System.Drawing.Size(112, 16);
            this.lblMaximum.TabIndex = 0;
            this.lblMaximum.Text = "_Maximum";
            this.lblMaximum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numFilterDepth
            // 
            this.numFilterDepth.DataType = MelveLor.Development.EditControl.DataTypes.Int32;
            this.numFilterDepth.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.OnlyValue;
            this.numFilterDepth.LimitMax = 2147483647;
            this.numFilterDepth.Location = new System.Drawing.Point(521, 171);
            this.numFilterDepth.Name = "numFilterDepth";
            this.numFilterDepth.Size = new System.Drawing.Size(64, 20);
            this.numFilterDepth.TabIndex = 23;
            this.numFilterDepth.Text = "numFilterDepth";
            // 
            // Extended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numFilterDepth);
            this.Controls.Add(this.lblFilterDepth);
            this.Controls.Add(this.cboFilter);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.cboHysteresisMode);
            this.Controls.Add(this.lblHysteresisMode);
            this.Controls.Add(this.txtHysteresis);
            this.Controls.Add(this.btnHysteresis);
            this.Controls.Add(this.lblHysteresis);
            this.Controls.Add(this.txtDefaultError);
            this.Controls.Add(this.btnDefaultError);
            this.Controls.Add(this.lblDefaultError);
            this.Controls.Add(this.txtDefaultMinimum);
            this.Controls.Add(this.btnDefaultMinimum);
            this.Controls.Add(this.lblDefaultMinimum);
            this.Controls.Add(this.txtDefaultMaximum);
            this.Controls.Add(this.btnDefaultMaximum);
            this.Controls.Add(this.lblDefaultMaximum);
            this.Controls.Add(this.txtMinimum);
            this.Controls.Add(this.btnMinimum);
            this.Controls.Add(this.lblMinimum);
            this.Controls.Add(this.txtMaximum);
            this.Controls.Add(this.btnMaximum);
            this.Controls.Add(this.lblMaximum);
            this.Name = "Extended";
            this.Size = new System.Drawing.Size(610, 196);
            ((System.ComponentModel.ISupportInitialize)(this.txtHysteresis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinimum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaximum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFilterDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Controls

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Filter depth uses an EditControl set to the Int32 data type with an upper limit of
        /// 2147483647, not a numeric up-down control.
        /// </summary>
        private MelveLor.Development.EditControl.EditControl numFilterDepth;
        private MelveLor.Development.EditControl.EditControl txtHysteresis;
        private MelveLor.Development.EditControl.EditControl txtDefaultError;
        private MelveLor.Development.EditControl.EditControl txtDefaultMinimum;
        private MelveLor.Development.EditControl.EditControl txtDefaultMaximum;
        private MelveLor.Development.EditControl.EditControl txtMinimum;
        private MelveLor.Development.EditControl.EditControl txtMaximum;
        private System.Windows.Forms.Label lblFilterDepth;
        private System.Windows.Forms.ComboBox cboFilter;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.ComboBox cboHysteresisMode;
        private System.Windows.Forms.Label lblHysteresisMode;
        private System.Windows.Forms.Button btnHysteresis;
        private System.Windows.Forms.Label lblHysteresis;
        private System.Windows.Forms.Button btnDefaultError;
        private System.Windows.Forms.Label lblDefaultError;
        private System.Windows.Forms.Button btnDefaultMinimum;
        private System.Windows.Forms.Label lblDefaultMinimum;
        private System.Windows.Forms.Button btnDefaultMaximum;
        private System.Windows.Forms.Label lblDefaultMaximum;
        private System.Windows.Forms.Button btnMinimum;
        private System.Windows.Forms.Label lblMinimum;
        private System.Windows.Forms.Button btnMaximum;
        private System.Windows.Forms.Label lblMaximum;

        #endregion
    }
}
