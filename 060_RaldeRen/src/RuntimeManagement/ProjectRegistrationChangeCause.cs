/*
 * Reasons a project registration changed, numbered from Added at 0 to AttributeChanged at 3.
 */
namespace RaldeRen.RuntimeManagement;

public enum ProjectRegistrationChangeCause
{
    Added,

    Changed,

    Removed,

    AttributeChanged,
}
