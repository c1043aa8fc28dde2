/*
 * Reads an XML project layout into a ProjectFile; runtime loading and saving are not supported,
 * and each of them throws NotSupportedException. Loading moves the reader to the root element and
 * then to the Configuration element, turns that element into a ProjectSystem, and hands every
 * following sibling element to a reader chosen by element name. The async load only runs the
 * synchronous one on a thread-pool thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.ProjectFileModel.RaldeRenXml;
using RaldeRen.Xaml;

namespace RaldeRen.ProjectFileModel
{
    class ProjectFileFactoryRaldeRenXml : ProjectFileFactory
    {
        /// <summary>
        /// The token can stop the task before it starts, but it is not passed into the load itself.
        /// </summary>
        protected override Task<ProjectFile> OnLoadProjectFileAsync(string pathToVw7File, CancellationToken cancellation)
        {
            // synchronous loading of xml 
            return Task.Run(() => OnLoadProjectFile(pathToVw7File), cancellation);
        }

        protected override ProjectFile OnLoadProjectFile(string pathToVw7File, CancellationToken cancellation = default)
        {
            ProjectFile projectFile = new ProjectFile {FilePath = pathToVw7File};
            using (var reader = new XmlTextReader(pathToVw7File))
            {
                // With no resolver, external entities are not fetched. Skipping whitespace lets
                // the single Read after the configuration land directly on the next element.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "MelveLorProjectFile")
                    {
                        break;
                    }
                }

                // If no Configuration element follows, this loop reads on to the end of the
                // document.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "Configuration")
                    {
                        break;
                    }
                }

                // The configuration is read together with the project name; a null result simply
                // adds no system.
                ProjectSystem cfgAsSystem = ProjectReaderConfiguration.ReadProjectConfig(reader, projectFile.Name);
                if (cfgAsSystem != null)
                {
                    projectFile.Systems.Add(cfgAsSystem);
                }

                reader.Read();
                // If the node after the configuration is not an element, the whole load returns
                // null and the partly filled project is dropped.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    return null;
                }

                LetSystemsReadProject(reader, projectFile);
            }

            return projectFile;
        }

        protected override Task<ProjectFile> OnLoadRuntimeFileAsync(string pathToVw7File, Action<IEnumerable<XmlPropertyAttribute>, IEnumerable<XmlAttributeUnknown>, object> deserializeCustomAttributeAction, CancellationToken cancellation)
        {
            throw new NotSupportedException("OnLoadRuntimeFile is not supported by " + GetType().Name);
        }

        protected override ProjectFile OnLoadRuntimeFile(string pathToVw7File, Action<XElement, Type, object> deserializeCustomAttributeAction)
        {
            throw new NotSupportedException("OnLoadRuntimeFile is not supported by " + GetType().Name);
        }

        protected override void OnSaveProjectFile(string pathToVw7File, ProjectFile projectFile)
        {
            throw new NotSupportedException("OnSaveProjectFile is not supported by " + GetType().Name);
        }

        protected override Task OnSaveProjectFileAsync(string pathToVw7File, ProjectFile projectFile, CancellationToken cancellation)
        {
            throw new NotSupportedException("OnSaveProjectFile is not supported by " + GetType().Name);
        }

        /// <summary>
        /// Walks the element the reader is on and then its following siblings, stopping once Read
        /// fails or the depth falls below the starting depth. For example, with systems at depth 1
        /// under the root, reaching the root end tag at depth 0 ends the walk.
        /// </summary>
        static void LetSystemsReadProject(XmlReader reader, ProjectFile projectFile)
        {
            int depth = reader.Depth;

            // Element names are matched against a new reader collection on each call; a name with
            // no matching reader gives null.
            ProjectReaderCollection readers = new ProjectReaderCollection();
            do
            {
                string name = reader.Name;
                IProjectReader system = readers.GetValueOrDefault(name);
                if (system == null)
                {
                    // An unknown element is skipped up to its matching end tag; an empty element
                    // has no end tag and needs no skipping.
                    if (!reader.IsEmptyElement)
                    {
                        int readerDepth = reader.Depth;
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == readerDepth)
                            {
                                break; // end of unknown system
                            }
                        }
                    }
                }
                else
                {
                    SystemBase system2 = system.ReadProjectBranch(reader);
                    if (system2 != null)
                    {
                        projectFile.Systems.Add(system2);
                    }
                }
            }
            while (reader.Read() && reader.Depth >= depth);
        }
    }
}
