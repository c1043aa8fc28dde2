/*
 * Declares a reader that turns an XML branch under a named root element into a SystemBase.
 */
using System.Xml;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
    public interface IProjectReader
    {
        string RootElementName { get; }

        SystemBase ReadProjectBranch(XmlReader reader);
    }
}
