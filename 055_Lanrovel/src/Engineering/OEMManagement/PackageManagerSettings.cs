/*
 * Package manager branding read from the PackageManagement element: a title with a built-in
 * fallback, a server address with an editable flag, and its own Functions set. A default instance,
 * as Clear creates, has no address, an editable flag of true and null Functions.
 */
namespace Lanrovel.Engineering.OEMManagement
{
    using System;
    using System.Xml;

    public class PackageManagerSettings
    {
        #region Fields

        private string title;

        #endregion Fields
        #region Static Methods

        /// <summary>
        /// Without a parent or a PackageManagement element the defaults remain; each child element
        /// is optional and read independently.
        /// </summary>
        public static PackageManagerSettings Read(XmlElement parentElement)
        {
            var settings = new PackageManagerSettings();
            if (parentElement != null)
            {
                var node = parentElement.SelectSingleNode("PackageManagement");
                if (node != null)
                {
                    var elementTitle = node["PackageManagerTitle"];
                    if (elementTitle != null)
                        settings.Title = elementTitle.InnerText;

                    var elementAddress = node["PackageServerAddress"];
                    if (elementAddress != null)
                    {
                        settings.PackageServerAddress = elementAddress.InnerText;

                        // IsEditable is parsed case-insensitively as true or false; a missing or
                        // unrecognised value keeps the address editable, so only a false value
                        // locks it.
                        var isEditableString = elementAddress.GetAttribute("IsEditable");
                        bool isEditable;
                        if (!bool.TryParse(isEditableString, out isEditable))
                            isEditable = true;

                        settings.IsAddressEditable = isEditable;
                    }

                    // The cast yields null for a non-element node, which Functions.Read turns into
                    // an empty set; functions come from PackageManagement's own Functions child.
                    settings.Functions = Functions.Read(node as XmlElement);
                }
            }

            return settings;
        }

        #endregion Static Methods
        #region Properties
        /// <summary>
        /// Starts as true, so the address stays editable when no PackageServerAddress element is
        /// read.
        /// </summary>
        private bool isAddressEditable = true;

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title
        {
            get
            {
                if (String.IsNullOrEmpty(title))
                    return OEMSettings.ProductNamePackageManager;

                return title;
            }

            private set { title = value; }
        }

        public string PackageServerAddress { get; private set; }

        public Functions Functions { get; private set; }

        public bool IsAddressEditable
        {
            get => isAddressEditable;

            private set => isAddressEditable = value;
        }

        #endregion Properties
    }
}
