/*
 * Decides whether a motor description package counts as already installed by its UserPackageId
 * property, and splits import candidates into those with a unique id and those sharing one. Both
 * paths build UserMotorIdentificationAttributes from the manifest's UserPackageId, which is null
 * when the property is missing. Two such attributes are equal only when both ids are non-null and
 * equal. Hashing one with a null id throws, so the grouping step keeps id-less candidates out of
 * its dictionary. GetInstallationState reads installed manifests from the module repository
 * service and stores any failure in the inherited ErrorMessage.
 */
using Lanrovel.Engineering;
using Lanrovel.Model.Packages;
using Lanrovel.PackageStrategy.StrategyLibrary.Properties;
using Lanrovel.Services.Packages;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Lanrovel.PackageStrategy.StrategyLibrary
{
    /// <summary>
    /// Strategy for motor description with UserPackageId.
    /// </summary>
    [CLSCompliant(false)]
    public class MotorWithUserPackageIdInstallStrategy : MotorDescriptionInstallStrategy
    {
        #region properties

        /// <summary>
        /// Get an unique name for a package strategy.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get
            {
                return "MotorWithUserPackageIdInstallStrategy";
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets the installation state of the given package.
        /// </summary>
        /// <param name="package">The package. Must not be null.</param>
        public override InstallationState GetInstallationState(IPackage package)
        {
            if (null == package)
            {
                throw new ArgumentNullException("package");
            }

            // Any exception while reading the repository or the manifests is kept in ErrorMessage,
            // and the package is then reported as installable, the same as when nothing matches.
            try
            {
                var userMotorIdentificationAttributes = GetIdentification(package.Manifest);

                var moduleRepository = SystemManager.GetService<IModuleRepository>();

                // Only installed manifests with the same Content are compared, and a match needs
                // an equal non-null UserPackageId and an equal Version. For example, an installed
                // package with id M1 and version 2.0 blocks a new M1 2.0, while a new M1 2.1 falls
                // through to installable.
                foreach (var installedEquivalentPackage in moduleRepository.InstalledPackagesDictionary.PackageManifests)
                {
                    if (package.Manifest.Content.Equals(installedEquivalentPackage.Content))
                    {
                        UserMotorIdentificationAttributes otherIdentification = GetIdentification(installedEquivalentPackage);

                        // A package without UserPackageId never equals anything here, so this loop
                        // never reports it as already installed.
                        if(!userMotorIdentificationAttributes.Equals(otherIdentification))
                        {
                            continue;
                        }

                        if (!package.Manifest.Version.Equals(installedEquivalentPackage.Version))
                        {
                            // do normal installation case
                            continue;
                        }

                        // The format arguments are the installed name, its version prefixed with
                        // V, and its UserPackageId. The indexer is reached only after the ids
                        // compared equal and non-null, so the property is present.
                        return new InstallationState
                        {
                            IsInstallable = false,
                            IsInstalled = true,
                            Message = string.Format(CultureSettings.Language, Resources.MotorWithUserPackageIdAlreadyExists, installedEquivalentPackage.Name, " V" + installedEquivalentPackage.Version, installedEquivalentPackage.Properties["UserPackageId"]),
                            InstalledPackage = installedEquivalentPackage
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
            }

            return new InstallationState { IsInstallable = true, IsInstalled = false };
        }

        /// <inheritdoc />
        public override IOnlineIdentificationAttributes GetOnlineIdentificationAttributes(IPackage package)
        {
            if (null == package)
            {
                throw new ArgumentNullException("package");
            }

            // Null when the manifest lacks the property. Equals then returns false for the result,
            // and GetHashCode throws.
            String userPackageId = null;
            if (package.Manifest.Properties.Contains("UserPackageId"))
            {
                userPackageId = package.Manifest.Properties["UserPackageId"];
            }

            return new UserMotorIdentificationAttributes(userPackageId);
        }

        /// <summary>
        /// Same lookup as GetOnlineIdentificationAttributes, but it works on a manifest, which is
        /// how GetInstallationState reads both the new and the installed packages.
        /// </summary>
        private static UserMotorIdentificationAttributes GetIdentification(IPackageManifest packageManifest)
        {
            string userPackageId = null;
            if (packageManifest.Properties.Contains("UserPackageId"))
            {
                userPackageId = packageManifest.Properties["UserPackageId"];
            }
            return new UserMotorIdentificationAttributes(userPackageId);
        }

        private class UserMotorIdentificationAttributes : IOnlineIdentificationAttributes
        {
            private readonly string userPackageId;

            public UserMotorIdentificationAttributes(string userPackageId)
            {
                this.userPackageId = userPackageId;
            }

            /// <summary>
            /// Ids are compared with string equality, which is ordinal. A null id on either side
            /// yields false, even when both ids are null.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is UserMotorIdentificationAttributes otherPackage))
                {
                    return false;
                }

                if (null == userPackageId)
                {
                    return false;
                }

                if (null == otherPackage.userPackageId)
                {
                    return false;
                }

                if (!userPackageId.Equals(otherPackage.userPackageId))
                {
                    return false;
                }

                return true;
            }

            public override int GetHashCode()
            {

                // Throws for a null id, so such an object must not become a dictionary key.
                // BlockAmbiguitiesBeforeInstallationChecks filters these out before adding keys.
                if (null != userPackageId)
                {
                    return userPackageId.GetHashCode();
                }
                else
                {
                    throw new NotSupportedException("Invalid object state");
                }
            }

            /// <summary>
            /// A null or empty id both give an empty string, which the grouping step uses to detect
            /// a missing id.
            /// </summary>
            public string GetAttributeText
            {
                get
                {
                    if(!string.IsNullOrEmpty(userPackageId))
                    {
                        return userPackageId;
                    }

                    return string.Empty;
                }
            }
        }

        /// <inheritdoc />
        public override Tuple<IList<IImportFileSupplement>, IList<IImportFileSupplement>> BlockAmbiguitiesBeforeInstallationChecks(IList<IImportFileSupplement> candidates)
        {
            // Group first
            Dictionary<UserMotorIdentificationAttributes, IList<IImportFileSupplement>> orderedCandidatesDic = new Dictionary<UserMotorIdentificationAttributes, IList<IImportFileSupplement>>();
            // Collects the candidates that need no ambiguity handling: first those with a null or
            // empty id, later those whose id occurs only once.
            List<IImportFileSupplement> candidatesWithoutUserPackageId = new List<IImportFileSupplement>();
            foreach (var candidate in candidates)
            {
                // Candidates are grouped by UserPackageId. Because the dictionary hashes its keys,
                // a candidate without an id is kept out of it and treated as unambiguous.
                if (GetOnlineIdentificationAttributes(candidate.Package) is UserMotorIdentificationAttributes onlineIdentification)
                {
                    // Empty ids are routed here too, so they are never grouped as one shared id.
                    if (string.IsNullOrEmpty(onlineIdentification.GetAttributeText))
                    {
                        candidatesWithoutUserPackageId.Add(candidate);
                        continue;
                    }

                    // Dictionary keys use the Equals and GetHashCode above, so candidates with the
                    // same id share one list.
                    if (!orderedCandidatesDic.ContainsKey(onlineIdentification))
                    {
                        orderedCandidatesDic.Add(onlineIdentification,new List<IImportFileSupplement>());
                    }

                    orderedCandidatesDic[onlineIdentification].Add(candidate);
                }
            }

            // Split
            List<IImportFileSupplement> candidatesWithSameUserPackageId = new List<IImportFileSupplement>();

            // Order
            foreach (var key in orderedCandidatesDic.Keys)
            {
                IList<IImportFileSupplement> motors = orderedCandidatesDic[key];
                // Example: ids A, A, B and one candidate without an id give a first list of
                // [no-id, B] and a second of [A, A]. The order of the id groups follows dictionary
                // enumeration.
                if (1 == motors.Count)
                {
                    candidatesWithoutUserPackageId.Add(motors[0]);
                }
                else
                {
                    candidatesWithSameUserPackageId.AddRange(motors);
                }
            }

            // Item1 holds the candidates without a shared id, and Item2 holds every candidate
            // whose UserPackageId appears more than once in the input.
            return new Tuple<IList<IImportFileSupplement>, IList<IImportFileSupplement>>(candidatesWithoutUserPackageId, candidatesWithSameUserPackageId);
        }

        /// <inheritdoc />
        public override bool SupportsBlockingAmbiguitiesBeforeInstallationCheck(IPackageManifest packageManifest)
        {
            // True for every manifest, whereas the default strategy returns false.
            return true;
        }
        #endregion
    }
}
