namespace Lanrovel.Engineering.AddOns
{
    using System;

    /// <summary>
    /// List of add-ons that are available.
    /// </summary>
    /// <remarks>The list should be updated with every new add-on developed.</remarks>
    public static class AddOns
    {
        /// <summary>
        /// GUID for the automotive add-on. Sets the GUID for the Automotive add-on.
        /// </summary>
        public static readonly Guid Automotive = new Guid("A7260AF3-A428-4A63-93A0-BDA9974CA73D");

        /// <summary>
        /// GUID for the Lanrovel development add-on.
        /// </summary>
        public static readonly Guid LanrovelDevelopment = new Guid("953124B7-7685-4E42-9587-8920EB0D79B8");
    }
}
