namespace Lanrovel.Setup.Plugin.EasyUiDesigner
{
	using Lanrovel.Setup.Frame.Contracts;
	using Lanrovel.Setup.Frame.Contracts.Exceptions;
	using Lanrovel.Setup.Plugin.Common;
	using Microsoft.Win32;
	using System;

    /// <summary>
    /// Implementation of the <see cref="IPlugin"/> interface for the detection of an existing RaldeRen installation.
    /// </summary>
    /// 
    /// <seealso cref="Lanrovel.Setup.Frame.Contracts.IPlugin" />
    public class EasyUiDesignerPlugin : IPlugin
    {
        public string Name => TextData.Title;
        /// <summary>
        /// Presumably orders this plugin against other plugins in the frame.
        /// </summary>
        public int Priority => 10;

        /// <summary>
        /// Executed at the first step of the setup frame before the initialization begins.
        /// </summary>
        /// <param name="config"></param>
        public void OnStep1PreInitialize(ISetupConfig config)
        {
            // Log the detection of an existing RaldeRen installation
            config.LogMsg(this, TextData.LogMsgDetectRaldeRen, LogLevelType.Info);

            var installedName = "";
            // The result depends only on the vendor check, so installedName may be empty or null
            // even when setup is stopped.
            if (IsRaldeRenInstalled(out installedName))
            {
                config.LogMsg(this, TextData.LogMsgResultDetected, LogLevelType.Success, installedName);

                // Throwing here ends setup in step 1, before planning or installation, so nothing
                // has been changed on the machine yet.
                throw new EndOfSetupException(
                    string.Format(TextData.RaldeRenExistsCaption, config.Content.SetupApplicationTitle),
                    string.Format(TextData.RaldeRenExistsText, installedName)
                    );
            }
        }

        /// <summary>
        /// Executed directly after step 1 when the initialization has been finished.
        /// </summary>
        public void OnStep2Initialized(ISetupConfig config)
        {
        }

        /// <summary>
        /// Executed directly after step 2 (No own changes of step 2).
        /// </summary>
        public void OnStep3LicenseChange(ISetupConfig config)
        {
        }

        /// <summary>
        /// Executed directly after step 3 (No own changes of step 3).
        /// </summary>
        public void OnStep4PlanningComplete(ISetupConfig config)
        {
        }

        /// <summary>
        /// Executed directly after step 4. The start of the real setup 
        /// operation has been. There is no rollback possible, anymore. 
        /// </summary>
        public void OnStep5StartInstall(ISetupConfig config)
        {
        }

        /// <summary>
        /// Executed directly after step 5 when the whole installation 
        /// progress has been finished (Succeeded or failed with or 
        /// without rollback).
        /// </summary>
        public void OnStep6InstallationDone(ISetupConfig config, bool success)
        {
        }

        /// <summary>
        /// Executed directly after step 6 (No own changes of step 6).
        /// </summary>
        public void OnStep7HiddenRemoval(ISetupConfig config)
        {
        }

        /// <summary>
        /// Returns whether RaldeRen is installed by another vendor. Vendor must not be Lanrovel to be true.
        /// </summary>
        /// 
        /// <param name="name">Returns the installed name, otherwise an empty string.</param>
        /// 
        /// <returns>
        /// <c>true</c> if RaldeRen of another vendor is installed; otherwise, <c>false</c>.
        /// </returns>
        private bool IsRaldeRenInstalled(out string name)
        {
            // Registry.GetValue returns null when the key is missing and the default ("") only
            // when the key exists without this value; "as string" also yields null for non-string
            // values, so name can be null here.
            name = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORREREL GmbH\RaldeRen\7.0", "ProductDisplayName", "") as string;

            // A missing key or value counts as vendor "Lanrovel", so a machine without this
            // product never blocks setup. A non-string Vendor value also falls back to "Lanrovel"
            // through the null check.
            var vendor = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORREREL GmbH\RaldeRen\7.0", "Vendor", "Lanrovel") as string ?? "Lanrovel";
            // Any other vendor text, including an empty string, returns true; the comparison
            // ignores case, so "LANROVEL" is treated as the own vendor.
            return !string.Equals(vendor, "Lanrovel", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
