using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// A localized value held in the language itself (the value of a localizable parameter in one
    /// language), beside <see cref="LocalizedContentValue"/>, whose value lies in a file.
    /// </summary>
    public partial class LocalizedValue : TreeItemBase<Language>, ILocalizedValue
    {
        public object Value { get; set; }

        public string TypeName { get; set; }
    }

    public partial class UnitCollection
    {
        // The earlier model kept the units by their switch id as a number.

        public bool Contains(int switchId) => this.Contains(switchId.ToString(CultureInfo.InvariantCulture));

        public bool RemoveByKeys(IEnumerable<int> switchIds) => this.RemoveByKeys(switchIds.Select(id => id.ToString(CultureInfo.InvariantCulture)));
    }
}
