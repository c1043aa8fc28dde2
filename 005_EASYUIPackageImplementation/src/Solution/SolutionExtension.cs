/*
 * Hooks the solution lifecycle of the host IDE: each override first runs the base handler, and six
 * of them then only write a fixed message to output. A compatibility check view model shared by
 * the overrides is given the solution path and name in SolutionOpening. SolutionOpened then asks
 * it for a flag set of reasons, turns every set flag into a line, and logs them as one Info entry
 * when the result is not Compatible.
 */
using EASY.UI.PreCompatibilityCheck.Compatibility;
using EASY.UI.PreCompatibilityCheck.Enumerations;
using IDE.Extensibility;
using System;
using SybeRen.PlugInManager.Shared;
using MelveLor.Development.Services;

namespace EASY.UI.PackageImplementation.Solution
{
    public class SolutionExtension : SolutionPackageBase
    {
        /// <summary>
        /// Constructed with a null argument and kept for the lifetime of this extension, so
        /// SolutionOpening and SolutionOpened work on the same instance.
        /// </summary>
        public CompatibilityCheckViewModel CompatibilityCheckViewModel = new CompatibilityCheckViewModel(null);

        public override void SolutionBuildCompleted(bool successful)
        {
            base.SolutionBuildCompleted(successful);
            LogDebugEntryToOutput("custom override: SolutionBuildCompleted", LoggingSeverity.Error);
        }

        public override void SolutionBuildStarted()
        {
            base.SolutionBuildStarted();
            LogDebugEntryToOutput("custom override: SolutionBuildStarted", LoggingSeverity.Error);
        }

        public override void SolutionClosed()
        {
            base.SolutionClosed();
            LogDebugEntryToOutput("custom override: SolutionClosed", LoggingSeverity.Error);
        }

        public override void SolutionClosing()
        {
            base.SolutionClosing();
            LogDebugEntryToOutput("custom override: SolutionClosing", LoggingSeverity.Error);
        }

        public override void SolutionMerged(bool successful)
        {
            base.SolutionMerged(successful);
            LogDebugEntryToOutput("custom override: SolutionMerged", LoggingSeverity.Error);
        }

        public override void SolutionMerging()
        {
            base.SolutionMerging();
            LogDebugEntryToOutput("custom override: SolutionMerging", LoggingSeverity.Error);
        }

        public override void SolutionOpened()
        {
            base.SolutionOpened();

            #region CheckCompatibility

            // Reason is used as a flags enum: the result may combine several values, which the
            // loop below tests one by one with HasFlag.
            var compatibilityCheckResult = CompatibilityCheckViewModel.CompatibilityCheckOpended(Solution).Reason;
            var logReasons = string.Empty;
            // Enum.GetValues walks every declared Reason value; None is skipped so it is never
            // listed as a reason.
            foreach (Reason item in Enum.GetValues(typeof(Reason)))
            {
                if (item == Reason.None)
                {
                    continue;
                }

                if (compatibilityCheckResult.HasFlag(item))
                {
                    // The category comes from the enum member's name, checked in this order:
                    // Device, Project, License. A name containing both Device and Project
                    // therefore gets the device path. A License flag yields "<friendly
                    // text>(<LicenseDirectory>\*.lic)".
                    if (item.ToString().Contains("Device"))
                    {
                        logReasons += $"{item.ToFriendlyString()}({CompatibilityCheckViewModel.DeviceConfigPath})\n";
                    }
                    else if (item.ToString().Contains("Project"))
                    {
                        logReasons += $"{item.ToFriendlyString()}({CompatibilityCheckViewModel.ProjectConfigurationPath})\n";
                    }
                    else if (item.ToString().Contains("License"))
                    {
                        logReasons += $"{item.ToFriendlyString()}({CompatibilityCheckViewModel.LicenseDirectory}\\*.lic)\n";
                    }
                    else
                    {
                        logReasons += $"{item.ToFriendlyString()}\n";
                    }
                }
            }
            // For a Compatible result nothing is logged; otherwise the header and all collected
            // lines go out as a single entry.
            if (compatibilityCheckResult != Reason.Compatible)
            {
                OutputLoggerService.Instance.LogEntryToOutput($"SolutionOpened - Reason[s] :\n{logReasons}", LoggingSeverity.Info, true);
            }

            #endregion CheckCompatibility
        }

        public override void SolutionOpening(string solutionPath, string solutionName)
        {
            base.SolutionOpening(solutionPath, solutionName);
            // Runs the opening stage of the check with the path and name; SolutionOpened later
            // runs the opened stage on the same view model.
            CompatibilityCheckViewModel.CompatibilityCheckOpening(solutionPath, solutionName);
        }
    }
}
