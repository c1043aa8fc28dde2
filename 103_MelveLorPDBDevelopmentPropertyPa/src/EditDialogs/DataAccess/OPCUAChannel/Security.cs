/*
 * Edits the security settings of an OPC UA channel node: a server certificate file name, one
 * option from a drop-down, and a set of flags shown as checkboxes. Assigning DataSource loads the
 * node's values into the controls and then attaches change handlers, which write each edit
 * straight back to the node. SaveData, also run when focus leaves the page, applies the node's
 * pending changes. The node's VirtualChanged event keeps the page's Enabled state in step with the
 * node. Dispose in the designer part calls DisposeObjects, which detaches every handler before the
 * components are released.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using MelveLor.Development.EditControl;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    public partial class Security : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// The channel being edited. It is null until DataSource receives an OPCUAChannelNode, and
        /// null again when DataSource receives anything else. The change handlers use it without a
        /// null check, so they may be attached only while it is set, which DataSource ensures.
        /// </summary>
        private OPCUAChannelNode _opc = null;

        public Security()
        {
            InitializeComponent();
        }

        private void CreateEvents()
        {
        }
        /// <summary>
        /// The virtualization detach acts on the current _opc, so this must run before _opc is
        /// replaced. Removing a delegate that was never added does nothing in .NET, so calling this
        /// before any DataSource, or twice, is harmless.
        /// </summary>
        private void DeleteEvents()
        {
            DeleteVirtualizationEvents();
            DeleteGridRefreshEvents();
        }

        /// <summary>
        /// Runs only for explicit disposal (disposing true), before the designer part disposes the
        /// components. It is skipped during finalization, where other managed objects must not be
        /// touched.
        /// </summary>
        private void DisposeObjects(bool disposing)
        {
            if (disposing)
            {
                DeleteEvents();
            }
        }

        #region IPropertyDialog Members
        public string Caption
        {
            // The caption text is looked up by key through the inherited GetText.
            get { return GetText("grpSecurity"); }
        }

        public object DataSource
        {
            set
            {
                // Detaches from the previous channel before the field is replaced; otherwise that
                // channel would keep raising VirtualChanged into this page. When the new value is
                // not an OPCUAChannelNode, _opc becomes null and no control is reloaded.
                // The control handlers are detached too, so that setting the controls' values
                // below does not write straight back into the channel. They are attached again
                // only after every control holds the channel's value.
                DeleteEvents();

                _opc = value as OPCUAChannelNode;

                if (_opc != null)
                {
                    CreateVirtualizationEvents();

                    // Must come before the drop-down selection below, because the selection is
                    // located among the items this fills in.
                    InitMe();

                    txtServerCertificateFileName.Value = CGlobal.GetStringValue(_opc.ServerCertificate);
                    // Maps the enum's integer value to the index of the matching item in the list
                    // filled by InitMe.
                    cboSecureAndCyrptOptions.SelectedIndex = ComboBoxItemInt32.GetComboBoxValue(cboSecureAndCyrptOptions, (int)_opc.SecurityAndEncryptionOptions);
                    chkEncryptionNone.Checked = _opc.EncryptionNone;
                    chkEncryptionBasic128Rsa15.Checked = _opc.EncryptionBasic128Rsa15;
                    chkEncryptionBasic256.Checked = _opc.EncryptionBasic256;
                    chkEncryptionBasic256Sha256.Checked = _opc.EncryptionBasic256Sha256;
                    chkEncryptionAes128Sha256RsaOaep.Checked = _opc.EncryptionAes128Sha256RsaOaep;
                    chkEncryptionAes256Sha256RsaPss.Checked = _opc.EncryptionAes256Sha256RsaPss;
                    chkSecurityUnsafe.Checked = _opc.SecurityUnsafe;
                    chkSecurityIdentifire.Checked = _opc.SecurityIdentifire;
                    chkSecurityIdentifireAndCrypt.Checked = _opc.SecurityIdentifireAndCrypt;
                    chkSecurityTrustAll.Checked = _opc.SecurityTrustAll;
                    chkInsertComputerNameInApplicationURI.Checked = _opc.InsertComputerNameInApplicationURI;

                    // Attached only after every control holds the node's value, so loading the
                    // page writes nothing back to the node.
                    CreateGridRefreshEvents();

                    SetVirtualStates();
                }
            }
        }

        /// <summary>
        /// Without a channel this does nothing. It is also called from OnLeave, so edits are
        /// applied whenever focus leaves the page.
        /// </summary>
        public void SaveData()
        {
            if (_opc != null)
            {
                ((PropertyObjectBase)_opc).ApplyChanges();
            }
        }
        #endregion

        private void InitMe()
        {
            FillDataTypes();
        }

        private void FillDataTypes()
        {
            // Refills the list when it is empty or when its item count differs from the number of
            // values in the channel's configuration. For example, a list of 4 items is rebuilt for
            // a configuration with 5 values but kept for one with 4, because only the counts are
            // compared.
            if ((cboSecureAndCyrptOptions.Items.Count == 0)
                || (cboSecureAndCyrptOptions.Items.Count != _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.Count))
            {
                ComboBoxItemInt32.FillComboBoxEnums(cboSecureAndCyrptOptions,
                    _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.ToArray());
            }
        }
        private void SetVirtualStates()
        {
            // The page is locked only when virtualization applies to the channel; otherwise it
            // is enabled, so a lock from an earlier virtual channel does not remain.
            if (_opc != null)
            {
                // Example: IsVirtualVisible true and IsVirtual true gives false, so the page is
                // disabled. Either flag false gives true.
                this.Enabled = !_opc.IsVirtualVisible || !_opc.IsVirtual;
            }
        }

        private void _opc_VirtualChanged(object sender, EventArgs e)
        {
            SetVirtualStates();
        }

        private void CreateVirtualizationEvents()
        {
            if (_opc != null)
            {
                // Subscribed once per DataSource assignment. DeleteEvents at the start of the
                // setter removes the earlier subscription, so the handler does not pile up across
                // assignments.
                _opc.VirtualChanged += new EventHandler(this._opc_VirtualChanged);
            }
        }

        private void DeleteVirtualizationEvents()
        {
            if (_opc != null)
            {
                _opc.VirtualChanged -= new EventHandler(this._opc_VirtualChanged);
            }
        }

        #region Validationhandling
        protected override void OnLeave(EventArgs e)
        {
            // Applies pending changes before the base class raises Leave, so Leave subscribers see
            // a node that is already updated.
            SaveData();
            base.OnLeave(e);
        }

        #endregion

        #region grid refresh
        private void CreateGridRefreshEvents()
        {
            // All checkboxes share CheckBoxChanged, which finds the target property by comparing
            // the sender, so a new checkbox needs both a line here and a branch there.
            txtServerCertificateFileName.ValueChanged += new ValueChangedEventHandler(TextBoxChanged);
            chkEncryptionNone.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic128Rsa15.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic256.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic256Sha256.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionAes128Sha256RsaOaep.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionAes256Sha256RsaPss.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkSecurityUnsafe.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkSecurityIdentifire.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkSecurityIdentifireAndCrypt.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            chkSecurityTrustAll.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            cboSecureAndCyrptOptions.SelectedIndexChanged += new System.EventHandler(this.ComboBoxChanged);
            chkInsertComputerNameInApplicationURI.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
        }
        /// <summary>
        /// Mirrors CreateGridRefreshEvents one for one. A handler added there but not removed here
        /// would stay attached after the page is disposed or given a new channel.
        /// </summary>
        private void DeleteGridRefreshEvents()
        {
            txtServerCertificateFileName.ValueChanged -= new ValueChangedEventHandler(TextBoxChanged);
            chkEncryptionNone.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic128Rsa15.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic256.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionBasic256Sha256.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionAes128Sha256RsaOaep.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkEncryptionAes256Sha256RsaPss.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkSecurityUnsafe.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkSecurityIdentifire.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkSecurityIdentifireAndCrypt.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            chkSecurityTrustAll.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            cboSecureAndCyrptOptions.SelectedIndexChanged -= new System.EventHandler(this.ComboBoxChanged);
            chkInsertComputerNameInApplicationURI.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
        }

        private void TextBoxChanged(object sender, ValueChangedEventArgs e)
        {
            MelveLor.Development.EditControl.EditControl edc = sender as MelveLor.Development.EditControl.EditControl;
            if (edc != null)
            {
                if (edc == txtServerCertificateFileName)
                {
                    // The new value is checked against the channel's table under the certificate
                    // field's name before it reaches the channel.
                    if (Global.IsInputAllowed(PDBNamesHelper.Instance.DataAccessSystem.Channel.ServerCertificate.ClipboardName,
                        _opc.Table, edc.Value, true))
                    {
                        // Accepted input is written to the channel at once; nothing waits for
                        // SaveData.
                        _opc.ServerCertificate = (string)edc.Value;
                    }                    
                    else
                    {
                        // Rejected input is undone by putting back the value the control held
                        // before the change, so the control and the channel stay in agreement.
                        edc.Value = (string)e.PreviousValue;
                    }
                }
            }
        }

        private void CheckBoxChanged(object sender, System.EventArgs e)
        {
            // A sender that is not a CheckBox, or a checkbox not matched below, changes nothing.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkEncryptionNone)
                {
                    _opc.EncryptionNone = chk.Checked;
                }
                else if (chk == chkEncryptionBasic128Rsa15)
                {
                    _opc.EncryptionBasic128Rsa15 = chk.Checked;
                }
                else if (chk == chkEncryptionBasic256)
                {
                    _opc.EncryptionBasic256 = chk.Checked;
                }
                else if (chk == chkEncryptionBasic256Sha256)
                {
                    _opc.EncryptionBasic256Sha256 = chk.Checked;
                }
                else if (chk == chkEncryptionAes128Sha256RsaOaep)
                {
                    _opc.EncryptionAes128Sha256RsaOaep = chk.Checked;
                }
                else if (chk == chkEncryptionAes256Sha256RsaPss)
                {
                    _opc.EncryptionAes256Sha256RsaPss = chk.Checked;
                }
                else if (chk == chkSecurityUnsafe)
                {
                    _opc.SecurityUnsafe = chk.Checked;
                }
                else if (chk == chkSecurityIdentifire)
                {
                    _opc.SecurityIdentifire = chk.Checked;
                }
                else if (chk == chkSecurityIdentifireAndCrypt)
                {
                    _opc.SecurityIdentifireAndCrypt = chk.Checked;
                }
                else if (chk == chkSecurityTrustAll)
                {
                    _opc.SecurityTrustAll = chk.Checked;
                }
                else if (chk == chkInsertComputerNameInApplicationURI)
                {
                    _opc.InsertComputerNameInApplicationURI = chk.Checked;
                }
            }
        }

        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                if (cbo == cboSecureAndCyrptOptions)
                {
                    // The selected item's integer value is cast back to the enum type. This is the
                    // reverse of the mapping done when the page is loaded.
                    _opc.SecurityAndEncryptionOptions = (OPCUASecurityEncryptionOptions)ComboBoxItemInt32.GetComboBoxValue(cbo);
                }
            }
        }
        #endregion
    }
}
