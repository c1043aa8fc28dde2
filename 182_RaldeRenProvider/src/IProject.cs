using System;

namespace RaldeRen.Provider
{
    /// <summary>
    /// An open project database, made by <see cref="ProjectFactory"/>.
    /// </summary>
    public interface IProject : IDisposable
    {
        ProjectInfo ProjectInfo { get; }

        /// <summary>
        /// True while the installed licence does not allow editing the project; writes are then refused.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// The subsystem of the given interface type, or null when the project has none.
        /// </summary>
        T GetSystem<T>() where T : class, ISystem;

        void Save();
    }
}
