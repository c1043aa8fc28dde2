using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;

namespace EASY.UI.PreCompatibilityCheck.Configuration
{
    /// <summary>
    /// Parser for Project Configuration XML files
    /// Handles serialization and deserialization of .config files
    /// </summary>
    public class ProjectConfigurationParser
    {
        /// <summary>
        /// Read and parse a Project Configuration XML file
        /// </summary>
        /// <param name="filePath">Full path to the .config file</param>
        /// <returns>Parsed configuration model</returns>
        /// <exception cref="FileNotFoundException">If file doesn't exist</exception>
        /// <exception cref="InvalidOperationException">If XML parsing fails</exception>
        public ProjectConfigurationModel ReadConfig(string filePath)
        {
            // A missing file is reported as FileNotFoundException here, before the try, so callers
            // can tell it apart from a malformed file.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"Project configuration file not found: {filePath}");
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProjectConfigurationModel));
                
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (XmlReader xmlReader = XmlReader.Create(fileStream))
                {
                    var result = (ProjectConfigurationModel)serializer.Deserialize(xmlReader);
                    // Guards a null deserialization result so callers never receive a null model
                    // from a successful read.
                    return result ?? throw new InvalidOperationException("Failed to deserialize project configuration");
                }
            }
            catch (Exception ex) when (!(ex is FileNotFoundException))
            {
                // Any other failure, including I/O errors while opening and XML format errors, is
                // wrapped so callers only need to catch InvalidOperationException; the original
                // exception is kept as the inner exception.
                throw new InvalidOperationException($"Error parsing project configuration XML: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Write a Project Configuration Model to an XML file
        /// </summary>
        /// <param name="config">Configuration to save</param>
        /// <param name="filePath">Output file path</param>
        /// <exception cref="ArgumentNullException">If config is null</exception>
        /// <exception cref="InvalidOperationException">If XML serialization fails</exception>
        public void WriteConfig(ProjectConfigurationModel config, string filePath)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProjectConfigurationModel));
                
                // GetDirectoryName returns null or empty for a bare file name; the directory is
                // then only created when the path actually names one.
                string? directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // FileMode.Create truncates an existing file, so a failure during serialization
                // can leave a partially written file behind.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, new XmlWriterSettings
                {
                    Indent = true,
                    IndentChars = "\t",
                    Encoding = System.Text.Encoding.UTF8
                }))
                {
                    serializer.Serialize(xmlWriter, config);
                }
            }
            catch (Exception ex)
            {
                // Every write failure, including directory creation and access errors, surfaces as
                // InvalidOperationException.
                throw new InvalidOperationException($"Error writing project configuration XML: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Quick check to extract Type of Device without full parsing
        /// </summary>
        /// <param name="filePath">Path to the configuration file</param>
        /// <returns>Type of device if found, null otherwise</returns>
        public string? GetTypeOfDevice(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                // Loads the whole document but skips model deserialization, so this works even
                // when the file does not match the model shape.
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                
                // Returns the first matching Device under any Server element in document order, at
                // any depth; other servers are ignored.
                var deviceNode = doc.SelectSingleNode("//Server/Device[@TypeOfDevice]");
                return deviceNode?.Attributes?["TypeOfDevice"]?.Value;
            }
            catch
            {
                // Any load or XPath failure yields null, the same as a missing attribute, so
                // callers cannot distinguish the cases.
                return null;
            }
        }

        /// <summary>
        /// Validate that the configuration file has required structure
        /// </summary>
        /// <param name="filePath">Path to the configuration file</param>
        /// <param name="errorMessage">Output error message if validation fails</param>
        /// <returns>True if valid, false otherwise</returns>
        public bool ValidateStructure(string filePath, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (!File.Exists(filePath))
            {
                errorMessage = "File does not exist";
                return false;
            }

            try
            {
                // ReadConfig exceptions are caught below and turned into a message, so this method
                // never throws for a bad file.
                ProjectConfigurationModel config = ReadConfig(filePath);

                if (config.ProjectGroup == null)
                {
                    errorMessage = "Missing ProjectGroup element";
                    return false;
                }

                if (config.ProjectGroup.Servers?.ServerList == null || config.ProjectGroup.Servers.ServerList.Count == 0)
                {
                    errorMessage = "No servers defined in configuration";
                    return false;
                }

                // Only the first server is checked; later servers may lack a device or type and
                // still pass.
                var firstServer = config.ProjectGroup.Servers.ServerList[0];
                if (firstServer.Device == null)
                {
                    errorMessage = "Missing Device configuration in server";
                    return false;
                }

                // An empty TypeOfDevice attribute is rejected the same as a missing one.
                if (string.IsNullOrEmpty(firstServer.Device.TypeOfDevice))
                {
                    errorMessage = "TypeOfDevice is not specified";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                errorMessage = $"Validation error: {ex.Message}";
                return false;
            }
        }
    }
}
