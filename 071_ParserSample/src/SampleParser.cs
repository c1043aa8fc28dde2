using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using VariableImport;
using RaldeRen.VariableImport.Interfaces;
using RaldeRen.VariableImport.Model;
using RaldeRen.VariableImport.Model.Project;
using RaldeRen.VariableImport.Model.StructureData;
using RaldeRen.VariableImport.View.Configuration;
using RaldeRen.VariableImport.ViewModel.Configuration;
using Parser.Sample.SampleData;

namespace Parser.Sample
{
    /// <summary>
    /// This is the Sample Parser. It is used to test every feature in RaldeRen Import. Therefore it has every data type, includes structs, u.s.w.
    /// </summary>
    public class SampleParser : IParser
    {
        // the test sample data
        private SampleDataSource sampleData;

        //a reference to the config view model of this parser:
        private ConfigurationViewModel configurationViewModel;
        /// <summary>
        /// This throws until CommitConfiguration has created the view model.
        /// </summary>
        public Configuration Configuration => configurationViewModel.Configuration;

        // to cache the structures
        private Dictionary<string, ParserStructure> structures;

        /// <summary>
        /// Is called when the configuration is saved. 
        /// </summary>
        /// <param name="configurationXml">the configuration in XML format saved by RaldeRen Import</param>
        public void CommitConfiguration(string configurationXml)
        {
            // create the configuration view model
            configurationViewModel = new ConfigurationViewModel();

            // convert the XML into the view models configuration
            configurationViewModel.Configuration = SharedUtils.DeSerializeConfiguration<Configuration>(configurationXml);

            // this function expects the parser to parse the project if it contains the configuration that is given.
            // Since this project is not tied to the TwinCAT PLC project, it does nothing.
        }

        /// <summary>
        /// Loads the Project that should be checked for variables (the Sample Data in this case)
        /// </summary>
        /// <param name="importVariablesInfo">The Info</param>
        public void Initialize(VariableImportInfoBase importVariablesInfo)
        {
            // create the data source
            sampleData = new SampleDataSource();

            // The cache is recreated on each Initialize, so structures from an earlier data source
            // are discarded.
            structures = new Dictionary<string, ParserStructure>();
        }

        /// <summary>
        /// Establishes a connection to the data source
        /// </summary>
        /// <returns>
        /// TRUE if connection could be established or is already established,
        /// otherwise FALSE.
        /// </returns>
        public bool EstablishConnection()
        {
            // The result is false when the assembly folder cannot be determined. A missing or
            // malformed file throws instead of returning false.
            bool success = false;

            // get the path of the folder where the executable and the resources reside
            string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // read the sample data from the file
            if (exeFolder != null) success = sampleData.ReadDataFromFile(Path.Combine(exeFolder, "Sample.Parser.Config.xaml"));

            // tell if the reading was successful
            return success;
        }

        /// <summary>
        /// Resets a parse process previously started - is called when a project switch is made, so you
        /// can clean up the structures from the old project. This function will only be called once
        /// between two <see cref="StartParseProcess"/> calls.
        /// </summary>
        public void Reset()
        {
            // This must run before a second StartParseProcess. Otherwise Dictionary.Add throws on
            // the structure names that are already cached.
            structures.Clear();
        }

        /// <summary>
        /// Parses the project for variables with the given settings.
        /// </summary>
        /// <returns>A list of all variables found in the project. Null if the project could not be read.</returns>
        public List<ParserVariable> StartParseProcess()
        {
            ///this function is called first to find the variables. Check Initialize and CommitConfiguration for the Configuration and the Settings
            
            // read all the structures
            foreach (SampleStructureInfo sampleStructureInfo in sampleData.Root.SampleStructures)
            {
                // convert it to a RaldeRen Import structure
                ParserStructure parserStructure = SampleDataToParserConverter.ConvertSampleStructureInfoToParserStructure(sampleStructureInfo);
                // Add throws on a duplicate structure name, both within the file and across parse
                // runs without a Reset in between.
                structures.Add(parserStructure.Name, parserStructure); // save it
            }

            // now parse the data root
            return ParseNode(sampleData.Root.SampleBranches, sampleData.Root.SampleItems);
        }

