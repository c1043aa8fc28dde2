/*
 * Decides whether a member marked with SupportedBy attributes applies to both databases of a
 * comparison, reading each member's attributes through a Cache.
 */
using System.Linq;
using System.Reflection;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Extensions
{
    public static class MemberInfoExtension
    {
				private static readonly Cache<MemberInfo, SupportedByAttribute[]> attributeCache = new Cache<MemberInfo, SupportedByAttribute[]>(m => m.GetCustomAttributes(typeof(SupportedByAttribute)).Cast<SupportedByAttribute>().ToArray());

				public static bool IsSupportedByBoth(this MemberInfo memberInfo, DbInfo dbInfo)
				{
						var attributes = attributeCache[memberInfo];

						var supportedBy = new[] {
								attributes.Select(a => a.IsSupported(dbInfo.DbTypeLeft, dbInfo.DbVersionLeft)),
								attributes.Select(a => a.IsSupported(dbInfo.DbTypeRight, dbInfo.DbVersionRight))
						};

						// A member with no attributes counts as supported. Otherwise the results,
						// one per attribute, are combined for each side and then across both
						// sides.
						return attributes.IsEmpty() || supportedBy.Select(e => e.Or()).And();
				}
		}
}
