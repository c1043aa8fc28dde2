using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    /// <summary>
    /// Top node of the tree; both sides are Dummy, so Init loads no properties for the root.
    /// </summary>
    public class CompareRoot : CompareContainer
    {
        public CompareRoot(ISystem systemLeft, ISystem systemRight, DbInfo dbInfo) : base(systemLeft, systemRight, Dummy.Default, Dummy.Default, null, null, CompareObjectType.Root)
        {
            // Set after base construction; children check support against this DbInfo.
            this.DbInfo = dbInfo;
        }
    }
}
