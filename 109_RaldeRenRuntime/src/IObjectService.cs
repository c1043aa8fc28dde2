using System;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface defines a service for registering objects
	/// </summary>
	public interface IObjectService
	{
		/// <summary>
		/// This method returns the object identified by the given name. If no registered
		/// object with this name exists, it will create an instance of the given type and returns that instance.
		/// If it fails it returns the given type as default(T).
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="name">The name of the object.</param>
		/// <returns>The requested object.</returns>
		T GetObject<T>(string name = null);

		/// <summary>
		/// This method registers a new object with a given name.
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="pUnk">The object instance.</param>
		/// <param name="name">The name of the object.</param>
		void RegisterObject<T>(T pUnk, string name = null);

		/// <summary>
		/// This method returns the object identified by the given name. If no registered
		/// object with this name exists, it will create a new one using the factory object and return it.
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="objectFactory">The factory function for creating a new object if required.</param>
		/// <param name="name">The name of the object.</param>
		/// <returns>The requested object.</returns>
		T GetOrRegisterObject<T>(Func<T> objectFactory, string name = null);

		/// <summary>
		/// This method removes a registered object if available.
		/// </summary>
		/// <typeparam name="T">The type of the object.</typeparam>
		/// <param name="name">The name of the object.</param>
		void UnregisterObject<T>(string name = null);
	}
}
