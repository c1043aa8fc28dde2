/*
 * A named, versioned package module with string key/value properties.
 */
using System;

namespace Lanrovel.Model.Packages
{
    public interface IPackageModule
    {
        Version Version { get; set; }
        string Name { get; set; }

        IPropertyCollection Properties { get; }
    }
}
