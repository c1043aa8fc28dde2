/*
 * A WinForms user control that shows one data access item (a DataAccessItemRowObject) and writes
 * each user edit straight back to it. The DataSource setter detaches all change handlers, fills
 * the combo boxes from the item's Configuration enumeration values, copies the item's values into
 * the controls, enables or disables some controls by node type, and only then reattaches the
 * handlers. Because of that order, loading values does not write them back. Each handler writes
 * exactly one item property. Name edits are validated and may get a namespace prefix. SaveData,
 * also called when focus leaves the control, commits the item through ApplyChanges.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.ListControl;
using MelveLor.Development.Communication.CommunicationService;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.Selection.Dialogs;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.Items
{
    /// <summary>
    /// Usercontrol zum Bearbeiten der Eigenschaften von DataAccessItems.
    /// </summary>
    public class Common : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
		/// <summary>
		/// Referenz auf anzuzeigendes Datenobjekt.
		/// </summary>
		DataAccessItemRowObject _item = null;


        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        MelveLor.Development.EditControl.EditControl txtComment;
        MelveLor.Development.EditControl.EditControl txtItemAccess;
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public Common()
        {
            // Must run first: it creates btnText and the edit controls that every later step and
            // handler touches.
            InitializeComponent();
			
			// Replaces the designer's Tag value on btnText with the txtText control, which
			// SelectText casts the Tag back to.
			InitTagProperties();
            // 'Wiederhergestellte' Event-Abonnements
            CreateEvents();
        }

        #region Kapselung der Ereigniszuweisungen

		/// <summary>
		/// Methode zum Zuweisen von Events.
		/// </summary>
        private void CreateEvents()
        {
			// Button-Text
			btnText.Click += new EventHandler(SelectText);
        }

        /// <summary>
        /// Methode zum Löschen von Events.
        /// </summary>
        private void DeleteEvents()
        {
			// Button-Text
			btnText.Click -= new EventHandler(SelectText);

            // auch per Text-Box initiierte Veränderungen löschbar machen:
            DeleteGridRefreshEvents();
        }
        #endregion

        /// <summary>
        /// Aufräumarbeiten: Ereignisabbonnements entfernen.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                // DeleteEvents also removes every grid refresh handler, so no handler of this
                // control stays attached to its child controls.
                DeleteEvents();
            }
        }
        #region Schnittstellendefinition

        /// <summary>
        /// Ersatz für fehlende 'Title'-Property in ActiveX-Controls und die DevelopControlNameESpace.Development.Controls.LabeledLine.
        /// Legt den Rahmentitel der editierbaren Gruppe fest.
        /// </summary>
        public string Caption
        {
            get
            {
                // Returns the translated text for the key "grpStandard" through the base class's
                // GetText.
                return this.GetMyText("grpStandard");
            }

        }

        /// <summary>
        /// Eigentliche Zuweisungspunkt zum Anzeigen von Daten.
        /// Die Daten werden vom Container und als IPropertyDialog hier zugewiesen.
        /// </summary>
        /// <remarks>Neuer Rückgabetyp im .NET.</remarks>
        public object DataSource
        {
            set
            {
                // The "as" cast turns any value that is not a DataAccessItemRowObject, including
                // null, into a null _item. The handlers were removed and are not reattached, so
                // the controls keep their old contents but no longer write anywhere.
                _item = value as DataAccessItemRowObject;
                // Detaching before loading keeps the value and index assignments below from firing
                // handlers that would write the loaded values back into the item.
                DeleteGridRefreshEvents();

                if (_item != null)
                {
                    // The combo boxes must be filled before their SelectedIndex is set below,
                    // because GetComboBoxValue looks the item's value up among the combo box
                    // entries.
                    InitMe();

                    // Eigentliche Zuweisung der Daten:

                    this.txtName.Value = CGlobal.GetStringValue(_item.Name);

                    this.txtItemAccess.Value = CGlobal.GetStringValue(_item.ItemAccess);

                    this.txtText.Value = CGlobal.GetStringValue(_item.LocalizedText);
                    this.txtText.ParamNames = CGlobal.GetStringValue(_item.ParamNames);

                    this.chkEnabled.Checked = _item.Enabled;

                    this.txtComment.Value = CGlobal.GetStringValue(_item.Comment);
                    this.numFieldSize.Value = _item.FieldSize;

                    // AccessRight is an AccessRights enum, so it is cast to int to match the Int32
                    // combo box entries.
                    this.cboAccessRights.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboAccessRights, (int)_item.AccessRight);
                    this.cboDatatype.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboDatatype, _item.DataType);
                    this.cboUnitClassLanguage.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassLanguage, _item.UnitClassIDDisplayDependent);
                    this.cboUnitClassProzeß.SelectedIndex = ComboBoxItemString.GetComboBoxValue(cboUnitClassProzeß, _item.UnitClassIDItemDependent);

                    // Runs after the values are loaded and before the handlers are reattached. It
                    // can re-enable controls that SetControlsDisabled turned off.
                    TryToSetAllowedControls();
                    // Reattached only when an item was loaded, so an invalid DataSource leaves the
                    // control without handlers.
                    CreateGridRefreshEvents();
                }
            }
        }

        /// <summary>
        /// Methode, die dem Ansprechen einer selbst zu definierenden Property 'SaveData' entspricht.
        /// </summary>
        public void SaveData()
        {
			// Does nothing before a valid DataSource is assigned, so OnLeave can call it at any
			// time.
			if (_item != null)
			{
				_item.ApplyChanges();
			}
        }
        #endregion


        #region Eigene Property-Dialog-Methoden

        /// <summary>
        /// Methode, um einzelne oder alle Controls zu deaktivieren.
        /// Zunächst für Feldinstanzierungen.
        /// </summary>
        /// <param name="disableControls">String-Array mit Namen der zu deaktivierenden Controls
        /// oder '-1' für alle.</param>
        internal void SetControlsDisabled(string[] disableControls)
        {
            // Each name is matched exactly and case-sensitively against the cases below. Names not
            // listed there are ignored, and a null array makes the foreach throw.
            foreach (string controlname in disableControls)
            {
                switch (controlname)
                {
                    case "AccessRights":
                        this.cboAccessRights.Enabled = false;
                        break;
                    case "Datatype":
                        this.cboDatatype.Enabled = false;
                        break;
                    case "UnitClassLanguage":
                        this.cboUnitClassLanguage.Enabled = false;
                        break;
                    case "UnitClassProzeß":
                        this.cboUnitClassProzeß.Enabled = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Enabled = false;
                        break;
					case "Comment":
						this.txtComment.Enabled = false;
						break;
					case "ItemAccess":
						this.txtItemAccess.Enabled = false;
						break;
					case "Name":
						this.txtName.Enabled = false;
						break;
					case "Text":
						this.txtText.Enabled = false;
						break;
					case "FieldSize":
						this.numFieldSize.Enabled = false;
						break;
                }
            }
        }

        /// <summary>
        /// Methode, um einzelne oder alle Controls zu deaktivieren.
        /// Zunächst für Feldinstanzierungen.
        /// </summary>
        /// <param name="InvisibleControls">String-Array mit Namen der zu deaktivierenden Controls
        /// oder '-1' für alle.</param>
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
            // Hides only the input controls. The matching labels stay visible. Names outside the
            // cases are ignored, just as in SetControlsDisabled.
            foreach (string controlname in InvisibleControls)
            {
                switch (controlname)
                {
                    case "AccessRights":
                        this.cboAccessRights.Visible = false;
                        break;
                    case "Datatype":
                        this.cboDatatype.Visible = false;
                        break;
                    case "UnitClassLanguage":
                        this.cboUnitClassLanguage.Visible = false;
                        break;
                    case "UnitClassProzeß":
                        this.cboUnitClassProzeß.Visible = false;
                        break;
                    case "Enabled":
                        this.chkEnabled.Visible = false;
                        break;
					case "Comment":
						this.txtComment.Visible = false;
						break;
					case "ItemAccess":
						this.txtItemAccess.Visible = false;
						break;
					case "Name":
						this.txtName.Visible = false;
						break;
					case "Text":
						this.txtText.Visible = false;
						break;
					case "FieldSize":
						this.numFieldSize.Visible = false;
						break;
                }
            }
        }

        /// <summary>
        /// Methode zum Aktivieren des Controls 'cboAccessRights'.
        /// Mögliche Steuerung nach NodeType.
        /// </summary>
        private void TryToSetAllowedControls()
        {
            if (_item != null)
            {
                // The three channel and simple item types enable ItemAccess, AccessRights and the
                // process unit class. EventSystemItem disables them. Any other node type keeps
                // whatever state the previous item or SetControlsDisabled left behind.
                switch (_item.NodeType)
                {
                    case NodeTypes.IoChannel:
                    case NodeTypes.InternalChannel:
                    case NodeTypes.ItemSimple:
                        // Each Enabled property is set only when it would change.
                        if (!this.txtItemAccess.Enabled) this.txtItemAccess.Enabled = true;
                        if (!this.cboAccessRights.Enabled) this.cboAccessRights.Enabled = true;
                        if (!this.cboUnitClassProzeß.Enabled) this.cboUnitClassProzeß.Enabled = true;
                        break;
                    case NodeTypes.EventSystemItem:
                        if (this.txtItemAccess.Enabled) this.txtItemAccess.Enabled = false;
                        if (this.cboAccessRights.Enabled) this.cboAccessRights.Enabled = false;
                        if (this.cboUnitClassProzeß.Enabled) this.cboUnitClassProzeß.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion


        #region Initialisierung

        /// <summary>
        /// Text aus der devConstantsTranslation() der Projektdatenbank-DLL holen.
        /// </summary>
		private string GetMyText(string name)
        {
            return base.GetText(name);
        }

		/// <summary>
		/// Methode zum Zuweisen von Tag-Properties.
		/// </summary>
		private void InitTagProperties()
		{
			// Lets SelectText find the edit box from the button alone. It must run after
			// InitializeComponent, which sets this Tag to a string.
			this.btnText.Tag = txtText;
		}

        /// <summary>
        /// Methode zum Setzen der Controls.
        /// </summary>
        private void InitMe()
        {
            // The Fill methods read _item.Configuration, so InitMe is only called once _item is
            // known to be non-null.
            TryToSetMyTexts();
            FillDataTypes();
            FillAccessRights();
            FillUnitClassesProcess();
            FillUnitClassesDisplay();
        }

		private void FillDataTypes()
		{
			// DataType is refilled when the list is empty or its count differs from the
			// configuration's enumeration values, for example 5 entries against 7 values. The
			// other three lists are filled only once and keep their first contents for later
			// items.
			if (cboDatatype.Items.Count == 0 || cboDatatype.Items.Count != _item.Configuration["DataType"].EnumerationValues.Count)
				ComboBoxItemInt32.FillComboBoxEnums(cboDatatype, _item.Configuration["DataType"].EnumerationValues.ToArray());
		}

		private void FillAccessRights()
		{
			// Filled only while empty, so a later item with different access right values still
			// sees the first list.
			if (cboAccessRights.Items.Count == 0)
				ComboBoxItemInt32.FillComboBoxEnums(cboAccessRights, _item.Configuration["AccessRights"].EnumerationValues.ToArray());
		}

		private void FillUnitClassesProcess()
		{
			if (cboUnitClassProzeß.Items.Count == 0)
				ComboBoxItemString.FillComboBoxEnums(cboUnitClassProzeß, _item.Configuration["UnitClassIDItemDependent"].EnumerationValues.ToArray());
		}

		private void FillUnitClassesDisplay()
		{
			if (cboUnitClassLanguage.Items.Count == 0)
				ComboBoxItemString.FillComboBoxEnums(cboUnitClassLanguage, _item.Configuration["UnitClassIDDisplayDependent"].EnumerationValues.ToArray());
		}

		/// <summary>
		/// Methode, die die Konfiguration des Datenobjekts abruft.
		/// </summary>
		private void TryToSetMyTexts()
		{
			if (_item != null)
			{
				PropertyObjectCollection propObjects = _item.Configuration;
			}
		}

        /// <summary>
        /// Methode, um Zeichen zum Festlegen der Tastatur-Tab-Stoppunkte
        /// entweder vor oder hinter Label-Texten einzufügen.
        /// </summary>
        /// <param name="text">Der Label-Text als String.</param>
        /// <param name="character">Das Tastatur-Tab-Stoppzeichen als String.</param>
        /// <returns>Der Label-Text mit neuem Zeichen als String.</returns>
        private string GetTextWithTabControlCharacter(string text, string character)
        {
            // Inserts "&" before the first occurrence of character, which makes that letter the
            // keyboard shortcut. It changes nothing when text is empty, character is not exactly
            // one char, text already contains "&", or character is not found. For example,
            // ("Datatype", "t") gives "Da&tatype" and ("Name", "N") gives "&Name".
            if (text != null && text.Length > 0 && character != null && character.Length == 1
                && text.IndexOf("&") < 0)
            {
                int position = text.IndexOf(character);

                if (position > -1)
                {
                    // The part before the match. The part from the match onward follows, with the
                    // "&" placed between them.
                    string textbereich1 = text.Substring(0, position);
                    string textbereich2 = text.Substring(position, text.Length - position);
                    text = textbereich1 + "&" + textbereich2;
                }
            }

            return text;
        }

        private void SetTabControlCharacter(string text, string character, int lposition)
        {
        }
        #endregion

        #region Ereignismethoden
        /// <summary>
        /// Methode zum Auswählen des Textes.
        /// </summary>
		private void SelectText(object sender, EventArgs e)
		{
			// The cast throws if the sender is not a Button. The method relies on the Tag being an
			// EditControl, which InitTagProperties ensures.
			Button btn = (Button)sender;

			if (btn != null && btn.Tag != null)
			{
				MelveLor.Development.EditControl.EditControl txt = (MelveLor.Development.EditControl.EditControl)btn.Tag;

				// Opens the localized text selection with the box's current text, parameter names
				// and font, using the loaded item's project communicator. This needs _item to be
				// set.
				CommonDialogs.LocalizedTextInfo textInfo = CommonDialogs.SelectLocalizedText(_item.Project.Communicator, new CommonDialogs.LocalizedTextInfo((string)txt.Value, txt.ParamNames), txt.Font);

				// A null result leaves the text and its parameter names unchanged.
				if (textInfo != null)
				{
					txt.Value = textInfo.Text;
					txt.ParamNames = textInfo.Paramnames;
				}
			}
		}

        protected override void OnLeave(System.EventArgs e)
        {
            // Commits pending item changes before the base leave processing runs.
            SaveData();
            base.OnLeave(e);
        }
        /// <summary>
        /// Methode zum Zuweisen von 'GridRefresh'-Events.
        /// </summary>
        private void CreateGridRefreshEvents()
        {
            // numFieldSize is an EditControl, so it shares TextBoxChanged with the text boxes. The
            // DataSource setter always removes the handlers first, so they are never attached
            // twice.
            this.txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged += new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtItemAccess.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFieldSize.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.chkEnabled.CheckedChanged += new EventHandler(this.CheckBoxChanged);
            this.cboAccessRights.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboDatatype.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboUnitClassLanguage.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
            this.cboUnitClassProzeß.SelectedIndexChanged += new EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// Methode zum Löschen der 'GridRefresh'-Events.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            // Removal with a new delegate works because delegates compare equal by target and
            // method. Removing a handler that is not attached has no effect, so this can run
            // repeatedly.
            this.txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtText.ParamNamesChanged -= new EventHandler(this.ParamNamesChanged);
            this.txtComment.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.txtItemAccess.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.numFieldSize.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
            this.chkEnabled.CheckedChanged -= new EventHandler(this.CheckBoxChanged);
            this.cboAccessRights.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.cboDatatype.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.cboUnitClassLanguage.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
            this.cboUnitClassProzeß.SelectedIndexChanged -= new EventHandler(this.ComboBoxChanged);
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn sich der Text in einer Textbox geändert hat.
        /// </summary>
        private void TextBoxChanged(object sender, MelveLor.Development.EditControl.ValueChangedEventArgs e)
        {
			// The sender is compared by reference to pick the one item property that this edit
			// maps to.
			MelveLor.Development.EditControl.EditControl txt = sender as MelveLor.Development.EditControl.EditControl;
			if (txt != null)
			{
				if (txt == txtName)
				{
					try
					{
						// Checks the new name as "Alias" against the item's table. If the name is
						// rejected, the box is reset to the value it held before the edit.
						if (Global.IsInputAllowed("Alias", this._item.Table, txt.Value, true))
						{
                            if ((this._item.Namespace != null) && (this._item.Namespace.Length > 0) &&
                                this._item.DataPage.Parameter != null)
                            {
                                // The separator is read from the first row of the data page's
                                // parameter DataTable, so that table must have at least one row
                                // and a HierarchBrowseSeparator column.
                                string hierarchBrowseSeparator = (string)
                                    ((DataTable)this._item.DataPage.Parameter).Rows[0]["HierarchBrowseSeparator"].ToString();

                                string namespaceNew = this._item.Namespace;
                                // Adds the namespace prefix only when the entered name does not
                                // already contain the separator. For example, with namespace
                                // "Plant" and separator ".", "Temp" becomes "Plant.Temp", while
                                // "Plant.Temp" stays as it is.
                                if (namespaceNew != null && namespaceNew.Length > 0 &&
                                    txt.Value.ToString().IndexOf(hierarchBrowseSeparator) == -1)
                                {
                                    // The handler is detached around the assignment, so writing
                                    // the prefixed name does not re-enter this method.
                                    txtName.ValueChanged -= new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
                                    txt.Value = namespaceNew + hierarchBrowseSeparator + txt.Value.ToString();
                                    txtName.ValueChanged += new MelveLor.Development.EditControl.ValueChangedEventHandler(this.TextBoxChanged);
                                }
                            }
							// Written after any prefixing, so the item gets the same name the box
							// shows.
							_item.Name = (string)txt.Value;
						}
						else
							txt.Value = (string)e.PreviousValue;
					}
					catch (ConstraintException)
					{
						// A ConstraintException raised while checking or setting the name shows
						// the "definition exists" message for the entered name, then restores the
						// previous value.
						MessageBox.Show(GTH.MessageDefinitionExists((string)txt.Value), GTH.MessageDefinitionExistsCaption);
						txt.Value = (string)e.PreviousValue;
					}
				}

				else if (txt == txtItemAccess)
					this._item.ItemAccess = (string)txt.Value;

				else if (txt == txtText)
					this._item.LocalizedText = (string)txt.Value;

				else if (txt == txtComment)
					this._item.Comment = (string)txt.Value;

				else if (txt == numFieldSize)
					this._item.FieldSize = CGlobal.GetNumericValue(txt.Value, 0);
			}
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn sich der ParamNames in txtText geändert hat.
        /// </summary>
        private void ParamNamesChanged(object sender, EventArgs e)
        {
			MelveLor.Development.EditControl.EditControl txt = sender as MelveLor.Development.EditControl.EditControl;
			// Only txtText carries parameter names that map to the item.
			if (txt != null && txt == txtText)
				_item.ParamNames = txt.ParamNames;
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn sich der Aktiv-Status geändert hat.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
			CheckBox chk = sender as CheckBox;

			// Copies the check state into the item's Enabled flag.
			if (chk != null && chk == chkEnabled)
				this._item.Enabled = chk.Checked;
        }

        /// <summary>
        /// Methode, die aufgerufen wird, wenn sich der Ausgewählte Eintrag in einer Combobox geändert hat.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
			ComboBox cbo = sender as ComboBox;

			if (cbo != null)
			{
				if (cbo == cboAccessRights)
					_item.AccessRight = (AccessRights)ComboBoxItemInt32.GetComboBoxValue(cbo);
				
				else if (cbo == cboDatatype)
					_item.DataType = ComboBoxItemInt32.GetComboBoxValue(cbo);

				else if (cbo == cboUnitClassLanguage)
					_item.UnitClassIDDisplayDependent = ComboBoxItemString.GetComboBoxValue(cbo);

				else if (cbo == cboUnitClassProzeß)
					_item.UnitClassIDItemDependent = ComboBoxItemString.GetComboBoxValue(cbo);
			}
        }
#endregion
        #region Von Designer Generierter Code

        /// <summary>
        /// Be sure to call the base class's Dispose method from within the Dispose method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on explicit disposal, then always lets the base class
            // release its own resources.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private MelveLor.Development.EditControl.EditControl txtName;
		private MelveLor.Development.EditControl.EditControl txtText;
		private System.Windows.Forms.ComboBox cboUnitClassLanguage;
		private System.Windows.Forms.ComboBox cboUnitClassProzeß;
		private System.Windows.Forms.ComboBox cboAccessRights;
		private System.Windows.Forms.ComboBox cboDatatype;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Button btnText;
		private System.Windows.Forms.Label lblDatatype;
		private System.Windows.Forms.Label lblItemId;
		private System.Windows.Forms.Label lblAccessRights;
		private System.Windows.Forms.Label lblComment;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblUnitClassProzeß;
		private System.Windows.Forms.Label lblUnitClassLanguage;
		
		//Required by the Windows Form Designer
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.txtComment = new MelveLor.Development.EditControl.EditControl();
			this.txtItemAccess = new MelveLor.Development.EditControl.EditControl();
			this.txtText = new MelveLor.Development.EditControl.EditControl();
			this.txtName = new MelveLor.Development.EditControl.EditControl();
			this.cboAccessRights = new System.Windows.Forms.ComboBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblItemId = new System.Windows.Forms.Label();
			this.lblAccessRights = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.cboDatatype = new System.Windows.Forms.ComboBox();
			this.lblDatatype = new System.Windows.Forms.Label();
			this.btnText = new System.Windows.Forms.Button();
			this.lblText = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.cboUnitClassLanguage = new System.Windows.Forms.ComboBox();
			this.cboUnitClassProzeß = new System.Windows.Forms.ComboBox();
			this.lblUnitClassProzeß = new System.Windows.Forms.Label();
			this.lblUnitClassLanguage = new System.Windows.Forms.Label();
			this.numFieldSize = new MelveLor.Development.EditControl.EditControl();
			this.lblFieldSize = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// txtComment
			// 
			this.txtComment.LimitMax = 255D;
			this.txtComment.Location = new System.Drawing.Point(138, 165);
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(382, 20);
			this.txtComment.TabIndex = 18;
			this.txtComment.Text = "txtComment";
			// 
			// txtItemAccess
			// 
			this.txtItemAccess.LimitMax = 255D;
			this.txtItemAccess.Location = new System.Drawing.Point(138, 23);
			this.txtItemAccess.Name = "txtItemAccess";
			this.txtItemAccess.Size = new System.Drawing.Size(382, 20);
			this.txtItemAccess.TabIndex = 3;
			this.txtItemAccess.Text = "txtItemAccess";
			// 
			// txtText
			// 
			this.txtText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtText.LimitMax = 255D;
			this.txtText.Location = new System.Drawing.Point(138, 46);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(357, 20);
			this.txtText.TabIndex = 5;
			this.txtText.Text = "txtText";
			// 
			// txtName
			// 
			this.txtName.LimitMax = 255D;
			this.txtName.Location = new System.Drawing.Point(138, 0);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(382, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "txtName";
			// 
			// cboAccessRights
			// 
			this.cboAccessRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboAccessRights.FormattingEnabled = true;
			this.cboAccessRights.Location = new System.Drawing.Point(138, 93);
			this.cboAccessRights.Name = "cboAccessRights";
			this.cboAccessRights.Size = new System.Drawing.Size(136, 21);
			this.cboAccessRights.TabIndex = 10;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkEnabled.Location = new System.Drawing.Point(140, 188);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(102, 17);
			this.chkEnabled.TabIndex = 19;
			this.chkEnabled.Text = "_Definition aktiv";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// lblItemId
			// 
			this.lblItemId.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblItemId.Location = new System.Drawing.Point(1, 24);
			this.lblItemId.Name = "lblItemId";
			this.lblItemId.Size = new System.Drawing.Size(136, 16);
			this.lblItemId.TabIndex = 2;
			this.lblItemId.Text = "_ItemID/Adresse";
			this.lblItemId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAccessRights
			// 
			this.lblAccessRights.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblAccessRights.Location = new System.Drawing.Point(1, 95);
			this.lblAccessRights.Name = "lblAccessRights";
			this.lblAccessRights.Size = new System.Drawing.Size(136, 16);
			this.lblAccessRights.TabIndex = 9;
			this.lblAccessRights.Text = "_Zugriffsrechte";
			this.lblAccessRights.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblComment
			// 
			this.lblComment.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblComment.Location = new System.Drawing.Point(1, 165);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(136, 16);
			this.lblComment.TabIndex = 17;
			this.lblComment.Text = "_Kommentar";
			this.lblComment.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboDatatype
			// 
			this.cboDatatype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboDatatype.FormattingEnabled = true;
			this.cboDatatype.Location = new System.Drawing.Point(138, 69);
			this.cboDatatype.Name = "cboDatatype";
			this.cboDatatype.Size = new System.Drawing.Size(382, 21);
			this.cboDatatype.TabIndex = 8;
			// 
			// lblDatatype
			// 
			this.lblDatatype.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDatatype.Location = new System.Drawing.Point(1, 69);
			this.lblDatatype.Name = "lblDatatype";
			this.lblDatatype.Size = new System.Drawing.Size(136, 16);
			this.lblDatatype.TabIndex = 7;
			this.lblDatatype.Text = "_Datatype";
			this.lblDatatype.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnText
			// 
			this.btnText.Image = Gifs.Find;
			this.btnText.Location = new System.Drawing.Point(498, 46);
			this.btnText.Name = "btnText";
			this.btnText.Size = new System.Drawing.Size(22, 20);
			this.btnText.TabIndex = 6;
			this.btnText.Tag = "NO";
			// 
			// lblText
			// 
			this.lblText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblText.Location = new System.Drawing.Point(1, 47);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(136, 16);
			this.lblText.TabIndex = 4;
			this.lblText.Text = "_Text";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblName
			// 
			this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblName.Location = new System.Drawing.Point(1, 2);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(136, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "_Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboUnitClassLanguage
			// 
			this.cboUnitClassLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboUnitClassLanguage.FormattingEnabled = true;
			this.cboUnitClassLanguage.Location = new System.Drawing.Point(138, 141);
			this.cboUnitClassLanguage.Name = "cboUnitClassLanguage";
			this.cboUnitClassLanguage.Size = new System.Drawing.Size(382, 21);
			this.cboUnitClassLanguage.TabIndex = 16;
			// 
			// cboUnitClassProzeß
			// 
			this.cboUnitClassProzeß.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cboUnitClassProzeß.FormattingEnabled = true;
			this.cboUnitClassProzeß.Location = new System.Drawing.Point(138, 117);
			this.cboUnitClassProzeß.Name = "cboUnitClassProzeß";
			this.cboUnitClassProzeß.Size = new System.Drawing.Size(382, 21);
			this.cboUnitClassProzeß.TabIndex = 14;
			// 
			// lblUnitClassProzeß
			// 
			this.lblUnitClassProzeß.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUnitClassProzeß.Location = new System.Drawing.Point(1, 118);
			this.lblUnitClassProzeß.Name = "lblUnitClassProzeß";
			this.lblUnitClassProzeß.Size = new System.Drawing.Size(136, 16);
			this.lblUnitClassProzeß.TabIndex = 13;
			this.lblUnitClassProzeß.Text = "_Einheitenklasse (Prozeß)";
			this.lblUnitClassProzeß.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblUnitClassLanguage
			// 
			this.lblUnitClassLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUnitClassLanguage.Location = new System.Drawing.Point(1, 141);
			this.lblUnitClassLanguage.Name = "lblUnitClassLanguage";
			this.lblUnitClassLanguage.Size = new System.Drawing.Size(136, 16);
			this.lblUnitClassLanguage.TabIndex = 15;
			this.lblUnitClassLanguage.Text = "_Einheitenklasse (Anzeige)";
			this.lblUnitClassLanguage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numFieldSize
			// 
			this.numFieldSize.DataType = MelveLor.Development.EditControl.DataTypes.INT32;
			this.numFieldSize.LimitCheck = MelveLor.Development.EditControl.LimitCheckMode.Min;
			this.numFieldSize.LimitMax = 2147483647D;
			this.numFieldSize.Location = new System.Drawing.Point(384, 93);
			this.numFieldSize.Name = "numFieldSize";
			this.numFieldSize.Size = new System.Drawing.Size(136, 20);
			this.numFieldSize.TabIndex = 12;
			this.numFieldSize.Text = "numFieldSize";
			// 
			// lblFieldSize
			// 
			this.lblFieldSize.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFieldSize.Location = new System.Drawing.Point(293, 94);
			this.lblFieldSize.Name = "lblFieldSize";
			this.lblFieldSize.Size = new System.Drawing.Size(90, 16);
			this.lblFieldSize.TabIndex = 11;
			this.lblFieldSize.Text = "_Feldgröße";
			this.lblFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Common
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.numFieldSize);
			this.Controls.Add(this.lblFieldSize);
			this.Controls.Add(this.cboUnitClassLanguage);
			this.Controls.Add(this.cboUnitClassProzeß);
			this.Controls.Add(this.lblUnitClassProzeß);
			this.Controls.Add(this.lblUnitClassLanguage);
			this.Controls.Add(this.cboAccessRights);
			this.Controls.Add(this.txtComment);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.lblItemId);
			this.Controls.Add(this.txtItemAccess);
			this.Controls.Add(this.lblAccessRights);
			this.Controls.Add(this.lblComment);
			this.Controls.Add(this.cboDatatype);
			this.Controls.Add(this.lblDatatype);
			this.Controls.Add(this.btnText);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "Common";
			this.Size = new System.Drawing.Size(522, 205);
			((System.ComponentModel.ISupportInitialize)(this.txtComment)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtItemAccess)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numFieldSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		private MelveLor.Development.EditControl.EditControl numFieldSize;
		private System.Windows.Forms.Label lblFieldSize;
        #endregion
    }
}
