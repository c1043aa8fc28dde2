/*
 * Disposable lookup of hash values by name, with Contains to test a name before indexing.
 */
using System;
using Lanrovel.Engineering;

namespace Lanrovel.Model.Packages
{
    public interface IHashValueList : IDisposable
    {
        bool Contains(string name);
        IHashValue this[string name] { get; }
        IReadOnlyCollection<string> Names { get; }
    }
}
