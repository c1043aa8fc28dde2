/*
 * Walks a device configuration file through a view model and prints what it finds to the console.
 * RunExample probes a short list of relative paths and hands the first existing one to
 * DemonstrateProjectConfiguration. That method first asks the view model for the device type
 * without a full load, then loads the file. Only if IsConfigurationLoaded is set afterward does it
 * print project, device, server and client details and pass the device type to CheckDeviceType. On
 * a failed load it prints the view model's StatusMessage instead; nothing is returned to the
 * caller.
 */
using System;
using System.IO;
using EASY.UI.PreCompatibilityCheck.ProjectConfiguration;
using EASY.UI.PreCompatibilityCheck.ViewModels;

namespace EASY.UI.PreCompatibilityCheck.Configuration
{
    /// <summary>
    /// Demonstration class showing how to use the device configuration
    /// </summary>
    public class ProjectConfigurationDemo
    {
        /// <summary>
        /// Demonstrates loading and accessing device configuration
        /// </summary>
        /// <param name="configFilePath">Path to the configuration file</param>
        public static void DemonstrateProjectConfiguration(string configFilePath)
        {
            Console.WriteLine("=== Project Configuration Demo ===");
            Console.WriteLine($"Loading configuration from: {configFilePath}");
            Console.WriteLine();

            // Create configuration view model
            ProjectConfigurationViewModel configVM = new ProjectConfigurationViewModel(null);

            // Demonstrate quick TypeOfDevice check
            Console.WriteLine("Quick TypeOfDevice check:");
            // The quick check is printed before, and independently of, LoadConfiguration, so its
            // result appears even when the full load later fails.
            string quickCheck = configVM.GetTypeOfDeviceQuickly(configFilePath);
            Console.WriteLine($"TypeOfDevice (quick): {quickCheck}");
            Console.WriteLine();

            // Load full configuration
            Console.WriteLine("Loading full configuration...");
            // Loading reports its outcome through IsConfigurationLoaded and StatusMessage rather
            // than a return value, so those properties must be read after this call and not
            // before.
            configVM.LoadConfiguration(configFilePath);

            if (configVM.IsConfigurationLoaded)
            {
                Console.WriteLine("✓ Configuration loaded successfully!");
                Console.WriteLine($"Status: {configVM.StatusMessage}");
                Console.WriteLine();

                // Display project information
                Console.WriteLine("=== Project Information ===");
                Console.WriteLine($"Project Name: {configVM.ProjectGroupName}");
                Console.WriteLine($"Language: {configVM.ProjectLanguage}");
                Console.WriteLine($"Runtime Version: {configVM.RuntimeVersion}");
                Console.WriteLine($"Creation Date: {configVM.ProjectDate}");
                Console.WriteLine();

                // Display device information
                Console.WriteLine("=== Device Information ===");
                Console.WriteLine($"TypeOfDevice: {configVM.TypeOfDevice}");
                // DeviceInfo is guarded against null, so a loaded configuration without device
                // details still prints the TypeOfDevice line above and skips only the file names
                // and visibility.
                if (configVM.DeviceInfo != null)
                {
                    Console.WriteLine($"Description File: {configVM.DeviceInfo.DescriptionFileName}");
                    Console.WriteLine($"Restriction File: {configVM.DeviceInfo.RestrictionFileName}");
                    Console.WriteLine($"Is Visible: {configVM.DeviceInfo.IsVisible}");
                }
                Console.WriteLine();

                // Display servers
                Console.WriteLine("=== Servers ===");
                // Each server's own TypeOfDevice is printed alongside its type and template,
                // separately from the project-level TypeOfDevice shown in the device section.
                foreach (ServerInfo server in configVM.Servers)
                {
                    Console.WriteLine($"Server: {server.Name}");
                    Console.WriteLine($"  - Type: {server.ProjectType}");
                    Console.WriteLine($"  - Template: {server.ProjectTemplate}");
                    Console.WriteLine($"  - Device Type: {server.TypeOfDevice}");
                }
                Console.WriteLine();

                // Display clients
                Console.WriteLine("=== Clients ===");
                foreach (ClientInfo client in configVM.Clients)
                {
                    Console.WriteLine($"Client: {client.Name}");
                    Console.WriteLine($"  - Server: {client.ServerName}");
                    Console.WriteLine($"  - Display Type: {client.DisplayType}");
                    Console.WriteLine($"  - UI Type: {client.UIType}");
                    // Resolution is printed as width, the letter x, then height, so a client with
                    // DeviceWidth 800 and DeviceHeight 480 prints 800x480.
                    Console.WriteLine($"  - Resolution: {client.DeviceWidth}x{client.DeviceHeight}");
                }
                Console.WriteLine();

                // Demonstrate specific TypeOfDevice usage
                CheckDeviceType(configVM.TypeOfDevice);
            }
            else
            {
                Console.WriteLine("✗ Failed to load configuration");
                Console.WriteLine($"Status: {configVM.StatusMessage}");
            }

            Console.WriteLine("=== Demo Complete ===");
        }

