using System.Collections.Generic;
using System.Windows.Controls;
using RaldeRen.VariableImport.Model;
using RaldeRen.VariableImport.Model.Project;
using RaldeRen.VariableImport.Model.StructureData;
using RaldeRen.VariableImport.View.Configuration;
using RaldeRen.VariableImport.ViewModel.Configuration;

namespace RaldeRen.VariableImport.Interfaces
{
    /// <summary>
    /// A parser plug-in of the variable import: it reads the variables of one kind of data source.
    /// The import calls CommitConfiguration with the saved configuration, Initialize and
    /// EstablishConnection to open the source, StartParseProcess for the top level, ParseNode to
    /// expand a folder or structure, and Reset before parsing another project.
    /// </summary>
    public interface IParser
    {
        Configuration Configuration { get; }
        void CommitConfiguration(string configurationXml);
        void Initialize(VariableImportInfoBase importVariablesInfo);
        bool EstablishConnection();
        void Reset();
        List<ParserVariable> StartParseProcess();
        List<ParserVariable> ParseNode(ParserVariable parentNode);
        void ReadAttributes(ParserVariable wrapper);
        ParserStructure ReadStructure(string structureName);
        List<ConfigurationTabUserControl> ProvideConfigurationViews();
        UserControl ProvideConnectionConfigurationView();
        ConfigurationViewModel ProvideConfigurationViewModel();
        bool SupportsArraysAsSingleElements();
    }
}