        /// <summary>
        /// Parses the project for variables with the given settings.
        /// </summary>
        /// <returns>A list of all variables found in the project. Null if the project could not be read.</returns>
        public List<ParserVariable> ParseNode(ParserVariable parentNode)
        {
            ///this function is called for two cases:
            /// 1.) You expand in the GUI
            /// 2.) You expand in Automated Variable import (to get all structure members or array elements as children)

            ///the filtering of theese Nodes is done in ralderen import. you need to return every Node you can get 
            /// -> so in our case we return our parent's childs (searching structures too)
            List<ParserVariable> byNode = new List<ParserVariable>();

            // Identifier is the fullpath in our case
            string identifier = parentNode.Identifier as string;

            // check if it is a string identifier.
            if (identifier != null)
            {
                // find the branch
                SampleBranch branch = FindBranch(identifier, sampleData.Root.SampleBranches);

                // check if it is a branch or an item, since it can{t be both.
                if (branch != null)
                {
                   // it is a branch, parse the contained items
                   byNode = this.ParseNode(branch.SampleBranches, branch.SampleItems, parentNode.FullPath);
                }
                else // it is an item
                {
                    // get the parent Path and item id
                    string parentPath = identifier.Substring(0, identifier.LastIndexOf(".", StringComparison.Ordinal));
                    // The identifier is cut at its last dot, so "A.B.Var" gives parent "A.B" and
                    // item "Var". An identifier without a dot makes LastIndexOf return -1, and
                    // Substring then throws.
                    string itemID = identifier.Remove(0, parentPath.Length + 1);

                    // get the parent branch
                    branch = FindBranch(parentPath, sampleData.Root.SampleBranches);

                    // check if we have found it
                    if (branch != null)
                    {
                        // find the item
                        SampleItemInfo itemInfo = FindItemInfo(itemID, branch.SampleItems);

                        // read its structure
                        var structure = ReadStructure(itemInfo.StructureName);

                        // convert it so it looks like a branch
                        branch = new SampleBranch()
                        {
                            Name = identifier
                        };

                        // for every member info, convert it to a item info so it looks like an item and it is a branch.
                        foreach (ParserStructureMember structureMember in structure.Members)
                        {
                            // Each member inherits the access right of the item it belongs to. Its
                            // ItemID extends the item's path, so a nested struct member can be
                            // expanded again through this same path.
                            branch.SampleItems.Add(SampleDataToParserConverter.ConvertParserStructureMemberToSampleItemInfo(structureMember, branch.Name, itemInfo.AccessRight));
                        }

                        // parse the structure members
                        byNode = this.ParseNode(branch.SampleBranches, branch.SampleItems, identifier);
                    }
                }
            }

            // tell them
            return byNode;
        }
        /// <summary>
        /// Converts the given items and branches of a node into nodes for the GUI.
        /// </summary>
        /// <param name="sampleBranches">the sample branches of the parent.</param>
        /// <param name="sampleItemInfos">The sample Items of the parent.</param>
        /// <param name="parentFullPath">the absolute path of the node, so it can be shown in the GUI.</param>
        /// <returns>the child nodes.</returns>
        private List<ParserVariable> ParseNode(System.Collections.ObjectModel.Collection<SampleBranch> sampleBranches, System.Collections.ObjectModel.Collection<SampleItemInfo> sampleItemInfos, string parentFullPath = "")
        {
            // Items are listed before branches. The order of each group follows the source
            // collection.
            List<ParserVariable> childNodes = new List<ParserVariable>();
            // First Endnodes (Variables)
            foreach (SampleItemInfo sampleItemInfo in sampleItemInfos)
            {
                var child = SampleDataToParserConverter.ConvertSampleItemInfoToParserVariable(sampleItemInfo);
                childNodes.Add(child);
            }

            // ... the Branches
            foreach (SampleBranch sampleBranch in sampleBranches)
            {
                var child = SampleDataToParserConverter.ConvertSampleBranchToParserVariable(sampleBranch, parentFullPath);
                childNodes.Add(child);
            }
            return childNodes;
        }

