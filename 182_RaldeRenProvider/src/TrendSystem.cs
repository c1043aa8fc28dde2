using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The trend system over the Trend tree: the nodes under "Archives" are the archives, their
    /// attributes in the node's parameters (Cmt the comment, Trigger, Reset, StartStop, NewFile and
    /// XVar the variables), and the item table of an archive node holds its trends with the text of
    /// the default language. The archive settings (a database path) have no place in the trend
    /// configuration, which is none; the new file mode, archive type and hysteresis mode are not
    /// read. Writes are refused while the project is read-only and not supported otherwise.
    /// </summary>
    internal class TrendSystem : ITrendSystem
    {
        private const string ArchivesKey = "Archives";

        private readonly Project project;

        public TrendSystem(Project project)
        {
            this.project = project;
            project.Communicator.InitializeSystem(SystemTypes.Trend);
        }

        public IProject Project => this.project;

        public IEnumerable<Archive> GetArchives()
        {
            return this.ArchiveNodes().Select(ToArchive).ToList();
        }

        public Archive GetArchive(string name) => this.GetArchives().FirstOrDefault(a => a.Name == name);

        public IEnumerable<Trend> GetTrends(string parentName)
        {
            Node archive = this.ArchiveNodes().FirstOrDefault(n => n.Text == parentName);
            return this.project.Rows(SystemTypes.Trend, archive?.Key).Select(ToTrend).ToList();
        }

        public Trend GetTrend(string parentName, string name) => this.GetTrends(parentName).FirstOrDefault(t => t.Name == name);

        public TrendConfiguration GetTrendConfiguration() => null;

        public bool DeleteArchive(string name) => this.Refuse("DeleteArchive");

        public bool DeleteTrend(string parentName, string name) => this.Refuse("DeleteTrend");

        public bool InsertArchive(Archive item) => this.Refuse("InsertArchive");

        public bool InsertTrend(string parentName, Trend item) => this.Refuse("InsertTrend");

        public bool UpdateArchive(string name, Archive item) => this.Refuse("UpdateArchive");

        public bool UpdateTrend(string parentName, string name, Trend item) => this.Refuse("UpdateTrend");

        public bool UpdateTrendConfiguration(TrendConfiguration item) => this.Refuse("UpdateTrendConfiguration");

        public bool InsertTrends(string parentName, IEnumerable<Trend> items) => WriteEach.All(items, item => this.InsertTrend(parentName, item));

        public bool DeleteArchives(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteArchive(name));

        public bool DeleteTrends(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteTrend(parentName, name));

        public bool InsertArchives(IEnumerable<Archive> items) => WriteEach.All(items, item => this.InsertArchive(item));

        public bool UpdateArchives(IEnumerable<string> names, IEnumerable<Archive> items) => WriteEach.All(names, items, (name, item) => this.UpdateArchive(name, item));

        public bool UpdateTrends(string parentName, IEnumerable<string> names, IEnumerable<Trend> items) => WriteEach.All(names, items, (name, item) => this.UpdateTrend(parentName, name, item));

        private bool Refuse(string name) => this.project.Refuse(name);

        private IEnumerable<Node> ArchiveNodes() => this.project.Children(SystemTypes.Trend, ArchivesKey);

        private static Archive ToArchive(Node node)
        {
            Func<string, string> value = name => node.DBParameters[name]?.Value as string;
            return new Archive
            {
                Name = node.Text,
                Comment = value("Cmt"),
                VariableFileTrigger = value("NewFile"),
                VariableReset = value("Reset"),
                VariableStartStop = value("StartStop"),
                VariableTrigger = value("Trigger"),
                VariableXAxis = value("XVar"),
            };
        }

        private static Trend ToTrend(DataRow row)
        {
            return new Trend
            {
                Name = row["Name"] as string,
                Comment = row["Cmt"] as string,
                Text = row["Text"] as string,
                ItemTrend = row["TrendVar"] as string,
                VariableErrorValue = row["ErrorValue"] as string,
                VariableHysteresis = row["Hysteresis"] as string,
                VariableMaximum = row["Maximum"] as string,
                VariableMinimum = row["Minimum"] as string,
                VariableSurrogateMaximum = row["SurrogateMax"] as string,
                VariableSurrogateMinimum = row["SurrogateMin"] as string,
            };
        }
    }
}
