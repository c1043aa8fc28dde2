/*
 * Extension methods that turn the config objects read from XAML into the shared ItemInfo,
 * MemberInfo and StructureInfo types handed to the host. Each one builds a new object and copies
 * the matching properties one to one.
 */
namespace MelveLor.Sample.Brw
{
    internal static class ExportDataExtensions
    {
        internal static MelveLor.Browser.Shared.ItemInfo ToItemInfo(this SampleItemInfo sampleItemInfo)
        {
            return new MelveLor.Browser.Shared.ItemInfo()
            {
                AccessRight = sampleItemInfo.AccessRight,
                Alias = sampleItemInfo.Alias,
                Comment = sampleItemInfo.Comment,
                DataType = sampleItemInfo.DataType,
                DisplayName = sampleItemInfo.DisplayName,
                ItemID = sampleItemInfo.ItemID,
                StructureName = sampleItemInfo.StructureName
            };
        }

        /// <summary>
        /// Offset is left unset here, and SampleStructureInfo.Member fills it in afterwards.
        /// </summary>
        internal static MelveLor.Browser.Shared.MemberInfo ToMemberInfo(this SampleMemberInfo sampleMemberInfo)
        {
            return new MelveLor.Browser.Shared.MemberInfo()
            {
                Alias = sampleMemberInfo.Alias,
                Comment = sampleMemberInfo.Comment,
                DataType = sampleMemberInfo.DataType,
                MemberID = sampleMemberInfo.MemberID,
                StructureName = sampleMemberInfo.StructureName
            };
        }

        /// <summary>
        /// Members comes from the computed Member property, not from the Members property, so
        /// member offsets are renumbered by position on every conversion.
        /// </summary>
        internal static MelveLor.Browser.Shared.StructureInfo ToStructureInfo(this SampleStructureInfo sampleStructureInfo)
        {
            return new MelveLor.Browser.Shared.StructureInfo()
            {
                Comment = sampleStructureInfo.Comment,
                Name = sampleStructureInfo.Name,
                Members = sampleStructureInfo.Member,
                OrderByOffset = sampleStructureInfo.OrderByOffset,
                Reserved = sampleStructureInfo.Reserved
            };
        }
    }
}
