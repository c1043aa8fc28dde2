/*
 * Device and browser selection dialogs that read the installed devices from the fixed global
 * settings, where each device is a subsection of "Devices/<channel type>". FSearchDevice lists the
 * devices of one channel type and keeps the chosen DeviceProperties. FSearchBrowser gathers the
 * distinct browser files of the devices of every channel type. Both get their list layout and
 * OK/Cancel row from SelectionButtons, and report success only when OK closes them with something
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelveLor.Development.DeviceDescriptions;
using MelveLor.Development.Services;
using MelveLor.PDB;

namespace MelveLor.Development.Selection.Dialogs.Devices
{
    /// <summary>
    /// A device of the studio's settings (section Devices/&lt;channel type&gt;/&lt;name&gt;).
    /// </summary>
    public class DeviceProperties
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string BrowserFile { get; set; }

        public string DevelopmentFile { get; set; }

        /// <summary>
        /// The folder the device's files are installed in.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Makes one entry per subsection of the section at path, named after the subsection.
        /// Values that are missing become empty strings. When there is no settings object or no
        /// such section, the result is an empty list rather than null.
        /// </summary>
        internal static List<DeviceProperties> GetDevices(string path)
        {
            List<DeviceProperties> devices = new List<DeviceProperties>();
            // The null-conditional makes a missing GlobalSettingsFixed behave like a missing
            // section.
            SettingsSection section = Settings.GlobalSettingsFixed?.GetSection(path, false);
            if (section != null)
            {
                foreach (SettingsSection device in section.Sections)
                {
                    devices.Add(new DeviceProperties
                    {
                        Name = device.Name,
                        Description = device.GetValue("Description", string.Empty),
                        BrowserFile = device.GetValue("BrowserFile", string.Empty),
                        DevelopmentFile = device.GetValue("DevelopmentFile", string.Empty),
                        Path = device.GetValue("Path", string.Empty),
                    });
                }
            }
            return devices;
        }
    }

    /// <summary>
    /// The browser part of a device, as FSearchBrowser returns it.
    /// </summary>
    public class BrowseProperties
    {
        public string BrowserFile { get; set; }
    }

    /// <summary>
    /// Lets the user choose one of the installed devices of a channel type.
    /// </summary>
    public class FSearchDevice : Form
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };

        public FSearchDevice()
        {
            Text = "Device";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 320);
            list.Columns.Add("Name", 180);
            list.Columns.Add("Description", 220);
            // This also adds the list to the form, so without this call the dialog would show no
            // devices.
            SelectionButtons.Add(this, list);
        }

        /// <summary>
        /// The chosen device, null until one is chosen.
        /// </summary>
        public DeviceProperties DeviceProperties { get; private set; }

        /// <summary>
        /// Shows the devices of the channel type; true when the user chose one.
        /// </summary>
        public bool ShowDialog(IProjectInfo projectInfo, ChannelTypes channelType, bool onlyInstalled = true)
        {
            // Clearing first lets the same form instance be shown again without repeating rows.
            list.Items.Clear();
            // The enum value's name forms the settings path, so each channel type reads only its
            // own subsection.
            foreach (DeviceProperties device in DeviceProperties.GetDevices("Devices/" + channelType))
            {
                // The Tag keeps the DeviceProperties so that the selected row maps straight back
                // to it below.
                list.Items.Add(new ListViewItem(new[] { device.Name, device.Description }) { Tag = device });
            }
            // Both OK and exactly one selected row are needed. On cancel, DeviceProperties keeps
            // whatever an earlier call set.
            if (ShowDialog() == DialogResult.OK && list.SelectedItems.Count == 1)
            {
                DeviceProperties = (DeviceProperties)list.SelectedItems[0].Tag;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Lets the user choose the browser of one of the installed devices.
    /// </summary>
    public class FSearchBrowser : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public FSearchBrowser()
        {
            Text = "Browser";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 300);
            SelectionButtons.Add(this, list);
        }

        public BrowseProperties BrowseProperties { get; private set; }

        /// <summary>
        /// Shows the browser files of all devices, the given one selected; true when the user chose
        /// one.
        /// </summary>
        public bool ShowDialog(string browserFile)
        {
            // Clearing first keeps repeated calls on the same form from piling up entries.
            list.Items.Clear();
            SettingsSection devices = Settings.GlobalSettingsFixed?.GetSection("Devices", false);
            if (devices != null)
            {
                // Every channel type under "Devices" is visited, so browsers of all device kinds
                // are offered together.
                foreach (SettingsSection channelType in devices.Sections)
                {
                    foreach (DeviceProperties device in DeviceProperties.GetDevices("Devices/" + channelType.Name))
                    {
                        // Empty entries and duplicates are skipped, so a browser file shared by
                        // several devices appears only once.
                        if (!string.IsNullOrEmpty(device.BrowserFile) && !list.Items.Contains(device.BrowserFile))
                        {
                            list.Items.Add(device.BrowserFile);
                        }
                    }
                }
            }
            // A null browserFile, or one that is not in the list, leaves nothing selected.
            // Pressing OK then returns false.
            list.SelectedItem = browserFile;
            if (ShowDialog() == DialogResult.OK && list.SelectedItem != null)
            {
                BrowseProperties = new BrowseProperties { BrowserFile = (string)list.SelectedItem };
                return true;
            }
            return false;
        }
    }

    internal static class SelectionButtons
    {
        /// <summary>
        /// AcceptButton and CancelButton let Enter and Escape close the form with OK or Cancel. The
        /// callers depend on those results.
        /// </summary>
        internal static void Add(Form form, Control list)
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            form.Controls.Add(list);
            form.Controls.Add(buttons);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
        }
    }
}
