/*
 * Edits the password rules of a security system configuration node with five check boxes. Setting
 * DataSource detaches the shared CheckBoxChanged handler, copies the node's five flags into the
 * boxes and then reattaches the handler, so loading writes nothing back. After that, each toggle
 * sets the matching flag on the node immediately. SaveData, which also runs whenever the panel
 * loses focus, calls ApplyChanges. SetControlsDisabled and SetControlsInvisible can lock or hide
 * three of the boxes by key.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Security.Configurations
{
    public partial class PasswordPolicies2 : PropertyDialogBase, IPropertyDialog
    {
        /// <summary>
        /// Node under edit; it is null until DataSource receives a SecuritySystemConfigurationNode.
        /// The handler is attached only after this is set, because CheckBoxChanged uses it without
        /// a null check.
        /// </summary>
        private SecuritySystemConfigurationNode _config;
        public PasswordPolicies2()
        {
            InitializeComponent();
            // CreateEvents attaches nothing; the check-box handler is attached only by DataSource.
            CreateEvents();
        }
        /// <summary>
        /// Handlers are detached only when disposing is true.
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
        /// <summary>
        /// Keys are the check-box names without the chk prefix; for example "PwdMCDigits" disables
        /// chkPwdMCDigits. Only the letters, digits and special-character boxes can be targeted,
        /// unknown keys are ignored, and nothing here enables a box again.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "PwdMCLetters":
                        chkPwdMCLetters.Enabled = false;
                        break;
                    case "PwdMCDigits":
                        chkPwdMCDigits.Enabled = false;
                        break;
                    case "PwMCSpecial":
                        chkPwMCSpecial.Enabled = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same three keys as SetControlsDisabled but hides the box instead; the
        /// upper/lower-case and user-name boxes cannot be hidden here.
        /// </summary>
        internal void SetControlsInvisible(string[] disableControls)
        {
            foreach (string control in disableControls)
            {
                switch (control)
                {
                    case "PwdMCLetters":
                        chkPwdMCLetters.Visible = false;
                        break;
                    case "PwdMCDigits":
                        chkPwdMCDigits.Visible = false;
                        break;
                    case "PwMCSpecial":
                        chkPwMCSpecial.Visible = false;
                        break;
                }
            }
        }
        //################################################################################
        //################################################################################
        // interface 
        //################################################################################
        //################################################################################
        public string Caption
        {
            // The title comes from the base GetText lookup under the key "grpExtended".
            get { return GetMyText("grpExtended"); }
        }
        public object DataSource
        {
            set
            {
                // Any other object type leaves the field null, and the panel then keeps its
                // previous control states and saves nothing.
                //Refrest soll während der Initialisierung unterbunden werden
                DeleteGridRefreshEvents();
                _config = value as SecuritySystemConfigurationNode;
                if (_config != null)
                {
                    // InitMe does nothing, so the flags below pass straight from the node into the
                    // boxes.
                    InitMe();
                    chkPwdMCLetters.Checked = _config.PasswordMustContainLetters;
                    chkPwdMCDigits.Checked = _config.PasswordMustContainDigits;
                    chkPwMCSpecial.Checked = _config.PasswordMustContainSpecialCharacters;
                    chkMustContainUpperandLowerCase.Checked = _config.PasswordMustContainUpperandLowerCase;
                    chkUserNameUnequalPassword.Checked = _config.PasswordUserNameUnequal;
                    // Reattaching after all five boxes are set gives one subscription per box even
                    // across repeated DataSource calls, because the removal above has no effect
                    // when nothing is attached.
                    CreateGridRefreshEvents();
                }
            }
        }
        public void SaveData()
        {
            // The edits already sit on the node through CheckBoxChanged; SaveData only passes the
            // node to ApplyChanges through its PropertyObjectBase type, and does nothing without a
            // loaded node.
            if (_config != null)
                ((PropertyObjectBase)_config).ApplyChanges();
        }
        //################################################################################
        //################################################################################
        //################################################################################
        private void InitMe()
        {
        }
        private string GetMyText(string name)
        {
            return GetText(name);
        }
        protected override void OnLeave(EventArgs e)
        {
            // Saves each time focus leaves the panel, before the base raises Leave.
            SaveData();
            base.OnLeave(e);
        }
        //################################################################################
        //################################################################################
        //################################################################################
        private void CreateGridRefreshEvents()
        {
            // All five boxes share one handler, which tells them apart by sender.
            this.chkPwdMCDigits.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkPwdMCLetters.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkPwMCSpecial.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkMustContainUpperandLowerCase.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
            this.chkUserNameUnequalPassword.CheckedChanged += new System.EventHandler(this.CheckBoxChanged);
        }
        private void DeleteGridRefreshEvents()
        {
            this.chkPwdMCDigits.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkPwdMCLetters.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkPwMCSpecial.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkMustContainUpperandLowerCase.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
            this.chkUserNameUnequalPassword.CheckedChanged -= new System.EventHandler(this.CheckBoxChanged);
        }
        //################################################################################
        //################################################################################
        //################################################################################
        private void CheckBoxChanged(object sender, EventArgs e)
        {
            // The sender is compared by reference against the five fields, so any other control
            // changes nothing; for example, unchecking chkPwMCSpecial sets
            // PasswordMustContainSpecialCharacters to false.
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (chk == chkPwdMCDigits)
                    _config.PasswordMustContainDigits = chk.Checked;
                else if (chk == chkPwdMCLetters)
                    _config.PasswordMustContainLetters = chk.Checked;
                else if (chk == chkPwMCSpecial)
                    _config.PasswordMustContainSpecialCharacters = chk.Checked;
                else if (chk == chkMustContainUpperandLowerCase)
                    _config.PasswordMustContainUpperandLowerCase = chk.Checked;
                else if (chk == chkUserNameUnequalPassword)
                    _config.PasswordUserNameUnequal = chk.Checked;
            }
        }
    }
}
