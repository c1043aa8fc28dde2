/*
 * Shows a modal dialog that edits a browser configuration held as one string of "Name|Value"
 * entries joined by ";". ShowConfiguration creates the form and calls InitMe. InitMe fills the
 * four combo boxes, then sets every control either from hard-coded defaults or from the string via
 * ReadPropertyValue. After OK, ApplyChanges writes all control states back into a new string;
 * after Cancel the caller gets null. The CheckedChanged handlers hide a default-value field while
 * its matching "read" box is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace MelveLor.Opc.Brw
{
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// Dialog zur Konfiguration der .NET Variablen-Browsers
	/// </summary>
	public class FItemBrowserConfiguration : System.Windows.Forms.Form 
	{
		#region member
		/// <summary>
		/// Combined with the prefix in InitMe, this gives the resource name
		/// "MelveLor.Opc.Brw.Resources.FItemBrowserConfiguration".
		/// </summary>
		const string mcsResourceName = "Resources." + nameof(FItemBrowserConfiguration);

		/// <summary>
		/// Splits one entry into name and value, for both ReadPropertyValue and ApplyChanges. It is
		/// passed through ToCharArray, so every character in it acts as a separator. Being public
		/// and static, a change affects reading and writing in every dialog at once.
		/// </summary>
		public static string gsTrennName = "|";
		/// <summary>
		/// Separates entries. Values are written raw, so a value containing ";" or "|" splits when
		/// read back: a Filter of "a;b" is written as "Filter|a;b" and reads back as "a".
		/// </summary>
		public static string gsTrennValue = ";";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabCommon;
		private System.Windows.Forms.TabPage tabOpcSpecific;
		private System.Windows.Forms.TabPage tabOPCFilter;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkSelectAutomatic;
		private System.Windows.Forms.CheckBox chkSort;
		private System.Windows.Forms.RadioButton rdbReadPropertiesByWrite;
		private System.Windows.Forms.RadioButton rdbReadPropertiesByRead;
		private System.Windows.Forms.TextBox txtSystemString;
		private System.Windows.Forms.Label lblSystemString;
		private System.Windows.Forms.CheckBox chkShowSystemItems;
		private System.Windows.Forms.CheckBox chkBrowseFlat;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkReadAccessPath;
		private System.Windows.Forms.TextBox txtDefaultAccessPath;
		private System.Windows.Forms.Label lblDefaultAccessPath;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label lblDefaultDataType;
		private System.Windows.Forms.CheckBox chkReadDataType;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label lblDefaultAccessRight;
		private System.Windows.Forms.CheckBox chkReadAccessRight;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label lblDefaultFieldSize;
		private System.Windows.Forms.CheckBox chkReadFieldSize;
		private System.Windows.Forms.TextBox txtDefaultFieldSize;
		private System.Windows.Forms.ComboBox cboDefaultAccessRight;
		private System.Windows.Forms.ComboBox cboDefaultDataType;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label lblDataTypeFilter;
		private System.Windows.Forms.ComboBox cboDataTypeFilter;
		private System.Windows.Forms.TextBox txtTextFilter;
		private System.Windows.Forms.Label lblTextFilter;
		private System.Windows.Forms.Label lblAccessRightFilter;
		private System.Windows.Forms.ComboBox cboAccessRightFilter;
		private System.Windows.Forms.CheckBox chkLogErrors;
		#endregion

		#region internal types
		/// <summary>
		/// Pairs the text shown in a combo box with an integer code. The configuration string
		/// stores the text, not the code, so changes to item order or to the "ALL" entry do not
		/// break stored strings.
		/// </summary>
		internal class ComboBoxItem
		{
			#region member
			private int m_Value;
			private string m_Name = "";
			#endregion

			#region construction
			//-----------------------------------------------------------------------------------------------
			public ComboBoxItem(string name, int value)
			{
				m_Value = value;
				m_Name = name;
			}
			#endregion construction

			#region Methoden
			//-----------------------------------------------------------------------------------------------
			public override string ToString()
			{
				// ComboBox displays this text, and GetSelectedComboValue writes it into the
				// configuration.
				return m_Name;
			}
			#endregion Methoden

			#region properties
			//-----------------------------------------------------------------------------------------------
			public int Value
			{
				get
				{
					return m_Value;
				}
			}
			//-----------------------------------------------------------------------------------------------
			public string Name
			{
				get
				{
					return m_Name;
				}
			}
			#endregion properties
		}
		#endregion internal types

		#region construction
		//-----------------------------------------------------------------------------------------------
		public FItemBrowserConfiguration()
		{
			// Only builds the controls. The combo lists stay empty and the values stay at designer
			// defaults until InitMe runs.
			InitializeComponent();
		}
		#endregion

		#region Methoden
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Statische Subrutine zur Anzeige des Dialogfeldes fürt die Konfiguration des Browsers
		/// </summary>
		/// <param name="InitConfig">Initialisierungswerte</param>
		/// <returns>neue Werte, oder null, wenn der Dialog mit CANCEL abgebrochen wuirde</returns>
		public static string ShowConfiguration(string InitConfig)
		{
			// Stays null unless the dialog closes with OK, for example after Cancel or closing the
			// window.
			string ret = null;
			FItemBrowserConfiguration frm = new FItemBrowserConfiguration();
			// Must run before ShowDialog so the combo lists are filled and the controls show the
			// incoming configuration.
			InitMe(frm, InitConfig);
			// ApplyChanges reads the live controls, so it has to run before the form is disposed.
			if (frm.ShowDialog() == DialogResult.OK) ret = ApplyChanges(frm);
			// A form shown with ShowDialog is not disposed when it closes, so its handles are
			// released here.
			frm.Dispose();
			frm = null;
			return ret;
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Statische Function zum Einlesen eines Werts aus der InitConfig-Zeichenkette
		/// </summary>
		/// <param name="InitConfig">Initialisierungswerte</param>
		/// <param name="Entry">Name der zu holenden Eigenschaft</param>
		/// <param name="Default">Defaultwert der zu holenden Eigenschaft</param>
		/// <returns>der Inhalt der Eigenschaft im Object-Format</returns>
		/// <remarks>
		/// Der Defaultwert der übergeben wird entscheidet darüber ob der Wert als 
		/// Bool oder als String zurückgegeben wird
		/// </remarks>
		public static object ReadPropertyValue(string InitConfig, string Entry, object Default)
		{
			// Returned unchanged when no entry has the requested name. InitConfig must not be
			// null, because Split would throw; InitMe checks for null before calling.
			object ret = Default;
			string[] lsConfigLine;

			// Names are compared case-sensitively. The first well-formed entry with a matching
			// name decides the result. Example: "Sort|False;BrowseFlat|x" with Entry "Sort" and
			// Default true yields false.
			foreach(string lsConfig in InitConfig.Split(gsTrennValue.ToCharArray()))
			{
				lsConfigLine = lsConfig.Split(gsTrennName.ToCharArray());
				// Entries without exactly one name separator, such as "Sort" or "Filter|a|b", are
				// skipped, and the search goes on to later entries.
				if (2 == lsConfigLine.Length && lsConfigLine[0] == Entry)
				{
					// The type of Default selects the parsing, and callers cast the result to that
					// same type. ToLower accepts the "True"/"False" that bool.ToString writes.
					if (Default is bool)
					{
						if (lsConfigLine[1].ToLower() == "true")
						{
							ret = true;
							break;
						}
						else if (lsConfigLine[1].ToLower() == "false")
						{
							ret = false;
							break;
						}
						else
						{
							// Werte falsch
							break;
						}
					}
					else
					{
						// ret als String
						ret = lsConfigLine[1];
						// The first match wins even when its value is empty: "Filter|" returns "",
						// not the default.
						break;
					}
				}
			}
			return ret;
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Initialisiert alle Steuerelement des Dialogfeldes
		/// </summary>
		/// <param name="frm">der Dialog</param>
		/// <param name="InitConfig">Initialisierungswerte</param>
		private static void InitMe(FItemBrowserConfiguration frm, string InitConfig)
		{
			MelveLor.Development.CText.LoadTexts(System.Reflection.Assembly.GetExecutingAssembly(), "MelveLor.Opc.Brw." + mcsResourceName, frm);
			MelveLor.Development.CText.LoadTexts(frm);

			// The lists must be filled before the GetComboBoxIndex calls below, which search
			// Items. Filter lists get an extra "ALL" at index 0; default lists do not.
			AddComboBoxAccessRights(frm.cboAccessRightFilter, true);
			AddComboBoxDataTypes(frm.cboDataTypeFilter, true);
			AddComboBoxAccessRights(frm.cboDefaultAccessRight, false);
			AddComboBoxDataTypes(frm.cboDefaultDataType, false);
			// These values equal the Default arguments in the else branch. An empty InitConfig
			// splits into one nameless entry that is skipped, so "" and null give the same dialog
			// state.
			if (null == InitConfig)
			{
				// Defaultwerte
				frm.chkReadAccessPath.Checked = false;
				frm.txtDefaultAccessPath.Text = "";
				frm.chkReadAccessRight.Checked = true;
				// GetComboBoxIndex falls back to index 0 when the name is absent, so an unknown
				// name selects the first list item.
				frm.cboDefaultAccessRight.SelectedIndex = GetComboBoxIndex(frm.cboDefaultAccessRight, "R/W");
				frm.chkReadDataType.Checked = true;
				frm.cboDefaultDataType.SelectedIndex = GetComboBoxIndex(frm.cboDefaultDataType, "VT_I2");
				frm.chkReadFieldSize.Checked = true;
				frm.txtDefaultFieldSize.Text = "0";
				frm.chkShowSystemItems.Checked = true;
				frm.txtSystemString.Text = "__";
				frm.chkLogErrors.Checked = true;
				frm.chkSelectAutomatic.Checked = true;
				frm.chkSort.Checked = true;
				frm.chkBrowseFlat.Checked = false;
				frm.rdbReadPropertiesByRead.Checked = true;
				// Both radios are set explicitly. Setting one to false does not check the other,
				// so when it is false the second must be checked here.
				frm.rdbReadPropertiesByWrite.Checked = ! frm.rdbReadPropertiesByRead.Checked;
				frm.txtTextFilter.Text = "";
				frm.cboAccessRightFilter.SelectedIndex = GetComboBoxIndex(frm.cboAccessRightFilter, "ALL");
				frm.cboDataTypeFilter.SelectedIndex =  GetComboBoxIndex(frm.cboDataTypeFilter, "ALL");

			}
			else
			{
				// Eigenschaften der Browserklasse aus diesem String holen
				frm.chkReadAccessPath.Checked = (bool)ReadPropertyValue(InitConfig, "ReadAccessPath", false);
				frm.txtDefaultAccessPath.Text = (string)ReadPropertyValue(InitConfig, "DefaultAccessPath", "");
				frm.chkReadAccessRight.Checked = (bool)ReadPropertyValue(InitConfig, "ReadAccess", true);
				// An unrecognised stored name selects index 0. That is "R" in this list, because
				// default lists have no "ALL" entry.
				frm.cboDefaultAccessRight.SelectedIndex = GetComboBoxIndex(frm.cboDefaultAccessRight, (string)ReadPropertyValue(InitConfig, "DefaultAccess", "R/W"));
				frm.chkReadDataType.Checked = (bool)ReadPropertyValue(InitConfig, "ReadDataType", true);
				frm.cboDefaultDataType.SelectedIndex = GetComboBoxIndex(frm.cboDefaultDataType, (string)ReadPropertyValue(InitConfig, "DefaultDataType", "VT_I2"));
				frm.chkReadFieldSize.Checked = (bool)ReadPropertyValue(InitConfig, "ReadFieldSize", true);
				// The stored text is shown as read, without a numeric check. GetNumericValue is
				// applied only on write.
				frm.txtDefaultFieldSize.Text = (string)ReadPropertyValue(InitConfig, "DefaultFieldSize", "0");
				frm.chkShowSystemItems.Checked = (bool)ReadPropertyValue(InitConfig, "ReadSystemItems", true);
				frm.txtSystemString.Text = (string)ReadPropertyValue(InitConfig, "DefaultSystemItem", "__");
				frm.chkLogErrors.Checked = (bool)ReadPropertyValue(InitConfig, "LogErrors", true);
				frm.chkSelectAutomatic.Checked = (bool)ReadPropertyValue(InitConfig, "SelectAutomatic", true);
				frm.chkSort.Checked = (bool)ReadPropertyValue(InitConfig, "Sort", true);
				frm.chkBrowseFlat.Checked = (bool)ReadPropertyValue(InitConfig, "BrowseFlat", false);
				// Only the by-read state is stored; the by-write radio is always its complement.
				frm.rdbReadPropertiesByRead.Checked = (bool)ReadPropertyValue(InitConfig, "ReadItemProperties", true);
				frm.rdbReadPropertiesByWrite.Checked = ! frm.rdbReadPropertiesByRead.Checked;
				frm.txtTextFilter.Text = (string)ReadPropertyValue(InitConfig, "Filter", "");
				frm.cboAccessRightFilter.SelectedIndex = GetComboBoxIndex(frm.cboAccessRightFilter, (string)ReadPropertyValue(InitConfig, "AccessFilter", "ALL"));
				frm.cboDataTypeFilter.SelectedIndex = GetComboBoxIndex(frm.cboDataTypeFilter, (string)ReadPropertyValue(InitConfig, "DataTypeFilter", "ALL"));
			}
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Testet ob der String IsNumeric ist, und sonst wird 0 geliefert
		/// </summary>
		/// <param name="value">Eingangswert</param>
		/// <returns>der Eingangswert oder der ungültige Wert</returns>
		private static string GetNumericValue(string value)
		{
			// Used only for DefaultFieldSize in ApplyChanges. Text that CGlobal.IsNumeric rejects
			// is written as "0" rather than as typed.
			if (false == MelveLor.Development.CGlobal.IsNumeric(value))
			{
				return "0";
			}
			return value;
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Stellt in einer ComboBox den richtigen Index ein
		/// </summary>
		/// <param name="cbo">die ComboBox</param>
		/// <param name="value">der neue Index</param>
		private static void SetComboBoxindex(ComboBox cbo, int value)
		{
			// Item-Liste durchlaufen
			for (int i = 0;i < cbo.Items.Count;++i)
			{
				// InternerWert korrekt
				if (((ComboBoxItem)cbo.Items[i]).Value == value)
				{
					// Matches on Value, not Name, and takes the first match. If no item has the
					// value, the current selection is left as it was.
					cbo.SelectedIndex = i;		// passenden Wert selektieren
					break;
				}
			}
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Ermittelt zu einer ComboBox den selektierten Text
		/// </summary>
		/// <param name="cbo">die ComboBox</param>
		/// <returns>den Text</returns>
		private static string GetSelectedComboValue(ComboBox cbo)
		{
			// -1 means nothing is selected. The "" returned then is written as "DefaultAccess|",
			// reads back as "", and GetComboBoxIndex turns that into index 0.
			if (-1 != cbo.SelectedIndex)
			{
				return cbo.Items[cbo.SelectedIndex].ToString();
			}
			return "";
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Ermittelt den Index zu einem bestimmten Namen in einer ComboBox 
		/// </summary>
		/// <param name="cbo">die ComboBox</param>
		/// <param name="name">der Name ie darin</param>
		/// <returns>der Index</returns>
		private static int GetComboBoxIndex(ComboBox cbo, string name)
		{
			// Also the result when nothing matches. Callers fill Items first, because with an
			// empty list 0 is not a valid SelectedIndex.
			int idx = 0;
			// Item-Liste durchlaufen
			for (int i = 0;i < cbo.Items.Count;++i)
			{
				// InternerWert korrekt
				if (((ComboBoxItem)cbo.Items[i]).Name == name)
				{
					idx = i;		// passenden Wert selektieren
					break;
				}
			}
			return idx;
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Einfügen aller möglichen Datentypen in ein ComboBox
		/// </summary>
		/// <param name="cbo">die ComboBox</param>
		/// <param name="filter">Versuche eine Filterliste zu erzeugen, sonst eine DefaultWerteliste</param>
		private static void AddComboBoxDataTypes(ComboBox cbo, bool filter)
		{
			// Clearing first keeps repeated calls from duplicating entries.
			cbo.Items.Clear();
			if (filter)
			{
				// Present only in filter lists, where it shifts every later entry down by one
				// index. This is why the configuration stores names instead of indexes.
				cbo.Items.Add(new ComboBoxItem("ALL", 0));
			}
			// The codes come from CDataAccess.GetDataType. Within this form they are read only by
			// SetComboBoxindex; stored strings hold the names.
			cbo.Items.Add(new ComboBoxItem("VT_BOOL", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_BOOL")));
			cbo.Items.Add(new ComboBoxItem("VT_BSTR", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_BSTR")));
			cbo.Items.Add(new ComboBoxItem("VT_DATE", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_DATE")));
			cbo.Items.Add(new ComboBoxItem("VT_I1", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_I1")));
			cbo.Items.Add(new ComboBoxItem("VT_I2",(int) MelveLor.Development.Helper.CDataAccess.GetDataType("VT_I2")));
			cbo.Items.Add(new ComboBoxItem("VT_I4", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_I4")));
			cbo.Items.Add(new ComboBoxItem("VT_R4", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_R4")));
			cbo.Items.Add(new ComboBoxItem("VT_R8", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_R8")));
			cbo.Items.Add(new ComboBoxItem("VT_UI1", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_UI1")));
			cbo.Items.Add(new ComboBoxItem("VT_UI2", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_UI2")));
			cbo.Items.Add(new ComboBoxItem("VT_UI4", (int)MelveLor.Development.Helper.CDataAccess.GetDataType("VT_UI4")));
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Einfügen aller möglichen Zugriffsrechte in ein ComboBox
		/// </summary>
		/// <param name="cbo">die ComboBox</param>
		/// <param name="filter">Versuche eine Filterliste zu erzeugen, sonst eine DefaultWerteliste</param>
		private static void AddComboBoxAccessRights(ComboBox cbo, bool filter)
		{
			cbo.Items.Clear();
			if (filter)
			{
				// Same filter rule as the data-type list: "ALL" with code 0 first, then R, W, R/W.
				cbo.Items.Add(new ComboBoxItem("ALL", 0));
			}
			cbo.Items.Add(new ComboBoxItem("R", (int)MelveLor.Development.Helper.CDataAccess.GetAccessRight("R")));
			cbo.Items.Add(new ComboBoxItem("W", (int)MelveLor.Development.Helper.CDataAccess.GetAccessRight("W")));
			cbo.Items.Add(new ComboBoxItem("R/W", (int)MelveLor.Development.Helper.CDataAccess.GetAccessRight("R/W")));
		}
		//---------------------------------------------------------------------------------------------------
		/// <summary>
		/// Übernahme der Werte im Dialogfeld in einen String als Ergebnis
		/// </summary>
		/// <param name="frm">der Dialog</param>
		/// <returns>die gänderte Initialisierungszeichenkette</returns>
		private static string ApplyChanges(FItemBrowserConfiguration frm)
		{
			string ret = null;

			// Entry order does not matter on reading, since ReadPropertyValue searches by name.
			// Output starts like "ReadAccessPath|False;DefaultAccessPath|…".
			ret = "ReadAccessPath" + gsTrennName + frm.chkReadAccessPath.Checked.ToString();
			// Hidden controls are still written, so a default path entered earlier survives while
			// "Lese AccessPath" is checked.
			ret += gsTrennValue + "DefaultAccessPath" + gsTrennName + frm.txtDefaultAccessPath.Text;
			ret += gsTrennValue + "ReadFieldSize" + gsTrennName + frm.chkReadFieldSize.Checked.ToString();
			// GetNumericValue keeps this entry numeric even if non-digit text reached the box some
			// way other than typing.
			ret += gsTrennValue + "DefaultFieldSize" + gsTrennName + GetNumericValue(frm.txtDefaultFieldSize.Text);
			ret += gsTrennValue + "ReadAccess" + gsTrennName + frm.chkReadAccessRight.Checked.ToString();
			// Writes the item name, such as "R/W", or "" when nothing is selected.
			ret += gsTrennValue + "DefaultAccess" + gsTrennName + GetSelectedComboValue(frm.cboDefaultAccessRight);
			ret += gsTrennValue + "ReadDataType" + gsTrennName + frm.chkReadDataType.Checked.ToString();
			ret += gsTrennValue + "DefaultDataType" + gsTrennName + GetSelectedComboValue(frm.cboDefaultDataType);
			ret += gsTrennValue + "ReadSystemItems" + gsTrennName + frm.chkShowSystemItems.Checked.ToString();
			ret += gsTrennValue + "DefaultSystemItem" + gsTrennName + frm.txtSystemString.Text;
			ret += gsTrennValue + "LogErrors" + gsTrennName + frm.chkLogErrors.Checked.ToString();
			ret += gsTrennValue + "Sort" + gsTrennName + frm.chkSort.Checked.ToString();
			ret += gsTrennValue + "BrowseFlat" + gsTrennName + frm.chkBrowseFlat.Checked.ToString();
			// Only the by-read radio is stored; InitMe restores the by-write radio as its
			// complement.
			ret += gsTrennValue + "ReadItemProperties" + gsTrennName + frm.rdbReadPropertiesByRead.Checked.ToString();
			ret += gsTrennValue + "SelectAutomatic" + gsTrennName + frm.chkSelectAutomatic.Checked.ToString();
			// Free text written raw, so the separator behaviour described for gsTrennValue applies
			// to it.
			ret += gsTrennValue + "Filter" + gsTrennName + frm.txtTextFilter.Text;
			ret += gsTrennValue + "AccessFilter" + gsTrennName + GetSelectedComboValue(frm.cboAccessRightFilter);
			ret += gsTrennValue + "DataTypeFilter" + gsTrennName + GetSelectedComboValue(frm.cboDataTypeFilter);
			
			return ret;
		}
		#endregion

		#region Events
		//-----------------------------------------------------------------------------------------------
		private void txtDeafultFieldSize_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Accepts backspace (character code 8) and the ASCII digits 0–9. Any other typed
			// character, including "-" and ".", is rejected.
			bool bValid = false;
			if (e.KeyChar == (char)8) bValid = true;
			else if (e.KeyChar == '0') bValid = true;
			else if (e.KeyChar == '1') bValid = true;
			else if (e.KeyChar == '2') bValid = true;
			else if (e.KeyChar == '3') bValid = true;
			else if (e.KeyChar == '4') bValid = true;
			else if (e.KeyChar == '5') bValid = true;
			else if (e.KeyChar == '6') bValid = true;
			else if (e.KeyChar == '7') bValid = true;
			else if (e.KeyChar == '8') bValid = true;
			else if (e.KeyChar == '9') bValid = true;
			// Handled = true makes the TextBox drop the character.
			e.Handled = ! bValid;
		}
		//-----------------------------------------------------------------------------------------------
		private void chkShowSystemItems_CheckedChanged(object sender, System.EventArgs e)
		{
			// Hides the marker text while system items are shown. The text is still saved by
			// ApplyChanges.
			this.txtSystemString.Visible = ! this.chkShowSystemItems.Checked;
			this.lblSystemString.Visible = ! this.chkShowSystemItems.Checked;
		}
		//-----------------------------------------------------------------------------------------------
		private void chkAccessPath_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checked means the access path is read from the server, so the default entry is
			// hidden; its text is still saved.
			txtDefaultAccessPath.Visible = ! this.chkReadAccessPath.Checked;
			lblDefaultAccessPath.Visible = ! this.chkReadAccessPath.Checked;
		}
		//-----------------------------------------------------------------------------------------------
		private void chkFieldSize_CheckedChanged(object sender, System.EventArgs e)
		{
			// While hidden, the field size text is still saved through GetNumericValue.
			txtDefaultFieldSize.Visible = ! this.chkReadFieldSize.Checked;
			lblDefaultFieldSize.Visible = ! this.chkReadFieldSize.Checked;
		}
		//-----------------------------------------------------------------------------------------------
		private void chkAccessRight_CheckedChanged(object sender, System.EventArgs e)
		{
			// The hidden combo keeps its selection, which ApplyChanges still writes as
			// DefaultAccess.
			cboDefaultAccessRight.Visible = ! this.chkReadAccessRight.Checked;
			lblDefaultAccessRight.Visible = ! this.chkReadAccessRight.Checked;
		}
		//-----------------------------------------------------------------------------------------------
		private void chkDataType_CheckedChanged(object sender, System.EventArgs e)
		{
			// The hidden combo keeps its selection, which ApplyChanges still writes as
			// DefaultDataType.
			cboDefaultDataType.Visible = ! this.chkReadDataType.Checked;
			lblDefaultDataType.Visible = ! this.chkReadDataType.Checked;
		}
		#endregion Events

		#region override
		//-----------------------------------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// disposing is true only on an explicit Dispose call, as in ShowConfiguration;
			// finalizer calls skip the managed components container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// Creates the three tab pages and the OK, Cancel and Help buttons, and wires the KeyPress
		/// and CheckedChanged handlers used above. OK and Cancel carry DialogResult values, so
		/// clicking either closes the modal dialog and decides whether ShowConfiguration calls
		/// ApplyChanges.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabCommon = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkLogErrors = new System.Windows.Forms.CheckBox();
			this.rdbReadPropertiesByWrite = new System.Windows.Forms.RadioButton();
			this.rdbReadPropertiesByRead = new System.Windows.Forms.RadioButton();
			this.txtSystemString = new System.Windows.Forms.TextBox();
			this.lblSystemString = new System.Windows.Forms.Label();
			this.chkShowSystemItems = new System.Windows.Forms.CheckBox();
			this.chkBrowseFlat = new System.Windows.Forms.CheckBox();
			this.chkSort = new System.Windows.Forms.CheckBox();
			this.chkSelectAutomatic = new System.Windows.Forms.CheckBox();
			this.tabOpcSpecific = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.cboDefaultDataType = new System.Windows.Forms.ComboBox();
			this.lblDefaultDataType = new System.Windows.Forms.Label();
			this.chkReadDataType = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cboDefaultAccessRight = new System.Windows.Forms.ComboBox();
			this.lblDefaultAccessRight = new System.Windows.Forms.Label();
			this.chkReadAccessRight = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lblDefaultFieldSize = new System.Windows.Forms.Label();
			this.chkReadFieldSize = new System.Windows.Forms.CheckBox();
			this.txtDefaultFieldSize = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblDefaultAccessPath = new System.Windows.Forms.Label();
			this.chkReadAccessPath = new System.Windows.Forms.CheckBox();
			this.txtDefaultAccessPath = new System.Windows.Forms.TextBox();
			this.tabOPCFilter = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.lblDataTypeFilter = new System.Windows.Forms.Label();
			this.cboDataTypeFilter = new System.Windows.Forms.ComboBox();
			this.txtTextFilter = new System.Windows.Forms.TextBox();
			this.lblTextFilter = new System.Windows.Forms.Label();
			this.lblAccessRightFilter = new System.Windows.Forms.Label();
			this.cboAccessRightFilter = new System.Windows.Forms.ComboBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabCommon.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabOpcSpecific.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabOPCFilter.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabCommon);
			this.tabControl1.Controls.Add(this.tabOpcSpecific);
			this.tabControl1.Controls.Add(this.tabOPCFilter);
			this.tabControl1.Location = new System.Drawing.Point(6, 4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(431, 247);
			this.tabControl1.TabIndex = 0;
			// 
			// tabCommon
			// 
			this.tabCommon.Controls.Add(this.groupBox1);
			this.tabCommon.Location = new System.Drawing.Point(4, 22);
			this.tabCommon.Name = "tabCommon";
			this.tabCommon.Padding = new System.Windows.Forms.Padding(3);
			this.tabCommon.Size = new System.Drawing.Size(423, 221);
			this.tabCommon.TabIndex = 0;
			this.tabCommon.Text = "_Allgemein";
			this.tabCommon.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkLogErrors);
			this.groupBox1.Controls.Add(this.rdbReadPropertiesByWrite);
			this.groupBox1.Controls.Add(this.rdbReadPropertiesByRead);
			this.groupBox1.Controls.Add(this.txtSystemString);
			this.groupBox1.Controls.Add(this.lblSystemString);
			this.groupBox1.Controls.Add(this.chkShowSystemItems);
			this.groupBox1.Controls.Add(this.chkBrowseFlat);
			this.groupBox1.Controls.Add(this.chkSort);
			this.groupBox1.Controls.Add(this.chkSelectAutomatic);
			this.groupBox1.Location = new System.Drawing.Point(7, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(410, 202);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// chkLogErrors
			// 
			this.chkLogErrors.AutoSize = true;
			this.chkLogErrors.Location = new System.Drawing.Point(6, 110);
			this.chkLogErrors.Name = "chkLogErrors";
			this.chkLogErrors.Size = new System.Drawing.Size(185, 17);
			this.chkLogErrors.TabIndex = 8;
			this.chkLogErrors.Text = "_Fehler in die Log-Datei eintragen";
			this.chkLogErrors.UseVisualStyleBackColor = true;
			this.chkLogErrors.Visible = false;
			// 
			// rdbReadPropertiesByWrite
			// 
			this.rdbReadPropertiesByWrite.AutoSize = true;
			this.rdbReadPropertiesByWrite.Location = new System.Drawing.Point(6, 174);
			this.rdbReadPropertiesByWrite.Name = "rdbReadPropertiesByWrite";
			this.rdbReadPropertiesByWrite.Size = new System.Drawing.Size(324, 17);
			this.rdbReadPropertiesByWrite.TabIndex = 7;
			this.rdbReadPropertiesByWrite.TabStop = true;
			this.rdbReadPropertiesByWrite.Text = "_Die Variablen Eigenschaften während des übernehmens lesen";
			this.rdbReadPropertiesByWrite.UseVisualStyleBackColor = true;
			// 
			// rdbReadPropertiesByRead
			// 
			this.rdbReadPropertiesByRead.AutoSize = true;
			this.rdbReadPropertiesByRead.Checked = true;
			this.rdbReadPropertiesByRead.Location = new System.Drawing.Point(6, 154);
			this.rdbReadPropertiesByRead.Name = "rdbReadPropertiesByRead";
			this.rdbReadPropertiesByRead.Size = new System.Drawing.Size(305, 17);
			this.rdbReadPropertiesByRead.TabIndex = 6;
			this.rdbReadPropertiesByRead.TabStop = true;
			this.rdbReadPropertiesByRead.Text = "_Die Variablen Eigenschaften während des browsens lesen";
			this.rdbReadPropertiesByRead.UseVisualStyleBackColor = true;
			// 
			// txtSystemString
			// 
			this.txtSystemString.Location = new System.Drawing.Point(348, 86);
			this.txtSystemString.Name = "txtSystemString";
			this.txtSystemString.Size = new System.Drawing.Size(42, 20);
			this.txtSystemString.TabIndex = 5;
			this.txtSystemString.Visible = false;
			// 
			// lblSystemString
			// 
			this.lblSystemString.AutoSize = true;
			this.lblSystemString.Location = new System.Drawing.Point(230, 89);
			this.lblSystemString.Name = "lblSystemString";
			this.lblSystemString.Size = new System.Drawing.Size(112, 13);
			this.lblSystemString.TabIndex = 4;
			this.lblSystemString.Text = "_Systemitem Kennung";
			this.lblSystemString.Visible = false;
			// 
			// chkShowSystemItems
			// 
			this.chkShowSystemItems.AutoSize = true;
			this.chkShowSystemItems.Location = new System.Drawing.Point(6, 88);
			this.chkShowSystemItems.Name = "chkShowSystemItems";
			this.chkShowSystemItems.Size = new System.Drawing.Size(136, 17);
			this.chkShowSystemItems.TabIndex = 3;
			this.chkShowSystemItems.Text = "_Systemitems anzeigen";
			this.chkShowSystemItems.UseVisualStyleBackColor = true;
			this.chkShowSystemItems.Visible = false;
			this.chkShowSystemItems.CheckedChanged += new System.EventHandler(this.chkShowSystemItems_CheckedChanged);
			// 
			// chkBrowseFlat
			// 
			this.chkBrowseFlat.AutoSize = true;
			this.chkBrowseFlat.Location = new System.Drawing.Point(6, 65);
			this.chkBrowseFlat.Name = "chkBrowseFlat";
			this.chkBrowseFlat.Size = new System.Drawing.Size(101, 17);
			this.chkBrowseFlat.TabIndex = 2;
			this.chkBrowseFlat.Text = "_Flach browsen";
			this.chkBrowseFlat.UseVisualStyleBackColor = true;
			// 
			// chkSort
			// 
			this.chkSort.AutoSize = true;
			this.chkSort.Location = new System.Drawing.Point(6, 42);
			this.chkSort.Name = "chkSort";
			this.chkSort.Size = new System.Drawing.Size(74, 17);
			this.chkSort.TabIndex = 1;
			this.chkSort.Text = "_Sortieren";
			this.chkSort.UseVisualStyleBackColor = true;
			// 
			// chkSelectAutomatic
			// 
			this.chkSelectAutomatic.AutoSize = true;
			this.chkSelectAutomatic.Location = new System.Drawing.Point(6, 19);
			this.chkSelectAutomatic.Name = "chkSelectAutomatic";
			this.chkSelectAutomatic.Size = new System.Drawing.Size(144, 17);
			this.chkSelectAutomatic.TabIndex = 0;
			this.chkSelectAutomatic.Text = "_Automatisch selektieren";
			this.chkSelectAutomatic.UseVisualStyleBackColor = true;
			// 
			// tabOpcSpecific
			// 
			this.tabOpcSpecific.Controls.Add(this.groupBox5);
			this.tabOpcSpecific.Controls.Add(this.groupBox4);
			this.tabOpcSpecific.Controls.Add(this.groupBox3);
			this.tabOpcSpecific.Controls.Add(this.groupBox2);
			this.tabOpcSpecific.Location = new System.Drawing.Point(4, 22);
			this.tabOpcSpecific.Name = "tabOpcSpecific";
			this.tabOpcSpecific.Padding = new System.Windows.Forms.Padding(3);
			this.tabOpcSpecific.Size = new System.Drawing.Size(423, 221);
			this.tabOpcSpecific.TabIndex = 1;
			this.tabOpcSpecific.Text = "_OPC-Spezifisch";
			this.tabOpcSpecific.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.cboDefaultDataType);
			this.groupBox5.Controls.Add(this.lblDefaultDataType);
			this.groupBox5.Controls.Add(this.chkReadDataType);
			this.groupBox5.Location = new System.Drawing.Point(6, 168);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(410, 40);
			this.groupBox5.TabIndex = 3;
			this.groupBox5.TabStop = false;
			// 
			// cboDefaultDataType
			// 
			this.cboDefaultDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDefaultDataType.FormattingEnabled = true;
			this.cboDefaultDataType.Location = new System.Drawing.Point(208, 13);
			this.cboDefaultDataType.Name = "cboDefaultDataType";
			this.cboDefaultDataType.Size = new System.Drawing.Size(195, 21);
			this.cboDefaultDataType.TabIndex = 4;
			// 
			// lblDefaultDataType
			// 
			this.lblDefaultDataType.AutoSize = true;
			this.lblDefaultDataType.Location = new System.Drawing.Point(158, 16);
			this.lblDefaultDataType.Name = "lblDefaultDataType";
			this.lblDefaultDataType.Size = new System.Drawing.Size(47, 13);
			this.lblDefaultDataType.TabIndex = 2;
			this.lblDefaultDataType.Text = "_Default";
			this.lblDefaultDataType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkReadDataType
			// 
			this.chkReadDataType.AutoSize = true;
			this.chkReadDataType.Location = new System.Drawing.Point(6, 15);
			this.chkReadDataType.Name = "chkReadDataType";
			this.chkReadDataType.Size = new System.Drawing.Size(101, 17);
			this.chkReadDataType.TabIndex = 1;
			this.chkReadDataType.Text = "_Lese Datatype";
			this.chkReadDataType.UseVisualStyleBackColor = true;
			this.chkReadDataType.CheckedChanged += new System.EventHandler(this.chkDataType_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cboDefaultAccessRight);
			this.groupBox4.Controls.Add(this.lblDefaultAccessRight);
			this.groupBox4.Controls.Add(this.chkReadAccessRight);
			this.groupBox4.Location = new System.Drawing.Point(6, 115);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(410, 40);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.TabStop = false;
			// 
			// cboDefaultAccessRight
			// 
			this.cboDefaultAccessRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDefaultAccessRight.FormattingEnabled = true;
			this.cboDefaultAccessRight.Location = new System.Drawing.Point(208, 13);
			this.cboDefaultAccessRight.Name = "cboDefaultAccessRight";
			this.cboDefaultAccessRight.Size = new System.Drawing.Size(195, 21);
			this.cboDefaultAccessRight.TabIndex = 3;
			// 
			// lblDefaultAccessRight
			// 
			this.lblDefaultAccessRight.AutoSize = true;
			this.lblDefaultAccessRight.Location = new System.Drawing.Point(158, 16);
			this.lblDefaultAccessRight.Name = "lblDefaultAccessRight";
			this.lblDefaultAccessRight.Size = new System.Drawing.Size(47, 13);
			this.lblDefaultAccessRight.TabIndex = 2;
			this.lblDefaultAccessRight.Text = "_Default";
			this.lblDefaultAccessRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkReadAccessRight
			// 
			this.chkReadAccessRight.AutoSize = true;
			this.chkReadAccessRight.Location = new System.Drawing.Point(6, 15);
			this.chkReadAccessRight.Name = "chkReadAccessRight";
			this.chkReadAccessRight.Size = new System.Drawing.Size(126, 17);
			this.chkReadAccessRight.TabIndex = 1;
			this.chkReadAccessRight.Text = "_Lese Access Rights";
			this.chkReadAccessRight.UseVisualStyleBackColor = true;
			this.chkReadAccessRight.CheckedChanged += new System.EventHandler(this.chkAccessRight_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lblDefaultFieldSize);
			this.groupBox3.Controls.Add(this.chkReadFieldSize);
			this.groupBox3.Controls.Add(this.txtDefaultFieldSize);
			this.groupBox3.Location = new System.Drawing.Point(6, 61);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(410, 40);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			// 
			// lblDefaultFieldSize
			// 
			this.lblDefaultFieldSize.AutoSize = true;
			this.lblDefaultFieldSize.Location = new System.Drawing.Point(158, 16);
			this.lblDefaultFieldSize.Name = "lblDefaultFieldSize";
			this.lblDefaultFieldSize.Size = new System.Drawing.Size(47, 13);
			this.lblDefaultFieldSize.TabIndex = 2;
			this.lblDefaultFieldSize.Text = "_Default";
			this.lblDefaultFieldSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkReadFieldSize
			// 
			this.chkReadFieldSize.AutoSize = true;
			this.chkReadFieldSize.Location = new System.Drawing.Point(6, 15);
			this.chkReadFieldSize.Name = "chkReadFieldSize";
			this.chkReadFieldSize.Size = new System.Drawing.Size(96, 17);
			this.chkReadFieldSize.TabIndex = 1;
			this.chkReadFieldSize.Text = "_Lese Fiedsize";
			this.chkReadFieldSize.UseVisualStyleBackColor = true;
			this.chkReadFieldSize.CheckedChanged += new System.EventHandler(this.chkFieldSize_CheckedChanged);
			// 
			// txtDefaultFieldSize
			// 
			this.txtDefaultFieldSize.Location = new System.Drawing.Point(208, 13);
			this.txtDefaultFieldSize.Name = "txtDefaultFieldSize";
			this.txtDefaultFieldSize.Size = new System.Drawing.Size(195, 20);
			this.txtDefaultFieldSize.TabIndex = 0;
			this.txtDefaultFieldSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDeafultFieldSize_KeyPress);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblDefaultAccessPath);
			this.groupBox2.Controls.Add(this.chkReadAccessPath);
			this.groupBox2.Controls.Add(this.txtDefaultAccessPath);
			this.groupBox2.Location = new System.Drawing.Point(6, 7);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(410, 40);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// lblDefaultAccessPath
			// 
			this.lblDefaultAccessPath.AutoSize = true;
			this.lblDefaultAccessPath.Location = new System.Drawing.Point(158, 16);
			this.lblDefaultAccessPath.Name = "lblDefaultAccessPath";
			this.lblDefaultAccessPath.Size = new System.Drawing.Size(47, 13);
			this.lblDefaultAccessPath.TabIndex = 2;
			this.lblDefaultAccessPath.Text = "_Default";
			this.lblDefaultAccessPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkReadAccessPath
			// 
			this.chkReadAccessPath.AutoSize = true;
			this.chkReadAccessPath.Location = new System.Drawing.Point(6, 15);
			this.chkReadAccessPath.Name = "chkReadAccessPath";
			this.chkReadAccessPath.Size = new System.Drawing.Size(115, 17);
			this.chkReadAccessPath.TabIndex = 1;
			this.chkReadAccessPath.Text = "_Lese AccessPath";
			this.chkReadAccessPath.UseVisualStyleBackColor = true;
			this.chkReadAccessPath.CheckedChanged += new System.EventHandler(this.chkAccessPath_CheckedChanged);
			// 
			// txtDefaultAccessPath
			// 
			this.txtDefaultAccessPath.Location = new System.Drawing.Point(208, 13);
			this.txtDefaultAccessPath.Name = "txtDefaultAccessPath";
			this.txtDefaultAccessPath.Size = new System.Drawing.Size(195, 20);
			this.txtDefaultAccessPath.TabIndex = 0;
			// 
			// tabOPCFilter
			// 
			this.tabOPCFilter.Controls.Add(this.groupBox6);
			this.tabOPCFilter.Location = new System.Drawing.Point(4, 22);
			this.tabOPCFilter.Name = "tabOPCFilter";
			this.tabOPCFilter.Padding = new System.Windows.Forms.Padding(3);
			this.tabOPCFilter.Size = new System.Drawing.Size(423, 221);
			this.tabOPCFilter.TabIndex = 2;
			this.tabOPCFilter.Text = "_OPC-Filter";
			this.tabOPCFilter.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.lblDataTypeFilter);
			this.groupBox6.Controls.Add(this.cboDataTypeFilter);
			this.groupBox6.Controls.Add(this.txtTextFilter);
			this.groupBox6.Controls.Add(this.lblTextFilter);
			this.groupBox6.Controls.Add(this.lblAccessRightFilter);
			this.groupBox6.Controls.Add(this.cboAccessRightFilter);
			this.groupBox6.Location = new System.Drawing.Point(7, 7);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(410, 202);
			this.groupBox6.TabIndex = 0;
			this.groupBox6.TabStop = false;
			// 
			// lblDataTypeFilter
			// 
			this.lblDataTypeFilter.Location = new System.Drawing.Point(44, 106);
			this.lblDataTypeFilter.Name = "lblDataTypeFilter";
			this.lblDataTypeFilter.Size = new System.Drawing.Size(125, 13);
			this.lblDataTypeFilter.TabIndex = 8;
			this.lblDataTypeFilter.Text = "_Datatypefilter";
			this.lblDataTypeFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboDataTypeFilter
			// 
			this.cboDataTypeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDataTypeFilter.FormattingEnabled = true;
			this.cboDataTypeFilter.Location = new System.Drawing.Point(171, 103);
			this.cboDataTypeFilter.Name = "cboDataTypeFilter";
			this.cboDataTypeFilter.Size = new System.Drawing.Size(195, 21);
			this.cboDataTypeFilter.TabIndex = 10;
			// 
			// txtTextFilter
			// 
			this.txtTextFilter.Location = new System.Drawing.Point(171, 46);
			this.txtTextFilter.Name = "txtTextFilter";
			this.txtTextFilter.Size = new System.Drawing.Size(195, 20);
			this.txtTextFilter.TabIndex = 5;
			// 
			// lblTextFilter
			// 
			this.lblTextFilter.Location = new System.Drawing.Point(44, 49);
			this.lblTextFilter.Name = "lblTextFilter";
			this.lblTextFilter.Size = new System.Drawing.Size(125, 13);
			this.lblTextFilter.TabIndex = 7;
			this.lblTextFilter.Text = "_Textfilter";
			this.lblTextFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAccessRightFilter
			// 
			this.lblAccessRightFilter.Location = new System.Drawing.Point(44, 77);
			this.lblAccessRightFilter.Name = "lblAccessRightFilter";
			this.lblAccessRightFilter.Size = new System.Drawing.Size(125, 13);
			this.lblAccessRightFilter.TabIndex = 6;
			this.lblAccessRightFilter.Text = "_Accessrightfilter";
			this.lblAccessRightFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboAccessRightFilter
			// 
			this.cboAccessRightFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAccessRightFilter.FormattingEnabled = true;
			this.cboAccessRightFilter.Location = new System.Drawing.Point(171, 74);
			this.cboAccessRightFilter.Name = "cboAccessRightFilter";
			this.cboAccessRightFilter.Size = new System.Drawing.Size(195, 21);
			this.cboAccessRightFilter.TabIndex = 9;
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(338, 253);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(89, 25);
			this.btnHelp.TabIndex = 28;
			this.btnHelp.Text = "_Hilfe";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(243, 253);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(89, 25);
			this.btnCancel.TabIndex = 27;
			this.btnCancel.Text = "_Cancel";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(148, 253);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(89, 25);
			this.btnOk.TabIndex = 26;
			this.btnOk.Text = "_OK";
			// 
			// FItemBrowserConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(441, 283);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FItemBrowserConfiguration";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "_Browser Eigenschaften";
			this.tabControl1.ResumeLayout(false);
			this.tabCommon.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabOpcSpecific.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabOPCFilter.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
