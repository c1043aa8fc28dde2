/*
 * Maps each process manager interface type to a parameterless factory delegate. Callers ask for an
 * interface and get a new instance of the concrete class registered for it. The constructor
 * registers one pairing, and any other pairing must be added before Create is called for it.
 */
using System.Collections.Generic;
using RaldeRen.ProcessManagement;

namespace RaldeRen.RuntimeManagement
{
    public class ProcessManagerFactory
    {
        Dictionary<Type, Func<IProcessManager2>> processManagerFuncs = new Dictionary<Type, Func<IProcessManager2>>();

        /// <summary>
        /// The runtime process of server projects is known from the start; a host adds the others.
        /// </summary>
        public ProcessManagerFactory()
        {
            Add<IRuntimeServerProcessManager, RuntimeServerProcessManager>();
        }

        public void Add<TInterface, TObject>()
            where TInterface : IProcessManager2
            where TObject : TInterface, new()
        {
            // Dictionary.Add throws if the same interface type is registered a second time.
            processManagerFuncs.Add(typeof(TInterface), () => new TObject());
        }

        public TInterface Create<TInterface>()
            where TInterface : IProcessManager2
        {
            if (processManagerFuncs.TryGetValue(typeof(TInterface), out var factoryMethod))
            {
                // The delegate returns the interface type, and the cast to TInterface always
                // matches because Add's constraints tie TObject to TInterface.
                return (TInterface)factoryMethod();
            }

            throw new NotSupportedException(nameof(TInterface));
        }
    }
}
