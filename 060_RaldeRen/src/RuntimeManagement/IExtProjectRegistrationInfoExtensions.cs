/*
 * Builds one key from a registration's project name, runtime version and host handling, shaped
 * Name(Vversion)[handling].
 */
namespace RaldeRen.RuntimeManagement;
public static class IExtProjectRegistrationInfoExtensions
{
  public static string CreateProjectKey(this IExtProjectRegistrationInfo registrationInfo) => $"{registrationInfo.ProjectName}(V{registrationInfo.RuntimeVersion})[{registrationInfo.HostHandling}]";
}
