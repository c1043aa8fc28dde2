/*
 * Edits the local network card addresses that a ServerProjectConfigurationNode binds to, for the
 * main server and for the redundancy server. DataSource loads BindToNIC and BindToNICSlave into
 * two edit controls, subscribes to the node's RedundanceServerChanged and then hooks ValueChanged
 * so that edits flow back into the node. When redundancy is switched, the slave field is cleared
 * or restored and enabled to match. SaveData, which also runs on leaving the control, calls
 * ApplyChanges.
 */
using System;
using System.Windows.Forms;
using MelveLor.Development.EditControl;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.EditDialogs.Project.Configuration
{
    public partial class NetWork : MelveLor.Development.PropertyDialogBase, MelveLor.Development.IPropertyDialog
    {
        public NetWork ()
        {
            InitializeComponent ();
            CreateEvents ();
        }

        #region Dispose interne Objekte
        private void DisposeObjects(bool disposing)
        {
            if(disposing)
            {
                DeleteEvents();
            }
        }
        #endregion
        #region Events

        private void CreateEvents ()
        {
        }

        private void DeleteEvents ()
        {
            // Only the node currently held is unsubscribed.
            if (_serverProject != null)
            {
                _serverProject.RedundanceServerChanged -= new EventHandler(_serverProject_RedundanceServerChanged);
            }
            DeleteGridRefreshEvents();
        }

        #endregion

        #region neue/geänderte Methoden
        /// <summary>
        /// Has no effect: every name passed in is ignored, as in SetControlsInvisible below.
        /// </summary>
        internal void SetControlsDisabled(string[] disableControls)
        {
        }
        internal void SetControlsInvisible(string[] InvisibleControls)
        {
        }


        #endregion

        #region IPropertyDialog Member
        public string Caption
        {
            get { return GetText("grpNetWork"); }
        }

        private ServerProjectConfigurationNode _serverProject = null;
        public object DataSource
        {
            set
            {
                _serverProject = value as ServerProjectConfigurationNode;
                // Detached before the null check, so assigning anything that is not a
                // ServerProjectConfigurationNode leaves both fields without write-back handlers.
                DeleteGridRefreshEvents();
                if (_serverProject != null)
                {
                    _serverProject.RedundanceServerChanged += new EventHandler(_serverProject_RedundanceServerChanged);
                    txtBindToNIC.Value = _serverProject.BindToNIC;
                    txtBindToNICSlave.Value = _serverProject.BindToNICSlave;
                    // The slave address can be edited only while redundancy is enabled, the same
                    // rule the redundancy handler applies.
                    txtBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;
                    // Hooked last so that loading the values above doesn't reach
                    // TextBox_TextChanged.
                    CreateGridRefreshEvents();
                }

            }
        }
		public void SaveData()
		{
			if (_serverProject != null)
				_serverProject.ApplyChanges();
		}
        #endregion

        #region overwrite methods

        /// <summary>
        /// Commits the node each time focus leaves this control.
        /// </summary>
        protected override void OnLeave(System.EventArgs  e)
        {
            SaveData();
            base.OnLeave(e);
        }
        #endregion

        #region EventHandler
        private void CreateGridRefreshEvents ()
        {
            txtBindToNIC.ValueChanged += new ValueChangedEventHandler(TextBox_TextChanged);
            txtBindToNICSlave.ValueChanged += new ValueChangedEventHandler(TextBox_TextChanged);
        }
        private void DeleteGridRefreshEvents ()
        {
            txtBindToNIC.ValueChanged -= new ValueChangedEventHandler(TextBox_TextChanged);
            txtBindToNICSlave.ValueChanged -= new ValueChangedEventHandler(TextBox_TextChanged);
        }
        void TextBox_TextChanged(object sender, ValueChangedEventArgs e)
        {
            EditControl textBox = sender as EditControl;
            if (textBox != null)
            {
                // Convert.ToString turns a null Value into an empty string rather than null.
                if (textBox == txtBindToNIC)
                    _serverProject.BindToNIC = Convert.ToString(textBox.Value);
                else if (textBox == txtBindToNICSlave)
                    _serverProject.BindToNICSlave = Convert.ToString(textBox.Value);
            }
        }
        void _serverProject_RedundanceServerChanged(object sender, EventArgs e)
        {
            if (!_serverProject.IsRedundanceEnabled)
            {
                // Tag keeps the current slave address so the else branch can restore it when
                // redundancy is switched back on.
                txtBindToNICSlave.Tag = txtBindToNICSlave.Value;
                txtBindToNICSlave.Value = "";
            }
            else
            {
                // Tag holds the address that was stashed when redundancy was switched off. If
                // redundancy is switched on without a prior switch-off, Tag is unset and the
                // field keeps its current value.
                if (txtBindToNICSlave.Tag != null)
                    txtBindToNICSlave.Value = txtBindToNICSlave.Tag;
            }
            // Runs after both branches, so after every switch the enabled state follows
            // IsRedundanceEnabled.
            txtBindToNICSlave.Enabled = _serverProject.IsRedundanceEnabled;
        }

        #endregion


    }

}