        /// <summary>
        /// Demonstrates checking specific device types
        /// </summary>
        /// <param name="typeOfDevice">The TypeOfDevice from configuration</param>
        private static void CheckDeviceType(string typeOfDevice)
        {
            Console.WriteLine("=== Device Type Analysis ===");
            
            // Matching is case-insensitive because the value is lowercased with the invariant
            // culture first, so "C530" takes the c530 branch. typeOfDevice must not be null, since
            // ToLowerInvariant is called on it directly.
            switch (typeOfDevice.ToLowerInvariant())
            {
                case "c530":
                    Console.WriteLine("Device Type: c530 - Lanrovel Touch Panel");
                    Console.WriteLine("- Industrial touch panel for HMI applications");
                    Console.WriteLine("- Supports various screen sizes");
                    Console.WriteLine("- Used in automation and control systems");
                    break;

                case "c520":
                    Console.WriteLine("Device Type: c520 - Lanrovel Touch Panel");
                    Console.WriteLine("- Industrial touch panel for HMI applications");
                    Console.WriteLine("- Supports various screen sizes");
                    Console.WriteLine("- Used in automation and control systems");
                    break;

                case "c550":
                    Console.WriteLine("Device Type: c550 - Lanrovel Touch Panel");
                    Console.WriteLine("- Industrial touch panel for HMI applications");
                    Console.WriteLine("- Supports various screen sizes");
                    Console.WriteLine("- Used in automation and control systems");
                    break;

                case "v450":
                    Console.WriteLine("Device Type: v450 - Lanrovel Touch Panel");
                    Console.WriteLine("- Industrial touch panel for HMI applications");
                    Console.WriteLine("- Supports various screen sizes");
                    Console.WriteLine("- Used in automation and control systems");
                    break;

                // c450 and c650 print two descriptive lines, while c530, c520, c550 and v450 share
                // the same three lines and differ only in the device name.
                case "c450":
                    Console.WriteLine("Device Type: c450 - Lanrovel Touch Panel");
                    Console.WriteLine("- Compact industrial touch panel");
                    Console.WriteLine("- Entry-level HMI solution");
                    break;

                case "c650":
                    Console.WriteLine("Device Type: c650 - Lanrovel Touch Panel");
                    Console.WriteLine("- Advanced industrial touch panel");
                    Console.WriteLine("- High-performance HMI solution");
                    break;

                default:
                    // Any value not listed above, including an empty string, lands here and is
                    // printed with its original casing, because only the switch expression was
                    // lowercased.
                    Console.WriteLine($"Device Type: {typeOfDevice}");
                    Console.WriteLine("- Unknown or custom device type");
                    Console.WriteLine("- Please refer to device documentation");
                    break;
            }

            Console.WriteLine();
        }

        /// <summary>
        /// Example usage method for testing purposes
        /// </summary>
        public static void RunExample()
        {
            // Try to find the configuration file in common locations
            string[] possiblePaths = {
                "Project_CySec.Project.Configuration.xml",
                @"WpfAppAiDemo\Project_CySec.Project.Configuration.xml",
                @"..\WpfAppAiDemo\Project_CySec.Project.Configuration.xml"
            };

            // Null marks that no candidate has been found yet; it stays null unless one of the
            // paths exists.
            string configFilePath = null;
            // Candidates are tried in array order and the first existing path wins. All are
            // relative, so they resolve against the current working directory, and the backslash
            // separators follow Windows path form.
            foreach (string path in possiblePaths)
            {
                if (File.Exists(path))
                {
                    configFilePath = path;
                    break;
                }
            }

            if (configFilePath != null)
            {
                DemonstrateProjectConfiguration(configFilePath);
            }
            else
            {
                // When none of the three locations exists, no load is attempted and only this hint
                // is printed.
                Console.WriteLine("Configuration file not found. Please specify the correct path.");
                Console.WriteLine("Expected file: Project_CySec.Project.Configuration.xml");
            }
        }
    }
}
