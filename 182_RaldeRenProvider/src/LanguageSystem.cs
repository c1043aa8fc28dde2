/*
 * Reads and edits language texts by turning a dotted group path into its group node, fetching that
 * node's item page from the communicator, and mapping the page's rows to Text objects through
 * ToText and PerLanguage. Every lookup walks the system root again and nothing is cached; the only
 * state is the project, whose communicator is set up for the language system in the constructor
 * before any read. Text writes go through Change, which edits the page's table in place and hands
 * the page back. The plural write methods pass each element to the singular ones through
 * WriteEach.All.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The language system over the PDBLanguage pages: the text groups are nodes named by their Name
    /// parameter (a dotted path, e.g. "Application.TestTextGroup1"), and each group's item table holds
    /// its texts, one L&lt;LCID&gt; column per language. The languages are the rows of the Languages
    /// node, the fonts those of the Fonts node, the font classes those of the FontClasses node (the
    /// font of each language in its L&lt;LCID&gt; column). Writes that need a new node (groups,
    /// languages, fonts) are refused while the project is read-only and not supported otherwise.
    /// </summary>
    internal class LanguageSystem : ILanguageSystem
    {
        /// <summary>
        /// Supplies the communicator, the read-only flag and the row, child and refusal helpers
        /// that the methods below use.
        /// </summary>
        private readonly Project project;

        public LanguageSystem(Project project)
        {
            this.project = project;
            // Runs once per instance, before this class asks the communicator for any page or root
            // of the language system.
            project.Communicator.InitializeSystem(SystemTypes.PDBLanguage);
        }

        public IProject Project => this.project;

        private ICommunicator Communicator => this.project.Communicator;

        public IEnumerable<TextGroup> GetTextGroups(string parentName)
        {
            // Compares the parent part of each group's full dotted path with parentName, and a
            // null parentName stands for the top level. For example, the group
            // "Application.TestTextGroup1" comes back under the name "TestTextGroup1" when
            // parentName is "Application", and "Application" comes back for null or an empty
            // string. FullName runs once per group node, so each call walks the tree once for
            // every group.
            return this.GetGroupNodes()
                .Where(n => ParentName(this.FullName(n)) == (parentName ?? string.Empty))
                .Select(n => new TextGroup { Name = NameOf(n) })
                .ToList();
        }

        public TextGroup GetTextGroup(string parentName, string name)
        {
            // Uses an ordinal, case-sensitive name match and gives null when no group by that name
            // sits under parentName.
            return this.GetTextGroups(parentName).FirstOrDefault(g => g.Name == name);
        }

        public IEnumerable<Text> GetTexts(string parentName)
        {
            IDataPage page = this.GetPage(parentName);
            // An unknown group path gives an empty sequence rather than null. Deleted rows are
            // skipped because reading a field of a row whose state is Deleted throws.
            return page == null ? Enumerable.Empty<Text>()
                : page.Items.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(ToText).ToList();
        }

        public Text GetText(string parentName, string name)
        {
            // Gives the first undeleted text with that name, or null.
            return this.GetTexts(parentName).FirstOrDefault(t => t.Name == name);
        }

        public bool InsertText(string parentName, Text item)
        {
            return this.InsertTexts(parentName, new[] { item });
        }

        public bool InsertTexts(string parentName, IEnumerable<Text> items)
        {
            return this.Change(parentName, table =>
            {
                foreach (Text item in items)
                {
                    // Each item becomes a new row filled by Fill. A name that is already present
                    // is added again as a further row, and Find and GetText then return whichever
                    // row comes first.
                    DataRow row = table.NewRow();
                    Fill(row, item);
                    table.Rows.Add(row);
                }
            });
        }

        public bool UpdateText(string parentName, string name, Text item)
        {
            return this.Change(parentName, table =>
            {
                DataRow row = Find(table, name);
                // An unknown name changes nothing, yet the page is still handed back and the
                // result still comes from Change alone, so true does not show that a row was
                // found.
                if (row != null)
                {
                    Fill(row, item);
                }
            });
        }

        public bool DeleteText(string parentName, string name)
        {
            // DataRow.Delete removes a row that was only added and marks any other row as Deleted.
            // An unknown name does nothing, and the result follows the same rule as in UpdateText.
            return this.Change(parentName, table => Find(table, name)?.Delete());
        }

        public bool InsertTextGroup(string parentName, TextGroup item) => this.Refuse("InsertTextGroup");

        public bool UpdateTextGroup(string parentName, string name, TextGroup item) => this.Refuse("UpdateTextGroup");

        public bool DeleteTextGroup(string parentName, string name) => this.Refuse("DeleteTextGroup");

        /// <summary>
        /// The int argument is matched against each language's LCID.
        /// </summary>
        public Language GetLanguage(int name) => this.GetLanguages().FirstOrDefault(l => l.LCID == name);

        public IEnumerable<Language> GetLanguages()
        {
            // The Languages page is asked for by its fixed key, not through a group node.
            IDataPage page = this.Communicator.GetDataPage(SystemTypes.PDBLanguage, "Languages", EditorTableTypes.ItemTable, Guid.Empty);
            // Convert.ToInt32 throws when a row's LCID is DBNull or not numeric, and Name comes
            // back null when the cell is not a string.
            return page == null ? Enumerable.Empty<Language>()
                : page.Items.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                    .Select(r => new Language { LCID = Convert.ToInt32(r["LCID"]), Name = r["Name"] as string }).ToList();
        }

        public bool InsertLanguage(Language item) => this.Refuse("InsertLanguage");

        public bool UpdateLanguage(int name, Language item) => this.Refuse("UpdateLanguage");

        public bool DeleteLanguage(int name) => this.Refuse("DeleteLanguage");

        public FontType GetFont(string name) => this.GetFonts().FirstOrDefault(f => f.Name == name);

        /// <summary>
        /// The family is read from the FontName column. Size is converted with the invariant
        /// culture, so a stored "10.5" reads as 10.5 whatever the current culture is. The flag
        /// columns are cast straight to bool.
        /// </summary>
        public IEnumerable<FontType> GetFonts() => this.Rows("Fonts").Select(r => new FontType
        {
            Name = r["Name"] as string,
            FontFamilyName = r["FontName"] as string,
            Size = Convert.ToDouble(r["Size"], CultureInfo.InvariantCulture),
            Bold = (bool)r["Bold"],
            Italic = (bool)r["Italic"],
            Strikeout = (bool)r["Strikeout"],
            Underline = (bool)r["Underline"],
        }).ToList();

        public FontClass GetFontClass(string name) => this.GetFontClasses().FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// Each font class gets one FontClassInfo per L&lt;LCID&gt; column of its row, and each one
        /// names the font type used for that language.
        /// </summary>
        public IEnumerable<FontClass> GetFontClasses() => this.Rows("FontClasses").Select(r => new FontClass
        {
            Name = r["Name"] as string,
            FontClassInfos = PerLanguage(r, (lcid, text) => new FontClassInfo(lcid, text)).ToList(),
        }).ToList();

        public bool InsertFont(FontType item) => this.Refuse("InsertFont");

        public bool UpdateFont(string name, FontType item) => this.Refuse("UpdateFont");

        public bool DeleteFont(string name) => this.Refuse("DeleteFont");

        public bool InsertFontClass(FontClass item) => this.Refuse("InsertFontClass");

        public bool UpdateFontClass(string name, FontClass item) => this.Refuse("UpdateFontClass");

        public bool DeleteFontClass(string name) => this.Refuse("DeleteFontClass");

        /// <summary>
        /// Passes the request to the project's row helper for the PDBLanguage system.
        /// </summary>
        private IEnumerable<DataRow> Rows(string key) => this.project.Rows(SystemTypes.PDBLanguage, key);

        private IEnumerable<Node> GetGroupNodes()
        {
            RootNode root = this.Communicator.GetSystemRoot(SystemTypes.PDBLanguage);
            // A missing root gives no groups. The list is built once with ToList, so callers can
            // enumerate it more than once while FullName reads the root again.
            return root == null ? Enumerable.Empty<Node>()
                : root.FlatNodes.Cast<Node>().Where(n => n.NodeType == NodeTypes.TextGroup).ToList();
        }

        /// <summary>
        /// The dotted path of a text group: the names of its text group parents and its own.
        /// </summary>
        private string FullName(Node node)
        {
            RootNode root = this.Communicator.GetSystemRoot(SystemTypes.PDBLanguage);
            string fullName = NameOf(node);
            // Climbs the ParentKey links through the flat node list and puts each parent's name in
            // front, stopping when the lookup gives null or a node that is not a text group. For
            // example, TestTextGroup1 under the group Application, which sits under a non-group
            // node, gives "Application.TestTextGroup1".
            for (Node parent = root.FlatNodes[node.ParentKey]; parent != null && parent.NodeType == NodeTypes.TextGroup; parent = root.FlatNodes[parent.ParentKey])
            {
                fullName = NameOf(parent) + "." + fullName;
            }

            return fullName;
        }

        private static string NameOf(Node node)
        {
            // Takes the Name parameter when the node has one and the node's display text
            // otherwise; a Name value that is not a string gives null.
            return node.DBParameters.Contains("Name") ? node.DBParameters["Name"].Value as string : node.Text;
        }

        private static string ParentName(string fullName)
        {
            // Everything before the last dot is the parent path, so "A.B.C" gives "A.B", and "A"
            // gives an empty string, meaning the top level.
            int dot = fullName.LastIndexOf('.');
            return dot < 0 ? string.Empty : fullName.Substring(0, dot);
        }

        private IDataPage GetPage(string groupName)
        {
            // groupName must be the full dotted path. The first group node whose path matches is
            // used, and its Key selects the item page.
            Node node = this.GetGroupNodes().FirstOrDefault(n => this.FullName(n) == groupName);
            return node == null ? null
                : this.Communicator.GetDataPage(SystemTypes.PDBLanguage, node.Key, EditorTableTypes.ItemTable, Guid.Empty);
        }

        /// <summary>
        /// Edits the group's text table and hands the page back to the provider, which drops it
        /// while the project is read-only. True when the change was taken.
        /// </summary>
        private bool Change(string groupName, Action<DataTable> change)
        {
            IDataPage page = this.GetPage(groupName);
            // An unknown group returns false without running the change at all.
            if (page == null)
            {
                return false;
            }

            // The table is edited in place before SetDataPage, so the page that is handed back
            // carries the edit. The result comes from the read-only flag, not from SetDataPage, so
            // false means either an unknown group or a read-only project.
            change(page.Items);
            this.Communicator.SetDataPage(page, Guid.Empty);
            return !this.project.IsReadOnly;
        }

        private bool Refuse(string name) => this.project.Refuse(name);

        private static DataRow Find(DataTable table, string name)
        {
            // Deleted rows are checked first, because reading Name from a deleted row throws.
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Name"] == name);
        }

        private static Text ToText(DataRow row)
        {
            // Description stays null for tables without a Descr column, and TextInfos holds one
            // entry per language column.
            return new Text
            {
                Name = row["Name"] as string,
                Description = row.Table.Columns.Contains("Descr") ? row["Descr"] as string : null,
                TextInfos = PerLanguage(row, (lcid, text) => new TextInfo(lcid, text)).ToList(),
            };
        }

        /// <summary>
        /// The row's value of each language, from its L&lt;LCID&gt; columns.
        /// </summary>
        private static IEnumerable<T> PerLanguage<T>(DataRow row, Func<int, string, T> create)
        {
            foreach (DataColumn column in row.Table.Columns)
            {
                // A column counts as a language when its name is "L" followed by an integer, so
                // L1033 gives the LCID 1033 and columns such as Name or Descr are passed over. A
                // cell that is not a string gives a null text.
                if (column.ColumnName.StartsWith("L") && int.TryParse(column.ColumnName.Substring(1), out int lcid))
                {
                    yield return create(lcid, row[column] as string);
                }
            }
        }

        private static void Fill(DataRow row, Text item)
        {
            // A null description or text is written as an empty string.
            row["Name"] = item.Name;
            if (row.Table.Columns.Contains("Descr"))
            {
                row["Descr"] = (object)item.Description ?? string.Empty;
            }

            // Only languages that already have an L<LCID> column are written, and a TextInfo for
            // any other LCID is dropped. Languages that the item leaves out keep their old value
            // on update, or the column default on insert.
            foreach (TextInfo info in item.TextInfos ?? Enumerable.Empty<TextInfo>())
            {
                string column = "L" + info.LCID;
                if (row.Table.Columns.Contains(column))
                {
                    row[column] = (object)info.Text ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// The batch methods hand each name or item to the matching singular method through
        /// WriteEach.All. Here only DeleteTexts reaches Change; the others reach Refuse for each
        /// element.
        /// </summary>
        public bool DeleteFontClasses(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteFontClass(name));

        public bool DeleteFonts(IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteFont(name));

        public bool DeleteLanguages(IEnumerable<int> names) => WriteEach.All(names, name => this.DeleteLanguage(name));

        public bool DeleteTextGroups(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteTextGroup(parentName, name));

        public bool DeleteTexts(string parentName, IEnumerable<string> names) => WriteEach.All(names, name => this.DeleteText(parentName, name));

        public bool InsertFontClasses(IEnumerable<FontClass> items) => WriteEach.All(items, item => this.InsertFontClass(item));

        public bool InsertFonts(IEnumerable<FontType> items) => WriteEach.All(items, item => this.InsertFont(item));

        public bool InsertLanguages(IEnumerable<Language> items) => WriteEach.All(items, item => this.InsertLanguage(item));

        /// <summary>
        /// The update batches pass both the names and the items to WriteEach.All, which gives the
        /// singular update one name and one item at a time.
        /// </summary>
        public bool UpdateFontClasses(IEnumerable<string> names, IEnumerable<FontClass> items) => WriteEach.All(names, items, (name, item) => this.UpdateFontClass(name, item));

        public bool UpdateFonts(IEnumerable<string> names, IEnumerable<FontType> items) => WriteEach.All(names, items, (name, item) => this.UpdateFont(name, item));

        public bool UpdateLanguages(IEnumerable<int> names, IEnumerable<Language> items) => WriteEach.All(names, items, (name, item) => this.UpdateLanguage(name, item));

        /// <summary>
        /// Each text is updated by its own Change call, so for every element the group is looked up
        /// and the page handed back again.
        /// </summary>
        public bool UpdateTexts(string parentName, IEnumerable<string> names, IEnumerable<Text> items) => WriteEach.All(names, items, (name, item) => this.UpdateText(parentName, name, item));
    }
}
