/*
 * Holds an add-on's Guid, Version and installation date. The constructor is internal, so only this
 * assembly creates instances, and the private setters are assigned only there.
 */
namespace Lanrovel.Engineering.AddOns
{
    using System;

    public class AddOn
    {
        #region Constructors

        internal AddOn(Guid id, Version version, DateTime installationDate)
        {
            Id = id;
            Version = version;
            InstallationDate = installationDate;
        }

        #endregion Constructors

        #region Properties

        public Guid Id { get; private set; }

        public Version Version { get; private set; }

        public DateTime InstallationDate { get; private set; }

        #endregion Properties
    }
}
