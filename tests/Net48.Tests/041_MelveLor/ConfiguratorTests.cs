/*
 * Drives the Runtime Configurator's FApplication window in-process. Each test opens a project
 * file, selects tree nodes, types values into the visible editor and runs menu commands whose
 * dialogs are answered from timers. It then saves and checks the written XML file or SQLite-built
 * .mdb and the reloaded tree. Each test gets a new window and temp folder. Dialogs are answered
 * from WinForms timers because a menu click that opens a modal dialog blocks until the dialog
 * closes, and only the dialog's own message loop can then run the answer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLor.Runtime.Configurator;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Net48.Tests.RuntimeConfigurator
{
    /// <summary>
    /// The Runtime Configurator's jobs, driven through its main window as a user does: open a
    /// project, select nodes, edit, add and delete through the menus and dialogs, save, reopen.
    /// </summary>
    public class ConfiguratorTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cfg041-" + Guid.NewGuid().ToString("N"));
        private readonly FApplication _app = new FApplication();

        /// <summary>
        /// A WinForms timer ticks only while a message loop runs on this thread, which a modal
        /// dialog's own loop provides.
        /// </summary>
        private readonly Timer _guard = new Timer { Interval = 5000 };

        public ConfiguratorTests()
        {
            Directory.CreateDirectory(_dir);
            // The window is shown so that its controls are created and Application.OpenForms lists
            // it.
            _app.Show();
            // A dialog nobody answers (an error message) is closed, so that the test fails
            // instead of waiting for ever.
            _guard.Tick += (sender, e) =>
            {
                // ToArray takes a snapshot, because setting DialogResult closes the modal dialog
                // and changes OpenForms during the loop. A dialog that is still open at a tick is
                // cancelled, even if an answer timer has not reached it yet.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != _app && f.Visible && f.Modal).ToArray())
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            _guard.Start();
        }

        public void Dispose()
        {
            // The guard is disposed first, so it cannot tick while the window closes.
            _guard.Dispose();
            _app.Close();
            _app.Dispose();
            // The delete needs every file handle released; the SQLite helpers use Pooling=False
            // for that reason.
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void XmlProject_EditAddDeleteSave_ReopenShowsTheChanges()
        {
            string path = Path.Combine(_dir, "project.xml");
            File.WriteAllText(path,
                "<MelveLorProjectFile><Configuration>" +
                "<Global Language=\"1031\" StartPicture=\"Main\" />" +
                "<ServerComponents Alarm=\"1\" />" +
                "</Configuration><ItemSystem><Extern><Channels>" +
                "<Channel Name=\"OPC1\" ProgID=\"Srv.OPC.1\"><Configuration UpdateRate=\"500\" /></Channel>" +
                "</Channels></Extern></ItemSystem></MelveLorProjectFile>");

            // The top-level nodes are Configuration and one node per channel, labelled
            // Name:ProgID.
            Assert.True(_app.OpenProject(path));
            Assert.Equal(new[] { "Configuration", "OPC1:Srv.OPC.1" }, Tree().Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

            // Node paths go by node text, and attributes of an element such as Global appear as
            // its child nodes.
            EditValue(Node("Configuration", "Global", "Language"), "1033");
            EditValue(Node("OPC1:Srv.OPC.1", "UpdateRate"), "250");
            AddCategory(Node("Configuration"), "Settings");
            AddElement(Node("Configuration", "Settings"), "Port", "8080");
            DeleteElement(Node("Configuration", "Global", "StartPicture"));
            Menu("menuSave").PerformClick();

            var doc = new XmlDocument();
            doc.Load(path);
            // Each change has to be in the file: Language changed and StartPicture removed on
            // Global, a new Settings element with a Port attribute, and UpdateRate changed inside
            // the channel's Configuration.
            XmlElement global = (XmlElement)doc.SelectSingleNode("MelveLorProjectFile/Configuration/Global");
            Assert.Equal("1033", global.GetAttribute("Language"));
            Assert.False(global.HasAttribute("StartPicture"));
            Assert.Equal("8080", ((XmlElement)doc.SelectSingleNode("MelveLorProjectFile/Configuration/Settings")).GetAttribute("Port"));
            Assert.Equal("250", ((XmlElement)doc.SelectSingleNode("//Channel/Configuration")).GetAttribute("UpdateRate"));

            // Saving reopened the project: the tree shows the saved state.
            Assert.NotNull(Node("Configuration", "Settings", "Port"));
            Assert.Null(Node("Configuration", "Global", "StartPicture"));
        }

        [Fact]
        public void MdbProject_EditAddDeleteSave_WritesTheProjectDatabase()
        {
            string path = Path.Combine(_dir, "project.mdb");
            // The .mdb project is built with SQLite. TcfgSystem holds section, entry and value
            // rows, and TpdbDevices holds one row per device. Net1 keeps its settings as XML in
            // DriverConfiguration, while Drv1's Port is expected to come from the Device1 rows.
            Sql(path,
                "CREATE TABLE TcfgSystem (ID INTEGER PRIMARY KEY, ParentID INTEGER, Section TEXT, Entry TEXT, Value TEXT)",
                "CREATE TABLE TpdbDevices (ID INTEGER PRIMARY KEY, Name TEXT, ProgID TEXT, Enabled BIT, BlobMode INTEGER, DriverConfiguration MEMO)",
                "INSERT INTO TcfgSystem (ParentID, Section, Entry, Value) VALUES (0, 'Global', 'Language', '1031'), (0, 'Global', 'StartPicture', 'Main'), (0, 'Device1', 'Port', 'COM1')",
                "INSERT INTO TpdbDevices (Name, ProgID, Enabled, BlobMode, DriverConfiguration) VALUES " +
                "('OPC1', 'Srv.OPC.1', 1, 0, NULL), ('Drv1', '<1>Drv.Serial', 1, 3, NULL), ('Net1', 'Net.Driver', 0, 4, '<Configuration Timeout=\"100\" />')");

            Assert.True(_app.OpenProject(path));
            // The classic driver's entries come from its device section.
            Assert.Equal("COM1", Element(Node("Drv1:<1>Drv.Serial", "Port")).Value);

            EditValue(Node("Configuration", "Global", "Language"), "1033");
            EditValue(Node("Drv1:<1>Drv.Serial", "Port"), "COM2");
            EditValue(Node("Net1:Net.Driver", "Timeout"), "200");
            AddCategory(Node("Configuration"), "Alarm_Server");
            AddElement(Node("Configuration", "Alarm_Server"), "Size", "10");
            DeleteElement(Node("Configuration", "Global", "StartPicture"));
            Menu("menuSave").PerformClick();

            // The changes are checked in the database: Global Language, Device1 Port, StartPicture
            // gone from every section, the new Alarm_Server section, and Timeout inside Net1's
            // XML.
            Assert.Equal("1033", Scalar(path, "SELECT Value FROM TcfgSystem WHERE Section = 'Global' AND Entry = 'Language'"));
            Assert.Equal("COM2", Scalar(path, "SELECT Value FROM TcfgSystem WHERE Section = 'Device1' AND Entry = 'Port'"));
            Assert.Null(Scalar(path, "SELECT Value FROM TcfgSystem WHERE Entry = 'StartPicture'"));
            Assert.Equal("10", Scalar(path, "SELECT Value FROM TcfgSystem WHERE Section = 'Alarm_Server' AND Entry = 'Size'"));
            Assert.Contains("Timeout=\"200\"", (string)Scalar(path, "SELECT DriverConfiguration FROM TpdbDevices WHERE Name = 'Net1'"));

            // After the save, the reopened tree shows the added entry with the value the database
            // now holds.
            Assert.Equal("10", Element(Node("Configuration", "Alarm_Server", "Size")).Value);
        }

        [Fact]
        public void TortabexProject_IsNotOpened_AndTheUserIsTold()
        {
            string path = Path.Combine(_dir, "project.xaml");
            File.WriteAllText(path, "<x:ProjectFile xmlns:x=\"clr-namespace:RaldeRen.ProjectFileModel;assembly=SybeRen.ProjectFileModel\" />");

            bool asked = false;
            // The answer must be armed before OpenProject, since the dialog blocks inside that
            // call.
            AnswerNextDialog(dialog => { asked = true; dialog.DialogResult = DialogResult.No; });
            Assert.False(_app.OpenProject(path));
            Assert.True(asked);
            // With no TreeView anywhere in the window, no project view was built.
            Assert.Null(Find<TreeView>(_app));
        }

        #region driving the window

        private TreeView Tree()
        {
            return Find<TreeView>(_app);
        }

        /// <summary>
        /// Walks down one level per text, taking the first node whose text matches exactly. It
        /// returns null as soon as a level has no match, and also returns null for an empty path.
        /// </summary>
        private TreeNode Node(params string[] path)
        {
            TreeNodeCollection nodes = Tree().Nodes;
            TreeNode node = null;
            foreach (string text in path)
            {
                node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                if (node == null)
                {
                    return null;
                }
                nodes = node.Nodes;
            }
            return node;
        }

        private static Element Element(TreeNode node)
        {
            // The cast throws InvalidCastException if the tree holds a node of another type.
            return ((DisplayNode)node).Element;
        }

        private ToolStripMenuItem Menu(string name)
        {
            // Looks only one level below the main menu's top items; Single throws if no item, or
            // more than one, has that name.
            return _app.MainMenuStrip.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(m => m.Name == name);
        }

        private void Select(TreeNode node)
        {
            Tree().SelectedNode = node;
            // DoEvents lets the selection handlers run before the next step looks for the editor
            // or at the menu state.
            Application.DoEvents();
        }

        /// <summary>Selects the entry and enters the value in the editor that the window shows for it.</summary>
        private void EditValue(TreeNode node, string value)
        {
            Select(node);
            // Exactly one EditControl must be visible for the selected node; Single throws when
            // there is none or more than one.
            var editor = FindAll<global::MelveLor.Development.EditControl.EditControl>(_app).Single(c => c.Visible);
            editor.Value = value;
        }

        private void AddCategory(TreeNode parent, string name)
        {
            Select(parent);
            // PerformClick on a disabled item does nothing, so the answer timer would be left
            // waiting; checking Enabled first makes the test fail at the right step instead.
            Assert.True(Menu("menuNewCategory").Enabled);
            AnswerNextDialog(dialog =>
            {
                ((ComboBox)dialog.Controls["cboName"]).SelectedItem = name;
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            });
            // The answer is armed before the click, because the click only returns once the dialog
            // has closed.
            Menu("menuNewCategory").PerformClick();
        }

        private void AddElement(TreeNode parent, string name, string value)
        {
            Select(parent);
            Assert.True(Menu("menuNewElement").Enabled);
            AnswerNextDialog(dialog =>
            {
                dialog.Controls["txtName"].Text = name;
                dialog.Controls["txtValue"].Text = value;
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            });
            Menu("menuNewElement").PerformClick();
        }

        private void DeleteElement(TreeNode node)
        {
            Select(node);
            Assert.True(Menu("menuDeleteElement").Enabled);
            // The delete asks for confirmation; setting DialogResult to Yes closes that dialog
            // with Yes.
            AnswerNextDialog(dialog => dialog.DialogResult = DialogResult.Yes);
            Menu("menuDeleteElement").PerformClick();
        }

        /// <summary>Answers the next modal dialog, once it is shown, as the user would.</summary>
        private void AnswerNextDialog(Action<Form> answer)
        {
            // Polls every 50 ms on the UI thread. The first tick that finds a visible modal form
            // other than the main window stops and disposes the timer before answering, so the
            // answer runs only once. If no dialog ever opens, the timer keeps ticking.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _app && f.Visible && f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Searches depth-first in control order and returns the first match, or null if there is
        /// none.
        /// </summary>
        private static T Find<T>(Control root) where T : Control
        {
            return FindAll<T>(root).FirstOrDefault();
        }

        /// <summary>
        /// Recurses into every child, matches included, so controls of type T nested inside a match
        /// are yielded after it.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in FindAll<T>(child))
                {
                    yield return inner;
                }
            }
        }

        #endregion

        private static void Sql(string path, params string[] statements)
        {
            // Pooling=False makes disposing the connection release the file, so the configurator
            // can open it and Dispose can delete it.
            using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                connection.Open();
                foreach (string statement in statements)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = statement;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        private static object Scalar(string path, string query)
        {
            using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    object value = command.ExecuteScalar();
                    // A NULL value and a missing row both come back as null, so one null assertion
                    // covers both cases.
                    return value is DBNull ? null : value;
                }
            }
        }
    }
}
