/*
 * Builds the LEM and LMH services from type names held in app settings under the interface's short
 * name, such as "ILEMService", using the type's public parameterless constructor.
 */
using System.Configuration;

namespace FAST.UI.Service.Contracts
{
    public static class ServiceFactory
    {
        public static ILEMService GetLEMService()
        {
            var stype = System.Configuration.ConfigurationManager.AppSettings[nameof(ILEMService)];
            System.Type type = System.Type.GetType(stype);
            var obj = System.Activator.CreateInstance(type);
            // The result is null if the created type does not implement the interface; a missing
            // setting or an unresolved type name ends in an exception.
            return obj as ILEMService;
        }
        public static ILMHService GetLMHService()
        {
            var stype = System.Configuration.ConfigurationManager.AppSettings[nameof(ILMHService)];
            System.Type type = System.Type.GetType(stype);
            var obj = System.Activator.CreateInstance(type);
            return obj as ILMHService;
        }
    }
}
