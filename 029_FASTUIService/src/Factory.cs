/*
 * Creates the service type named in the app setting whose key is typeof(T).ToString(), so
 * Get<ILEMService>() reads "FAST.UI.Service.Contracts.ILEMService".
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace FAST.UI.Service
{
    public static class Factory
    {
        public static T Get<T>()
        {
            var key = typeof(T).ToString();
            var stype = System.Configuration.ConfigurationManager.AppSettings[typeof(T).ToString()];

            Type type = Type.GetType(stype);
            var obj = Activator.CreateInstance(type);
            // Stays default(T), which is null for interfaces, when the created object is not a T.
            T service = default(T);
            if (obj is T)
                service = (T)obj;

            return service;
        }
    }
}