        /// <summary>
        /// Gets a specified sample branch by its dotted path
        /// </summary>
        /// <param name="identifier">the identifier</param>
        /// <param name="branches">the sample branches</param>
        /// <returns>the branch, or null if it was not found</returns>

        private SampleBranch FindBranch(string identifier, System.Collections.ObjectModel.Collection<SampleBranch> branches)
        {
            // The lookup walks one path segment per level, starting at the given branches.
            string[] splittedID = identifier.Split('.');

            System.Collections.ObjectModel.Collection<SampleBranch> curBranches = branches;
            for (int i = 0; i < splittedID.Length; i++)
            {
                foreach (SampleBranch branch in curBranches)
                {
                    // The last segment names the branch itself, so a path such as "A.B.A" is
                    // only matched at its third level.
                    if (i == splittedID.Length - 1)
                    {
                        if (!branch.Name.Equals(splittedID[i])) continue;
                        return branch;
                    }
                    if (branch.Name.Equals(splittedID[i]))
                    {
                        // The lookup descends into the first matching child.
                        curBranches = branch.SampleBranches;
                        break;
                    }
                }
            }
            // The result is null when no segment chain matches. ParseNode uses that to treat the
            // identifier as an item.
            return null;
        }

        /// <summary>
        /// Finds the item info with the spezified identifier
        /// </summary>
        /// <param name="identifier">the identifier to look for (=displayname)</param>
        /// <param name="branches">All Infos in the branch</param>
        /// <returns>the item info</returns>
        private SampleItemInfo FindItemInfo(string identifier, System.Collections.ObjectModel.Collection<SampleItemInfo> branches)
        {
            // The search matches on DisplayName, not ItemID, and returns the first hit. The result
            // is null when nothing matches.
            SampleItemInfo resInfo = null;
            foreach (var branch in branches)
            {
                if (branch.DisplayName.Equals(identifier))
                {
                    resInfo = branch;
                    break;
                }
            }
            return resInfo;
        }
        /// <summary>
        /// Reads further attributes and writes it into the wrapper
        /// </summary>
        /// <param name="wrapper">the target wrapper</param>
        public void ReadAttributes(ParserVariable wrapper)
        {
            ///here you can get some more data about the node, so your parser is more sophisticated
            ///but it is important to know, ReadAttributes is called after a node is added into the gui (so it is not always noticable for the user)
            ///
            /// It is important to know, we don't fetch the a new datastructure, because the reference to our node is the FullPath, which is "unique".
            /// We just search for the Node giving the fullpath, and set some more properties... so in your GUI these properties will be visible
            /// without overwriting even a single element      
        }

        /// <summary>
        /// Get additional information about a structure. This includes all structure members.
        /// </summary>
        /// <param name="structureName">name of the structure</param>
        /// <returns>all information about that structure</returns>
        public ParserStructure ReadStructure(string structureName)
        {
            // get it
            structures.TryGetValue(structureName, out var result);

            // tell it
            return result;
        }

        // some functions not used in this project.....

        public List<ConfigurationTabUserControl> ProvideConfigurationViews()
        {
            // An empty list means no configuration tabs are offered.
            return new List<ConfigurationTabUserControl>();
        }
        public UserControl ProvideConnectionConfigurationView()
        {
            return null;
        }
        public ConfigurationViewModel ProvideConfigurationViewModel()
        {
            return configurationViewModel;
        }
        public bool SupportsArraysAsSingleElements()
        {
            // Returns true unconditionally. Nothing in this parser reads FieldSize beyond the
            // default.
            return true;
        }
    }
}
