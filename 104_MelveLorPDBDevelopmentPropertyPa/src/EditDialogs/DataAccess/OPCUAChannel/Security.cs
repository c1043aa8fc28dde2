/*
 * Edits the security settings of an OPC UA channel node, with each control bound to one property
 * of that node. Setting DataSource detaches the change handlers, fills the options combo, copies
 * the node's values into the controls, and then reattaches the handlers. From then on, each user
 * edit is written straight into the node. Leaving the page calls SaveData, which asks the node to
 * apply its changes. Loading with the handlers detached keeps the values being loaded from being
 * written back into the node.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using MelveLor.Development;
using MelveLor.Development.PropertyPages;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;
using EditControl = MelveLor.Development.EditControl;


namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.DataAccess.OPCUAChannel
{
    public partial class Security : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node being edited, or null when DataSource was given something that is not an
        /// OPCUAChannelNode; the change handlers are only attached while this is non-null.
        /// </summary>
        OPCUAChannelNode _opc;

        public Security()
        {
            InitializeComponent();
        }


        void CreateEvents()
        {
        }

        /// <summary>
        /// Detaches the handlers so that the controls stop writing into the node.
        /// </summary>
        void DeleteEvents()
        {
            DeleteGridRefreshEvents();
        }

        void DisposeObjects(bool disposing)
        {
            // Handlers are detached only on a real dispose, not when called from a finalizer path
            // with false.
            if(disposing == true)
            {
                DeleteEvents();
            }
        }

        #region IPropertyDialog-Schnittstelle
        public string Caption
        {
            // The caption comes from the text resource key "grpSecurity" rather than a literal.
            get { return GetText("grpSecurity"); }
        }


        /// <summary>
        /// Declared with new and write-only, so only an assignment made through this class's type
        /// reaches this setter; an assignment through a base-class reference goes to the hidden
        /// member instead.
        /// </summary>
        public new object DataSource
        {
            set
            {
                _opc = value as OPCUAChannelNode;
                // Detaching first keeps the control updates below from firing handlers that write
                // into the node, and keeps repeated assignments from attaching the handlers twice.
                DeleteGridRefreshEvents();
                // On a null or non-matching object the controls keep their previous values, with
                // no handlers attached.
                if (_opc == null)
                    return;

                InitMe();

                txtServerCertificateFileName.Value                      = CGlobal.GetStringValue(_opc.ServerCertificate);
                // The enum's integer value is mapped to the index of the combo item that carries
                // it.
                cboSecureAndCyrptOptions.SelectedIndex                  = ComboBoxItemInt32.GetComboBoxValue(cboSecureAndCyrptOptions, (int)_opc.SecurityAndEncryptionOptions);

                chkEncryptionNone.Checked                               = _opc.EncryptionNone;
                chkEncryptionBasic128Rsa15.Checked                      = _opc.EncryptionBasic128Rsa15;
                chkEncryptionBasic256.Checked                           = _opc.EncryptionBasic256;
                chkEncryptionBasic256Sha256.Checked                     = _opc.EncryptionBasic256Sha256;
                chkEncryptionAes128Sha256RsaOaep.Checked                = _opc.EncryptionAes128Sha256RsaOaep;
                chkEncryptionAes256Sha256RsaPss.Checked                 = _opc.EncryptionAes256Sha256RsaPss;
                chkSecurityUnsafe.Checked                               = _opc.SecurityUnsafe;
                chkSecurityIdentifire.Checked                           = _opc.SecurityIdentifire;
                chkSecurityIdentifireAndCrypt.Checked                   = _opc.SecurityIdentifireAndCrypt;
                chkSecurityTrustAll.Checked                             = _opc.SecurityTrustAll;
                // Trust-all only displays the stored value; the user cannot change it on this
                // page.
                chkSecurityTrustAll.Enabled                             = false;

                numCertificateLifetimeInMonths.Value                    = _opc.CertificateLifetimeInMonths;

                // Handlers are attached only after every control holds the node's values.
                CreateGridRefreshEvents();
            }
        }

        /// <summary>
        /// Individual edits have already been written into the node by the handlers, so saving only
        /// applies the changes; with no node it does nothing.
        /// </summary>
        public void SaveData()
        {
            if (_opc != null)
            {
                _opc.ApplyChanges();
            }
        }
        #endregion


        void InitMe()
        {
            FillDataTypes();
        }

        void FillDataTypes()
        {
            // Refills only when the combo is empty or its item count differs from the configured
            // enumeration; for example, 3 items against 4 configured values forces a refill, while
            // matching counts keep the existing items.
            if(cboSecureAndCyrptOptions.Items.Count == 0
            || cboSecureAndCyrptOptions.Items.Count != _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.Count)
               ComboBoxItemInt32.FillComboBoxEnums(cboSecureAndCyrptOptions, _opc.Configuration["SecurityAndEncryptionOptions"].EnumerationValues.ToArray());
        }


        /// <summary>
        /// Commits the node's changes before the base leave processing runs.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            SaveData();

            base.OnLeave(e);
        }


        #region Events
        /// <summary>
        /// Every control of one kind shares one handler, which tells the controls apart by sender;
        /// a new control needs a line here and a matching line in DeleteGridRefreshEvents.
        /// </summary>
        void CreateGridRefreshEvents()
        {
            txtServerCertificateFileName.ValueChanged                   += TextBoxChanged;
            numCertificateLifetimeInMonths.ValueChanged                 += TextBoxChanged;

            chkEncryptionNone.CheckedChanged                            += CheckBoxChanged;
            chkEncryptionBasic128Rsa15.CheckedChanged                   += CheckBoxChanged;
            chkEncryptionBasic256.CheckedChanged                        += CheckBoxChanged;
            chkEncryptionBasic256Sha256.CheckedChanged                  += CheckBoxChanged;
            chkEncryptionAes128Sha256RsaOaep.CheckedChanged             += CheckBoxChanged;
            chkEncryptionAes256Sha256RsaPss.CheckedChanged              += CheckBoxChanged;

            chkSecurityUnsafe.CheckedChanged                            += CheckBoxChanged;
            chkSecurityIdentifire.CheckedChanged                        += CheckBoxChanged;
            chkSecurityIdentifireAndCrypt.CheckedChanged                += CheckBoxChanged;
            chkSecurityTrustAll.CheckedChanged                          += CheckBoxChanged;

            cboSecureAndCyrptOptions.SelectedIndexChanged               += ComboBoxChanged;
        }


        /// <summary>
        /// Removing a handler that was never attached has no effect, so this can run before the
        /// first attach.
        /// </summary>
        void DeleteGridRefreshEvents()
        {
            txtServerCertificateFileName.ValueChanged                   -= TextBoxChanged;
            numCertificateLifetimeInMonths.ValueChanged                 -= TextBoxChanged;

            chkEncryptionNone.CheckedChanged                            -= CheckBoxChanged;
            chkEncryptionBasic128Rsa15.CheckedChanged                   -= CheckBoxChanged;
            chkEncryptionBasic256.CheckedChanged                        -= CheckBoxChanged;
            chkEncryptionBasic256Sha256.CheckedChanged                  -= CheckBoxChanged;
            chkEncryptionAes128Sha256RsaOaep.CheckedChanged             -= CheckBoxChanged;
            chkEncryptionAes256Sha256RsaPss.CheckedChanged              -= CheckBoxChanged;

            chkSecurityUnsafe.CheckedChanged                            -= CheckBoxChanged;
            chkSecurityIdentifire.CheckedChanged                        -= CheckBoxChanged;
            chkSecurityIdentifireAndCrypt.CheckedChanged                -= CheckBoxChanged;
            chkSecurityTrustAll.CheckedChanged                          -= CheckBoxChanged;

            cboSecureAndCyrptOptions.SelectedIndexChanged               -= ComboBoxChanged;
        }


        /// <summary>
        /// The sender's identity decides which property is written. The lifetime is converted
        /// through CGlobal.GetNumericValue with 60 as its second argument.
        /// </summary>
        private void TextBoxChanged(object sender, EditControl.ValueChangedEventArgs e)
        {
            EditControl.EditControl editControl = sender as EditControl.EditControl;
            if (editControl != null)
            {
                if (editControl == txtServerCertificateFileName)            _opc.ServerCertificate                      = (string)editControl.Value;
                if (editControl == numCertificateLifetimeInMonths)          _opc.CertificateLifetimeInMonths            = CGlobal.GetNumericValue(editControl.Value, 60);
            }
        }

        /// <summary>
        /// Each branch compares the sender against one checkbox field, so at most one property is
        /// written per event; other senders are ignored.
        /// </summary>
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                if (checkBox == chkEncryptionNone)                          _opc.EncryptionNone                         = checkBox.Checked;
                if (checkBox == chkEncryptionBasic128Rsa15)                 _opc.EncryptionBasic128Rsa15                = checkBox.Checked;
                if (checkBox == chkEncryptionBasic256)                      _opc.EncryptionBasic256                     = checkBox.Checked;
                if (checkBox == chkEncryptionBasic256Sha256)                _opc.EncryptionBasic256Sha256               = checkBox.Checked;
                if (checkBox == chkEncryptionAes128Sha256RsaOaep)           _opc.EncryptionAes128Sha256RsaOaep          = checkBox.Checked;
                if (checkBox == chkEncryptionAes256Sha256RsaPss)            _opc.EncryptionAes256Sha256RsaPss           = checkBox.Checked;

                if (checkBox == chkSecurityUnsafe)                          _opc.SecurityUnsafe                         = checkBox.Checked;
                if (checkBox == chkSecurityIdentifire)                      _opc.SecurityIdentifire                     = checkBox.Checked;
                if (checkBox == chkSecurityIdentifireAndCrypt)              _opc.SecurityIdentifireAndCrypt             = checkBox.Checked;
                if (checkBox == chkSecurityTrustAll)                        _opc.SecurityTrustAll                       = checkBox.Checked;
            }
        }

        /// <summary>
        /// The integer value of the selected item is cast to OPCUASecurityEncryptionOptions, the
        /// reverse of the mapping used when loading.
        /// </summary>
        private void ComboBoxChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (comboBox == cboSecureAndCyrptOptions)                   _opc.SecurityAndEncryptionOptions           = (OPCUASecurityEncryptionOptions)ComboBoxItemInt32.GetComboBoxValue(comboBox);
            }
        }
        #endregion
    }
}
