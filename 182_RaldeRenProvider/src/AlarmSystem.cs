using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The alarm system over the Alarm pages: the item table of the "AlarmClasses" node holds the
    /// alarm classes, with the state texts of the default language in Sign1 to Sign4.
    /// </summary>
    internal partial class AlarmSystem : IAlarmSystem
    {
        private const string AlarmClassesKey = "AlarmClasses";

        private readonly Project project;

        public AlarmSystem(Project project)
        {
            this.project = project;
            project.Communicator.InitializeSystem(SystemTypes.Alarm);
        }

        public IProject Project => this.project;

        private ICommunicator Communicator => this.project.Communicator;

        public IEnumerable<AlarmClass> GetAlarmClasses()
        {
            IDataPage page = this.GetClassesPage();
            return page == null ? Enumerable.Empty<AlarmClass>()
                : page.Items.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(ToAlarmClass).ToList();
        }

        public AlarmClass GetAlarmClass(string name)
        {
            return this.GetAlarmClasses().FirstOrDefault(c => c.Name == name);
        }

        public bool InsertAlarmClass(AlarmClass item)
        {
            return this.Change(table =>
            {
                DataRow row = table.NewRow();
                Fill(row, item);
                table.Rows.Add(row);
            });
        }

        public bool UpdateAlarmClass(string name, AlarmClass item)
        {
            return this.Change(table =>
            {
                DataRow row = Find(table, name);
                if (row != null)
                {
                    Fill(row, item);
                }
            });
        }

        public bool DeleteAlarmClass(string name)
        {
            return this.Change(table => Find(table, name)?.Delete());
        }

        private IDataPage GetClassesPage()
        {
            return this.Communicator.GetDataPage(SystemTypes.Alarm, AlarmClassesKey, EditorTableTypes.ItemTable, Guid.Empty);
        }

        /// <summary>
        /// Edits the class table and hands the page back to the provider, which drops it while the
        /// project is read-only. True when the change was taken.
        /// </summary>
        private bool Change(Action<DataTable> change)
        {
            IDataPage page = this.GetClassesPage();
            if (page == null)
            {
                return false;
            }

            change(page.Items);
            this.Communicator.SetDataPage(page, Guid.Empty);
            return !this.project.IsReadOnly;
        }

        private static DataRow Find(DataTable table, string name)
        {
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Name"] == name);
        }

        private static AlarmClass ToAlarmClass(DataRow row)
        {
            return new AlarmClass
            {
                Name = row["Name"] as string,
                StatusTextActive = row["Sign1"] as string,
                StatusTextActiveAcknowledge = row["Sign2"] as string,
                StatusTextInActive = row["Sign3"] as string,
                StatusTextInActiveAcknowledge = row["Sign4"] as string,
            };
        }

        private static void Fill(DataRow row, AlarmClass item)
        {
            row["Name"] = item.Name;
            row["Sign1"] = (object)item.StatusTextActive ?? string.Empty;
            row["Sign2"] = (object)item.StatusTextActiveAcknowledge ?? string.Empty;
            row["Sign3"] = (object)item.StatusTextInActive ?? string.Empty;
            row["Sign4"] = (object)item.StatusTextInActiveAcknowledge ?? string.Empty;
        }
    }
}
