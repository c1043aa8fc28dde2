/*
 * Reads and writes the variables of a project's channels through the communicator's DataAccess
 * system. Channels are the child nodes of "Channels" in the flattened system tree, and each
 * channel's variables are the rows of its item table page, fetched anew on every call by GetPage.
 * Every write goes through Change, which fetches the page, edits its DataTable in a callback and
 * hands the page back with SetDataPage. Reads skip rows marked deleted. Only the Name, Type, Text
 * and ClientIntern columns are mapped, and the last three only where the table has them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The variable system over the DataAccess pages: each channel node's item table holds its variables.
    /// </summary>
    internal partial class VariableSystem : IVariableSystem
    {
        /// <summary>
        /// Key of the internal variables' node: GetChannels leaves it out, and GetPage maps the
        /// channel name "Intern" to it.
        /// </summary>
        private const string InternalVarsKey = "InternalVars";

        private const string InternChannelName = "Intern";

        private readonly Project project;

        public VariableSystem(Project project)
        {
            this.project = project;
            // The DataAccess system is set up here, before any GetSystemRoot or GetDataPage call
            // that the other methods make.
            project.Communicator.InitializeSystem(SystemTypes.DataAccess);
        }

        public IProject Project => this.project;

        private ICommunicator Communicator => this.project.Communicator;

        public Channel GetChannel(string name)
        {
            // Each lookup rebuilds the whole channel list; with duplicate names, the first channel
            // in FlatNodes order wins.
            return this.GetChannels().FirstOrDefault(c => c.Name == name);
        }

        public IEnumerable<Channel> GetChannels()
        {
            RootNode root = this.Communicator.GetSystemRoot(SystemTypes.DataAccess);
            if (root == null)
            {
                // A missing system root gives an empty list, not null.
                return Enumerable.Empty<Channel>();
            }

            // The channel nodes hang under "Channels"; their name is the Name parameter (the node
            // text adds the driver's ProgID).
            // The internal variables' node (key InternalVars) is not listed: its variables are the
            // fixed channel "Intern", the name its texts are kept under, which callers add themselves.
            return root.FlatNodes.Cast<Node>()
                .Where(n => n.ParentKey == "Channels" && n.Key != InternalVarsKey)
                .Select(n => new Channel { Name = n.DBParameters.Contains("Name") ? n.DBParameters["Name"].Value as string : n.Text, Key = n.Key })
                .ToList();
        }

        /// <summary>
        /// Of a channel only its name is read yet, so there is nothing to write unless it is renamed,
        /// which is refused.
        /// </summary>
        public bool UpdateChannel(string name, Channel item)
        {
            // Only a rename is checked. Equal names return true and write nothing, whatever the
            // other fields of item hold.
            if (item.Name != name)
            {
                throw new NotSupportedException("UpdateChannel: renaming a channel is not written yet");
            }

            return true;
        }

        public IEnumerable<Variable> GetVariables(string channelName)
        {
            IDataPage page = this.GetPage(channelName);
            if (page == null)
            {
                return Enumerable.Empty<Variable>();
            }

            // Deleted rows stay in the table until accepted, and reading their columns throws, so
            // they are filtered out first.
            return page.Items.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(ToVariable).ToList();
        }

        public Variable GetVariable(string channelName, string variableName)
        {
            return this.GetVariables(channelName).FirstOrDefault(v => v.Name == variableName);
        }

        public bool InsertVariable(string channelName, Variable variable)
        {
            // A single insert is a one-item batch, so it shares the single page fetch and
            // write-back of InsertVariables.
            return this.InsertVariables(channelName, new[] { variable });
        }

        public bool InsertVariables(string channelName, IEnumerable<Variable> variables)
        {
            return this.Change(channelName, table =>
            {
                foreach (Variable variable in variables)
                {
                    // NewRow gives a row with the table's column defaults; columns that Fill does
                    // not set keep them.
                    DataRow row = table.NewRow();
                    Fill(row, variable);
                    table.Rows.Add(row);
                }
            });
        }

        public bool UpdateVariable(string channelName, string variableName, Variable variable)
        {
            return this.Change(channelName, table =>
            {
                DataRow row = Find(table, variableName);
                // An unknown variable name is passed over silently. Change still writes the page
                // back and reports true unless the project is read-only.
                if (row != null)
                {
                    Fill(row, variable);
                }
            });
        }

        public bool DeleteVariable(string channelName, string variableName)
        {
            return this.Change(channelName, table => Find(table, variableName)?.Delete());
        }

        /// <summary>
        /// Updates the named variables, the i-th name with the i-th variable, in one page.
        /// </summary>
        public bool UpdateVariables(string channelName, IEnumerable<string> variableNames, IEnumerable<Variable> variables)
        {
            return this.Change(channelName, table =>
            {
                // Zip stops at the shorter sequence: with three names and two variables, the third
                // name is not updated.
                foreach (var pair in variableNames.Zip(variables, (name, variable) => new { name, variable }).ToList())
                {
                    DataRow row = Find(table, pair.name);
                    if (row != null)
                    {
                        Fill(row, pair.variable);
                    }
                }
            });
        }

        public bool DeleteVariables(string channelName, IEnumerable<string> variableNames)
        {
            return this.Change(channelName, table =>
            {
                // The names are enumerated once, before any row is deleted.
                foreach (string name in variableNames.ToList())
                {
                    Find(table, name)?.Delete();
                }
            });
        }

        private IDataPage GetPage(string channelName)
        {
            // "Intern" goes straight to the InternalVars node, since GetChannels never lists it;
            // any other unknown name gives a null key and so a null page.
            string key = channelName == InternChannelName ? InternalVarsKey : this.GetChannels().FirstOrDefault(c => c.Name == channelName)?.Key;
            return key == null ? null
                : this.Communicator.GetDataPage(SystemTypes.DataAccess, key, EditorTableTypes.ItemTable, Guid.Empty);
        }

        /// <summary>
        /// Edits the channel's item table and hands the page back to the provider, which drops it
        /// while the project is read-only. True when the change was taken.
        /// </summary>
        private bool Change(string channelName, Action<DataTable> change)
        {
            IDataPage page = this.GetPage(channelName);
            if (page == null)
            {
                // An unknown channel writes nothing and reports false.
                return false;
            }

            change(page.Items);
            // The page is handed back even when the callback found no row to edit.
            this.Communicator.SetDataPage(page, Guid.Empty);
            // The result depends only on the read-only state at this point; the outcome of
            // SetDataPage is not checked.
            return !this.project.IsReadOnly;
        }

        private static DataRow Find(DataTable table, string name)
        {
            // Deleted rows are skipped before their Name is read; with duplicate names, the first
            // live row is the one edited.
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Name"] == name);
        }

        private static Variable ToVariable(DataRow row)
        {
            // ClientIntern is false when the column is missing or holds anything but a bool, such
            // as DBNull.
            return new Variable
            {
                Name = row["Name"] as string,
                Type = row.Table.Columns.Contains("Type") ? row["Type"] as string : null,
                Text = row.Table.Columns.Contains("Text") ? row["Text"] as string : null,
                ClientIntern = row.Table.Columns.Contains("ClientIntern") && row["ClientIntern"] is bool && (bool)row["ClientIntern"],
            };
        }

        private static void Fill(DataRow row, Variable variable)
        {
            // Name is always written, so the table must have that column. A null Type or Text is
            // stored as DBNull, and the value read back is then null.
            row["Name"] = variable.Name;
            if (row.Table.Columns.Contains("Type"))
            {
                row["Type"] = (object)variable.Type ?? DBNull.Value;
            }

            if (row.Table.Columns.Contains("Text"))
            {
                row["Text"] = (object)variable.Text ?? DBNull.Value;
            }

            if (row.Table.Columns.Contains("ClientIntern"))
            {
                row["ClientIntern"] = variable.ClientIntern;
            }
        }
    }
}
