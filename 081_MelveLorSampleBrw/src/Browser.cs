/*
 * Loads a browse tree from an XAML config in the device directory, indexes its items by full
 * alias, and serves both to the host through the BrowserBase overrides. The public Initialize
 * stores the init info and project path in SampleHelper, points the log at the project folder,
 * then runs the private Initialize. Any exception is logged, and the finally block offers the log
 * in a message box when LogFile.Attention is set. Browse, Structures and GetStructure read
 * SampleAddresspace, while the item ID lookups read flatItems, so all of them give empty or null
 * results until loading succeeds.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Xml.XPath;
using System.Diagnostics;
using RaldeRen.Browser.Utils;
using MelveLor.Browser.Shared;
using MelveLor.PDB.Helper;

namespace MelveLor.Sample.Brw
{
    public class Browser : BrowserBase
    {
        /// <summary>
        /// Keyed by full alias. Top-level items keep their own alias, and nested items use the
        /// dotted branch path, so an item "X" under branch "A" and child "B" is stored as "A.B.X".
        /// </summary>
        private Dictionary<string, SampleItemInfo> flatItems = new Dictionary<string, SampleItemInfo>();
        /// <summary>
        /// Holds the deserialized config; stays null before Initialize and when loading fails.
        /// </summary>
        internal SampleAddresspace SampleAddresspace { get; set; }

        public override void Initialize(BrowserInitInfo initInfo)
        {
            try
            {
                //Dont change this code
                //--------------------------------------------
                SampleHelper.VWNBrowserInitInfo = initInfo;

                // The log path below is built from this value, so the project info must be present
                // before anything is logged.
                SampleHelper.VWNProjectPath = initInfo.ProjectInfo.Path;
                LogFile.FileName = SampleHelper.VWNProjectPath + "\\Sample-Logger.txt";
                // Exceptions from reading or parsing the config, or from a duplicate alias, end up
                // in the catch below instead of reaching the host.
                Initialize();
            }
            catch (Exception ex)
            {
                LogFile.WriteDateAttentionAndCRLF(ex.ToString());
            }
            finally
            {
                // Runs after both success and failure, so a problem logged during loading is
                // offered to the user either way.
                LogFileMessageBox(LogFile.Attention);
            }
        }

        /// <summary>
        /// A null branch asks for the root. It is rebuilt on each call and wraps the top-level
        /// branches and items from the config. Any other branch is returned unchanged, because its children
        /// are already loaded.
        /// </summary>
        public override IBranch Browse(IBranch branchToBrowse, bool bDeep)
        {
            // Without a loaded config the root is a SampleBranch with empty collections from its
            // constructor.
            if (branchToBrowse == null && this.SampleAddresspace == null)
                return new SampleBranch();
            // The root shares the config's collection instances instead of copying them.
            if (branchToBrowse == null)
                return new SampleBranch()
                {
                    SampleBranches = this.SampleAddresspace.SampleBranches,
                    SampleItems = this.SampleAddresspace.SampleItems
                };
            return branchToBrowse;
        }

        public override StructureInfo[] Structures
        {
            get
            {
                // Null until a config has been loaded.
                return SampleAddresspace != null ? SampleAddresspace.Structures : null;
            }
        }

        /// <summary>
        /// Linear search with ordinal, case-sensitive string equality. The first structure with a
        /// matching name wins, and null is returned if none matches or no config is loaded.
        /// </summary>
        public override StructureInfo GetStructure(string structureName)
        {
            if (SampleAddresspace != null)
                foreach (SampleStructureInfo str in SampleAddresspace.SampleStructures)
                {
                    if (str.Name == structureName)
                        return str.ToStructureInfo();
                }
            return null;
        }

        /// <summary>
        /// An unknown alias yields an empty string instead of an exception.
        /// </summary>
        protected override string OnGetItemId(string Alias)
        {
            if (flatItems.ContainsKey(Alias))
                return flatItems[Alias].ItemID;
            else
                return String.Empty;
        }

        /// <summary>
        /// Output keeps the input order, one entry per alias, with an empty string for each alias
        /// that is not known.
        /// </summary>
        protected override string[] OnGetItemIdRange(string[] aliases)
        {
            var list = new List<string>();
            foreach (string item in aliases)
                list.Add(OnGetItemId(item));
            return list.ToArray();
        }

        private void Initialize()
        {
            // The log starts empty on every initialization, so Attention only reflects problems
            // from this run.
            LogFile.Delete();
            LogFile.Attention = false; //No message during browser initializing

            var productType = SampleHelper.VWNBrowserInitInfo.ProjectInfo.ProductType;

            productType.ToString();
            LogFile.WriteDateAndCRLF(String.Format("Development system: RaldeRen {0} Servicepack {1} ", RaldeRenInfoHelper.RaldeRenInfo.ActualVersion,
                       RaldeRenInfoHelper.RaldeRenInfo.GetServicePack(RaldeRenInfoHelper.RaldeRenInfo.ActualVersion, SampleHelper.VWNBrowserInitInfo.ProjectInfo.ProductType)));

            SampleAddresspace = null;
            string fileName = System.IO.Path.Combine(SampleHelper.VWNBrowserInitInfo.DeviceDirectory, "Sample.Brw.Config.xaml");
            // FileMode.Open throws when the config file is missing, and the public Initialize
            // catches and logs that.
            using (FileStream xamlFile = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                SampleAddresspace = (SampleAddresspace)XamlReader.Load(xamlFile);

            // Top-level items keep their own alias.
            foreach (var item in SampleAddresspace.SampleItems)
                flatItems.Add(item.Alias, item);

            // Each IBranch is cast to SampleBranch, so any other IBranch type in the config throws
            // InvalidCastException.
            foreach (SampleBranch branch in SampleAddresspace.SampleBranches)
                InternalReadBranches(branch, branch.Name);
        }

        private void InternalReadBranches(SampleBranch sampleBranch, string itemAddress)
        {
            foreach (var item in sampleBranch.SampleItems)
            {
                // Rewrites the alias on the item object itself, so later Browse results show the
                // dotted path too.
                item.Alias = itemAddress + "." + item.Alias;
                // Dictionary.Add throws on a duplicate full alias, which aborts the rest of the
                // load.
                flatItems.Add(item.Alias, item);
            }

            foreach (SampleBranch branch in sampleBranch.SampleBranches)
            {
                var itemTemp = itemAddress + "." + branch.Name;
                InternalReadBranches(branch, itemTemp);
            }
        }

        /// <summary>
        /// Shows specified message in file Sample-Logger.txt in the RaldeRen project folder
        /// only available in debug mode
        /// </summary>
        /// <param name="message"></param>
        [Conditional("DEBUG")]
        private void LogFileMessage(string message)
        {
            LogFile.WriteDateAttentionAndCRLF(message);
        }

        /// <summary>
        /// Open a message box, if there are some messages in the LogFile.
        /// </summary>
        /// <param name="show">Checks if there is content in the LogFile.</param>
        private void LogFileMessageBox(bool show)
        {
            if (show)
            {
                // TextResource looks up keys suffixed with "." and the host culture's LCID.
                TextResource tm = new TextResource(System.Reflection.Assembly.GetExecutingAssembly(), "MelveLor.Sample.Brw.Texts");
                // Produces the problem text followed by "!", a line break, the question text
                // followed by "?", and a trailing line break.
                string sMsg = string.Format("{0}!{1}{2}?{1}", tm.GetText("BrowsingProblem"), Environment.NewLine, tm.GetText("ShowLogfile"));
                DialogResult result = MessageBox.Show(sMsg, tm.GetText("CaptionBrowser"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                // The log file is opened only when the user answers Yes.
                if (DialogResult.Yes == result)
                    LogFile.Show();
            }
        }
    }
}
