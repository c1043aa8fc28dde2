/*
 * Edits a SecuritySystemConfigurationNode through a property page: a main combo picks how users
 * are administered (standard, Windows, management service or LDAP), and each choice has its own
 * panel of fields. Setting DataSource unhooks the change handlers, fills every combo, copies the
 * node's values into the controls, sets visibility and enabled state, and only then hooks the
 * handlers again. From then on, each user edit is written straight into the node, and combo
 * changes recompute which panel shows. SaveData, also run when focus leaves the page, calls
 * ApplyChanges on the node. The main choice plus one sub-option together encode the node's single
 * AdminSystem value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
	/// <summary>
	/// Property page shown through the IPropertyDialog members; all editing state lives in _config,
	/// and the controls only mirror it.
	/// </summary>
	public class Extended : global::MelveLor.Development.PropertyDialogBase, global::MelveLor.Development.IPropertyDialog
	{
		/// <summary>
		/// The node being edited, shared by every handler. It stays null until DataSource receives
		/// a SecuritySystemConfigurationNode, and the handlers that dereference it are attached
		/// only after it is non-null.
		/// </summary>
		private SecuritySystemConfigurationNode _config = null;

		/// <summary>
		/// Values of the main combo, in the same order as SystemAdministrationEnumerationValues.
		/// DataSource, ControlEnabledState and ComboBoxChanged all switch on them, so they must
		/// stay in step.
		/// </summary>
		private const int VW_ADMIN_STANDARD = 1;
		private const int VW_ADMIN_WINDOWS = 2;
		private const int VW_ADMIN_MGMTSERVICE = 3;
		private const int VW_ADMIN_LDAP = 4;

		/// <summary>
		/// Sub-option values: 0 to 2 for the RaldeRen combo, and again 0 to 2 for the Windows
		/// combo. The two sets share numbers, so a value only has meaning together with the combo
		/// it was read from. They equal the ordinals of the two private enums below.
		/// </summary>
		private const int VW_LOCAL = 0;
		private const int VW_CROSS_PROJECT_CLIENT = 1;
		private const int VW_CROSS_PROJECT_SERVER = 2;
		private const int VW_DOMAIN = 1;
		private const int VW_DOMAIN_AND_LOCAL = 2;

		#region CONSTRUKTOR/DESTRUKTOR

		public Extended()
		{
			// InitializeComponent must run before the height line, because that line reads panel
			// positions. With the designer values, Top 51 plus height 220 gives 271, which is
			// above 200, so the page becomes 271 high.
			InitializeComponent();

			// The height is computed here and overrides the designer size of 667: the top of
			// panelRaldeRen plus the height of panelLDAP, but at least 200.
			this.Height = Math.Max(200, panelRaldeRen.Top + panelLDAP.Height);

			CreateEvents();
		}

		/// <summary>
		/// Unhooks the change handlers when disposing is true; nothing else is released here.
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
		#endregion

		internal void SetControlsDisabled(string[] disableControls)
		{
			foreach (string item in disableControls)
			{
				if (item == "Domain")
				{
				}
				else if (item == "Local")
				{
				}
				else
				{
					if (item == "CheckDomain")
					{
					}
				}
			}
		}

		internal void SetControlsInvisible(string[] disableControls)
		{
			foreach (string item in disableControls)
			{
				if (item == "Domain")
				{
				}
				else if (item == "Local")
				{
				}
				else
				{
					if (item == "CheckDomain")
					{
					}
				}
			}
		}

		#region IPropertyDialog-Member

		/// <summary>
		/// Page title, read from the resource key "grpExtended".
		/// </summary>
		public string Caption
		{
			get
			{
				return GetMyText("grpExtended");
			}
		}

		/// <summary>
		/// Write-only entry point that loads a node into the page; the order of the steps below
		/// matters.
		/// </summary>
		public object DataSource
		{
			set
			{
				// The as-cast yields null for any other type, and then the page stays unhooked
				// with its controls untouched.
				_config = value as SecuritySystemConfigurationNode;
				// Handlers are removed first so that the programmatic SelectedIndex and Value
				// assignments below do not fire and write half-loaded values back into the node.
				DeleteGridRefreshEvents();

				if (_config != null)
				{
					// InitMe must fill the combos before any selection is made, because
					// GetComboBoxValue looks up the items that were just filled.
					InitMe();
					// The node keeps one AdminSystem value, while the page splits it into a main
					// choice (cboSystemAdministration) and a sub-option (cboRaldeRenOptions or
					// cboWindowsOptions). For example, CrossProjectClient selects
					// VW_ADMIN_STANDARD plus sub-option 1.
					switch (_config.System)
					{
						case AdminSystem.Local:
						case AdminSystem.CrossProjectClient:
						case AdminSystem.CrossProjectServer:
							{
								cboSystemAdministration.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration, VW_ADMIN_STANDARD);
								if (_config.System == AdminSystem.Local)
								{
									cboRaldeRenOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions, VW_LOCAL);
								}
								else if (_config.System == AdminSystem.CrossProjectClient)
								{
									cboRaldeRenOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, VW_CROSS_PROJECT_CLIENT);
								}
								else if (_config.System == AdminSystem.CrossProjectServer)
								{
									cboRaldeRenOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, VW_CROSS_PROJECT_SERVER);
								}
								break;
							}
						case AdminSystem.DomainUserAdminstration:
						case AdminSystem.WindowsLocal:
						case AdminSystem.DomainAndWindowsLocal:
							{
								cboSystemAdministration.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration, VW_ADMIN_WINDOWS);
								if (_config.System == AdminSystem.WindowsLocal)
								{
									cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, VW_LOCAL);
								}
								else if (_config.System == AdminSystem.DomainUserAdminstration)
								{
									cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, VW_DOMAIN);
								}
								else if (_config.System == AdminSystem.DomainAndWindowsLocal)
								{
									cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, VW_DOMAIN_AND_LOCAL);
								}
								break;
							}
						// The management service and LDAP choices have no sub-option, so only the
						// main combo is set.
						case AdminSystem.ManageUsersByUserDefinedService:
							{
								cboSystemAdministration.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration, VW_ADMIN_MGMTSERVICE);

								break;
							}
						case AdminSystem.ManageUsersByLDAP:
							{
								cboSystemAdministration.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration, VW_ADMIN_LDAP);

								break;
							}
					}

					// The enum is cast to int so that it can be matched against the integer values
					// of the items filled by FillDomain.
					cboCheckDomain.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboCheckDomain, (int)_config.DomainUserAdminstrationCheckUser);
					txtComputerName.Value = CGlobal.GetStringValue(_config.RemoteUserServer);
					txtDomainName.Value = CGlobal.GetStringValue(_config.DomainName);

					// The same DomainCheckTime appears in two fields, one on the LDAP standard tab
					// and one on the Windows panel. Editing either one writes the same node
					// property.
					txtDomainCheckTime.Value = _config.DomainCheckTime;
					txtDomainCheckTime2.Value = _config.DomainCheckTime;

					// DomainName is also shown in two places, txtDomainName on the external panel
					// and this LDAP field, and both write back to the one property.
					txt_LDAP_DomainName.Value = CGlobal.GetStringValue(_config.DomainName);
					cbo_LDAP_Encryption.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cbo_LDAP_Encryption, _config.LDAP_Encryption);
					num_LDAP_Port.Value = _config.LDAPPort;
					num_LDAP_ProtocolVersion.Value = _config.LDAPVersion;
					chk_LDAP_DCUseNestedGroups.Checked = _config.LDAP_DCUseNestedGroups;
					cbo_LDAP_Authorization.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cbo_LDAP_Authorization, _config.LDAP_AuthMethod);

					chkLDAPUseExtendedConfig.Checked = _config.LDAPUseExtendedConfig;
					txtLDAPNamingContext.Value = CGlobal.GetStringValue(_config.LDAPNamingContext);
					txtLDAPUserContext.Value = CGlobal.GetStringValue(_config.LDAPUserContext);
					txtLDAPGroupContext.Value = CGlobal.GetStringValue(_config.LDAPGroupContext);
					txtLDAPUserMask.Value = CGlobal.GetStringValue(_config.LDAPUserMask);
					txtLDAPUserFilter.Value = CGlobal.GetStringValue(_config.LDAPUserFilter);

					chkLDAPUseServiceAccount.Checked = _config.LDAPUseServiceAccount;
					txtServiceAccount.Value = CGlobal.GetStringValue(_config.ServiceAccount);
					chkLDAPLogOnWithDN.Checked = _config.LDAPLogOnWithDN;

					txtUserCacheSize.Value = _config.UserCacheSize;
					chkSaveUserCache.Checked = _config.SaveUserCache;

					// This runs only after every value is loaded, because it reads the selected
					// combo values and the node's LDAP flags.
					ControlEnabledState();

					// Handlers are hooked last, so only user edits made after loading reach the
					// node.
					CreateGridRefreshEvents();
				}
			}
		}

		/// <summary>
		/// Edits are already written into _config as they happen; this only commits them through
		/// ApplyChanges, and does nothing when no node has been loaded.
		/// </summary>
		public void SaveData()
		{
			if (_config != null)
			{
				_config.ApplyChanges();
			}
		}
		#endregion

		#region PRIVATE FUNKTIONEN

		/// <summary>
		/// Built once per page instance on first access, so the text lookups happen only then.
		/// </summary>
		private EnumerationValue[] systemAdministrationEnumerationValues = null;

		/// <summary>
		/// Items for the main combo, each pairing a VW_ADMIN value with its resource text.
		/// </summary>
		private EnumerationValue[] SystemAdministrationEnumerationValues
		{
			get
			{
				if (systemAdministrationEnumerationValues == null)
				{
					systemAdministrationEnumerationValues = new[]
					{
						new EnumerationValue(VW_ADMIN_STANDARD, GetMyText("SystemAdministrationEnumerationValues.1")),
						new EnumerationValue(VW_ADMIN_WINDOWS, GetMyText("SystemAdministrationEnumerationValues.2")),
						new EnumerationValue(VW_ADMIN_MGMTSERVICE, GetMyText("SystemAdministrationEnumerationValues.3")),
						new EnumerationValue(VW_ADMIN_LDAP, GetMyText("SystemAdministrationEnumerationValues.4"))
					};
				}
				return systemAdministrationEnumerationValues;
			}
		}

		/// <summary>
		/// Forwards to the base class GetText.
		/// </summary>
		private string GetMyText(string name)
		{
			return GetText(name);
		}

		/// <summary>
		/// The ordinal of each member is the combo value and also part of the text key. For
		/// example, Client gives value 1 and key "RaldeRenUsermanagement.1", matching
		/// VW_CROSS_PROJECT_CLIENT.
		/// </summary>
		private enum RaldeRenUsermanagement
		{
			Local,
			Client,
			Server
		}
		/// <summary>
		/// Ordinals 0, 1 and 2 equal VW_LOCAL, VW_DOMAIN and VW_DOMAIN_AND_LOCAL, and they also
		/// form the "WindowsUsermanagement." text keys.
		/// </summary>
		private enum WindowsUsermanagement { Local, Domain, DomainAndLocal }

		/// <summary>
		/// Items come from the "DCUseAllGroups" entry of the node's Configuration, so _config must
		/// be set before this runs.
		/// </summary>
		private void FillDomain()
		{
			ComboBoxItemInt32.FillComboBoxEnums(cboCheckDomain, _config.Configuration["DCUseAllGroups"].EnumerationValues.ToArray());
		}

		private void FillRaldeRenUserManagement()
		{
			// Clearing first keeps a second DataSource assignment from adding the three items
			// again.
			cboRaldeRenOptions.Items.Clear();
			var enums = new[]
			{
				new EnumerationValue(RaldeRenUsermanagement.Local,GetText("RaldeRenUsermanagement." + RaldeRenUsermanagement.Local.GetHashCode())),
				new EnumerationValue(RaldeRenUsermanagement.Client,GetText("RaldeRenUsermanagement." + RaldeRenUsermanagement.Client.GetHashCode())),
				new EnumerationValue(RaldeRenUsermanagement.Server,GetText("RaldeRenUsermanagement." + RaldeRenUsermanagement.Server.GetHashCode())),
			};

			ComboBoxItemInt32.FillComboBoxEnums(cboRaldeRenOptions, enums);
			// Preselects Local (0); DataSource may override this for the cross-project cases.
			cboRaldeRenOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions, 0);
		}

		private void FillWindowsUserManagement()
		{
			// Cleared for the same reason as the RaldeRen combo: repeated loads must not duplicate
			// items.
			cboWindowsOptions.Items.Clear();
			var enums = new[]
			{
				new EnumerationValue(WindowsUsermanagement.Local,GetText("WindowsUsermanagement." + WindowsUsermanagement.Local.GetHashCode())),
				new EnumerationValue(WindowsUsermanagement.Domain,GetText("WindowsUsermanagement." + WindowsUsermanagement.Domain.GetHashCode())),
				new EnumerationValue(WindowsUsermanagement.DomainAndLocal,GetText("WindowsUsermanagement." + WindowsUsermanagement.DomainAndLocal.GetHashCode())),
			};

			ComboBoxItemInt32.FillComboBoxEnums(cboWindowsOptions, enums);
			// Preselects Local (0); DataSource then selects the node's actual Windows option.
			cboWindowsOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions, 0);
		}

		/// <summary>
		/// Fills the main combo from the cached SystemAdministrationEnumerationValues array.
		/// </summary>
		private void FillSystemAdministrationEnumerationValues()
		{
			ComboBoxItemInt32.FillComboBoxEnums(cboSystemAdministration, SystemAdministrationEnumerationValues);
		}

		/// <summary>
		/// Items come from the node's "LDAPAuthMethod" configuration entry; the selected value is
		/// stored as-is in LDAP_AuthMethod.
		/// </summary>
		private void Fill_LDAP_AuthMethodEnumerationValues()
		{
			ComboBoxItemInt32.FillComboBoxEnums(cbo_LDAP_Authorization, _config.Configuration["LDAPAuthMethod"].EnumerationValues.ToArray());
		}

		/// <summary>
		/// Items come from the node's "LDAPEncryption" configuration entry; ComboBoxChanged maps
		/// its values 0 to 2 to a default port.
		/// </summary>
		private void Fill_LDAP_Encryption()
		{
			ComboBoxItemInt32.FillComboBoxEnums(cbo_LDAP_Encryption, _config.Configuration["LDAPEncryption"].EnumerationValues.ToArray());
		}

		/// <summary>
		/// Fills all six combos. FillDomain and the two LDAP fills read _config, so this runs only
		/// after a non-null node is set.
		/// </summary>
		private void InitMe()
		{
			FillDomain();
			FillRaldeRenUserManagement();
			FillWindowsUserManagement();
			Fill_LDAP_AuthMethodEnumerationValues();

			FillSystemAdministrationEnumerationValues();
			Fill_LDAP_Encryption();
		}

		/// <summary>
		/// First applies the LDAP enable rules from the node's stored values, then decides from the
		/// main combo which panel is visible and which controls on it are enabled.
		/// </summary>
		private void ControlEnabledState()
		{
			CheckLDAPExtended(_config.LDAPUseExtendedConfig);
			CheckLDAPServiceAccount(_config.LDAPUseServiceAccount);
			CheckLDAPCache(_config.UserCacheSize);

			// Every direct child Panel is moved to panelRaldeRen's Top and hidden, so the panels
			// stack in one place and only the one chosen below becomes visible. Controls nested
			// inside panels or tab pages are not touched by this loop.
			foreach (var item in Controls)
			{
				var pn = item as System.Windows.Forms.Panel;
				if (pn != null)
				{
					pn.Top = panelRaldeRen.Top;
					pn.Visible = false;
				}
			}

			// Any value without a case here leaves every panel hidden after the loop above.
			switch (ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration))
			{
				case VW_ADMIN_WINDOWS: // Windows
				{
					panelWindows.Visible = true;
					cboCheckDomain.Enabled = true;
					cboWindowsOptions.Enabled = true;
					cboRaldeRenOptions.Enabled = false;
					txtComputerName.Enabled = false;
					txtDomainName.Enabled = false;
					txtDomainCheckTime2.Enabled = true;
					// Windows sub-option 0 is Local, which has no domain, so the check time and
					// check-domain combo are disabled. Picking Domain (1) leaves both enabled.
					if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == 0)
					{
						txtDomainCheckTime2.Enabled = false;
						cboCheckDomain.Enabled = false;
					}
				}
				break;
				// LDAP only needs its panel shown; the controls inside it are enabled by the three
				// Check methods called above.
				case VW_ADMIN_LDAP: // LDAP
				{
					panelLDAP.Visible = true;
				}
				break;
				case VW_ADMIN_MGMTSERVICE: // extern
				{
					// Only the domain name field is enabled for the management service choice; the
					// RaldeRen and Windows controls are all disabled.
					panelExternal.Visible = true;
					cboCheckDomain.Enabled = false;
					cboWindowsOptions.Enabled = false;
					cboRaldeRenOptions.Enabled = false;
					txtComputerName.Enabled = false;
					cboCheckDomain.Enabled = false;
					txtDomainName.Enabled = true;
				}
				break;
				case VW_ADMIN_STANDARD: // RaldeRen
				{
					panelRaldeRen.Visible = true;
					cboCheckDomain.Enabled = false;
					cboWindowsOptions.Enabled = false;
					cboRaldeRenOptions.Enabled = true;
					txtComputerName.Enabled = false;
					txtDomainName.Enabled = false;
					// Only the client option (1) enables the computer name; Local (0) and server
					// (2) leave it disabled.
					if (ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions) == 1)
					{
						txtComputerName.Enabled = true;
					}
				}
				break;
			}
		}

		/// <summary>
		/// The DN option and the account name are only editable while a service account is in use.
		/// </summary>
		private void CheckLDAPServiceAccount(bool enable)
		{
			chkLDAPLogOnWithDN.Enabled = enable;
			txtServiceAccount.Enabled = enable;
		}

		/// <summary>
		/// The five context, mask and filter fields are only editable while the extended LDAP
		/// configuration is on.
		/// </summary>
		private void CheckLDAPExtended(bool enable)
		{
			txtLDAPNamingContext.Enabled = enable;
			txtLDAPUserContext.Enabled = enable;
			txtLDAPGroupContext.Enabled = enable;
			txtLDAPUserMask.Enabled = enable;
			txtLDAPUserFilter.Enabled = enable;
		}

		private void CheckLDAPCache(int cacheSize)
		{
			// For example, a cache size of 0 disables the persistent option, 10 enables it, and a
			// negative size also disables it.
			chkSaveUserCache.Enabled = (cacheSize > 0);
		}

		/// <summary>
		/// Commits the node through SaveData whenever focus leaves the page, before the base class
		/// raises Leave.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			SaveData();
			base.OnLeave(e);
		}
		#endregion

		#region GRID-EVENTS

		/// <summary>
		/// Each line here has a matching removal in DeleteGridRefreshEvents; a control added to one
		/// list must be added to the other. DataSource always removes before adding, so a handler
		/// is never attached twice.
		/// </summary>
		private void CreateGridRefreshEvents()
		{
			cboSystemAdministration.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			cboCheckDomain.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			cboWindowsOptions.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			cboRaldeRenOptions.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			txtComputerName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtDomainName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			txtDomainCheckTime.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtDomainCheckTime2.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			txt_LDAP_DomainName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			cbo_LDAP_Encryption.SelectedIndexChanged += new EventHandler(ComboBoxChanged);
			num_LDAP_Port.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			num_LDAP_ProtocolVersion.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			chk_LDAP_DCUseNestedGroups.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
			cbo_LDAP_Authorization.SelectedIndexChanged += new EventHandler(ComboBoxChanged);

			chkLDAPUseExtendedConfig.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
			txtLDAPNamingContext.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserContext.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPGroupContext.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserMask.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserFilter.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			chkLDAPUseServiceAccount.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
			chkLDAPLogOnWithDN.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
			txtServiceAccount.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);

			txtUserCacheSize.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
			chkSaveUserCache.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
		}

		/// <summary>
		/// Removal with a new delegate works because delegates compare equal by target and method.
		/// Removing a handler that was never attached has no effect, which is why this can run
		/// before the first load.
		/// </summary>
		private void DeleteGridRefreshEvents()
		{
			cboSystemAdministration.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			cboCheckDomain.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			cboWindowsOptions.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			cboRaldeRenOptions.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			txtComputerName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtDomainName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			txtDomainCheckTime.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtDomainCheckTime2.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			txt_LDAP_DomainName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			cbo_LDAP_Encryption.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);
			num_LDAP_Port.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			num_LDAP_ProtocolVersion.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			chk_LDAP_DCUseNestedGroups.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
			cbo_LDAP_Authorization.SelectedIndexChanged -= new EventHandler(ComboBoxChanged);

			chkLDAPUseExtendedConfig.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
			txtLDAPNamingContext.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserContext.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPGroupContext.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserMask.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			txtLDAPUserFilter.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			chkLDAPUseServiceAccount.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
			chkLDAPLogOnWithDN.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
			txtServiceAccount.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);

			txtUserCacheSize.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
			chkSaveUserCache.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
		}

		/// <summary>
		/// Writes the selected value into the node, mapping the main and sub combos back to one
		/// AdminSystem value, then recomputes panel state unless an earlier branch returned.
		/// </summary>
		private void ComboBoxChanged(object sender, EventArgs e)
		{
			var comboBox = sender as ComboBox;

			if (comboBox != null)
			{
				if (comboBox == cboCheckDomain)
				{
					_config.DomainUserAdminstrationCheckUser = (DomainUserAdminstrationCheckUsers)ComboBoxItemInt32.GetComboBoxValue(comboBox);
				}
				else if (comboBox == cboRaldeRenOptions)
				{
					SetRaldeRenValue();
				}
				else if (comboBox == cboWindowsOptions)
				{
					SetWindowsValue();
				}
				else if (comboBox == cboSystemAdministration)
				{
					// A change of the main choice reads the sub-combo's current value. For
					// example, switching to Windows while cboWindowsOptions shows 1 sets
					// DomainUserAdminstration.
					if (ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration) == VW_ADMIN_STANDARD)
					{
						SetRaldeRenValue();
					}
					else if (ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration) == VW_ADMIN_WINDOWS)
					{
						SetWindowsValue();
					}
					else if (ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration) == VW_ADMIN_MGMTSERVICE)
					{
						_config.System = AdminSystem.ManageUsersByUserDefinedService;
					}
					else if (ComboBoxItemInt32.GetComboBoxValue(cboSystemAdministration) == VW_ADMIN_LDAP)
					{
						_config.System = AdminSystem.ManageUsersByLDAP;
					}
				}
				else if (comboBox == cbo_LDAP_Encryption)
				{
					// Encryption 0 or 1 sets the port to 389, and 2 sets it to 636; any other
					// value leaves the port unchanged. The port is set only on the control, and
					// reaches _config.LDAPPort only through that control's change handler.
					_config.LDAP_Encryption = ComboBoxItemInt32.GetComboBoxValue(comboBox);

					if (_config.LDAP_Encryption == 0 || _config.LDAP_Encryption == 1)
					{
						num_LDAP_Port.Value = 389;
					}
					else if (_config.LDAP_Encryption == 2)
					{
						num_LDAP_Port.Value = 636;
					}
					// Encryption and authorization do not affect which panel shows, so the method
					// returns without calling ControlEnabledState.
					return;
				}
				else if (comboBox == cbo_LDAP_Authorization)
				{
					_config.LDAP_AuthMethod = ComboBoxItemInt32.GetComboBoxValue(comboBox);
					return;
				}

				ControlEnabledState();
			}
		}

		/// <summary>
		/// Matches the sender by reference. String fields are cast directly, and the numeric fields
		/// go through Convert.ToInt32.
		/// </summary>
		private void TextBoxChanged(object sender, ValueChangedEventArgs e)
		{
			var editControl = sender as EditControl;

			if (editControl != null)
			{
				// string
				if (editControl == txtComputerName)
				{
					_config.RemoteUserServer = (string)editControl.Value;
				}
				else if (editControl == txtDomainName)
				{
					_config.DomainName = (string)editControl.Value;
				}
				else if (editControl == txt_LDAP_DomainName)
				{
					_config.DomainName = (string)editControl.Value;
				}
				else if (editControl == txtLDAPNamingContext)
				{
					_config.LDAPNamingContext = (string)editControl.Value;
				}
				else if (editControl == txtLDAPUserContext)
				{
					_config.LDAPUserContext = (string)editControl.Value;
				}
				else if (editControl == txtLDAPGroupContext)
				{
					_config.LDAPGroupContext = (string)editControl.Value;
				}
				else if (editControl == txtLDAPUserMask)
				{
					_config.LDAPUserMask = (string)editControl.Value;
				}
				else if (editControl == txtLDAPUserFilter)
				{
					_config.LDAPUserFilter = (string)editControl.Value;
				}
				else if (editControl == txtServiceAccount)
				{
					_config.ServiceAccount = (string)editControl.Value;
				}
				// int
				else if (editControl == txtDomainCheckTime)
				{
					// Both check-time fields write the same property; the other field is not
					// refreshed until the next DataSource load.
					_config.DomainCheckTime = Convert.ToInt32(editControl.Value);
				}
				else if (editControl == txtDomainCheckTime2)
				{
					_config.DomainCheckTime = Convert.ToInt32(editControl.Value);
				}
				else if (editControl == num_LDAP_Port)
				{
					_config.LDAPPort = Convert.ToInt32(editControl.Value);
				}
				else if (editControl == num_LDAP_ProtocolVersion)
				{
					_config.LDAPVersion = Convert.ToInt32(editControl.Value);
				}
				else if (editControl == txtUserCacheSize)
				{
					_config.UserCacheSize = Convert.ToInt32(editControl.Value);
					// Re-evaluates the persistent option at once, with the same rule
					// ControlEnabledState applies on load.
					CheckLDAPCache(_config.UserCacheSize);
				}
			}
		}

		/// <summary>
		/// Matches the sender by reference and copies the checked state into the node. Two of the
		/// boxes also toggle the controls that depend on them.
		/// </summary>
		private void CheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (sender == chk_LDAP_DCUseNestedGroups)
			{
				_config.LDAP_DCUseNestedGroups = chk_LDAP_DCUseNestedGroups.Checked;
			}
			else if (sender == chkLDAPUseExtendedConfig)
			{
				_config.LDAPUseExtendedConfig = chkLDAPUseExtendedConfig.Checked;
				// Turns the five extended LDAP fields on or off right away, so they follow the box
				// without a full ControlEnabledState pass.
				CheckLDAPExtended(chkLDAPUseExtendedConfig.Checked);
			}
			else if (sender == chkLDAPUseServiceAccount)
			{
				_config.LDAPUseServiceAccount = chkLDAPUseServiceAccount.Checked;
				CheckLDAPServiceAccount(chkLDAPUseServiceAccount.Checked);
			}
			else if (sender == chkLDAPLogOnWithDN)
			{
				_config.LDAPLogOnWithDN = chkLDAPLogOnWithDN.Checked;
			}
			else if (sender == chkSaveUserCache)
			{
				_config.SaveUserCache = chkSaveUserCache.Checked;
			}
		}

		/// <summary>
		/// Maps the RaldeRen sub-option (0 local, 1 client, 2 server) onto AdminSystem. Any other
		/// value leaves _config.System unchanged.
		/// </summary>
		private void SetRaldeRenValue()
		{
			if (ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions) == VW_LOCAL)
			{
				_config.System = AdminSystem.Local;
			}
			else if (ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions) == VW_CROSS_PROJECT_CLIENT)
			{
				_config.System = AdminSystem.CrossProjectClient;
			}
			else if (ComboBoxItemInt32.GetComboBoxValue(cboRaldeRenOptions) == VW_CROSS_PROJECT_SERVER)
			{
				_config.System = AdminSystem.CrossProjectServer;
			}
		}

		/// <summary>
		/// Maps the Windows sub-option (0 local, 1 domain, 2 domain and local) onto AdminSystem;
		/// any other value leaves _config.System unchanged.
		/// </summary>
		private void SetWindowsValue()
		{
			if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == VW_LOCAL)
			{
				_config.System = AdminSystem.WindowsLocal;
			}
			else if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == VW_DOMAIN)
			{
				_config.System = AdminSystem.DomainUserAdminstration;
			}
			else if (ComboBoxItemInt32.GetComboBoxValue(cboWindowsOptions) == VW_DOMAIN_AND_LOCAL)
			{
				_config.System = AdminSystem.DomainAndWindowsLocal;
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Designer container, released in Dispose; the fields that follow are the designer-created
		/// controls used by the code above.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label lblComputerName;
		private EditControl txtComputerName;
		private ComboBox cboRaldeRenOptions;
		private System.Windows.Forms.Panel panelRaldeRen;
		private Label lblRaldeRenOptions;
		private System.Windows.Forms.Panel panelWindows;
		private ComboBox cboWindowsOptions;
		private Label lblCheckDomain;
		private ComboBox cboCheckDomain;
		private Label lblWindowsOptions;
		private System.Windows.Forms.Panel panelExternal;
		private Label lblDomainName;
		private EditControl txtDomainName;
		private System.Windows.Forms.Panel panelLDAP;
		private Label lblSystemAdministration;
		private ComboBox cboSystemAdministration;
		private Seperator seperator01;
		private TabControl tabControlLDAP;
		private TabPage tabPageStandard;
		private TabPage tabPageExtended;
		private CheckBox chk_LDAP_DCUseNestedGroups;
		private ComboBox cbo_LDAP_Authorization;
		private Label lbl_LDAP_Authorization;
		private EditControl num_LDAP_ProtocolVersion;
		private EditControl num_LDAP_Port;
		private ComboBox cbo_LDAP_Encryption;
		private EditControl txt_LDAP_DomainName;
		private Label lbl_LDAP_ProtocolVersion;
		private Label lbl_LDAP_Port;
		private Label lbl_LDAP_Encryption;
		private Label lbl_LDAP_DomainName;
		private TabPage tabPageServiceAcount;
		private TabPage tabPageUserCache;
		private EditControl txtLDAPUserContext;
		private Label lblLDAPUserContext;
		private EditControl txtLDAPNamingContext;
		private Label lblLDAPNamingContext;
		private EditControl txtLDAPUserFilter;
		private Label lblLDAPUserFilter;
		private EditControl txtLDAPUserMask;
		private Label lblLDAPUserMask;
		private EditControl txtLDAPGroupContext;
		private Label lblLDAPGroupContext;
		private EditControl txtServiceAccount;
		private Label lblServiceAccount;
		private CheckBox chkLDAPUseServiceAccount;
		private CheckBox chkLDAPLogOnWithDN;
		private CheckBox chkSaveUserCache;
		private EditControl txtUserCacheSize;
		private Label lblUserCacheSize;
		private CheckBox chkLDAPUseExtendedConfig;
		private Seperator seperator1;
		private Seperator seperator2;
		private EditControl txtDomainCheckTime;
		private Label lblDomainCheckTime;
		private Label lblDomainCheckTimeUnit;
		private Label lblDomainCheckTimeUnit2;
		private EditControl txtDomainCheckTime2;
		private Label lblDomainCheckTime2;

		/// <summary>
		/// Disposes the designer container when disposing is true, then defers to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree: four panels stacked on the page, with the LDAP settings spread
		/// over four tab pages. The panel locations set here are replaced at run time, because
		/// ControlEnabledState moves every direct child panel to panelRaldeRen's Top.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblComputerName = new Label();
			this.txtComputerName = new EditControl();
			this.cboRaldeRenOptions = new ComboBox();
			this.panelRaldeRen = new System.Windows.Forms.Panel();
			this.lblRaldeRenOptions = new Label();
			this.panelWindows = new System.Windows.Forms.Panel();
			this.lblDomainCheckTimeUnit2 = new Label();
			this.txtDomainCheckTime2 = new EditControl();
			this.lblWindowsOptions = new Label();
			this.cboWindowsOptions = new ComboBox();
			this.lblDomainCheckTime2 = new Label();
			this.lblCheckDomain = new Label();
			this.cboCheckDomain = new ComboBox();
			this.panelExternal = new System.Windows.Forms.Panel();
			this.lblDomainName = new Label();
			this.txtDomainName = new EditControl();
			this.panelLDAP = new System.Windows.Forms.Panel();
			this.tabControlLDAP = new TabControl();
			this.tabPageStandard = new TabPage();
			this.lblDomainCheckTimeUnit = new Label();
			this.txtDomainCheckTime = new EditControl();
			this.lblDomainCheckTime = new Label();
			this.chk_LDAP_DCUseNestedGroups = new CheckBox();
			this.cbo_LDAP_Authorization = new ComboBox();
			this.lbl_LDAP_Authorization = new Label();
			this.num_LDAP_ProtocolVersion = new EditControl();
			this.num_LDAP_Port = new EditControl();
			this.cbo_LDAP_Encryption = new ComboBox();
			this.txt_LDAP_DomainName = new EditControl();
			this.lbl_LDAP_ProtocolVersion = new Label();
			this.lbl_LDAP_Port = new Label();
			this.lbl_LDAP_Encryption = new Label();
			this.lbl_LDAP_DomainName = new Label();
			this.tabPageExtended = new TabPage();
			this.chkLDAPUseExtendedConfig = new CheckBox();
			this.seperator1 = new Seperator();
			this.txtLDAPUserFilter = new EditControl();
			this.lblLDAPUserFilter = new Label();
			this.txtLDAPUserMask = new EditControl();
			this.lblLDAPUserMask = new Label();
			this.txtLDAPGroupContext = new EditControl();
			this.lblLDAPGroupContext = new Label();
			this.txtLDAPUserContext = new EditControl();
			this.lblLDAPUserContext = new Label();
			this.txtLDAPNamingContext = new EditControl();
			this.lblLDAPNamingContext = new Label();
			this.tabPageServiceAcount = new TabPage();
			this.chkLDAPLogOnWithDN = new CheckBox();
			this.chkLDAPUseServiceAccount = new CheckBox();
			this.txtServiceAccount = new EditControl();
			this.lblServiceAccount = new Label();
			this.seperator2 = new Seperator();
			this.tabPageUserCache = new TabPage();
			this.chkSaveUserCache = new CheckBox();
			this.txtUserCacheSize = new EditControl();
			this.lblUserCacheSize = new Label();
			this.lblSystemAdministration = new Label();
			this.cboSystemAdministration = new ComboBox();
			this.seperator01 = new Seperator();
			((ISupportInitialize)(this.txtComputerName)).BeginInit();
			this.panelRaldeRen.SuspendLayout();
			this.panelWindows.SuspendLayout();
			((ISupportInitialize)(this.txtDomainCheckTime2)).BeginInit();
			this.panelExternal.SuspendLayout();
			((ISupportInitialize)(this.txtDomainName)).BeginInit();
			this.panelLDAP.SuspendLayout();
			this.tabControlLDAP.SuspendLayout();
			this.tabPageStandard.SuspendLayout();
			((ISupportInitialize)(this.txtDomainCheckTime)).BeginInit();
			((ISupportInitialize)(this.num_LDAP_ProtocolVersion)).BeginInit();
			((ISupportInitialize)(this.num_LDAP_Port)).BeginInit();
			((ISupportInitialize)(this.txt_LDAP_DomainName)).BeginInit();
			this.tabPageExtended.SuspendLayout();
			((ISupportInitialize)(this.txtLDAPUserFilter)).BeginInit();
			((ISupportInitialize)(this.txtLDAPUserMask)).BeginInit();
			((ISupportInitialize)(this.txtLDAPGroupContext)).BeginInit();
			((ISupportInitialize)(this.txtLDAPUserContext)).BeginInit();
			((ISupportInitialize)(this.txtLDAPNamingContext)).BeginInit();
			this.tabPageServiceAcount.SuspendLayout();
			((ISupportInitialize)(this.txtServiceAccount)).BeginInit();
			this.tabPageUserCache.SuspendLayout();
			((ISupportInitialize)(this.txtUserCacheSize)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// lblComputerName
			// 
			this.lblComputerName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lblComputerName.ForeColor = SystemColors.WindowText;
			this.lblComputerName.Location = new Point(0, 50);
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.Size = new Size(346, 20);
			this.lblComputerName.TabIndex = 2;
			this.lblComputerName.Text = "_Computername";
			this.lblComputerName.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtComputerName
			// 
			this.txtComputerName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtComputerName.LimitMax = 255D;
			this.txtComputerName.Location = new Point(0, 72);
			this.txtComputerName.Name = "txtComputerName";
			this.txtComputerName.Size = new Size(348, 20);
			this.txtComputerName.TabIndex = 12;
			this.txtComputerName.Text = "txtComputerName";
			// 
			// cboRaldeRenOptions
			// 
			this.cboRaldeRenOptions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cboRaldeRenOptions.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboRaldeRenOptions.FormattingEnabled = true;
			this.cboRaldeRenOptions.Location = new Point(0, 26);
			this.cboRaldeRenOptions.Name = "cboRaldeRenOptions";
			this.cboRaldeRenOptions.Size = new Size(350, 21);
			this.cboRaldeRenOptions.TabIndex = 11;
			// 
			// panelRaldeRen
			// 
			this.panelRaldeRen.Controls.Add(this.lblRaldeRenOptions);
			this.panelRaldeRen.Controls.Add(this.cboRaldeRenOptions);
			this.panelRaldeRen.Controls.Add(this.txtComputerName);
			this.panelRaldeRen.Controls.Add(this.lblComputerName);
			this.panelRaldeRen.Location = new Point(177, 51);
			this.panelRaldeRen.Name = "panelRaldeRen";
			this.panelRaldeRen.Size = new Size(350, 101);
			this.panelRaldeRen.TabIndex = 14;
			// 
			// lblRaldeRenOptions
			// 
			this.lblRaldeRenOptions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lblRaldeRenOptions.ForeColor = SystemColors.WindowText;
			this.lblRaldeRenOptions.Location = new Point(0, 3);
			this.lblRaldeRenOptions.Name = "lblRaldeRenOptions";
			this.lblRaldeRenOptions.Size = new Size(346, 20);
			this.lblRaldeRenOptions.TabIndex = 0;
			this.lblRaldeRenOptions.Text = "_Optionen";
			this.lblRaldeRenOptions.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// panelWindows
			// 
			this.panelWindows.Controls.Add(this.lblDomainCheckTimeUnit2);
			this.panelWindows.Controls.Add(this.txtDomainCheckTime2);
			this.panelWindows.Controls.Add(this.lblWindowsOptions);
			this.panelWindows.Controls.Add(this.cboWindowsOptions);
			this.panelWindows.Controls.Add(this.lblDomainCheckTime2);
			this.panelWindows.Controls.Add(this.lblCheckDomain);
			this.panelWindows.Controls.Add(this.cboCheckDomain);
			this.panelWindows.Location = new Point(177, 168);
			this.panelWindows.Name = "panelWindows";
			this.panelWindows.Size = new Size(350, 140);
			this.panelWindows.TabIndex = 15;
			// 
			// lblDomainCheckTimeUnit2
			// 
			this.lblDomainCheckTimeUnit2.ForeColor = SystemColors.WindowText;
			this.lblDomainCheckTimeUnit2.Location = new Point(281, 118);
			this.lblDomainCheckTimeUnit2.Name = "lblDomainCheckTimeUnit2";
			this.lblDomainCheckTimeUnit2.Size = new Size(63, 20);
			this.lblDomainCheckTimeUnit2.TabIndex = 62;
			this.lblDomainCheckTimeUnit2.Text = "_sekunden";
			this.lblDomainCheckTimeUnit2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtDomainCheckTime2
			// 
			this.txtDomainCheckTime2.DataType = DataTypes.Int32;
			this.txtDomainCheckTime2.LimitMax = 0D;
			this.txtDomainCheckTime2.Location = new Point(0, 118);
			this.txtDomainCheckTime2.Name = "txtDomainCheckTime2";
			this.txtDomainCheckTime2.Size = new Size(279, 20);
			this.txtDomainCheckTime2.TabIndex = 62;
			this.txtDomainCheckTime2.Text = "txtDomainCheckTime2";
			// 
			// lblWindowsOptions
			// 
			this.lblWindowsOptions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lblWindowsOptions.ForeColor = SystemColors.WindowText;
			this.lblWindowsOptions.Location = new Point(0, 3);
			this.lblWindowsOptions.Name = "lblWindowsOptions";
			this.lblWindowsOptions.Size = new Size(344, 20);
			this.lblWindowsOptions.TabIndex = 0;
			this.lblWindowsOptions.Text = "_Optionen";
			this.lblWindowsOptions.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// cboWindowsOptions
			// 
			this.cboWindowsOptions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cboWindowsOptions.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboWindowsOptions.FormattingEnabled = true;
			this.cboWindowsOptions.Location = new Point(0, 26);
			this.cboWindowsOptions.Name = "cboWindowsOptions";
			this.cboWindowsOptions.Size = new Size(348, 21);
			this.cboWindowsOptions.TabIndex = 21;
			// 
			// lblDomainCheckTime2
			// 
			this.lblDomainCheckTime2.ForeColor = SystemColors.WindowText;
			this.lblDomainCheckTime2.Location = new Point(0, 96);
			this.lblDomainCheckTime2.Name = "lblDomainCheckTime2";
			this.lblDomainCheckTime2.Size = new Size(151, 20);
			this.lblDomainCheckTime2.TabIndex = 60;
			this.lblDomainCheckTime2.Text = "_Verbindungstest (Ping)";
			this.lblDomainCheckTime2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lblCheckDomain
			// 
			this.lblCheckDomain.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lblCheckDomain.ForeColor = SystemColors.WindowText;
			this.lblCheckDomain.Location = new Point(0, 50);
			this.lblCheckDomain.Name = "lblCheckDomain";
			this.lblCheckDomain.Size = new Size(344, 20);
			this.lblCheckDomain.TabIndex = 2;
			this.lblCheckDomain.Text = "_Benutzerfreigabe prüfen in:";
			this.lblCheckDomain.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// cboCheckDomain
			// 
			this.cboCheckDomain.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.cboCheckDomain.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCheckDomain.FormattingEnabled = true;
			this.cboCheckDomain.Location = new Point(0, 72);
			this.cboCheckDomain.Name = "cboCheckDomain";
			this.cboCheckDomain.Size = new Size(348, 21);
			this.cboCheckDomain.TabIndex = 22;
			// 
			// panelExternal
			// 
			this.panelExternal.Controls.Add(this.lblDomainName);
			this.panelExternal.Controls.Add(this.txtDomainName);
			this.panelExternal.Location = new Point(177, 364);
			this.panelExternal.Name = "panelExternal";
			this.panelExternal.Size = new Size(350, 54);
			this.panelExternal.TabIndex = 16;
			// 
			// lblDomainName
			// 
			this.lblDomainName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.lblDomainName.ForeColor = SystemColors.WindowText;
			this.lblDomainName.Location = new Point(0, 3);
			this.lblDomainName.Name = "lblDomainName";
			this.lblDomainName.Size = new Size(346, 20);
			this.lblDomainName.TabIndex = 0;
			this.lblDomainName.Text = "_DomainName (optional)";
			this.lblDomainName.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtDomainName
			// 
			this.txtDomainName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.txtDomainName.LimitMax = 255D;
			this.txtDomainName.Location = new Point(0, 26);
			this.txtDomainName.Name = "txtDomainName";
			this.txtDomainName.Size = new Size(350, 20);
			this.txtDomainName.TabIndex = 31;
			this.txtDomainName.Text = "txtDomainName";
			// 
			// panelLDAP
			// 
			this.panelLDAP.Controls.Add(this.tabControlLDAP);
			this.panelLDAP.Location = new Point(17, 432);
			this.panelLDAP.Name = "panelLDAP";
			this.panelLDAP.Size = new Size(525, 220);
			this.panelLDAP.TabIndex = 17;
			// 
			// tabControlLDAP
			// 
			this.tabControlLDAP.Controls.Add(this.tabPageStandard);
			this.tabControlLDAP.Controls.Add(this.tabPageExtended);
			this.tabControlLDAP.Controls.Add(this.tabPageServiceAcount);
			this.tabControlLDAP.Controls.Add(this.tabPageUserCache);
			this.tabControlLDAP.ItemSize = new Size(70, 28);
			this.tabControlLDAP.Location = new Point(4, 3);
			this.tabControlLDAP.Name = "tabControlLDAP";
			this.tabControlLDAP.Padding = new Point(0, 0);
			this.tabControlLDAP.SelectedIndex = 0;
			this.tabControlLDAP.Size = new Size(512, 220);
			this.tabControlLDAP.TabIndex = 0;
			// 
			// tabPageStandard
			// 
			this.tabPageStandard.BackColor = Color.Transparent;
			this.tabPageStandard.Controls.Add(this.lblDomainCheckTimeUnit);
			this.tabPageStandard.Controls.Add(this.txtDomainCheckTime);
			this.tabPageStandard.Controls.Add(this.lblDomainCheckTime);
			this.tabPageStandard.Controls.Add(this.chk_LDAP_DCUseNestedGroups);
			this.tabPageStandard.Controls.Add(this.cbo_LDAP_Authorization);
			this.tabPageStandard.Controls.Add(this.lbl_LDAP_Authorization);
			this.tabPageStandard.Controls.Add(this.num_LDAP_ProtocolVersion);
			this.tabPageStandard.Controls.Add(this.num_LDAP_Port);
			this.tabPageStandard.Controls.Add(this.cbo_LDAP_Encryption);
			this.tabPageStandard.Controls.Add(this.txt_LDAP_DomainName);
			this.tabPageStandard.Controls.Add(this.lbl_LDAP_ProtocolVersion);
			this.tabPageStandard.Controls.Add(this.lbl_LDAP_Port);
			this.tabPageStandard.Controls.Add(this.lbl_LDAP_Encryption);
			this.tabPageStandard.Controls.Add(this.lbl_LDAP_DomainName);
			this.tabPageStandard.Location = new Point(4, 32);
			this.tabPageStandard.Name = "tabPageStandard";
			this.tabPageStandard.Padding = new Padding(3, 3, 0, 0);
			this.tabPageStandard.Size = new Size(504, 184);
			this.tabPageStandard.TabIndex = 0;
			this.tabPageStandard.Text = "Standard";
			// 
			// lblDomainCheckTimeUnit
			// 
			this.lblDomainCheckTimeUnit.ForeColor = SystemColors.WindowText;
			this.lblDomainCheckTimeUnit.Location = new Point(438, 159);
			this.lblDomainCheckTimeUnit.Name = "lblDomainCheckTimeUnit";
			this.lblDomainCheckTimeUnit.Size = new Size(63, 20);
			this.lblDomainCheckTimeUnit.TabIndex = 59;
			this.lblDomainCheckTimeUnit.Text = "_sekunden";
			this.lblDomainCheckTimeUnit.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtDomainCheckTime
			// 
			this.txtDomainCheckTime.DataType = DataTypes.Int32;
			this.txtDomainCheckTime.LimitMax = 0D;
			this.txtDomainCheckTime.Location = new Point(156, 159);
			this.txtDomainCheckTime.Name = "txtDomainCheckTime";
			this.txtDomainCheckTime.Size = new Size(279, 20);
			this.txtDomainCheckTime.TabIndex = 58;
			this.txtDomainCheckTime.Text = "txtDomainCheckTime";
			// 
			// lblDomainCheckTime
			// 
			this.lblDomainCheckTime.ForeColor = SystemColors.WindowText;
			this.lblDomainCheckTime.Location = new Point(3, 158);
			this.lblDomainCheckTime.Name = "lblDomainCheckTime";
			this.lblDomainCheckTime.Size = new Size(151, 20);
			this.lblDomainCheckTime.TabIndex = 57;
			this.lblDomainCheckTime.Text = "Zeit für Verbindungsprüfung";
			this.lblDomainCheckTime.TextAlign = ContentAlignment.MiddleRight;
			// 
			// chk_LDAP_DCUseNestedGroups
			// 
			this.chk_LDAP_DCUseNestedGroups.AutoSize = true;
			this.chk_LDAP_DCUseNestedGroups.Location = new Point(157, 110);
			this.chk_LDAP_DCUseNestedGroups.Name = "chk_LDAP_DCUseNestedGroups";
			this.chk_LDAP_DCUseNestedGroups.Size = new Size(153, 17);
			this.chk_LDAP_DCUseNestedGroups.TabIndex = 55;
			this.chk_LDAP_DCUseNestedGroups.Text = "_Rekursive Gruppensuche\t";
			this.chk_LDAP_DCUseNestedGroups.UseVisualStyleBackColor = true;
			// 
			// cbo_LDAP_Authorization
			// 
			this.cbo_LDAP_Authorization.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_LDAP_Authorization.FormattingEnabled = true;
			this.cbo_LDAP_Authorization.Location = new Point(156, 132);
			this.cbo_LDAP_Authorization.Name = "cbo_LDAP_Authorization";
			this.cbo_LDAP_Authorization.Size = new Size(346, 21);
			this.cbo_LDAP_Authorization.TabIndex = 56;
			// 
			// lbl_LDAP_Authorization
			// 
			this.lbl_LDAP_Authorization.ForeColor = SystemColors.WindowText;
			this.lbl_LDAP_Authorization.Location = new Point(3, 132);
			this.lbl_LDAP_Authorization.Name = "lbl_LDAP_Authorization";
			this.lbl_LDAP_Authorization.Size = new Size(151, 20);
			this.lbl_LDAP_Authorization.TabIndex = 9;
			this.lbl_LDAP_Authorization.Text = "_Autorisierung";
			this.lbl_LDAP_Authorization.TextAlign = ContentAlignment.MiddleRight;
			// 
			// num_LDAP_ProtocolVersion
			// 
			this.num_LDAP_ProtocolVersion.DataType = DataTypes.Int32;
			this.num_LDAP_ProtocolVersion.LimitCheck = LimitCheckMode.Limit;
			this.num_LDAP_ProtocolVersion.LimitMax = 3D;
			this.num_LDAP_ProtocolVersion.LimitMin = 1D;
			this.num_LDAP_ProtocolVersion.Location = new Point(156, 86);
			this.num_LDAP_ProtocolVersion.Name = "num_LDAP_ProtocolVersion";
			this.num_LDAP_ProtocolVersion.Size = new Size(346, 20);
			this.num_LDAP_ProtocolVersion.TabIndex = 54;
			this.num_LDAP_ProtocolVersion.Text = "num_LDAP_ProtocolVersion";
			// 
			// num_LDAP_Port
			// 
			this.num_LDAP_Port.DataType = DataTypes.Int32;
			this.num_LDAP_Port.LimitMax = 0D;
			this.num_LDAP_Port.Location = new Point(156, 60);
			this.num_LDAP_Port.Name = "num_LDAP_Port";
			this.num_LDAP_Port.Size = new Size(346, 20);
			this.num_LDAP_Port.TabIndex = 53;
			this.num_LDAP_Port.Text = "num_LDAP_Port";
			// 
			// cbo_LDAP_Encryption
			// 
			this.cbo_LDAP_Encryption.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_LDAP_Encryption.FormattingEnabled = true;
			this.cbo_LDAP_Encryption.Location = new Point(156, 32);
			this.cbo_LDAP_Encryption.Name = "cbo_LDAP_Encryption";
			this.cbo_LDAP_Encryption.Size = new Size(346, 21);
			this.cbo_LDAP_Encryption.TabIndex = 52;
			// 
			// txt_LDAP_DomainName
			// 
			this.txt_LDAP_DomainName.LimitMax = 255D;
			this.txt_LDAP_DomainName.Location = new Point(156, 5);
			this.txt_LDAP_DomainName.Name = "txt_LDAP_DomainName";
			this.txt_LDAP_DomainName.Size = new Size(346, 20);
			this.txt_LDAP_DomainName.TabIndex = 51;
			this.txt_LDAP_DomainName.Text = "txt_LDAP_DomainName";
			// 
			// lbl_LDAP_ProtocolVersion
			// 
			this.lbl_LDAP_ProtocolVersion.ForeColor = SystemColors.WindowText;
			this.lbl_LDAP_ProtocolVersion.Location = new Point(3, 85);
			this.lbl_LDAP_ProtocolVersion.Name = "lbl_LDAP_ProtocolVersion";
			this.lbl_LDAP_ProtocolVersion.Size = new Size(151, 20);
			this.lbl_LDAP_ProtocolVersion.TabIndex = 6;
			this.lbl_LDAP_ProtocolVersion.Text = "_Protokollversion";
			this.lbl_LDAP_ProtocolVersion.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lbl_LDAP_Port
			// 
			this.lbl_LDAP_Port.ForeColor = SystemColors.WindowText;
			this.lbl_LDAP_Port.Location = new Point(3, 59);
			this.lbl_LDAP_Port.Name = "lbl_LDAP_Port";
			this.lbl_LDAP_Port.Size = new Size(151, 20);
			this.lbl_LDAP_Port.TabIndex = 4;
			this.lbl_LDAP_Port.Text = "_Port";
			this.lbl_LDAP_Port.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lbl_LDAP_Encryption
			// 
			this.lbl_LDAP_Encryption.ForeColor = SystemColors.WindowText;
			this.lbl_LDAP_Encryption.Location = new Point(3, 32);
			this.lbl_LDAP_Encryption.Name = "lbl_LDAP_Encryption";
			this.lbl_LDAP_Encryption.Size = new Size(151, 20);
			this.lbl_LDAP_Encryption.TabIndex = 2;
			this.lbl_LDAP_Encryption.Text = "_Sichere Verbindung";
			this.lbl_LDAP_Encryption.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lbl_LDAP_DomainName
			// 
			this.lbl_LDAP_DomainName.ForeColor = SystemColors.WindowText;
			this.lbl_LDAP_DomainName.Location = new Point(3, 4);
			this.lbl_LDAP_DomainName.Name = "lbl_LDAP_DomainName";
			this.lbl_LDAP_DomainName.Size = new Size(151, 20);
			this.lbl_LDAP_DomainName.TabIndex = 0;
			this.lbl_LDAP_DomainName.Text = "_DomainName";
			this.lbl_LDAP_DomainName.TextAlign = ContentAlignment.MiddleRight;
			// 
			// tabPageExtended
			// 
			this.tabPageExtended.BackColor = Color.Transparent;
			this.tabPageExtended.Controls.Add(this.chkLDAPUseExtendedConfig);
			this.tabPageExtended.Controls.Add(this.seperator1);
			this.tabPageExtended.Controls.Add(this.txtLDAPUserFilter);
			this.tabPageExtended.Controls.Add(this.lblLDAPUserFilter);
			this.tabPageExtended.Controls.Add(this.txtLDAPUserMask);
			this.tabPageExtended.Controls.Add(this.lblLDAPUserMask);
			this.tabPageExtended.Controls.Add(this.txtLDAPGroupContext);
			this.tabPageExtended.Controls.Add(this.lblLDAPGroupContext);
			this.tabPageExtended.Controls.Add(this.txtLDAPUserContext);
			this.tabPageExtended.Controls.Add(this.lblLDAPUserContext);
			this.tabPageExtended.Controls.Add(this.txtLDAPNamingContext);
			this.tabPageExtended.Controls.Add(this.lblLDAPNamingContext);
			this.tabPageExtended.Location = new Point(4, 32);
			this.tabPageExtended.Name = "tabPageExtended";
			this.tabPageExtended.Padding = new Padding(3, 3, 0, 0);
			this.tabPageExtended.Size = new Size(504, 184);
			this.tabPageExtended.TabIndex = 1;
			this.tabPageExtended.Text = "Erweitert";
			// 
			// chkLDAPUseExtendedConfig
			// 
			this.chkLDAPUseExtendedConfig.AutoSize = true;
			this.chkLDAPUseExtendedConfig.ForeColor = SystemColors.ControlText;
			this.chkLDAPUseExtendedConfig.Location = new Point(6, 6);
			this.chkLDAPUseExtendedConfig.Name = "chkLDAPUseExtendedConfig";
			this.chkLDAPUseExtendedConfig.Size = new Size(139, 17);
			this.chkLDAPUseExtendedConfig.TabIndex = 60;
			this.chkLDAPUseExtendedConfig.Text = "Erweiterte Einstellungen";
			this.chkLDAPUseExtendedConfig.UseVisualStyleBackColor = true;
			// 
			// seperator1
			// 
			this.seperator1.Location = new Point(6, 10);
			this.seperator1.Name = "seperator1";
			this.seperator1.Size = new Size(492, 10);
			this.seperator1.TabIndex = 23;
			// 
			// txtLDAPUserFilter
			// 
			this.txtLDAPUserFilter.LimitMax = 0D;
			this.txtLDAPUserFilter.Location = new Point(156, 132);
			this.txtLDAPUserFilter.Name = "txtLDAPUserFilter";
			this.txtLDAPUserFilter.Size = new Size(346, 20);
			this.txtLDAPUserFilter.TabIndex = 65;
			this.txtLDAPUserFilter.Text = "txtLDAPUserFilter";
			// 
			// lblLDAPUserFilter
			// 
			this.lblLDAPUserFilter.ForeColor = SystemColors.WindowText;
			this.lblLDAPUserFilter.Location = new Point(3, 131);
			this.lblLDAPUserFilter.Name = "lblLDAPUserFilter";
			this.lblLDAPUserFilter.Size = new Size(151, 20);
			this.lblLDAPUserFilter.TabIndex = 21;
			this.lblLDAPUserFilter.Text = "Benutzerfilter";
			this.lblLDAPUserFilter.TextAlign = ContentAlignment.MiddleRight;
			// 
			// txtLDAPUserMask
			// 
			this.txtLDAPUserMask.LimitMax = 0D;
			this.txtLDAPUserMask.Location = new Point(156, 105);
			this.txtLDAPUserMask.Name = "txtLDAPUserMask";
			this.txtLDAPUserMask.Size = new Size(346, 20);
			this.txtLDAPUserMask.TabIndex = 64;
			this.txtLDAPUserMask.Text = "txtLDAPUserMask";
			// 
			// lblLDAPUserMask
			// 
			this.lblLDAPUserMask.ForeColor = SystemColors.WindowText;
			this.lblLDAPUserMask.Location = new Point(3, 104);
			this.lblLDAPUserMask.Name = "lblLDAPUserMask";
			this.lblLDAPUserMask.Size = new Size(151, 20);
			this.lblLDAPUserMask.TabIndex = 19;
			this.lblLDAPUserMask.Text = "Benutzermaske";
			this.lblLDAPUserMask.TextAlign = ContentAlignment.MiddleRight;
			// 
			// txtLDAPGroupContext
			// 
			this.txtLDAPGroupContext.LimitMax = 0D;
			this.txtLDAPGroupContext.Location = new Point(156, 78);
			this.txtLDAPGroupContext.Name = "txtLDAPGroupContext";
			this.txtLDAPGroupContext.Size = new Size(346, 20);
			this.txtLDAPGroupContext.TabIndex = 63;
			this.txtLDAPGroupContext.Text = "txtLDAPGroupContext";
			// 
			// lblLDAPGroupContext
			// 
			this.lblLDAPGroupContext.ForeColor = SystemColors.WindowText;
			this.lblLDAPGroupContext.Location = new Point(3, 77);
			this.lblLDAPGroupContext.Name = "lblLDAPGroupContext";
			this.lblLDAPGroupContext.Size = new Size(151, 20);
			this.lblLDAPGroupContext.TabIndex = 17;
			this.lblLDAPGroupContext.Text = "Benutzergruppe Namensraum";
			this.lblLDAPGroupContext.TextAlign = ContentAlignment.MiddleRight;
			// 
			// txtLDAPUserContext
			// 
			this.txtLDAPUserContext.LimitMax = 0D;
			this.txtLDAPUserContext.Location = new Point(156, 51);
			this.txtLDAPUserContext.Name = "txtLDAPUserContext";
			this.txtLDAPUserContext.Size = new Size(346, 20);
			this.txtLDAPUserContext.TabIndex = 62;
			this.txtLDAPUserContext.Text = "txtLDAPUserContext";
			// 
			// lblLDAPUserContext
			// 
			this.lblLDAPUserContext.ForeColor = SystemColors.WindowText;
			this.lblLDAPUserContext.Location = new Point(3, 50);
			this.lblLDAPUserContext.Name = "lblLDAPUserContext";
			this.lblLDAPUserContext.Size = new Size(151, 20);
			this.lblLDAPUserContext.TabIndex = 15;
			this.lblLDAPUserContext.Text = "Benutzer Namensraum";
			this.lblLDAPUserContext.TextAlign = ContentAlignment.MiddleRight;
			// 
			// txtLDAPNamingContext
			// 
			this.txtLDAPNamingContext.LimitMax = 0D;
			this.txtLDAPNamingContext.Location = new Point(156, 24);
			this.txtLDAPNamingContext.Name = "txtLDAPNamingContext";
			this.txtLDAPNamingContext.Size = new Size(346, 20);
			this.txtLDAPNamingContext.TabIndex = 61;
			this.txtLDAPNamingContext.Text = "txtLDAPNamingContext";
			// 
			// lblLDAPNamingContext
			// 
			this.lblLDAPNamingContext.ForeColor = SystemColors.WindowText;
			this.lblLDAPNamingContext.Location = new Point(3, 23);
			this.lblLDAPNamingContext.Name = "lblLDAPNamingContext";
			this.lblLDAPNamingContext.Size = new Size(151, 20);
			this.lblLDAPNamingContext.TabIndex = 13;
			this.lblLDAPNamingContext.Text = "Globaler Namensraum";
			this.lblLDAPNamingContext.TextAlign = ContentAlignment.MiddleRight;
			// 
			// tabPageServiceAcount
			// 
			this.tabPageServiceAcount.BackColor = Color.Transparent;
			this.tabPageServiceAcount.Controls.Add(this.chkLDAPLogOnWithDN);
			this.tabPageServiceAcount.Controls.Add(this.chkLDAPUseServiceAccount);
			this.tabPageServiceAcount.Controls.Add(this.txtServiceAccount);
			this.tabPageServiceAcount.Controls.Add(this.lblServiceAccount);
			this.tabPageServiceAcount.Controls.Add(this.seperator2);
			this.tabPageServiceAcount.Location = new Point(4, 32);
			this.tabPageServiceAcount.Name = "tabPageServiceAcount";
			this.tabPageServiceAcount.Padding = new Padding(3, 3, 0, 0);
			this.tabPageServiceAcount.Size = new Size(504, 184);
			this.tabPageServiceAcount.TabIndex = 2;
			this.tabPageServiceAcount.Text = "Service-Account";
			// 
			// chkLDAPLogOnWithDN
			// 
			this.chkLDAPLogOnWithDN.AutoSize = true;
			this.chkLDAPLogOnWithDN.ForeColor = SystemColors.ControlText;
			this.chkLDAPLogOnWithDN.Location = new Point(160, 26);
			this.chkLDAPLogOnWithDN.Name = "chkLDAPLogOnWithDN";
			this.chkLDAPLogOnWithDN.Size = new Size(147, 17);
			this.chkLDAPLogOnWithDN.TabIndex = 71;
			this.chkLDAPLogOnWithDN.Text = "DN der Benutzer ermitteln";
			this.chkLDAPLogOnWithDN.UseVisualStyleBackColor = true;
			// 
			// chkLDAPUseServiceAccount
			// 
			this.chkLDAPUseServiceAccount.AutoSize = true;
			this.chkLDAPUseServiceAccount.ForeColor = SystemColors.ControlText;
			this.chkLDAPUseServiceAccount.Location = new Point(6, 6);
			this.chkLDAPUseServiceAccount.Name = "chkLDAPUseServiceAccount";
			this.chkLDAPUseServiceAccount.Size = new Size(105, 17);
			this.chkLDAPUseServiceAccount.TabIndex = 15;
			this.chkLDAPUseServiceAccount.Text = "Service Account";
			this.chkLDAPUseServiceAccount.UseVisualStyleBackColor = true;
			// 
			// txtServiceAccount
			// 
			this.txtServiceAccount.LimitMax = 255D;
			this.txtServiceAccount.Location = new Point(159, 47);
			this.txtServiceAccount.Name = "txtServiceAccount";
			this.txtServiceAccount.Size = new Size(343, 20);
			this.txtServiceAccount.TabIndex = 72;
			this.txtServiceAccount.Text = "txtServiceAccount";
			// 
			// lblServiceAccount
			// 
			this.lblServiceAccount.ForeColor = SystemColors.WindowText;
			this.lblServiceAccount.Location = new Point(3, 45);
			this.lblServiceAccount.Name = "lblServiceAccount";
			this.lblServiceAccount.Size = new Size(151, 20);
			this.lblServiceAccount.TabIndex = 13;
			this.lblServiceAccount.Text = "RaldeRen-Benutzer";
			this.lblServiceAccount.TextAlign = ContentAlignment.MiddleRight;
			// 
			// seperator2
			// 
			this.seperator2.Location = new Point(6, 10);
			this.seperator2.Name = "seperator2";
			this.seperator2.Size = new Size(492, 10);
			this.seperator2.TabIndex = 70;
			// 
			// tabPageUserCache
			// 
			this.tabPageUserCache.BackColor = Color.Transparent;
			this.tabPageUserCache.Controls.Add(this.chkSaveUserCache);
			this.tabPageUserCache.Controls.Add(this.txtUserCacheSize);
			this.tabPageUserCache.Controls.Add(this.lblUserCacheSize);
			this.tabPageUserCache.Location = new Point(4, 32);
			this.tabPageUserCache.Name = "tabPageUserCache";
			this.tabPageUserCache.Padding = new Padding(3, 3, 0, 0);
			this.tabPageUserCache.Size = new Size(504, 184);
			this.tabPageUserCache.TabIndex = 3;
			this.tabPageUserCache.Text = "Benutzer-Cache";
			// 
			// chkSaveUserCache
			// 
			this.chkSaveUserCache.AutoSize = true;
			this.chkSaveUserCache.ForeColor = SystemColors.ControlText;
			this.chkSaveUserCache.Location = new Point(160, 35);
			this.chkSaveUserCache.Name = "chkSaveUserCache";
			this.chkSaveUserCache.Size = new Size(72, 17);
			this.chkSaveUserCache.TabIndex = 82;
			this.chkSaveUserCache.Text = "Persistent";
			this.chkSaveUserCache.UseVisualStyleBackColor = true;
			// 
			// txtUserCacheSize
			// 
			this.txtUserCacheSize.DataType = DataTypes.Int32;
			this.txtUserCacheSize.LimitMax = 0D;
			this.txtUserCacheSize.Location = new Point(158, 9);
			this.txtUserCacheSize.Name = "txtUserCacheSize";
			this.txtUserCacheSize.Size = new Size(344, 20);
			this.txtUserCacheSize.TabIndex = 81;
			this.txtUserCacheSize.Text = "txtUserCacheSize";
			// 
			// lblUserCacheSize
			// 
			this.lblUserCacheSize.ForeColor = SystemColors.WindowText;
			this.lblUserCacheSize.Location = new Point(2, 6);
			this.lblUserCacheSize.Name = "lblUserCacheSize";
			this.lblUserCacheSize.Size = new Size(151, 20);
			this.lblUserCacheSize.TabIndex = 17;
			this.lblUserCacheSize.Text = "Offline Benutzer Cache Größe";
			this.lblUserCacheSize.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lblSystemAdministration
			// 
			this.lblSystemAdministration.ForeColor = SystemColors.WindowText;
			this.lblSystemAdministration.Location = new Point(9, 9);
			this.lblSystemAdministration.Name = "lblSystemAdministration";
			this.lblSystemAdministration.Size = new Size(165, 20);
			this.lblSystemAdministration.TabIndex = 0;
			this.lblSystemAdministration.Text = "_Verwaltung der Benutzer durch";
			this.lblSystemAdministration.TextAlign = ContentAlignment.MiddleRight;
			// 
			// cboSystemAdministration
			// 
			this.cboSystemAdministration.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboSystemAdministration.FormattingEnabled = true;
			this.cboSystemAdministration.Location = new Point(177, 9);
			this.cboSystemAdministration.Name = "cboSystemAdministration";
			this.cboSystemAdministration.Size = new Size(348, 21);
			this.cboSystemAdministration.TabIndex = 1;
			// 
			// seperator01
			// 
			this.seperator01.Location = new Point(6, 35);
			this.seperator01.Name = "seperator01";
			this.seperator01.Size = new Size(633, 13);
			this.seperator01.TabIndex = 2;
			// 
			// Extended
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.cboSystemAdministration);
			this.Controls.Add(this.lblSystemAdministration);
			this.Controls.Add(this.panelLDAP);
			this.Controls.Add(this.panelExternal);
			this.Controls.Add(this.panelWindows);
			this.Controls.Add(this.panelRaldeRen);
			this.Controls.Add(this.seperator01);
			this.Name = "Extended";
			this.Size = new Size(650, 667);
			((ISupportInitialize)(this.txtComputerName)).EndInit();
			this.panelRaldeRen.ResumeLayout(false);
			this.panelRaldeRen.PerformLayout();
			this.panelWindows.ResumeLayout(false);
			this.panelWindows.PerformLayout();
			((ISupportInitialize)(this.txtDomainCheckTime2)).EndInit();
			this.panelExternal.ResumeLayout(false);
			this.panelExternal.PerformLayout();
			((ISupportInitialize)(this.txtDomainName)).EndInit();
			this.panelLDAP.ResumeLayout(false);
			this.tabControlLDAP.ResumeLayout(false);
			this.tabPageStandard.ResumeLayout(false);
			this.tabPageStandard.PerformLayout();
			((ISupportInitialize)(this.txtDomainCheckTime)).EndInit();
			((ISupportInitialize)(this.num_LDAP_ProtocolVersion)).EndInit();
			((ISupportInitialize)(this.num_LDAP_Port)).EndInit();
			((ISupportInitialize)(this.txt_LDAP_DomainName)).EndInit();
			this.tabPageExtended.ResumeLayout(false);
			this.tabPageExtended.PerformLayout();
			((ISupportInitialize)(this.txtLDAPUserFilter)).EndInit();
			((ISupportInitialize)(this.txtLDAPUserMask)).EndInit();
			((ISupportInitialize)(this.txtLDAPGroupContext)).EndInit();
			((ISupportInitialize)(this.txtLDAPUserContext)).EndInit();
			((ISupportInitialize)(this.txtLDAPNamingContext)).EndInit();
			this.tabPageServiceAcount.ResumeLayout(false);
			this.tabPageServiceAcount.PerformLayout();
			((ISupportInitialize)(this.txtServiceAccount)).EndInit();
			this.tabPageUserCache.ResumeLayout(false);
			this.tabPageUserCache.PerformLayout();
			((ISupportInitialize)(this.txtUserCacheSize)).EndInit();
			((ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
