using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Communication;
using RaldeRen.Runtime.Internals.License;

namespace RaldeRen.Runtime
{
   /// <summary>
   /// The project's object service: the objects that the server modules and the project manager
   /// register by interface type (and an optional name), with the host's channel client and host
   /// configuration answered from the runtime host.
   /// </summary>
   internal sealed class InterfaceObjectDictionary : IObjectService, IDisposable
   {
      private readonly IRuntimeHost runtimeHost;
      private readonly Dictionary<(Type type, string name), object> objects = new Dictionary<(Type type, string name), object>();

      public InterfaceObjectDictionary(IRuntimeHost runtimeHost)
      {
         this.runtimeHost = runtimeHost;
      }

      public T GetObject<T>(string name = null)
      {
         lock (objects)
         {
            if (objects.TryGetValue((typeof(T), name), out var registered))
            {
               return (T)registered;
            }
         }

         if (runtimeHost is T host)
         {
            return host;
         }

         if (runtimeHost?.ChannelManagerClient is T channelClient)
         {
            return channelClient;
         }

         if (runtimeHost?.HostConfiguration is T hostConfiguration)
         {
            return hostConfiguration;
         }

         return default;
      }

      public void RegisterObject<T>(T pUnk, string name = null)
      {
         lock (objects)
         {
            objects[(typeof(T), name)] = pUnk;
         }
      }

      public T GetOrRegisterObject<T>(Func<T> objectFactory, string name = null)
      {
         lock (objects)
         {
            if (!objects.TryGetValue((typeof(T), name), out var registered))
            {
               registered = objectFactory();
               objects[(typeof(T), name)] = registered;
            }

            return (T)registered;
         }
      }

      public void UnregisterObject<T>(string name = null)
      {
         lock (objects)
         {
            objects.Remove((typeof(T), name));
         }
      }

      /// <summary>
      /// Called once all server modules are created and have registered their objects: the licence
      /// callbacks they registered by name go to the project's licence manager.
      /// </summary>
      public void CreateFinished()
      {
         var licenseManager = GetObject<LicenseManager>();
         lock (objects)
         {
            foreach (var ((type, name), registered) in objects.Where(o => o.Key.type == typeof(ILicenseValueCallback)))
            {
               licenseManager?.RegisterCallback(name, (ILicenseValueCallback)registered);
            }
         }
      }

      public string[] GetRegisteredObjects()
      {
         lock (objects)
         {
            return objects.Keys
               .Select(key => key.name == null ? key.type.FullName : key.type.FullName + " '" + key.name + "'")
               .OrderBy(text => text, StringComparer.Ordinal)
               .ToArray();
         }
      }

      public void Dispose()
      {
         lock (objects)
         {
            objects.Clear();
         }
      }
   }
}
