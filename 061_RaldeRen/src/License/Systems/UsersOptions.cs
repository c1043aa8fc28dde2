/*
 * Enums whose zero default is Disabled in DisableOption but Enabled in EnableOption.
 */
namespace RaldeRen.License.Systems
{
    public enum AccessControlOption
    {
        All,
        Rights,
        Level,
    }

    public enum DisableOption
    {
        Disabled,
        Enabled,
    }

    public enum EnableOption
    {
        Enabled,
        Disabled,
    }
}
