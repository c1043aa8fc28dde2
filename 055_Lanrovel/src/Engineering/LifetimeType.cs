/*
 * Two lifetime kinds; Static, being zero, is the enum's default.
 */
namespace Lanrovel.Engineering
{
    public enum LifetimeType
    {
        Static,
        Transient
    }
}
