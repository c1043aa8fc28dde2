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
        /// True while the development environment is not licensed for editing projects (demo mode).
        /// </summary>
        bool IsDemoMode { get; }

        /// <summary>
        /// Where the project is kept (the project path of its project info).
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// The subsystem of the given interface type, or null when the project has none.
        /// </summary>
        T GetSystem<T>() where T : class, ISystem;

        void Save();
    }
}
